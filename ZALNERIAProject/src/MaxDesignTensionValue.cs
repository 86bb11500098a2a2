/*
 * Pair of design tension limits; Base defaults them to 3 and 4.5.
 */
namespace ZALNERIA.Project
{
    public struct MaxDesignTensionValue
    {
        public double n3_3 { get; set; }
        public double n3_over { get; set; }
    }
}
