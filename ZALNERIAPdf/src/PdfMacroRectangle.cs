/*
 * Report form of the project area: its rectangle, its depth divided by 100 like the other
 * centimetre-to-metre conversions, and one PdfColumn per project column in the original order.
 */
using System.Collections.Generic;

namespace ZALNERIA.Pdf
{
    public class PdfMacroRectangle 
    {
        public PdfRectangle macroRect { get; set; }
        public double depth { get; set; }

        public List<PdfColumn> columnList { get; set; }

        public PdfMacroRectangle(ZALNERIA.Project.MacroRectangle macroRectangle)
        {
            this.macroRect = new PdfRectangle(macroRectangle.macroRect);
            // For example, a depth of 30 becomes 0.3.
            this.depth = macroRectangle.depth / 100;

            this.columnList = new List<PdfColumn>();
            for (int i = 0; i < macroRectangle.columnList.Count; i++)
            {
                this.columnList.Add(new PdfColumn(macroRectangle.columnList[i]));
            }
        }
    }
}
