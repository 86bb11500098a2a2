/*
 * A column is a rectangle plus the zones that divide it. A new column starts with one zone
 * covering the whole rectangle, and the copy constructor clones the rectangle and every zone.
 */
using System.Collections.Generic;

namespace ZALNERIA.Project
{
    public class Column
    {
        public Rectangle columnRect { get; set; }
        public List<Zone> zoneList { get; set; }

        /// <summary>
        /// Leaves columnRect and zoneList null, so both must be assigned before use.
        /// </summary>
        public Column()
        {
            //nothing
        }

        public Column(Rectangle rect)
        {
            // Builds a new Rectangle from rect's corner and size instead of storing rect itself.
            this.columnRect = new Rectangle(rect.GetStartingPoint(), rect.GetWidth(), rect.GetHeight());
            this.zoneList = new List<Zone>();
            this.zoneList.Add(new Zone(this.columnRect));
        }

        public Column(Column sourceColumn)
        {
            this.columnRect = new Rectangle(sourceColumn.columnRect);
            this.zoneList = new List<Zone>();
            foreach (Zone z in sourceColumn.zoneList)
            {
                this.zoneList.Add(new Zone(z));
            }
        }
    }
}
