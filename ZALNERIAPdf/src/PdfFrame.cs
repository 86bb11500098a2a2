/*
 * Copies a project frame for the report and changes only s1 and s2, dividing them by 100 to go
 * from centimetres to metres; the type becomes text and every other number passes through
 * unchanged.
 */
namespace ZALNERIA.Pdf
{
    public class PdfFrame
    {
        public string type { get; set; }
        public int n1 { get; set; }
        public int n2 { get; set; }
        public double s1 { get; set; }
        public double s2 { get; set; }
        public double gpm1 { get; set; }
        public double gpm2 { get; set; }
        public double inertiaMomentum { get; set; }
        public double elasticModulus { get; set; }
        public double elasticSectionModulus { get; set; }
        public double stress { get; set; }
        public double ef { get; set; }

        public PdfFrame(ZALNERIA.Project.Frame frame)
        {
            this.type = frame.type.ToString();
            this.n1 = frame.n1;
            this.n2 = frame.n2;
            // For example, an s1 of 250 becomes 2.5; no other property of the frame is scaled.
            this.s1 = convertFromCMtoM(frame.s1);
            this.s2 = convertFromCMtoM(frame.s2);
            this.gpm1 = frame.gpm1;
            this.gpm2 = frame.gpm2;
            this.inertiaMomentum = frame.inertiaMomentum;
            this.elasticModulus = frame.elasticModulus;
            this.elasticSectionModulus = frame.elasticSectionModulus;
            this.stress = frame.stress;
            this.ef = frame.ef;
        }

        /// <summary>
        /// Plain division by 100 with no rounding, so 0 stays 0 and 5 becomes 0.05.
        /// </summary>
        private double convertFromCMtoM(double cm)
        {
            return cm / 100;
        }
    }
}
