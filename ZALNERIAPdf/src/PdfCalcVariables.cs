/*
 * Three flags for which calculation methods the report covers; the parameterless constructor sets
 * all three false, and the other constructor takes each flag as given.
 */
namespace ZALNERIA.Pdf
{
    public class PdfCalcVariables
    {
        public bool methodA { get; set; }
        public bool methodB { get; set; }
        public bool methodC { get; set; }

        public PdfCalcVariables()
        {
            this.methodB = this.methodC = this.methodA = false;
        }
        public PdfCalcVariables(bool methodA, bool methodB, bool methodC)
        {
            this.methodA = methodA;
            this.methodB = methodB;
            this.methodC = methodC;
        }
    }
}
