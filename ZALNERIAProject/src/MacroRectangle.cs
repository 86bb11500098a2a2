/*
 * Models the whole project area: an outer rectangle, a depth, and columns that split the
 * rectangle's width into equal slices. The sizing constructor lays the columns out left to right.
 * The copy constructor clones the rectangle, the depth and every column.
 */
using System.Collections.Generic;

namespace ZALNERIA.Project
{
    public class MacroRectangle
    {
        public Rectangle macroRect { get; set; }
        public double depth { get; set; }
        
        public List<Column> columnList { get; set; }

        public MacroRectangle()
        {
            //nothing
        }

        public MacroRectangle(Rectangle rect, int cols = 1, double d = 500)
        {
            this.macroRect = new Rectangle(rect.GetStartingPoint(), rect.GetWidth(), rect.GetHeight());
            this.columnList = new List<Column>();
            double temp = 0.0;
            this.depth = d;

            // Each column gets width/cols and the full height, and temp advances by that width.
            // Example: a 2000-wide area with cols = 2 gives columns at x+0 and x+1000, each 1000
            // wide. With cols of 0 or less, no columns are added.
            for (int i = 0; i < cols; i++)
            {
                this.columnList.Add(new Column(new Rectangle(new Point(this.macroRect.GetStartingPoint().X + temp, this.macroRect.GetStartingPoint().Y), this.macroRect.GetWidth() / cols, this.macroRect.GetHeight())));
                temp = temp + (this.macroRect.GetWidth() / cols);
            }
        }

        public MacroRectangle(MacroRectangle sourceMacroRectangle)
        {
            this.macroRect = new Rectangle(sourceMacroRectangle.macroRect);
            this.depth = sourceMacroRectangle.depth;
            this.columnList = new List<Column>();
            foreach(Column c in sourceMacroRectangle.columnList)
            {
                this.columnList.Add(new Column(c)); 
            }
        }

        public double GetDepth()
        {
            return this.depth;
        }
    }
}
