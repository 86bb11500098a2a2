namespace ZALNERIA.Project
{
    // The project point of ZALNERIA is the one of ZALDETIX's project model (same shape, one class).
    public class Point : ZALDETIX.Project.Point
    {
        public Point() { }

        public Point(double X, double Y) : base(X, Y) { }
    }
}
