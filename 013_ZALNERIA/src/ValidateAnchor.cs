using System;
using System.Collections.Generic;
using ZALNERIA.Calculate;
using ZALNERIA.Project;

namespace ZALNERIA
{
    /// <summary>
    /// Decides, before an anchor is calculated, whether its approval data covers the project. Each
    /// item of the result is the word ID of one reason the anchor is unsuitable; DoCalc skips the
    /// calculation of an anchor with any. It runs after the anchor and material data are filled
    /// in, on the project in metres; thicknesses, spacings, edge distances and tfix are in
    /// millimetres.
    /// </summary>
    public static class ValidateAnchor
    {
        public const int ConcreteClass = 1320;
        public const int Temperature = 1321;
        public const int Thickness = 1322;
        public const int BaseMaterial = 1323;
        public const int FixtureThickness = 1324;
        public const int Spacing = 1325;
        public const int EdgeDistance = 1326;

        /// <summary>
        /// ETAG 020 anchors. Concrete given by class (negative material ID) uses the anchor's
        /// concrete values; a catalogued material uses the anchor's rows for that material, which
        /// are null when the anchor has none.
        /// </summary>
        public static List<int> StartValidateAnchor(Base project, ResultData result, AnchorData anchor, string assessment)
        {
            List<int> reasons = new List<int>();
            if (project.material.category == Category.A && project.material.ID < 0)
            {
                CheckConcreteClass(project.material.concreteClass, anchor.fck, anchor.C1215, anchor.C1620, anchor.C2025, reasons);
                // SetNrkp gives -1 when no temperature range of the family covers the project.
                if (anchor.nrkp < 0)
                {
                    reasons.Add(Temperature);
                }
                CheckLayout(project, result.frames, anchor.hmin, anchor.smin, anchor.smin, anchor.cmin, anchor.tfixmin, anchor.tfixmax, reasons);
            }
            else if (anchor.anchorBaseMaterial == null || anchor.anchorBulk_Strenght == null)
            {
                reasons.Add(BaseMaterial);
            }
            else
            {
                if (anchor.anchorBulk_Strenght.frk < 0)
                {
                    reasons.Add(Temperature);
                }
                AnchorBaseMaterialData bm = anchor.anchorBaseMaterial;
                CheckLayout(project, result.frames, bm.hmin, bm.smin1, bm.smin2, bm.cmin, anchor.tfixmin, anchor.tfixmax, reasons);
            }
            return reasons;
        }

        /// <summary>
        /// ETAG 001 anchors, which are approved for concrete only. frk is -1 when no temperature
        /// range covers the project (bonded anchors of methods B and C, and catalogued materials).
        /// </summary>
        public static List<int> StartValidateAnchor(Base project, ZALNERIA.ACP.Calculate.Calculate calc, string assessment)
        {
            List<int> reasons = new List<int>();
            if (project.material.category != Category.A)
            {
                reasons.Add(BaseMaterial);
                return reasons;
            }
            if (project.material.ID < 0)
            {
                CheckConcreteClass(project.material.concreteClass, calc.fck, calc.C1215, calc.C1620, calc.C2025, reasons);
            }
            else if (calc.anchorBaseMaterial == null || calc.anchorBulk_Strenght == null)
            {
                reasons.Add(BaseMaterial);
                return reasons;
            }
            if (calc.frk < 0)
            {
                reasons.Add(Temperature);
            }
            CheckLayout(project, calc.framesList, calc.hmin, calc.smin, calc.smin, calc.cmin, calc.tfixmin, calc.tfixmax, reasons);
            return reasons;
        }

        /// <summary>
        /// fck is 0 for a class name the calculation does not know. C12/15 and C16/20 need their
        /// own approval; the higher classes need the C20/25 one.
        /// </summary>
        private static void CheckConcreteClass(string concreteClass, double fck, bool c1215, bool c1620, bool c2025, List<int> reasons)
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
        /// A distance of the geometry (metres) in millimetres, to a thousandth, so that a spacing
        /// typed equal to the limit is not lost to rounding.
        /// </summary>
        private static double Millimetres(double metres)
        {
            return Math.Round(metres * 1000, 3);
        }

        /// <summary>
        /// Member thickness against hmin; per fixing point the anchors' spacing against smin (two
        /// anchors are too close when they are closer than smin1 across and smin2 up), and their
        /// distance to every free edge of their zone (border or null zone) against cmin; on lever
        /// arm supports tfix within the assortment's range. Each reason is added once.
        /// </summary>
        private static void CheckLayout(Base project, List<CalcFrame> frames, double hmin, double smin1, double smin2, double cmin, double tfixmin, double tfixmax, List<int> reasons)
        {
            if (project.material.thickness < hmin)
            {
                reasons.Add(Thickness);
            }
            bool spacing = false;
            bool edge = false;
            bool tfix = false;
            foreach (CalcFrame frame in frames)
            {
                Zone zone = project.projectArea.columnList[frame.GetColumnNumber()].zoneList[frame.GetZoneNumber()];
                Project.Rectangle rect = zone.zoneRect;
                if (zone.support.hasLeverArm && (zone.support.tfix < tfixmin || zone.support.tfix > tfixmax))
                {
                    tfix = true;
                }
                foreach (CalcBeam beam in frame.beams)
                {
                    foreach (CalcFixingPoints point in beam.support)
                    {
                        for (int a = 0; a < point.anchors.Count; a++)
                        {
                            double x = point.anchors[a].position.X;
                            double y = point.anchors[a].position.Y;
                            for (int b = a + 1; b < point.anchors.Count; b++)
                            {
                                if (Millimetres(Math.Abs(point.anchors[b].position.X - x)) < smin1 && Millimetres(Math.Abs(point.anchors[b].position.Y - y)) < smin2)
                                {
                                    spacing = true;
                                }
                            }
                            foreach (Edge e in zone.edgeList)
                            {
                                double c;
                                switch (e.border)
                                {
                                    case BorderSide.LEFT: c = x - rect.GetStartingPoint().X; break;
                                    case BorderSide.RIGHT: c = rect.GetStartingPoint().X + rect.GetWidth() - x; break;
                                    case BorderSide.BOTTOM: c = y - rect.GetStartingPoint().Y; break;
                                    default: c = rect.GetStartingPoint().Y + rect.GetHeight() - y; break;
                                }
                                if (Millimetres(c) < cmin)
                                {
                                    edge = true;
                                }
                            }
                        }
                    }
                }
            }
            if (tfix)
            {
                reasons.Add(FixtureThickness);
            }
            if (spacing)
            {
                reasons.Add(Spacing);
            }
            if (edge)
            {
                reasons.Add(EdgeDistance);
            }
        }
    }
}
