/*
 * Axis-aligned rectangle defined by its lower-left corner, width and height, from which it stores
 * the other three corners, the centroid, the area and the perimeter. The constructors and
 * UpdateRectangle compute all of these at once, so the cached values stay in step only when the
 * shape changes through those paths. The corner, size and centroid properties are protected but
 * marked JsonProperty, so Newtonsoft.Json writes and reads them; area and perimeter are unmarked
 * fields and are not saved.
 */
using Newtonsoft.Json;

namespace ZALNERIA.Project
{
    public class Rectangle
    {
        [JsonProperty]
        protected Point left_btm { get; set; }
        [JsonProperty]
        protected Point right_btm { get; set; }
        [JsonProperty]
        protected Point right_top { get; set; }
        [JsonProperty]
        protected Point left_top { get; set; }
        [JsonProperty]
        protected double height { get; set; }
        [JsonProperty]
        protected double width { get; set; }
        [JsonProperty]
        protected Point centroid { get; set; }

        protected double area;
        protected double perimeter;

        /// <summary>
        /// Example: start (0,0), width 2000 and height 1500 give corners (0,1500), (2000,0) and
        /// (2000,1500), area 3,000,000, perimeter 7000 and centroid (1000,750). The passed point is
        /// assigned to left_btm as is, while the other corners are new Points.
        /// </summary>
        public Rectangle(Point startingPoint, double width, double height)
        {
            this.left_btm = startingPoint;
            this.width = width;
            this.height = height;
            this.left_top = new Point(startingPoint.X, startingPoint.Y + height);
            this.right_btm = new Point(startingPoint.X + width, startingPoint.Y);
            this.right_top = new Point(startingPoint.X + width, startingPoint.Y + height);
            CalcAreaPerimeter();
            CalcCentroid();
        }

        /// <summary>
        /// Recomputes area, perimeter and centroid instead of reading them, so it also fills values
        /// that a deserialized source lacks.
        /// </summary>
        public Rectangle(Rectangle sourceRectangle)
        {
            this.left_btm = new Point(sourceRectangle.left_btm.X, sourceRectangle.left_btm.Y);
            this.width = sourceRectangle.width;
            this.height = sourceRectangle.height;
            this.left_top = new Point(sourceRectangle.left_top.X, sourceRectangle.left_top.Y);
            this.right_btm = new Point(sourceRectangle.right_btm.X, sourceRectangle.right_btm.Y);
            this.right_top = new Point(sourceRectangle.right_top.X, sourceRectangle.right_top.Y);
            CalcAreaPerimeter();
            CalcCentroid();
        }

        /// <summary>
        /// A Rectangle built this way and then filled from JSON reports 0 from GetArea and
        /// GetPerimeter, since nothing recomputes them.
        /// </summary>
        public Rectangle()
        {
            //nothing
        }

        /// <summary>
        /// Averages the bottom corners' x values and the right corners' y values, so it must run
        /// after the corners are set.
        /// </summary>
        protected void CalcCentroid()
        {
            double x = ((this.right_btm.X + this.left_btm.X) / 2);
            double y = ((this.right_top.Y + this.right_btm.Y) / 2);

            this.centroid = new Point(x, y);
        }

        /// <summary>
        /// Repeats the first constructor's steps to move or resize an existing rectangle in place.
        /// </summary>
        public void UpdateRectangle(Point startingPoint, double width, double height)
        {
            this.left_btm = startingPoint;
            this.width = width;
            this.height = height;
            this.left_top = new Point(startingPoint.X, startingPoint.Y + height);
            this.right_btm = new Point(startingPoint.X + width, startingPoint.Y);
            this.right_top = new Point(startingPoint.X + width, startingPoint.Y + height);
            CalcAreaPerimeter();
            CalcCentroid();
        }

        private void CalcAreaPerimeter()
        {
            this.perimeter = this.height * 2 + this.width * 2;
            this.area = this.height * this.width;
        }

        public double GetArea()
        {
            return this.area;
        }

        public double GetPerimeter()
        {
            return this.perimeter;
        }

        public Point GetStartingPoint()
        {
            return this.left_btm;
        }

        public double GetWidth()
        {
            return this.width;
        }

        public double GetHeight()
        {
            return this.height;
        }

        public Point getCentroid()
        {
            return this.centroid;
        }

        public Point GetRightBot()
        {
            return this.right_btm;
        }

        public Point GetRightTop()
        {
            return this.right_top;
        }

        public Point GetLeftBot()
        {
            return this.left_btm;
        }

        public Point GetLeftTop()
        {
            return this.left_top;
        }

        /// <summary>
        /// Tests against the start point, width and height with strict inequalities, so points on
        /// an edge count as outside. With the 2000 by 1500 example, (0,750) gives false and
        /// (1000,750) gives true.
        /// </summary>
        public bool Contains(Point p)
        {
            if (p.X > GetStartingPoint().X && p.X < GetStartingPoint().X + GetWidth() &&
                    p.Y > GetStartingPoint().Y && p.Y < GetStartingPoint().Y + GetHeight())
                return true;
            else
                return false;
        }

    }

}
