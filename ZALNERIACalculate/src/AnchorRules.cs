using System;
using System.Collections.Generic;

namespace ZALNERIA.Calculate
{
    /// <summary>
    /// The rules by which an anchor's approval data covers a project, on plain values, shared by
    /// the anchor validation of ZALNERIA and ZALDETIX. Each reason is the word ID that names it;
    /// thicknesses, spacings and edge distances are compared in millimetres.
    /// </summary>
    public static class AnchorRules
    {
        public const int ConcreteClass = 1320;
        public const int Temperature = 1321;
        public const int Thickness = 1322;
        public const int BaseMaterial = 1323;
        public const int FixtureThickness = 1324;
        public const int Spacing = 1325;
        public const int EdgeDistance = 1326;

        /// <summary>
        /// fck is 0 for a class name the calculation does not know. C12/15 and C16/20 need their
        /// own approval; the higher classes need the C20/25 one.
        /// </summary>
        public static void CheckConcreteClass(string concreteClass, double fck, bool c1215, bool c1620, bool c2025, List<int> reasons)
        {
            bool approved;
            if (concreteClass == "C12/15")
            {
                approved = c1215;
            }
            else if (concreteClass == "C16/20")
            {
                approved = c1620;
            }
            else
            {
                approved = c2025;
            }
            if (fck <= 0 || !approved)
            {
                reasons.Add(ConcreteClass);
            }
        }

        /// <summary>
        /// A resistance of -1 is what the temperature lookup gives when no range of the family
        /// covers the project.
        /// </summary>
        public static void CheckTemperature(double resistance, List<int> reasons)
        {
            if (resistance < 0)
            {
                reasons.Add(Temperature);
            }
        }

        /// <summary>
        /// Member thickness against hmin; a project without thickness (0) has none to test.
        /// </summary>
        public static void CheckThickness(double thickness, double hmin, List<int> reasons)
        {
            if (thickness > 0 && thickness < hmin)
            {
                reasons.Add(Thickness);
            }
        }

        /// <summary>
        /// Whether two anchors of the fixing point are closer than smin1 across and smin2 up.
        /// toMillimetres turns the positions' unit into millimetres.
        /// </summary>
        public static bool TooClose(CalcFixingPoints point, double toMillimetres, double smin1, double smin2)
        {
            for (int a = 0; a < point.anchors.Count; a++)
            {
                for (int b = a + 1; b < point.anchors.Count; b++)
                {
                    if (Millimetres(Math.Abs(point.anchors[b].position.X - point.anchors[a].position.X), toMillimetres) < smin1
                        && Millimetres(Math.Abs(point.anchors[b].position.Y - point.anchors[a].position.Y), toMillimetres) < smin2)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Whether an anchor's distance c to a free edge is below cmin.
        /// </summary>
        public static bool TooNearEdge(double c, double toMillimetres, double cmin)
        {
            return Millimetres(c, toMillimetres) < cmin;
        }

        /// <summary>
        /// A distance in millimetres, to a thousandth, so that a spacing typed equal to the limit
        /// is not lost to rounding.
        /// </summary>
        private static double Millimetres(double length, double toMillimetres)
        {
            return Math.Round(length * toMillimetres, 3);
        }
    }
}
