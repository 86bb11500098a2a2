/*
 * Converts one project column into its report form: the rectangle becomes a PdfRectangle, and each
 * zone becomes a PdfZone in the same order.
 */
using System.Collections.Generic;

namespace ZALNERIA.Pdf
{
    public class PdfColumn
    {
        public PdfRectangle columnRect { get; set; }
        public List<PdfZone> zoneList { get; set; }
        public PdfColumn(ZALNERIA.Project.Column col)
        {
            this.columnRect = new PdfRectangle(col.columnRect);
            this.zoneList = new List<PdfZone>();
            for (int j = 0; j < col.zoneList.Count; j++)
            {
                this.zoneList.Add(new PdfZone(col.zoneList[j]));
            }
        }
    }
}
