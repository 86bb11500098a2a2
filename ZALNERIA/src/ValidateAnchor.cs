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
        public const int ConcreteClass = AnchorRules.ConcreteClass;
        public const int Temperature = AnchorRules.Temperature;
        public const int Thickness = AnchorRules.Thickness;
        public const int BaseMaterial = AnchorRules.BaseMaterial;
        public const int FixtureThickness = AnchorRules.FixtureThickness;
        public const int Spacing = AnchorRules.Spacing;
        public const int EdgeDistance = AnchorRules.EdgeDistance;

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
                AnchorRules.CheckConcreteClass(project.material.concreteClass, anchor.fck, anchor.C1215, anchor.C1620, anchor.C2025, reasons);
                // SetNrkp gives -1 when no temperature range of the family covers the project.
                AnchorRules.CheckTemperature(anchor.nrkp, reasons);
                CheckLayout(project, result.frames, anchor.hmin, anchor.smin, anchor.smin, anchor.cmin, anchor.tfixmin, anchor.tfixmax, reasons);
            }
            else if (anchor.anchorBaseMaterial == null || anchor.anchorBulk_Strenght == null)
            {
                reasons.Add(BaseMaterial);
            }
            else
            {
                AnchorRules.CheckTemperature(anchor.anchorBulk_Strenght.frk, reasons);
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
                AnchorRules.CheckConcreteClass(project.material.concreteClass, calc.fck, calc.C1215, calc.C1620, calc.C2025, reasons);
            }
            else if (calc.anchorBaseMaterial == null || calc.anchorBulk_Strenght == null)
            {
                reasons.Add(BaseMaterial);
                return reasons;
            }
            AnchorRules.CheckTemperature(calc.frk, reasons);
            CheckLayout(project, calc.framesList, calc.hmin, calc.smin, calc.smin, calc.cmin, calc.tfixmin, calc.tfixmax, reasons);
            return reasons;
        }

        /// <summary>
        /// Member thickness against hmin; per fixing point the anchors' spacing against smin (two
        /// anchors are too close when they are closer than smin1 across and smin2 up), and their
        /// distance to every free edge of their zone (border or null zone) against cmin; on lever
        /// arm supports tfix within the assortment's range (AnchorRules). Each reason is added once.
        /// </summary>
        private static void CheckLayout(Base project, List<CalcFrame> frames, double hmin, double smin1, double smin2, double cmin, double tfixmin, double tfixmax, List<int> reasons)
        {
            AnchorRules.CheckThickness(project.material.thickness, hmin, reasons);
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
                        if (AnchorRules.TooClose(point, 1000, smin1, smin2))
                        {
                            spacing = true;
                        }
                        for (int a = 0; a < point.anchors.Count; a++)
                        {
                            double x = point.anchors[a].position.X;
                            double y = point.anchors[a].position.Y;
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
                                if (AnchorRules.TooNearEdge(c, 1000, cmin))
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
