/*
 * Computes the total area covered by a set of rectangles, counting overlapping regions once, by
 * inclusion–exclusion. Rectangles are collected in a list, and Calculate walks it, adding each
 * area. It then recurses into intersections with later rectangles, flipping the sign at each
 * depth. CalcRectangle supplies each rectangle's area and its intersection with another rectangle.
 */
using System;
using System.Collections.Generic;

namespace ZALNERIA.Calculate
{
    public class AreaCalculator
    {
        private List<CalcRectangle> rectangles = new List<CalcRectangle>();

        public void AddRectangle(double x, double y, double width, double height)
        {
            rectangles.Add(new CalcRectangle(x, y, width, height));
        }

        public void AddRectangle(CalcRectangle rect)
        {
            rectangles.Add(rect);
        }

        /// <summary>
        /// Each rectangle starts a recursion with sign +1 and only looks at rectangles after it, so
        /// each combination of rectangles is counted once. For (0,0,2,2) and (1,1,2,2): 4 − 1 from
        /// the overlap, plus 4, gives 7.
        /// </summary>
        public double Calculate()
        {
            double area = 0;

            for(int i = 0; i<rectangles.Count; i++)
            {
                area += Calculate(rectangles[i], 1, i+1);
            }

            return area;
        }

        /// <summary>
        /// Adds this region's signed area. For every later rectangle it overlaps, the overlap
        /// region recurses with the opposite sign, starting past that rectangle. Heavily
        /// overlapping sets can therefore cost time exponential in the count.
        /// </summary>
        private double Calculate(CalcRectangle currentRectangle, int inclusionExclusion, int nextRectangle)
        {
            double area = currentRectangle.Area() * inclusionExclusion;
            for (; nextRectangle < rectangles.Count; nextRectangle++)
            {
                CalcRectangle overlap = currentRectangle.FindOverlap(rectangles[nextRectangle]);
                if (overlap != null)
                {
                    area += Calculate(overlap, inclusionExclusion * -1, nextRectangle + 1);
                }
            }
            return area;
        }
    }


    public class CalcRectangle 
    {
        public readonly double x;
        public readonly double y;
        public readonly double width;
        public readonly double height;
        public double qx, qy;

        public CalcRectangle(double x, double y, double width, double height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            // qx and qy are the rectangle's centre, for example x = 1, width = 4 gives qx = 3.
            this.qx = (x + (x + width))/2;
            this.qy = (y + (y+height))/2;
        }

        public CalcRectangle(CalcRectangle sourceRectangle)
        {
            x = sourceRectangle.x;
            y = sourceRectangle.y;
            width = sourceRectangle.width;
            height = sourceRectangle.height;
            qx = sourceRectangle.qx;
            qy = sourceRectangle.qy;
        }

        public double Area()
        {
            return width * height;
        }

        public CalcRectangle FindOverlap(CalcRectangle other)
        {
            double leftBoundary = Math.Max(x, other.x);
            double rightBoundary = Math.Min(x + this.width, other.x + other.width);
            double topBoundary = Math.Max(y, other.y);
            // Despite its name, this holds the overlap's height: the lower of the two far y edges
            // minus the larger start y.
            double bottomBoundary = Math.Min(y + height, other.y + other.height) - topBoundary;
            double width = rightBoundary - leftBoundary;

            // Using >= means rectangles that only touch yield a zero-area overlap rather than
            // null, and the recursion continues through it adding zero.
            if (bottomBoundary >= 0 && width >= 0)
            {
                return new CalcRectangle(leftBoundary, topBoundary, width, bottomBoundary);
            }
            return null;
        }
     
    }                
      
}
