/*
 * Plain data holder for a zone's frame settings, with a default constructor and a copy
 * constructor. The default constructor zeroes every number, empties the name and clears
 * advancedInput.
 */
namespace ZALNERIA.Project
{
    public class Frame
    {
        public FrameType type { get; set; }
        public string name { get; set; }
        public int n1 { get; set; }
        public int n2 { get; set; }
        public double s1 { get; set; }
        public double s2 { get; set; }
        public double gpm1 { get; set; }
        public double gpm2 { get; set; }
        public double ef { get; set; }
        public bool advancedInput { get; set; }
        public double inertiaMomentum { get; set; }
        public double elasticModulus { get; set; }
        public double elasticSectionModulus { get; set; }
        public double stress { get; set; }

        public Frame()
        {
            // -1 matches none of H1, V1, H2 or V2 (values 0 to 3), so a new frame starts with no
            // named type.
            this.type = (FrameType)(-1);
            this.name = "";
            this.n1 = 0;
            this.n2 = 0;
            this.s1 = 0;
            this.s2 = 0;
            this.gpm1 = 0;
            this.gpm2 = 0;
            this.advancedInput = false;
            this.inertiaMomentum = 0;
            this.elasticModulus = 0;
            this.elasticSectionModulus = 0;
            this.stress = 0;
            this.ef = 0;
        }

        /// <summary>
        /// Copies all 14 properties, so Zone and Base clones never share a Frame; a null source
        /// throws.
        /// </summary>
        public Frame(Frame SourceFrame)
        {
            this.type = SourceFrame.type;
            this.name = SourceFrame.name;
            this.n1 = SourceFrame.n1;
            this.n2 = SourceFrame.n2;
            this.s1 = SourceFrame.s1;
            this.s2 = SourceFrame.s2;
            this.gpm1 = SourceFrame.gpm1;
            this.gpm2 = SourceFrame.gpm2;
            this.advancedInput = SourceFrame.advancedInput;
            this.inertiaMomentum = SourceFrame.inertiaMomentum;
            this.elasticModulus = SourceFrame.elasticModulus;
            this.elasticSectionModulus = SourceFrame.elasticSectionModulus;
            this.stress = SourceFrame.stress;
            this.ef = SourceFrame.ef;
        }
    }
}
