/*
 * Draws a 2D view of a project area as columns of stacked zones, with their frames, fixing points,
 * a ruler and dimension labels, and hit-tests mouse positions for selecting zones and dragging
 * their edges. Each Updatescene call works out the scale from the GL viewport size, rebuilds the
 * graphic zones from the project data and draws them, then rebuilds and draws the labels and
 * deletes their textures. Graphic zones sit in one flat list, column by column and bottom zone
 * first, and selection, dragging and index conversion all rely on that order. Drag handles are
 * built only while the status is PHASE_1, which UpdateStatus sets.
 */
#region

using System;
using System.Collections.Generic;
using ZALNERIA.Project;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Label = CommonData.Label;
using Point = ZALNERIA.Project.Point;


#endregion

namespace ZALNERIA.Graphics2D
{
    /// <summary>
    /// Edge of the selected zone that may be dragged, as returned by IsDraggable: VER_DOWN for drag
    /// strip 0, HOR_DX for 1, VER_TOP for 2, HOR_SX for 3, and NO otherwise.
    /// </summary>
    public enum Draggable
    {
        NO,
        HOR_DX,
        HOR_SX,
        VER_TOP,
        VER_DOWN
    }

    /// <summary>
    /// Starts as PHASE_0 and is changed only by UpdateStatus, which never sets it back to PHASE_0;
    /// only PHASE_1 enables drag strips.
    /// </summary>
    public enum Status
    {
        PHASE_0,
        PHASE_1,
        PHASE_2
    }

    public class Scene
    {
        private readonly double factorX = 1.2;
        private const double factorY = 0.82;
        /// <summary>
        /// Flat list of graphic zones in column-major order, bottom zone first in each column,
        /// rebuilt by ManageZones on every draw.
        /// </summary>
        private List<Zone> zoneList;
        private Status status;
        /// <summary>
        /// Four strips around the selected zone in the order bottom, right, top, left; IsDraggable
        /// maps these indices to edges.
        /// </summary>
        private List<DragArea> dragArea;
        private Ruler ruler;
        /// <summary>
        /// Rebuilt by each DrawLabels call; CleanAll deletes the GL textures of the labels held
        /// here.
        /// </summary>
        private List<Label> labels;

        /// <summary>
        /// Project units per world unit, set by SetScalingFactor; every project size is divided by
        /// it before drawing.
        /// </summary>
        public float scalingFactor = 1;
        protected internal readonly float shiftM = 0.3f;
        /// <summary>
        /// Half of the 0.02 strip thickness, so each drag strip is centred on its zone edge.
        /// </summary>
        private const float delta = 0.01f;
        /// <summary>
        /// Set from outside; they must be non-zero before drawing, because scaling, label sizes and
        /// coordinate conversion divide by them.
        /// </summary>
        public int glWidth, glHeight, glCornerX, glCornerY;
        public float aspectRatio;

        public Scene()
        {            
            zoneList = new List<Zone>();            
            dragArea = new List<DragArea>();
            labels = new List<Label>();
            status = Status.PHASE_0;
            aspectRatio = 0.0f;
        }

        /// <summary>
        /// Order matters: ManageZones in DrawScene divides by the scaling factor, and DrawLabels
        /// reads the selected column from the zoneList that DrawScene has just rebuilt.
        /// </summary>
        public void Updatescene(Project.Base projectData, ref Camera camera)
        {
            SetScalingFactor(projectData);
            DrawScene(projectData);
            DrawLabels(projectData, ref camera);
            CleanAll();
        }

        private void DrawLabels(Project.Base projectData, ref Camera camera)
        {
            labels = new List<Label>();
            // Both values shrink as the viewport grows; e.g. glHeight 500 gives fator 2 and
            // extraDist 0.2, the gap that keeps labels outside the area.
            float fator = 1000f / this.glHeight;
            float extraDist = 100f / this.glHeight;
            int selectedColumn = GetSelectedColumn();
            // With a zone selected, each zone of its column gets a height label; otherwise one
            // label shows the whole area height.
            if (selectedColumn >= 0 && projectData.projectArea.columnList.Count > selectedColumn)
            {
                Column col = projectData.projectArea.columnList[selectedColumn];
                float height, ypos;
                // x sits left of the area by extraDist; y starts at the centre of the bottom zone,
                // e.g. area height 1000, first zone 400, scale 1000 gives -0.5 + 0.2 = -0.3.
                float xpos = -(float)projectData.projectArea.macroRect.GetWidth() / 2 / scalingFactor - extraDist;
                ypos = (float)(-projectData.projectArea.macroRect.GetHeight()) / 2 / scalingFactor;
                ypos += (float)projectData.projectArea.columnList[selectedColumn].zoneList[0].zoneRect.GetHeight() / 2 / scalingFactor;
                for (int i = 0; i < col.zoneList.Count; i++)
                {
                    // The label value is the height divided by 100 and rounded to one decimal,
                    // e.g. 372 gives 3.7.
                    Label lbl = new Label(Math.Round((decimal)col.zoneList[i].zoneRect.GetHeight() / 100, 1), "zone" + i.ToString());
                    lbl.Zfit = fator;
                    lbl.l_dim = 0.002f;
                    lbl.l_height = 0.002f;
                    lbl.SetLabelParameters((float)xpos, (float)ypos, 0, 0, camera.GetRadius());
                    // Moves y by half the current height plus half the next one, reaching the next
                    // zone's centre; nothing is added after the last zone.
                    if (col.zoneList.Count > i + 1)
                    {
                        ypos += (((float)col.zoneList[i].zoneRect.GetHeight() / 2) + (float)col.zoneList[i + 1].zoneRect.GetHeight() / 2) / scalingFactor;
                    }
                    // A label is built for every zone but kept only when the zone is taller than
                    // 90, so small zones get no label while the y position still advances.
                    if (col.zoneList[i].zoneRect.GetHeight() > 90)
                        this.labels.Add(lbl);
                }
            }
            else
            {
                float xpos = -(float)projectData.projectArea.macroRect.GetWidth() / 2 / scalingFactor - extraDist;
                // y is 0 because the area is centred on the origin, so the single label sits at
                // its mid height.
                float ypos = 0;

                Label lbl = new Label(Math.Round((decimal)projectData.projectArea.macroRect.GetHeight() / 100, 1), "height");
                lbl.Zfit = fator;
                lbl.l_dim = 0.002f;
                lbl.l_height = 0.002f;
                lbl.SetLabelParameters((float)xpos, (float)ypos, 0, 0, camera.GetRadius());
                this.labels.Add(lbl);
            }

            float xpos2, ypos2;
            // Column width labels go under the area and start at the centre of the first column,
            // so columnList needs at least one entry here.
            xpos2 = -(float)projectData.projectArea.macroRect.GetWidth() / 2 / scalingFactor;
            ypos2 = (float)(-projectData.projectArea.macroRect.GetHeight()) / 2 / scalingFactor - extraDist;
            xpos2 += (float)projectData.projectArea.columnList[0].columnRect.GetWidth() / 2 / scalingFactor;
            for (int i = 0; i < projectData.projectArea.columnList.Count; i++)
            {
                Label lbl = new Label(Math.Round((decimal)projectData.projectArea.columnList[i].columnRect.GetWidth() / 100, 1), "col" + i.ToString());
                lbl.Zfit = fator;
                lbl.l_dim = 0.002f;
                lbl.l_height = 0.002f;
                lbl.SetLabelParameters(xpos2, (float)ypos2, 0, 0, camera.GetRadius());
                if (projectData.projectArea.columnList.Count > i + 1)
                {
                    xpos2 += (((float)projectData.projectArea.columnList[i].columnRect.GetWidth() / 2) + (float)projectData.projectArea.columnList[i + 1].columnRect.GetWidth() / 2) / scalingFactor;
                }
                // Only columns wider than 150 keep their label; x still advances for narrower
                // ones.
                if (projectData.projectArea.columnList[i].columnRect.GetWidth() > 150)
                    this.labels.Add(lbl);
            }
            foreach (Label l in labels)
            {
                l.DrawLabel(true);
            }

        }

        /// <summary>
        /// Uses the larger of the two size-to-viewport ratios so the whole area fits; e.g. area
        /// 1000x500 in an 800x600 viewport gives ratios 0.833 and 1.25, so scalingFactor is 750 and
        /// the area becomes 1.333 by 0.667 world units.
        /// </summary>
        private void SetScalingFactor(Project.Base projectData)
        {
            float scalingFactorY = (float)projectData.projectArea.macroRect.GetHeight() / this.glHeight;
            float scalingFactorX = (float)projectData.projectArea.macroRect.GetWidth() / this.glWidth;
            float k = (float)Math.Max(scalingFactorY, scalingFactorX);
            this.scalingFactor = k * this.glHeight;
        }


        public void DrawScene(Project.Base projectData)
        {
            ManageZones(projectData);
            // The ruler spans the area rectangle, which is centred on the origin in world units.
            ruler = new Ruler((float)(-projectData.projectArea.macroRect.GetWidth()) / 2 / scalingFactor, (float)((-projectData.projectArea.macroRect.GetHeight()) / 2) / scalingFactor, (float)projectData.projectArea.macroRect.GetWidth() / scalingFactor,
                (float)projectData.projectArea.macroRect.GetHeight() / scalingFactor);
            ruler.quoteDistance = 60.0f / this.glHeight;
            // i walks zoneList in the same column-major order that ManageZones used, so each
            // project zone is paired with its own graphic zone.
            int i = 0;
            foreach (Column col in projectData.projectArea.columnList)
            {
                foreach (Project.Zone zone in col.zoneList)
                {
                    // Frames are drawn first because the fixing points take the resulting Frames
                    // object.
                    Frames gFrames = DrawFrames(zone, projectData, zoneList[i]);
                    DrawFixingPoints(zone, projectData, zoneList[i], gFrames);
                    i++;
                }
            }
            // Zone outlines are drawn after all frames and fixing points.
            for (int i2 = 0; i2 < this.zoneList.Count; i2++)
            {
                zoneList[i2].DrawElement();
            }
            ruler.DrawElement(projectData, this.scalingFactor, this.GetSelectedColumn());
            CleanAll();
        }

        /// <summary>
        /// Support spacing is divided by the scaling factor, and the points are placed inside the
        /// graphic zone's rectangle, taken from its bottom-left corner and corner differences.
        /// </summary>
        private void DrawFixingPoints(Project.Zone zone, Project.Base projectData, ZALNERIA.Graphics2D.Zone graphicZone, Frames gFrames)
        {
            FixingPoints gFixing = new FixingPoints(zone.support.n_support, (float)zone.support.ss / this.scalingFactor, new Vector2(graphicZone.btm_left.X, graphicZone.btm_left.Y), Math.Abs(graphicZone.btm_right.X - graphicZone.btm_left.X), Math.Abs(graphicZone.top_right.Y - graphicZone.btm_right.Y));
            gFixing.DrawFixingPoints(gFrames);
        }

        /// <summary>
        /// H1 uses only the n2/s2 pair, V1 only n1/s1, and any other type uses both; spacings are
        /// turned into world units by the scaling factor.
        /// </summary>
        private Frames DrawFrames(Project.Zone zone, Project.Base projectData, ZALNERIA.Graphics2D.Zone graphicZone)
        {
            Frames gFrames;
            if (zone.frame.type == FrameType.H1)
            {
                gFrames = new Frames(zone.frame.type, zone.frame.n2, (float)zone.frame.s2 / this.scalingFactor);
            }
            else if (zone.frame.type == FrameType.V1)
            {
                gFrames = new Frames(zone.frame.type, zone.frame.n1, (float)zone.frame.s1 / this.scalingFactor);
            }
            else
            {
                gFrames = new Frames(zone.frame.type, zone.frame.n1, (float)zone.frame.s1 / this.scalingFactor, zone.frame.n2, (float)zone.frame.s2 / this.scalingFactor);
            }

            gFrames.DrawFrames(new Vector2(graphicZone.btm_left.X, graphicZone.btm_left.Y), Math.Abs(graphicZone.btm_right.X - graphicZone.btm_left.X), Math.Abs(graphicZone.top_right.Y - graphicZone.btm_right.Y));
            return gFrames;
        }

        /// <summary>
        /// Frees the GL texture of each current label; null entries are skipped.
        /// </summary>
        private void CleanAll()
        {
            foreach (Label l in this.labels)
            {
                if (l != null)
                    GL.DeleteTexture(l.id);
            }
        }
        /// <summary>
        /// Stacks each column's zones upward from the area's bottom-left corner. After a column, y
        /// drops back by the column height, so the zone heights must add up to it (e.g. 0.3 + 0.2
        /// from -0.25 reaches 0.25, minus 0.5 returns to -0.25), and x moves by the column width
        /// plus a 0.003 gap.
        /// </summary>
        public void ManageZones(Project.Base projectData)
        {
            this.zoneList = new List<Zone>();
            float width = (float)projectData.projectArea.macroRect.GetWidth() / this.scalingFactor;
            float height = (float)projectData.projectArea.macroRect.GetHeight() / this.scalingFactor;
            float z_posX = -width / 2;
            float z_posY = -height / 2;
            for (int i = 0; i < projectData.projectArea.columnList.Count; i++)
            {
                float colWidth = (float)projectData.projectArea.columnList[i].columnRect.GetWidth() / this.scalingFactor;
                float colHeight = (float)projectData.projectArea.columnList[i].columnRect.GetHeight() / this.scalingFactor;
                for (int j = 0; j < projectData.projectArea.columnList[i].zoneList.Count; j++)
                {
                    float width_zone = (float)projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetWidth() / this.scalingFactor;
                    float height_zone = (float)projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetHeight() / this.scalingFactor;
                    this.zoneList.Add(new Zone(z_posX, z_posY, width_zone, height_zone, i, projectData.projectArea.columnList[i].zoneList[j].isNull, projectData.projectArea.columnList[i].zoneList[j].isSelected));
                    z_posY += height_zone;
                }
                z_posY -= colHeight;
                z_posX += colWidth + 0.003f;
            }
        }

        

        /// <summary>
        /// Also clears the drag strips so no handles remain from the old selection.
        /// </summary>
        public void DeselectAll()
        {
            for (int i = 0; i < this.zoneList.Count; i++)
            {
                this.zoneList[i].Deselect();
            }
            this.dragArea.Clear();
        }

        /// <summary>
        /// Returns the index of the first zone containing the point, or -1 if none does.
        /// </summary>
        public int CheckPosition(double x, double y)
        {
            for (int i = 0; i < this.zoneList.Count; i++)
            {
                if (this.zoneList[i].Contains(x, y))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// The returned index 0 to 3 follows the bottom, right, top, left order from
        /// createDragArea; -1 means no strip was hit.
        /// </summary>
        public int CheckDragPosition(double x, double y)
        {
            for (int i = 0; i < this.dragArea.Count; i++)
            {
                if (this.dragArea[i].Contains(x, y))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Other zones are not deselected here, and GetSelectedZone reports only the first selected
        /// one; the index must be in range.
        /// </summary>
        public void SelectZone(int zone)
        {
            this.zoneList[zone].Select();

            if (this.status == Status.PHASE_1)
            {
                createDragArea(zone);
            }
        }

        /// <summary>
        /// Each strip is 0.02 thick across the edge, e.g. a bottom-left corner at y 0.2 gives a
        /// bottom strip from 0.19 to 0.21.
        /// </summary>
        private void createDragArea(int selectedZone)
        {
            this.dragArea.Clear();
            Zone z = zoneList[selectedZone];
            this.dragArea.Add(new DragArea(z.btm_left.X, z.btm_left.Y - delta, z.width, 0.02f));
            this.dragArea.Add(new DragArea(z.btm_right.X - delta, z.btm_right.Y, 0.02f, z.height));
            this.dragArea.Add(new DragArea(z.top_left.X, z.top_left.Y - delta, z.width, 0.02f));
            this.dragArea.Add(new DragArea(z.btm_left.X - delta, z.btm_left.Y, 0.02f, z.height));
        }

        /// <summary>
        /// macro without geom sets PHASE_1, macro with geom sets PHASE_2, and no macro leaves the
        /// status unchanged.
        /// </summary>
        public void UpdateStatus(bool macro, bool geom)
        {
            if (macro == true && geom == false)
            {
                this.status = Status.PHASE_1;
                return;
            }
            if (macro == true)
            {
                if (geom == true)
                {
                    this.status = Status.PHASE_2;
                    return;
                }
                return;
            }
            else
            {
                return;
            }
        }

        public Status GetStatus()
        {
            return this.status;
        }

        /// <summary>
        /// An edge on the outer boundary is never draggable: the bottom of a column's first zone,
        /// the top of its last, the right side of the last column and the left side of the first.
        /// </summary>
        public Draggable IsDraggable(double x, double y, ZALNERIA.Project.Base projectData)
        {
            if (GetStatus() == Status.PHASE_1 && GetSelectedZone() >= 0)
            {
                int selectedZone = GetSelectedZone();
                Zone graphicZone = this.zoneList[selectedZone];
                switch (this.CheckDragPosition(x, y))
                {
                    case 0:
                        // GraphicToProjectZone gives the zone's place inside its column, where 0
                        // is the bottom zone.
                        if (this.GraphicToProjectZone(selectedZone, projectData) != 0)
                        {
                            return Draggable.VER_DOWN;
                        }
                        break;
                    case 1:
                        if (graphicZone.getColNum() != projectData.projectArea.columnList.Count - 1)
                        {
                            return Draggable.HOR_DX;
                        }
                        break;
                    case 2:
                        if (this.GraphicToProjectZone(selectedZone, projectData) != projectData.projectArea.columnList[graphicZone.getColNum()].zoneList.Count - 1)
                        {
                            return Draggable.VER_TOP;
                        }
                        break;
                    case 3:
                        if (graphicZone.getColNum() != 0)
                        {
                            return Draggable.HOR_SX;
                        }
                        break;
                }
            }
            return Draggable.NO;
        }



        /// <summary>
        /// Returns the flat zoneList index of the first selected zone, or -1.
        /// </summary>
        public int GetSelectedZone()
        {
            for (int i = 0; i < this.zoneList.Count; i++)
            {
                if (zoneList[i].IsSelected())
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns the column index stored in the first selected zone, or -1 when nothing is
        /// selected.
        /// </summary>
        public int GetSelectedColumn()
        {
            for (int i = 0; i < this.zoneList.Count; i++)
            {
                if (zoneList[i].IsSelected())
                    return zoneList[i].getColNum();
            }
            return -1;
        }

        /// <summary>
        /// Subtracts the zone counts of earlier columns from the flat index, e.g. columns with 3
        /// and 2 zones turn flat index 4 into 1. It uses the selected column, so it is only right
        /// for a zone in that column.
        /// </summary>
        public int GraphicToProjectZone(int zone, ZALNERIA.Project.Base projectData)
        {
            int result = 0;
            int col = GetSelectedColumn();
            for (int i = 0; i < col; i++)
            {
                result += projectData.projectArea.columnList[i].zoneList.Count;
            }
            return zone - result;
        }

        public double[] screenToWorld(double x, double y)
        {
            // Maps the pixel to the -1..1 range, scales x by aspectRatio and 0.827, and flips y,
            // e.g. the viewport centre maps to (0, 0) and the top edge gives y 0.827.
            double[] mouseToWorld = { ((-1 + 2 * (x / glWidth)) * aspectRatio * 0.827), (-((-1 + 2 * (y / glHeight)) * 0.827)) };
            return mouseToWorld;
        }

        public Point worldToScreen(double x, double y)
        {
            Point a = new Point(0.0f, 0.0f);

            // Integer division on glWidth and glHeight halves them with truncation, so odd sizes
            // lose half a pixel.
            x = (x * (glWidth / 2));
            y = (y * (glHeight / 2));

            int xpixel = (int)(x + glWidth / 2);
            int ypixel = (int)((glHeight / 2) - y);

            // Adds the viewport corner and fixed offsets of 10 and 7 pixels, e.g. world x 0
            // becomes glWidth/2 + glCornerX - 10.
            xpixel += glCornerX - 10;
            ypixel += glCornerY - 7;

            a.X = xpixel;
            a.Y = ypixel;

            return a;
        }

        /// <summary>
        /// Axis-aligned rectangle used as a drag strip; Contains uses strict comparisons, so points
        /// exactly on its border fall outside.
        /// </summary>
        internal class DragArea : Element
        {
            public Vector2 btm_left;
            public Vector2 btm_right;
            public Vector2 top_left;
            public Vector2 top_right;

            public DragArea(float startingX, float startingY, float width, float height)
            {
                this.btm_left = new Vector2(startingX, startingY);
                this.btm_right = new Vector2(startingX + width, startingY);
                this.top_left = new Vector2(startingX, startingY + height);
                this.top_right = new Vector2(startingX + width, startingY + height);
            }

            internal bool Contains(double x, double y)
            {
                if (x > btm_left.X && x < btm_right.X && y > btm_left.Y && y < top_left.Y)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
