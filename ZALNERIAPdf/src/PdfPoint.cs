/*
 * Copies a point's X and Y as they are, with no conversion to metres.
 */
namespace ZALNERIA.Pdf
{
    public class PdfPoint
    {
        public double X { get; set; }
        public double Y { get; set; }

        public PdfPoint(ZALNERIA.Project.Point point)
        {
            X = point.X;
            Y = point.Y;
        }
    }
}
