/*
 * Represents one rectangular zone, stored as four corner points built from its bottom-left origin,
 * width and height, and draws itself. DrawElement draws a cross if the zone is marked null, then a
 * fill, then a border; the selection flag picks the cross and border values. Select, Deselect and
 * IsSelected manage that flag, so a change shows at the next DrawElement. Contains hit-tests a
 * point, and colNum is stored as given and can be read or replaced.
 */
using System.Collections.Generic;
using OpenTK;
using CommonData;

namespace ZALNERIA.Graphics2D
{
    class Zone : Element
    {
        //Composite by 4 vectors
        public Vector3 btm_left, btm_right, top_left, top_right;

        public float width, height;
        private int colNum;
        private bool isNull;
        private bool isSelected;

        #region CONSTRUCTOR
        internal Zone(float startingX, float startingY, float width, float height, int colNum, bool isNull = false, bool isSelected = false)
        {
            this.btm_left = new Vector3(startingX, startingY, 0); //Start coordinates
            this.btm_right = new Vector3(startingX + width, startingY, 0);
            this.top_left = new Vector3(startingX, startingY + height, 0);
            this.top_right = new Vector3(startingX + width, startingY + height, 0); //End coordinates
            this.width = width;
            this.height = height;
            this.colNum = colNum;
            this.isNull = isNull;
            this.isSelected = isSelected;
            this.alpha = 0;

            this.r = 245;
            this.g = 245;
            this.b = 245;

            this.secondR = 255;
            this.secondG = 0;
            this.secondB = 0;
        }
        #endregion


        #region PUBLIC METHODS
        internal void DrawElement()
        {
            List<Vector3> pointList = new List<Vector3>();
            // The corners go round the rectangle: bottom-left, top-left, top-right, bottom-right.
            // The cross, fill and border all receive this same list.
            pointList.Add(new Vector3(this.btm_left.X, this.btm_left.Y, 0));
            pointList.Add(new Vector3(this.top_left.X, this.top_left.Y, 0));
            pointList.Add(new Vector3(this.top_right.X, this.top_right.Y, 0));
            pointList.Add(new Vector3(this.btm_right.X, this.btm_right.Y, 0));

            // A selected zone passes 0,0,0 and an unselected one 220,220,220 as the last three
            // arguments, for both the cross and the border.
            if(isNull){
                if (isSelected)
                    generalGeom.DrawCross(pointList, alpha, 0, 0, 0);
                else
                    generalGeom.DrawCross(pointList, alpha, 220, 220, 220);
            }

            generalGeom.DrawParallelepiped(pointList, pointList, alpha, r, g, b, false);

            if (isSelected)
                generalGeom.DrawBorder(pointList, pointList, 0, alpha, 0, 0, 0);
            else
                generalGeom.DrawBorder(pointList, pointList, 0, alpha, 220, 220, 220);
        }

        internal bool Contains(double x, double y)
        {
            // The comparisons are strict, so points on an edge count as outside. For a zone
            // spanning 0 to 1 on both axes, (0, 0.5) gives false and (0.5, 0.5) gives true; a zone
            // of zero width or height never contains any point.
            if (x > this.btm_left.X && x < this.btm_right.X &&
                y > this.btm_left.Y && y < this.top_left.Y)
                return true;
            return false;
        }

        internal void Deselect()
        {
            this.isSelected = false;
        }

        internal void Select()
        {
            this.isSelected = true;
        }

        internal bool IsSelected()
        {
            if (this.isSelected)
                return true;
            return false;
        }

        internal int getColNum()
        {
            return this.colNum;
        }

        internal void SetColNum(int cn)
        {
            this.colNum = cn;
        }
        #endregion
    }
}
