/*
 * Takes a project rectangle's four corners, area, perimeter, size and centroid for the report.
 * Height and width are divided by 100 and area by 10000, while the corner points, centroid and
 * perimeter keep the source units.
 */
namespace ZALNERIA.Pdf
{
    public class PdfRectangle 
    {
        public PdfPoint left_btm { get; set; }
        public PdfPoint right_btm { get; set; }
        public PdfPoint right_top { get; set; }
        public PdfPoint left_top { get; set; }
        public double area { get; set; }
        public double perimeter { get; set; }
        public double height { get; set; }
        public double width { get; set; }
        public PdfPoint centroid { get; set; }

        public PdfRectangle(ZALNERIA.Project.Rectangle rectangle)
        {
            this.left_btm = new PdfPoint(rectangle.GetLeftBot());
            this.left_top = new PdfPoint(rectangle.GetLeftTop());
            this.right_btm = new PdfPoint(rectangle.GetRightBot());
            this.right_top = new PdfPoint(rectangle.GetRightTop());
            // Dividing by 10000 matches the per-side division by 100: a 200 by 300 rectangle has
            // area 60000, which becomes 6, consistent with a width of 2 and a height of 3.
            this.area = rectangle.GetArea()/10000;
            this.perimeter = rectangle.GetPerimeter();
            this.height = convertFromCMtoM(rectangle.GetHeight());
            this.width = convertFromCMtoM(rectangle.GetWidth());
            this.centroid = new PdfPoint(rectangle.getCentroid());
        }

        private double convertFromCMtoM(double cm)
        {
            return cm / 100;
        }
    }
}
