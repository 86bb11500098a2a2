using System.Collections.Generic;
using System.Linq;
using ETICS.Data;
using ETICS.Project;

namespace ETICS
{
    /// <summary>
    /// One size of the datafile after the calculation: unsuitable when it has reasons (word IDs),
    /// otherwise calculated with its result. The window makes a ResultDataView row of each.
    /// </summary>
    public class CalcResult
    {
        public Calculate.Product product;
        public Assortment assortment;
        public List<int> reasons = new List<int>();
        public Calculate.ResultData result;
        public Calculate.EvalData evalData;
    }

    /// <summary>
    /// Runs the prechecks, then every size of every family of the datafile: the sizes the data
    /// rules out get their reasons, the others are calculated with their winning assortment.
    /// </summary>
    public static class DoCalc
    {
        // Each reason is the word of the input that rules the size out.
        public const int ReasonCategory = 1087;         // base material category
        public const int ReasonBaseMaterial = 1088;     // material name
        public const int ReasonBulkStrength = 1089;     // compressive strength
        public const int ReasonConcreteClass = 764;     // concrete class
        public const int ReasonSpacing = 1095;          // anchor spacing
        public const int ReasonEdgeDistance = 966;      // minimum edge distance
        public const int ReasonThickness = 1091;        // material thickness
        public const int ReasonDrillMode = 1106;        // drill mode
        public const int ReasonThinSkin = 1111;         // thin skin special case
        public const int ReasonLength = 1104;           // length of the plastic sleeve

        // The datafile's names of the drill modes, in the order of Project.DrillMode.
        private static readonly string[] drillModes = { "Rotary", "Hammer", "Rotary+Hammer" };

        public static List<CalcResult> calcResults;

        /// <summary>
        /// Returns false, with no results, when a precheck fails; its messages are then in
        /// OutputManager.
        /// </summary>
        public static bool DoCalculation(Base projectData, Datafile datafile)
        {
            calcResults = new List<CalcResult>();

            OutputManager.OutputManager.Clear();
            Prechecks.StartPrechecks(projectData);
            if (OutputManager.OutputManager.GetMessages(OutputManager.Level.Error).Count > 0)
            {
                return false;
            }

            // The load on one anchor comes from the area it carries: s1 x s2 in mm gives m²,
            // times the wind suction load [kN/m²] and its safety factor.
            double tribarea = projectData.projectArea.layout.s1 * projectData.projectArea.layout.s2 / 1000000;
            double ned = projectData.loads.N * projectData.loads.yq * tribarea;

            foreach (Family family in datafile.families.OrderBy(x => x.Sort))
            {
                foreach (AnchorSize anchor in family.anchors.OrderBy(x => x.Sort))
                {
                    CalcResult res = new CalcResult();
                    res.product = new Calculate.Product(family, anchor, anchor.assortments.OrderBy(x => x.La).ToList());
                    Anchor_BulkStrength values = ValidateAnchor(projectData, res.product, res.reasons);

                    if (res.reasons.Count > 0)
                    {
                        // An unsuitable row still shows an article: the winning one, or else the
                        // longest.
                        res.assortment = res.product.winningAssortment ?? res.product.assortmentList.LastOrDefault() ?? new Assortment();
                    }
                    else
                    {
                        res.product.anchor_bulkStrength = values;
                        Calculate.Calculate calc = new Calculate.Calculate();
                        calc.evalData.tribarea = tribarea;
                        calc.evalData.ned = ned;
                        res.result = calc.StartCalc(projectData, values);
                        res.evalData = calc.evalData;
                    }
                    calcResults.Add(res);
                }
            }
            return true;
        }

        /// <summary>
        /// Adds a reason for each rule of the data the size fails, sets the winning assortment and
        /// returns the load values for the project's base material (null when there are none).
        /// </summary>
        private static Anchor_BulkStrength ValidateAnchor(Base projectData, Calculate.Product prod, List<int> reasons)
        {
            AnchorSize anchor = prod.anchor;
            Project.BaseMaterial material = projectData.baseMaterial;
            Anchor_BulkStrength values;

            bool[] categories = { anchor.CategoryA, anchor.CategoryB, anchor.CategoryC, anchor.CategoryD, anchor.CategoryE };
            if (!categories[(int)material.category])
            {
                reasons.Add(ReasonCategory);
            }

            // Concrete given only by its class has no material ID. C12/15 takes the C12/15 values,
            // every stronger class the C16/20 ones.
            if (material.ID < 0 && material.concreteClass != "")
            {
                values = material.concreteClass == "C12/15" ? anchor.anchor_bulkStrength_C1215 : anchor.anchor_bulkStrength_C1620;
                if (values == null)
                {
                    reasons.Add(ReasonConcreteClass);
                }
            }
            else
            {
                if (!anchor.anchor_baseMatarials.Exists(x => x.BaseMaterialID == material.ID))
                {
                    reasons.Add(ReasonBaseMaterial);
                }
                values = anchor.anchor_bulkStrengths.Find(x => x.Bulk_StrengthID == material.bulkStrengthID);
                if (values == null)
                {
                    reasons.Add(ReasonBulkStrength);
                }
            }

            if (values != null)
            {
                Layout layout = projectData.projectArea.layout;
                if ((decimal)layout.s1 < values.Smin || (decimal)layout.s2 < values.Smin)
                {
                    reasons.Add(ReasonSpacing);
                }
                if ((decimal)layout.cMin < values.Cmin)
                {
                    reasons.Add(ReasonEdgeDistance);
                }
                // A thin skin needs only its own minimum thickness.
                if ((decimal)material.thickness < (material.specialCase ? values.HminTS : values.h))
                {
                    reasons.Add(ReasonThickness);
                }
                // Every mode the project drills with must be among the modes of the values.
                string[] allowed = (values.DrillMode ?? "").Split('+');
                if (!drillModes[(int)material.drillMode].Split('+').All(x => allowed.Contains(x)))
                {
                    reasons.Add(ReasonDrillMode);
                }
                if (material.specialCase && !values.ApprovedSpecialThinSkin)
                {
                    reasons.Add(ReasonThinSkin);
                }
            }

            // The shortest sleeve that crosses the layers and still reaches the anchorage depth
            // wins.
            EticsLayers layers = projectData.projectArea.eticsLayers;
            double crossed = layers.tTol + layers.hd + (projectData.applicationType == ApplicationType.PROFILES ? layers.tProfile : 0);
            prod.winningAssortment = prod.assortmentList.Find(x => x.La >= (decimal)crossed + anchor.hef);
            if (prod.winningAssortment == null)
            {
                reasons.Add(ReasonLength);
            }

            return values;
        }
    }
}
