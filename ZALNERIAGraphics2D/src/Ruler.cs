/*
 * Draws measurement rulers for the project area: a thin bar below it along its width and another
 * to its left along its height, both offset by quoteDistance, plus tick marks. The bottom ticks
 * mark column boundaries, built from the column widths in projectData divided by scalingFactor.
 * The left ticks mark the zone boundaries of the selected column or, when selectedColumn is
 * negative, the bottom and top of the macro area. Each bar and tick is four corner points at z 0,
 * passed as both point-list arguments of DrawParallelepiped.
 */
using System.Collections.Generic;
using ZALNERIA.Project;
using OpenTK;

namespace ZALNERIA.Graphics2D
{
    class Ruler : Element
    {
        public float width, height, startingX, startingY, leftRulerX, botRulerY;

        #region CONSTRUCTOR
        internal Ruler(float startingX, float startingY, float width, float height)
        {
            this.width = width;
            this.height = height;
            this.startingX = startingX;
            this.startingY = startingY;
            this.leftRulerX = startingX;
            this.botRulerY = startingY;
            this.alpha = 0;
            this.r = 0;
            this.g = 0;
            this.b = 0;
        }
        #endregion


        /// <summary>
        /// scalingFactor turns project sizes into scene units: a column 200 wide with scalingFactor
        /// 100 moves the next tick by 2.
        /// </summary>
        internal void DrawElement(Base projectData, float scalingFactor, int selectedColumn)
        {
            // Both rulers sit quoteDistance left of and below startingX/startingY on every call.
            this.leftRulerX = this.startingX - quoteDistance;
            this.botRulerY = this.startingY - quoteDistance;

            List<Vector3> pointList = new List<Vector3>(); //Clear the list
            //BOTTOM RULER
            pointList.Add(new Vector3(this.startingX, botRulerY, 0));
            // The bottom bar is epsilon tall and runs from startingX to startingX + width.
            pointList.Add(new Vector3(this.startingX, this.botRulerY + epsilon, 0));
            pointList.Add(new Vector3(this.startingX + this.width, this.botRulerY + epsilon, 0));
            pointList.Add(new Vector3(this.startingX + this.width, this.botRulerY, 0));
            //Drawing the ruler
            generalGeom.DrawParallelepiped(pointList, pointList, alpha, r, g, b, false);

            pointList = new List<Vector3>(); //Clear the list
            //LEFT RULER
            pointList.Add(new Vector3(this.leftRulerX - epsilon, this.startingY, 0));
            pointList.Add(new Vector3(this.leftRulerX - epsilon, this.startingY + this.height, 0));
            pointList.Add(new Vector3(this.leftRulerX, this.startingY + this.height, 0));
            pointList.Add(new Vector3(this.leftRulerX, this.startingY, 0));
            //Drawing the ruler
            generalGeom.DrawParallelepiped(pointList, pointList, alpha, r, g, b, false);
            
            //MACROAREA'S COLUMNS QUOTES
            float currX = this.startingX;
            // Example: 3 columns give 4 ticks, one at startingX and one after each cumulative
            // width. Each tick is epsilon wide and reaches 0.02 above and below the bottom bar.
            for (int i = 0; i < projectData.projectArea.columnList.Count + 1; i++){ //+1 because the final ruler is outside of the area
                pointList = new List<Vector3>(); //Clear the list
                pointList.Add(new Vector3(currX - epsilon, botRulerY - 0.02f, 0));
                pointList.Add(new Vector3(currX - epsilon, botRulerY + 0.02f, 0));
                pointList.Add(new Vector3(currX, botRulerY + 0.02f, 0));
                pointList.Add(new Vector3(currX, botRulerY - 0.02f, 0));

                generalGeom.DrawParallelepiped(pointList, pointList, alpha, r, g, b, false);
                
                // This guard stops the extra final pass from indexing past the end of the list.
                if(projectData.projectArea.columnList.Count > i)
                    currX += (float)projectData.projectArea.columnList[i].columnRect.GetWidth() / scalingFactor;
            }

            //MACROAREA'S ZONES QUOTES ON SELECTED ZONE
            float currY = this.startingY; //Current Position
            // A non-negative selectedColumn at or past the column count matches neither branch, so
            // no left ticks are drawn.
            if (projectData.projectArea.columnList.Count > selectedColumn && selectedColumn >= 0)
            {
                Column column = projectData.projectArea.columnList[selectedColumn];
                for (int j = 0; j < column.zoneList.Count + 1; j++)
                {//+1 because the final ruler is outside of the area

                    pointList = new List<Vector3>(); //Clear the list
                    // Zone ticks cross the left bar, 0.04 wide, and are epsilon tall just below
                    // currY.
                    pointList.Add(new Vector3(this.leftRulerX - 0.02f, currY - epsilon, 0));
                    pointList.Add(new Vector3(this.leftRulerX - 0.02f, currY, 0));
                    pointList.Add(new Vector3(this.leftRulerX + 0.02f, currY, 0));
                    pointList.Add(new Vector3(this.leftRulerX + 0.02f, currY - epsilon, 0));

                    generalGeom.DrawParallelepiped(pointList, pointList, alpha, r, g, b, false);

                    if (column.zoneList.Count > j)
                        currY += (float)column.zoneList[j].zoneRect.GetHeight() / scalingFactor;
                }
            }
            else if (selectedColumn < 0) //Macroarea Level
            {
                // Two ticks: one at startingY and one at startingY + macro height/scalingFactor.
                // The increment made after the second tick is not used.
                for (int k = 0; k < 2; k++)
                {
                    pointList = new List<Vector3>(); //Clear the list
                    pointList.Add(new Vector3(this.leftRulerX - 0.02f, currY - epsilon, 0));
                    pointList.Add(new Vector3(this.leftRulerX - 0.02f, currY, 0));
                    pointList.Add(new Vector3(this.leftRulerX + 0.02f, currY, 0));
                    pointList.Add(new Vector3(this.leftRulerX + 0.02f, currY - epsilon, 0));

                    generalGeom.DrawParallelepiped(pointList, pointList, alpha, r, g, b, false);

                    currY += (float)projectData.projectArea.macroRect.GetHeight() / scalingFactor;
                }
            }
        }
    }
}
