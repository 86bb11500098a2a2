/*
 * Copies the two maximum design tension values, n3_3 and n3_over, from the project unchanged.
 */
using ZALNERIA.Project;

namespace ZALNERIA.Pdf
{
    public class PdfMaxDesignTensionValue
    {
        public double n3_3 { get; set; }
        public double n3_over { get; set; }

        public PdfMaxDesignTensionValue(MaxDesignTensionValue maxDesignTensionValue)
        {
            this.n3_3 = maxDesignTensionValue.n3_3;
            this.n3_over = maxDesignTensionValue.n3_over;
        }
    }
}
