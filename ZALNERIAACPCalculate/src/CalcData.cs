/*
 * Holds everything the ACP calculation produces for one fixing point, plus the project input it
 * reads and two geometry helpers. CalcData is the root of the results: its constructor creates one
 * object per failure mode, and each of those keeps per-anchor utilisation lists and, for the
 * group-based checks, a list of groups, each with its own values object. TotalCombined then
 * gathers the per-anchor utilisations of every mode and the winning indices. CalcProjectData and
 * AnchorLayout carry the input side. ConvexHull sorts points and uses Point.Area2 to keep only
 * left turns.
 */
using System.Collections.Generic;
using System.Linq;

using ZALNERIA.Calculate;

namespace ZALNERIA.ACP.Calculate
{
    /// <summary>
    /// Result of one fixing point: the loads per anchor (in anchor order) and every failure check.
    /// </summary>
    public class CalcData
    {
        /// <summary>
        /// These per-anchor lists are indexed by anchor position, so they must be filled in the
        /// same anchor order to stay aligned with each other.
        /// </summary>
        public List<double> tensionLoadOnAnchor;
        public List<double> ShearLoadX;
        public List<double> ShearLoadY;
        public List<double> ShearOnAnchor;
        public List<double> ShearAngleOnAnchor;
        public List<double> combinedLoadOnAnchor;
        public List<string> unsuitableReasonList;

        public int Verdict;
        /// <summary>
        /// The index is into the per-anchor lists above. frameIndex, beamIndex and supportIndex
        /// locate the fixing point this result belongs to.
        /// </summary>
        public int winningAnchorIndex;
        public int frameIndex;
        public int beamIndex;
        public int supportIndex;

        public double maxTotaBetalMultipleUse;
        public double vgsdtot;
        public double ngsd2tot;

        public TensionSteelFailure tensionSteelFailure;
        public TensionPulloutFailure tensionPulloutFailure;
        /// <summary>
        /// ConcreteConeFailure is reused for five results here: the tension cone, dev5, the shear
        /// cone and the method B and C verifications. Which of its members each one fills is
        /// decided by the code that writes it.
        /// </summary>
        public ConcreteConeFailure tensionConcreteConeFailure;
        public ConcreteConeFailure dev5ConcreteConeFailure;
        public CombinedFailure tensionCombinedFailure;
        public SplittingFailure tensionsplittingFailure;

        public ShearSteelFailure shearSteelFailure;
        public ShearLeverSteelFailure shearLeverSteelFailure;
        public ShearPryoutFailure shearPryoutFailure;
        public ConcreteConeFailure shearConcreteConeFailure;
        public CombinedFailure shearCombinedFailure;
        /// <summary>
        /// Starts empty and gets one ConcreteEdgeCase per shear case at a close edge.
        /// </summary>
        public List<ConcreteEdgeCase> edgeCaseList;

        public ConcreteConeFailure methodBVerifications;
        public ConcreteConeFailure methodCVerifications;

        public TotalCombined totalCombined;

        /// <summary>
        /// Every list and nested result object is created here, so callers can add to them straight
        /// away. The values objects inside groups and failure bodies are not created and stay null
        /// until assigned.
        /// </summary>
        public CalcData()
        {
            tensionLoadOnAnchor = new List<double>();
            ShearLoadX = new List<double>();
            ShearLoadY = new List<double>();
            ShearOnAnchor = new List<double>();
            ShearAngleOnAnchor = new List<double>();
            combinedLoadOnAnchor = new List<double>();
            unsuitableReasonList = new List<string>();

            tensionSteelFailure = new TensionSteelFailure();
            tensionPulloutFailure = new TensionPulloutFailure();
            tensionConcreteConeFailure = new ConcreteConeFailure();
            dev5ConcreteConeFailure = new ConcreteConeFailure();
            tensionCombinedFailure = new CombinedFailure();
            tensionsplittingFailure = new SplittingFailure();

            shearSteelFailure = new ShearSteelFailure();
            shearLeverSteelFailure = new ShearLeverSteelFailure();
            shearPryoutFailure = new ShearPryoutFailure();
            shearConcreteConeFailure = new ConcreteConeFailure();
            shearCombinedFailure = new CombinedFailure();
            edgeCaseList = new List<ConcreteEdgeCase>();

            methodBVerifications = new ConcreteConeFailure();
            methodCVerifications = new ConcreteConeFailure();

            totalCombined = new TotalCombined();
        }
    }

    public class TensionSteelFailure
    {
        /// <summary>
        /// A new instance has every double at 0 and an empty list, so a check that is never run
        /// reads as zero.
        /// </summary>
        public List<double> betanSteel = new List<double>();
        public double alphaseis, gammanrks, nrks, nrds;
    }

    public class TensionPulloutFailure
    {
        public List<double> betanPullout = new List<double>();
        public double alphaseis, gammanrkp, local_nrkp, psic, nrdp;
    }

    public class ShearSteelFailure
    {
        public List<double> betasSteel = new List<double>();
        public double gammavrks, vrks, vrds, alphaseis, alphagap, k51;
    }

    public class ShearLeverSteelFailure
    {
        public List<double> vrksla = new List<double>();
        public List<double> betasSfla = new List<double>();
        public List<double> vrds = new List<double>();
        public double gammam0rks, m0rks, alpham;
    }

    public class ShearPryoutFailure
    {
        public List<double> betasPryout = new List<double>();
        public string origin;
        public double nrkc, nrkpb, k3, gammavrkcp, alphagap, alphaseis;
    }

    /// <summary>
    /// Concrete cone check (also the method B and C verifications): the values shared by all
    /// groups, the groups, and the per-anchor results of methods B and C.
    /// </summary>
    public class ConcreteConeFailure
    {
        public double hdeff, sdcrn, cdcrn, a0cn;
        /// <summary>
        /// Each group lists the anchor IDs it covers. Its TensConFailVal stays null until a values
        /// object is assigned.
        /// </summary>
        public List<ConcreteConeFailureGroup> concreteConeFailureGroup = new List<ConcreteConeFailureGroup>();
        public List<double> vrksla = new List<double>();
        public List<double> betaf = new List<double>();
        /// <summary>
        /// These lists run per anchor alongside vrksla and betaf, for the method B and C results.
        /// </summary>
        public List<bool> noleverflag = new List<bool>();
        public double frd;
    }

    public class ConcreteConeFailureGroup
    {
        public List<int> anchorId = new List<int>();
        public double acn, gcdxp, gcdxn, gcdyp, gcdyn, enx, eny, nsdg, betanccone;
        /// <summary>
        /// Starts null, since no initialiser creates it.
        /// </summary>
        public ConcreteConeFailureValues TensConFailVal;
    }

    public class ConcreteConeFailureValues
    {
        public double a0cn, acn, psisn, psiren, f0rd, frd, alphaseis, alphagap, n0rkc, psiecn, psignp, nrkc, gammanrkc, nrdpb, nrdc;
    }

    public class CombinedFailure
    {
        public double hdeff, sdcrn, cdcrn, a0cn;
        public List<CombinedFailureGroup> combinedFailureGroup = new List<CombinedFailureGroup>();
    }

    public class CombinedFailureGroup
    {
        public List<int> anchorId = new List<int>();
        public double acn, gcdxp, gcdxn, gcdyp, gcdyn, enx, eny, nsdg, s, betancombined;
        public ConcreteConeFailureValues TensCombFailVal;
    }

    public class SplittingFailure
    {
        public double hdeffsp, sdcrsp, cdcrsp, a0cn;
        public List<SplittingFailureGroup> splittingFailureGroup = new List<SplittingFailureGroup>();
    }

    public class SplittingFailureGroup
    {
        public List<int> anchorId = new List<int>();
        public double acn, gcdxp, gcdxn, gcdyp, gcdyn, enx, eny, nsdg, betansplit;
        public SplittingFailureValues TensSplFailVal;
    }

    public class SplittingFailureValues
    {
        /// <summary>
        /// A new instance has calculated false and every value at 0.
        /// </summary>
        public bool calculated;
        public double nrksp, n0rkc, psisn, psiren, psiecn, psihsp, gammacrsp, nrdsp;
    }

    /// <summary>
    /// One shear case at a close edge: the components of every anchor's shear perpendicular and
    /// parallel to the edge, and the failure bodies built from them.
    /// </summary>
    public class ConcreteEdgeCase
    {
        public List<double> Vparall = new List<double>();
        public List<double> Vperp = new List<double>();
        public List<double> Qx = new List<double>();
        public List<double> Qy = new List<double>();
        public List<double> Vtot = new List<double>();
        public string closeEdge;
        /// <summary>
        /// anchorsRow is filled by the edge analysis. firstAnchorId starts at 0 like any int field.
        /// </summary>
        public List<int> anchorsRow = new List<int>();
        public int firstAnchorId;
        // −1 when the case has a single anchor.
        public int secondAnchorId = -1;
        /// <summary>
        /// Each body keeps two lists: involvedAnchorId and anchorId. Its shearEdgeFailureVal starts
        /// null.
        /// </summary>
        public List<FailureBody> shearFailBodyList = new List<FailureBody>();
    }

    public class FailureBody
    {
        public string closeEdge;
        public List<int> involvedAnchorId = new List<int>();
        public List<int> anchorId = new List<int>();
        public double c1, c2, a0cv, acv, vsdg, alphav, ev, betasedge;
        public ConcreteEdgeFailureValue shearEdgeFailureVal;
    }

    public class ConcreteEdgeFailureValue
    {
        /// <summary>
        /// A new instance has calculated false and every value at 0.
        /// </summary>
        public bool calculated;
        public double alphaseis, alphagap, v0rkc, psisv, psihv, psialphav, psiecv, psirev, vrkc, gammavrkc, vrdc;
    }

    /// <summary>
    /// Shear of each anchor, in anchor order.
    /// </summary>
    public class ShearLoads
    {
        public List<double> totalShear = new List<double>();
        public List<double> shearX = new List<double>();
        public List<double> shearY = new List<double>();
        public List<double> shearAngle = new List<double>();
    }

    /// <summary>
    /// Utilisations of each anchor, the maxima and the values printed in the report (the
    /// combined ones ×100).
    /// </summary>
    public class TotalCombined
    {
        /// <summary>
        /// Each list of BetasOnSingleAnchors holds one failure mode's utilisation per anchor. The
        /// Max and Combined lists here gather them per anchor.
        /// </summary>
        public BetasOnSingleAnchors betasOnSingleAnchors = new BetasOnSingleAnchors();
        public List<double> betaTensionSteelMax = new List<double>();
        public List<double> betaShearSteelMax = new List<double>();
        public List<double> betaCombinedSteel = new List<double>();
        public List<double> betaTensionMax = new List<double>();
        public List<double> betaShearMax = new List<double>();
        public List<double> betaCombined = new List<double>();
        public List<double> betaCombinedMax = new List<double>();
        public List<int> AllCombinedUsedFormula = new List<int>();
        public bool approved;
        public double betaCombinedMaxPDF, betaCombinedSteelPDF, betaShearMaxPDF, betaShearSteelMaxPDF, betaTensionMaxPDF, betaTensionSteelMaxPDF, betaTotal;
        /// <summary>
        /// Each winning field is an anchor index for one failure mode. A new instance has them all
        /// at 0, which is also the index of the first anchor.
        /// </summary>
        public int winningAnchorPDF, combinedUsedFormula, winningTensionSteel, winningTensionPullout, winningShearSteel, winningShearfla,
            winningShearpryout, winningCombinedSteel, winningTensionCombined, winningTensionConcrete, winningTensionSplitting, winningShearEdge;
    }

    public class BetasOnSingleAnchors
    {
        public List<double> betansteel = new List<double>();
        public List<double> betanpullout = new List<double>();
        public List<double> betanccone = new List<double>();
        public List<double> betancombined = new List<double>();
        public List<double> betansplit = new List<double>();
        public List<double> betassteel = new List<double>();
        public List<double> betassfla = new List<double>();
        public List<double> betaspryout = new List<double>();
        public List<double> betasedge = new List<double>();
    }

    /// <summary>
    /// The ACP project of the fixing point being checked. The options start off (SetAbilitations).
    /// </summary>
    public class CalcProjectData
    {
        /// <summary>
        /// Every nested option object is created empty, so its bools are false, its numbers are 0
        /// and its strings are null until set.
        /// </summary>
        public SeismicData Seismic = new SeismicData();
        public ConcreteData Concrete = new ConcreteData();
        public EurocodeData Eurocode = new EurocodeData();
        public FireData Fire = new FireData();
        public AnchorplateData Anchorplate = new AnchorplateData();
        public bool Leverarm;
        public double LeverarmAlpham;
        public double LeverarmDistance;
        /// <summary>
        /// Starts empty and gets one AnchorLayout per anchor.
        /// </summary>
        public List<AnchorLayout> anchorPositions = new List<AnchorLayout>();

        public class SeismicData
        {
            public bool Enabled;
            // "b" asks for the capacity design check.
            public string CapacityDesign;
            public decimal strLenght;
            public decimal requiredRotation;
        }

        public class ConcreteData
        {
            public bool Cracked;
            public int Height;
            // Strength class, "C20/25" and so on.
            public string Quality;
        }

        public class EurocodeData
        {
            public bool enabled;
            public decimal alphasus;
        }

        public class FireData
        {
            public bool enabled;
            public double duration;
        }

        public class AnchorplateData
        {
            public decimal tfix;
        }
    }

    /// <summary>
    /// Anchor position on the plate; slotType 1 is slotted in x, 2 in y, 3 in both.
    /// </summary>
    public class AnchorLayout
    {
        public decimal X;
        public decimal Y;
        public int slotType;

        /// <summary>
        /// slotType is not set here and stays 0, which is none of the three slot kinds.
        /// </summary>
        public AnchorLayout(decimal X, decimal Y)
        {
            this.X = X;
            this.Y = Y;
        }
    }

    /// <summary>
    /// The anchor rectangle of the ACP engine: qx and qy are its lower-left corner (the centre in
    /// CalcRectangle).
    /// </summary>
    public class Rectangle : CalcRectangle
    {
        /// <summary>
        /// The base constructor runs first, and these assignments then overwrite qx and qy. For
        /// example, new Rectangle(0, 0, 4, 2) ends with qx = 0 and qy = 0, the corner that was
        /// passed, whatever the base had set.
        /// </summary>
        public Rectangle(double x, double y, double width, double height) : base(x, y, width, height)
        {
            qx = x;
            qy = y;
        }
    }

    /// <summary>
    /// The ACP engine's own point, with lowercase fields, separate from the project point types.
    /// </summary>
    public class Point
    {
        public double x;
        public double y;

        public Point(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Twice the signed area of the triangle a, b, c: positive when c lies left of a→b.
        /// </summary>
        public static double Area2(Point a, Point b, Point c)
        {
            // For a = (0,0), b = (1,0) and c = (0,1) this gives 1·1 − 0·0 = 1, which is positive
            // because c is left of a→b. Collinear points give 0.
            return (b.x - a.x) * (c.y - a.y) - (c.x - a.x) * (b.y - a.y);
        }
    }

    public static class ConvexHull
    {
        /// <summary>
        /// Hull vertices counter-clockwise from the lowest-leftmost point, without collinear
        /// points (monotone chain).
        /// </summary>
        public static Point[] convexhull(Point[] pts)
        {
            // The sort is by x, then by y, so the hull starts at the point with the least x,
            // taking the least y among ties.
            Point[] sorted = pts.OrderBy(p => p.x).ThenBy(p => p.y).ToArray();
            if (sorted.Length < 3)
            {
                // Empty, one-point and two-point inputs come back just sorted, duplicates
                // included.
                return sorted;
            }

            // Each chain pushes a point at most once, so 2n slots always suffice.
            Point[] hull = new Point[2 * sorted.Length];
            int k = 0;

            // Lower chain, then upper chain; a point that does not turn left is dropped.
            for (int i = 0; i < sorted.Length; i++)
            {
                // A zero area also pops, so collinear and repeated points are dropped. For (0,0),
                // (1,0) and (2,0), (1,0) is removed and the result is (0,0), (2,0).
                while (k >= 2 && Point.Area2(hull[k - 2], hull[k - 1], sorted[i]) <= 0) { k--; }
                hull[k++] = sorted[i];
            }

            // The upper chain starts at the second-to-last point, because the last one already
            // ends the lower chain. With t = k + 1 the loop can never pop back into the lower
            // chain.
            for (int i = sorted.Length - 2, t = k + 1; i >= 0; i--)
            {
                while (k >= t && Point.Area2(hull[k - 2], hull[k - 1], sorted[i]) <= 0) { k--; }
                // As a trace, the square (0,0), (1,0), (1,1), (0,1) with (0.5,0.5) inside loses
                // the centre in both chains and returns (0,0), (1,0), (1,1), (0,1).
                hull[k++] = sorted[i];
            }

            // The last point repeats the first.
            return hull.Take(k - 1).ToArray();
        }
    }
}
