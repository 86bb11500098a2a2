/*
 * Two partial safety factors; Base defaults gammaG to 1.3 and gammaQ to 1.5.
 */
namespace ZALNERIA.Project
{
    public struct SafetyFactors
    {
        public double gammaG { get; set; }
        public double gammaQ { get; set; }

    }
}
