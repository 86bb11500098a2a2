/*
 * Plain data for a zone's support: one of four support types plus a count, spacings, plate size
 * and other dimensions, with a default constructor and a copy constructor that copies all eleven
 * properties.
 */
namespace ZALNERIA.Project
{
    public enum SupportType
    {
        SYM_M, SYM_S, NSYM_M, NSYM_S
    }

    public class Support
    {

        public SupportType type { get; set; }
        public int n_support { get; set; }
        public double ss { get; set; }
        public double s1 { get; set; }
        public double s2 { get; set; }
        /// <summary>
        /// Zone.calcReducedHeight and calcReducedBase read plateHeight and plateWidth when asked
        /// for support values, so the 0 defaults make them subtract only the fixed 45 margins.
        /// </summary>
        public double plateWidth { get; set; }
        public double plateHeight { get; set; }
        public double et { get; set; }
        public bool hasLeverArm { get; set; }
        public double dmortar { get; set; }
        public double tfix { get; set; }

        /// <summary>
        /// Every number starts at 0 except et at 100; type is cast from -1, which matches none of
        /// the four SupportType members (0 to 3).
        /// </summary>
        public Support()
        {
            this.type = (SupportType)(-1);
            this.n_support = 0;
            this.ss = 0;
            this.s1 = 0;
            this.s2 = 0;
            this.plateWidth = 0;
            this.plateHeight = 0;
            this.et = 100;
            this.hasLeverArm = false;
            this.dmortar = 0;
            this.tfix = 0;
        }

        public Support(Support SourceSupport)
        {
            this.type = SourceSupport.type;
            this.n_support = SourceSupport.n_support;
            this.ss = SourceSupport.ss;
            this.s1 = SourceSupport.s1;
            this.s2 = SourceSupport.s2;
            this.plateWidth = SourceSupport.plateWidth;
            this.plateHeight = SourceSupport.plateHeight;
            this.et = SourceSupport.et;
            this.hasLeverArm = SourceSupport.hasLeverArm;
            this.dmortar = SourceSupport.dmortar;
            this.tfix = SourceSupport.tfix;
        }
    }
}
