/*
 * Copies the two partial safety factors, gammaG and gammaQ, from the project unchanged.
 */
using ZALNERIA.Project;

namespace ZALNERIA.Pdf
{
    public class PdfSafetyFactors
    {
        public double gammaG { get; set; }
        public double gammaQ { get; set; }

        public PdfSafetyFactors(SafetyFactors safetyFactors)
        {
            this.gammaG = safetyFactors.gammaG;
            this.gammaQ = safetyFactors.gammaQ;
        }
    }
}
