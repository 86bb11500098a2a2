/*
 * Copies one support's settings for the report. Its type becomes text, and the count, spacings,
 * plate size, et, hasLeverArm flag, dmortar and tfix are taken over unchanged.
 */
namespace ZALNERIA.Pdf
{
    public class PdfSupport 
    {
        public string type { get; set; }
        public int n_support { get; set; }
        public double ss { get; set; }
        public double s1 { get; set; }
        public double s2 { get; set; }
        public double plateWidth { get; set; }
        public double plateHeight { get; set; }
        public double et { get; set; }
        public bool hasLeverArm { get; set; }
        public double dmortar { get; set; }
        public double tfix { get; set; }

        /// <summary>
        /// Unlike PdfFrame, ss, s1 and s2 are not divided by 100 here, so they keep the unit used
        /// by the project support.
        /// </summary>
        public PdfSupport(ZALNERIA.Project.Support support)
        {
            this.type = support.type.ToString();
            this.n_support = support.n_support;
            this.ss = support.ss;
            this.s1 = support.s1;
            this.s2 = support.s2;
            this.plateHeight = support.plateHeight;
            this.plateWidth = support.plateWidth;
            this.et = support.et;
            this.hasLeverArm = support.hasLeverArm;
            this.dmortar = support.dmortar;
            this.tfix = support.tfix;
        }
    }
}
