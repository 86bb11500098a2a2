/*
 * Runs anchor design checks for every support of every beam of every frame in framesList. For each
 * fixing point, StartCalc copies anchor coordinates and loads into the shared arm and finalData
 * fields, and Tension and Shear build anchor groups, resistances and per-anchor utilisation
 * factors; method B, method C and prestressed-slab runs take a simpler per-anchor path instead.
 * CombinedUtilizationFactors reduces each point to one governing percentage, and the result is
 * stored as a CalcData in finalDataList. Nearly all intermediate values live in instance fields
 * that one step writes and a later step reads, such as edge coordinates, close-edge flags, anchor
 * rectangles, groups and alphaseis, so the call order inside StartCalc matters. For the "zalneria"
 * caller, optional frame span and cantilever checks run first, and text reports of the values can
 * be written to a results file.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using System.Linq;
using System.IO;

using Newtonsoft.Json;

using ZALNERIA.Calculate;

using MU.Data;
using ZALNERIA.Project;

namespace ZALNERIA.ACP.Calculate
{
    /// <summary>
    /// The Guid attribute fixes the identity under which this class is exposed through COM interop;
    /// changing it changes that identity for every client already bound to it.
    /// </summary>
    [Guid("63115A18-D1DB-4FE1-802D-9D976690EF98")]
    public class Calculate
    {
        /// <summary>
        /// Static helpers that find an extreme value in a decimal array with one linear scan; they
        /// keep no state and touch no field of the outer class.
        /// </summary>
        public class Decimal
        {

           /// <summary>
           /// Returns the smallest element: a starts at the first element and is replaced whenever
           /// a later element is smaller, so {5, 2, 7} gives 2. The array must hold at least one
           /// element, because arMin[0] is read before the loop.
           /// </summary>
           public static decimal SetMin(decimal[] arMin)
            {
                decimal a = arMin[0];

                foreach (decimal n in arMin)
                {
                    if (a > n) { a = n; }
                }

                return a;
            }

            /// <summary>
            /// Mirror of SetMin that keeps the larger value on each comparison, so {5, 2, 7} gives
            /// 7. The first element is compared with itself without effect, and an empty array
            /// fails on the arMin[0] read.
            /// </summary>
            public static decimal SetMax(decimal[] arMin)
            {
                decimal a = arMin[0];

                foreach (decimal n in arMin)
                {
                    if (a < n) { a = n; }
                }

                return a;
            }

        
        }

        // Variables
        public int winningFinalDataIndex;

        private readonly bool debugMode = false;

        /// Lista dei frames calcolati
        public List<CalcFrame> framesList;

        /// ACP project specified in all its parameters
        public ZALNERIA.Calculate.CalcProjectData projectData;

        /// List containing the resulting data (one per each fixing point)
        public List<CalcData> finalDataList;

        /// Program caller that is exploiting  Calc.dll
        public string program;

        /// List of all deflections' calc results of all frames in the ZALNERIA Scheme
        public List<FrameVerification> frameDeflections;

        /// List of all Bending Resistance calc results of all frames in the ZALNERIA Scheme
        public List<FrameVerification> frameBending;

        /// <summary>
        /// Span length of the current zone, supportSpacing × 1000, set by CalcSpanDimensions; the
        /// tributary area, distributed load and bending moment of the span all derive from it.
        /// </summary>
        public double ls;           //  CALCOLA DEFORMAZIONE TRAVE<<---

        /// <summary>
        /// Width tributary to the span: frameSpacing2 × 1000 for frame types "H1" and "H2",
        /// frameSpacing1 × 1000 for every other type.
        /// </summary>
        public double bs;

        /// <summary>
        /// Cantilever overhang on each side: half of what the zone extent leaves beyond the
        /// outermost supports, in the same ×1000 unit as ls.
        /// </summary>
        public double lc;

        /// <summary>
        /// Tributary width of the cantilever, chosen by frame type the same way as bs but set in
        /// CalcCantileverDimensions.
        /// </summary>
        public double bc;

        /// <summary>
        /// Span tributary area ls × bs; CalcDistrubutedLoads turns it into qs.
        /// </summary>
        public double tribareas;

        /// <summary>
        /// Cantilever tributary area lc × bc; CalcDistrubutedLoads turns it into qc.
        /// </summary>
        public double tribareac;

        /// <summary>
        /// Distributed load on the span: tribareas × windPressure × gammaQ × 0.001, recomputed for
        /// each zone.
        /// </summary>
        public double qs;

        /// <summary>
        /// Distributed load on the cantilever, built like qs from tribareac.
        /// </summary>
        public double qc;

        public double defls;

        public double deflc;

        public double ratios;

        public double ratioc;

        /// <summary>
        /// Span moment qs·ls²/8, set by CalcMaxBendigMoment and compared with mrdc in
        /// EvaluateResistance.
        /// </summary>
        public double msds;         //  CALCOLA MOMENTO FLETTENTE<<---

        /// <summary>
        /// Cantilever moment qc·lc²/2, set by CalcMaxBendigMoment.
        /// </summary>
        public double msdc;

        /// <summary>
        /// Resisting moment frameStress × elasticSectionModulus × 1000; a zone counts as resistant
        /// only when this is strictly greater than both msds and msdc.
        /// </summary>
        public double mrdc;

        /// Struct which represents the project to be exported
        [JsonIgnore]
        public CalcProjectData localAcpProject;
        /// JSON result of the calc, to be exported in its object form 
        [JsonIgnore]
        public CalcData finalData;

        // Structs and Collections
        private polygon_section poli;
        /// <summary>
        /// Anchor layout of the fixing point being checked: coordinates, slot flags, anchor count
        /// and section area. ResetVars, which Setup calls first, replaces it with a new instance
        /// for every point.
        /// </summary>
        private armor_section arm;
        /// <summary>
        /// External N, Mx and My copied from nsdd, msd1d and msd2d by SetSollec during Setup.
        /// </summary>
        private sollecitazioni_esterne sollec;

        private List<int> errorList;
        private List<int> warningList;

        // global variable

        public bool isPrestressedSlab = false;

        public bool specialCaseGeo = false;

        /// <summary>
        /// Plate centroid x; ResetVars sets it and yg to 0, and ShearLoadDistribution measures the
        /// offset of the shear resultant's lever from xg, yg.
        /// </summary>
        public double xg;
        public double yg;
        /// <summary>
        /// Centroid x of the anchors that take y shear (slottedY 1), computed in
        /// ShearLoadDistribution; torsion arms in y shear are measured from it.
        /// </summary>
        public double xga;
        /// <summary>
        /// Centroid y of the anchors that take x shear (slottedX 1), computed alongside xga.
        /// </summary>
        public double yga;

        public int zeroVertexPolic = 0;

        private bool compressionFlag = false;

        // Vars taken from project or config files
        public int H;
        /// <summary>
        /// Together with dist_re it selects psiren in the cone, combined and splitting checks:
        /// psiren is 1 when dist_re ≥ 150, or when dia ≤ 10 and dist_re ≥ 100; otherwise it drops
        /// below 1 only for shallow embedment.
        /// </summary>
        public double dia;
        public double dist_re;
        public double dist_st;
        /// <summary>
        /// Sum of the x shear loads over all anchors, set at the start of Shear and shared out
        /// among anchors by ShearLoadDistribution.
        /// </summary>
        public double vsd1d;
        /// <summary>
        /// Sum of the y shear loads over all anchors, set beside vsd1d.
        /// </summary>
        public double vsd2d;
        /// <summary>
        /// Copied into sollec.n by SetSollec; msd1d and msd2d go to mx and my in the same step.
        /// </summary>
        public double nsdd;
        public double msd1d;
        public double msd2d;
        /// <summary>
        /// Torque of the anchor shear loads about the coordinate origin, Σ(x·Vy − y·Vx), set by
        /// Shear; ShearLoadDistribution shifts it to the anchor centroid.
        /// </summary>
        public double mtsdd;
        /// <summary>
        /// Cylinder strength read by the Eurocode formulas: the combined-failure bond value, the
        /// splitting limit and the edge-failure base resistance.
        /// </summary>
        public double fck;
        /// <summary>
        /// Cube strength read by the non-Eurocode formulas and by the cone base resistance.
        /// </summary>
        public double fckcube;
        /// <summary>
        /// Cylinder strength mapped from the concrete class string by GetConcrete, 0 for an unknown
        /// class; SetEstEcm reads it.
        /// </summary>
        public double bfck;
        /// <summary>
        /// Cube strength paired with bfck, set in the same switch of GetConcrete.
        /// </summary>
        public double bfckcube;


        // variable evaluated during calc cycle
        public int assortmentId;
        public string groupoption;
        /// <summary>
        /// Picks the higher alphaseis in the seismic cone and pry-out checks: with one anchor 1
        /// instead of 0.85, with more anchors 0.85 instead of 0.75.
        /// </summary>
        public bool undercatSeis;
        public double k1;
        /// <summary>
        /// Factor applied to the cone or combined characteristic resistance in the pry-out
        /// denominator; a larger k3 lowers the pry-out utilisation.
        /// </summary>
        public double k3;
        /// <summary>
        /// Extra divisor of the Eurocode shear steel check; the non-Eurocode formula omits it.
        /// </summary>
        public double k51;
        /// <summary>
        /// Diameter used for the combined-failure spacing scrNp, the bond resistance n0rkp, the
        /// Eurocode closeDistance and the section area arm.af that Setup derives from it.
        /// </summary>
        public double d;
        public double d0;
        /// <summary>
        /// Diameter used for a3 = 0.5·dnom when a lever arm applies, for closeDistance outside
        /// Eurocode and in the edge-failure base resistance.
        /// </summary>
        public double dnom;
        /// <summary>
        /// Selects formula variants throughout: the code tests it for 2, 3, 5 and 29, and 29 also
        /// replaces the pull-out check with the combined check and adds the combined groups to
        /// pry-out.
        /// </summary>
        public double Diviation;

        // From Johson Formula
        public double lf;
        /// <summary>
        /// Lever length LeverarmDistance + tfix/2, set by Setup when Leverarm is on and 0
        /// otherwise; every lever-arm resistance divides by e1 + a3.
        /// </summary>
        public double e1;
        /// <summary>
        /// 0.5·dnom when the frame has a lever arm, else 0, set by StartCalc before Setup runs.
        /// </summary>
        public double a3;
        public double df;
        /// <summary>
        /// Close-edge threshold and base cdcrn for the tension and shear cone checks outside the
        /// second Diviation 5 pass; scrn is its paired spacing.
        /// </summary>
        public double ccrn;

        // From Splitting Formula Calculation
        public double ccrsp;
        /// <summary>
        /// Spacing for combined failure computed in CombinedFailureEval and capped at 3·hefcalc;
        /// sdcrn and cdcrn are taken from it after the cap.
        /// </summary>
        public double scrNp;
        /// <summary>
        /// Half of scrNp, taken before the 3·hefcalc cap is applied.
        /// </summary>
        public double ccrNp;
        /// <summary>
        /// Cone spacing paired with ccrn; when more than two edges are close it is scaled by
        /// cmax/ccrn.
        /// </summary>
        public double scrn;
        /// <summary>
        /// Splitting spacing paired with ccrsp, scaled the same way as scrn in
        /// SplittingFailureGroupEval.
        /// </summary>
        public double scrsp;

        /// <summary>
        /// Embedment depth used by the cone, splitting, edge and method B checks and by
        /// closeDistance; ResetVars leaves it unchanged.
        /// </summary>
        public double heff;
        /// <summary>
        /// Minimum member thickness; the splitting check compares H with it and uses it in psihsp.
        /// </summary>
        public double hmin;

        /// <summary>
        /// Pull-out resistance for uncracked concrete; the pull-out factor scales the anchor load
        /// by 0.001 before dividing by it.
        /// </summary>
        public double nrkp;
        /// <summary>
        /// Pull-out resistance used instead of nrkp when the concrete is cracked.
        /// </summary>
        public double ncrkp;
        /// <summary>
        /// Splitting base value for the Eurocode path and Diviation 3; on the Eurocode path the
        /// value 999 switches to the smaller of a computed cone limit and the bond value.
        /// </summary>
        public double n0rksp;
        /// <summary>
        /// Steel tension resistance; betanSteel is 0.001 × load × gammanrks / nrks for each anchor.
        /// </summary>
        public double nrks;

        // From Concrete Cone Evaluation calcs
        public double n0rkc1;

        // From chemical anchor resistances tables
        public double m0rks;
        /// <summary>
        /// nrks × alphaseis × 1000, set by VerifyAdvancedSeismicSpecialConditions and compared with
        /// the concrete resistances there.
        /// </summary>
        public double nrkks;
        /// <summary>
        /// nrkp × alphaseis × 1000, the pull-out counterpart of nrkks, used outside Diviation 29.
        /// </summary>
        public double nrkkp;
        /// <summary>
        /// One entry per tension combined group, that group's nrkc × alphaseis, in group order.
        /// </summary>
        public List<double> nrkkpb;
        /// <summary>
        /// One entry per tension cone group, that group's nrkc × alphaseis, in group order.
        /// </summary>
        public List<double> nrkkc;
        /// <summary>
        /// One entry per splitting group, that group's nrksp × alphaseis, in group order.
        /// </summary>
        public List<double> nrkkcsp;

        // From Tables - gammanrk for verification
        public double gammanrkc;
        /// <summary>
        /// Safety factor of the splitting check; nrdsp = nrksp / gammacrsp.
        /// </summary>
        public double gammacrsp;
        /// <summary>
        /// Safety factor of the steel tension check.
        /// </summary>
        public double gammanrks;
        /// <summary>
        /// Safety factor of the pull-out check; nrdp = local_nrkp / gammanrkp.
        /// </summary>
        public double gammanrkp;
        /// <summary>
        /// Characteristic steel shear resistance; the shear steel factor divides 0.001 × shear ×
        /// gammavrks by it.
        /// </summary>
        public double vrks;
        /// <summary>
        /// Safety factor of the shear steel check.
        /// </summary>
        public double gammavrks;
        /// <summary>
        /// Safety factor of the pry-out check.
        /// </summary>
        public double gammavrkcp;
        /// <summary>
        /// Safety factor of the concrete edge check.
        /// </summary>
        public double gammavrkc;
        /// <summary>
        /// Safety factor on the lever-arm moment resistance m0rks, used in the lever-arm shear
        /// checks and the method B/C caps.
        /// </summary>
        public double gammam0rks;
        /// <summary>
        /// Divisor in the capacity design "b" comparisons of steel against concrete resistance.
        /// </summary>
        public double gamma2;

        public double gamma2_seis;
        public double gamma2drywet_seis;
        public double gamma2flooded_seis;

        /// <summary>
        /// Spacing set by CombinedFailureEval from scrNp before any close-edge reduction; the
        /// reduced values are stored on the result object, not here.
        /// </summary>
        public double sdcrn;
        /// <summary>
        /// Half of sdcrn, used as the close-edge threshold of the combined check.
        /// </summary>
        public double cdcrn;

        public bool anchorSeisMethodB;
        public bool anchorSeisC1;
        public bool anchorSeisC2;
        public bool anchorSeisApproved;

        public double tfix;
        public double tfixmax;
        public double tfixmin;
        /// <summary>
        /// Method B cone spacing for uncracked concrete, taken without close-edge reduction.
        /// </summary>
        public double scr;
        /// <summary>
        /// Method B edge distance for uncracked concrete, paired with scr.
        /// </summary>
        public double ccr;
        public double smin;
        public double cmin;
        /// <summary>
        /// Method B cone spacing for cracked concrete.
        /// </summary>
        public double sccr;
        public double scmin;
        public double ccmin;
        /// <summary>
        /// Method B edge distance for cracked concrete, paired with sccr.
        /// </summary>
        public double cccr;
        //i valori c sono medie area, b sono medie lunghezza

        public double cb_cmag;
        public double cb_smag;

        public double nutheight;

        //From Tables - Fire verification
        public double frkfi;
        public double gammaMfi;
        public double gammainst;
        public double m0rksfi;
        public double nrksfi;
        public double nrkpfi;

        public double tRkfi;
        public double vrksfi;

        public double psic3037;
        public double psic4050;
        public double psic5060;


        public double psic3037c;
        public double psic4050c;
        public double psic5060c;

        //From Tables - Seismic Gaps verification
        public double psic3037seis;
        public double psic4050seis;
        public double psic5060seis;

        // From Verifications flags
        public bool clamped;
        public bool C1215;
        public bool C1620;
        public bool C2025;


        // From Adv Seismic Verifications
        public double h1;
        /// <summary>
        /// Anchors with positive tension, set by SetBorders in Tension; tension cone, splitting and
        /// combined groups are built from it, and its count picks alphaseis in several checks.
        /// </summary>
        private List<int> loadedInTensionAnchorsId;
        /// <summary>
        /// Anchors with positive total shear, set by SetBorders in Shear; shear cone and combined
        /// groups are built from it.
        /// </summary>
        private List<int> loadedInShearAnchorsId;
        /// <summary>
        /// Anchors with positive combined load, filled only by LoadsCombination in method B/C runs;
        /// method B groups come from it.
        /// </summary>
        private List<int> loadedInCombinationAnchorsId;
        /// <summary>
        /// One rectangle per anchor, indexed by anchor number, rebuilt by each CreateAnchorAreas
        /// call with that check's edge distance; group area and eccentricity read it.
        /// </summary>
        private List<Rectangle> rectanglesList;
        /// <summary>
        /// Disjoint groups of anchors whose rectangles overlap, rebuilt by each CreateAnchorGroups
        /// call; every check reads it right after building it.
        /// </summary>
        private List<CalcAnchorGroup> anchorGroups;

        // From Concrete/Asphalt edge verifications
        private List<int> ynEdgeFrontAnchors;
        /// <summary>
        /// Anchors in the outermost row toward each side, filled by SetFrontEdges and read by
        /// ConcreteEdgeFailureEval; InitVarsForCalcCycle starts them empty for each point.
        /// </summary>
        private List<int> xnEdgeFrontAnchors;
        private List<int> ypEdgeFrontAnchors;
        private List<int> xpEdgeFrontAnchors;

        // From Concrete/Asphalt edge failure verifications

        private List<int> ynFailureFrontAnchors;
        /// <summary>
        /// Anchors in the outermost loaded row toward each side, rebuilt at the start of every
        /// FailureBodyConfiguration call.
        /// </summary>
        private List<int> xnFailureFrontAnchors;
        private List<int> ypFailureFrontAnchors;
        private List<int> xpFailureFrontAnchors;

        /// <summary>
        /// Copies of arm.slottedX and arm.slottedY taken by IdentifyCloseEdgeCases, which changes
        /// the flags while building cases and restores them from these copies at its end.
        /// </summary>
        private List<int> savedSlottedX;
        private List<int> savedSlottedY;

        // From Method C/B Verifications
        public bool methodB;
        /// <summary>
        /// Turns on method C when methodB and isPrestressedSlab are false; method B takes
        /// precedence in MethodBC and EvaluateBandCBeta.
        /// </summary>
        public bool methodC;

        // From ADvanced Seismic Verifications - Condition b on concentration of ancors
        public double Mt;
        /// <summary>
        /// Polar moment Σ(x − xga)²·slottedY + (y − yga)²·slottedX, set by ShearLoadDistribution
        /// beside Mt; it divides Mt when shares of torsion are given to the anchors.
        /// </summary>
        public double Jp;

        public bool suitableForEurocode;
        public bool suitableForFire;
        public bool materialSuitableForFire;

        public double nsdda;
        public double msd1da;
        public double msd2da;

        // other variables
        private int dxp;
        /// <summary>
        /// Close-edge flags (1 or 0) shared by CountCloseEdges, which compares distances with a
        /// reference, and IdentifyCloseEdges, which uses closeDistance and the listed borders;
        /// every call overwrites all four.
        /// </summary>
        private int dyp;
        private int dxn;
        private int dyn;
        /// <summary>
        /// Number of flags set by CountCloseEdges; more than 2 makes the cone, combined and
        /// splitting checks scale depth and spacing down.
        /// </summary>
        private int dc;
        /// <summary>
        /// Largest of the distances CountCloseEdges found within its reference, 0 when no edge is
        /// close.
        /// </summary>
        private double cmax;
        private double cmaxxp;
        private double cmaxxn;
        private double cmaxyp;
        private double cmaxyn;

        // varie aggiunte
        public double minX; // variables useful for getting the 
        public double maxX; // external rectangle of the all met
        public double minY; // anchors
        public double maxY;

        /// <summary>
        /// Bounding box of the anchors of the group being evaluated; each group loop and SetBorders
        /// overwrite it, so it holds meaning only inside one step.
        /// </summary>
        public double minTensX;
        public double maxTensX;
        public double minTensY;
        public double maxTensY;

        /// <summary>
        /// Borders of the current frame's zone, read from projectData in StartCalc;
        /// IdentifyCloseEdges treats a side as close only if a border on that side is listed.
        /// </summary>
        public List<CalcProjectEdge> edgeList;

        /// <summary>
        /// Edge coordinates of the base material, set by StartCalc and, for callers other than
        /// "zalneria", moved by SetBorders; group edge distances and anchor rectangles are measured
        /// against them.
        /// </summary>
        public double cxp;
        public double cxn;
        public double cyp;
        public double cyn;
        /// <summary>
        /// Distances from the loaded anchors' bounding box to each edge, set by the latest
        /// SetBorders call; the tension call measures tension-loaded anchors and the shear call
        /// shear-loaded ones.
        /// </summary>
        public double cdxp;
        public double cdxn;
        public double cdyp;
        public double cdyn;

        /// <summary>
        /// Smallest of one group's four edge distances, recomputed by each verification and used
        /// for psisn and the splitting skip tests.
        /// </summary>
        public double minc;
        /// <summary>
        /// ResetVars sets it to 0; the Eurocode psimn test reads it and SetSingleMaxValueForPDF
        /// copies it to ngsd2tot.
        /// </summary>
        public double ced;
        /// <summary>
        /// Read by the Eurocode psimn factor of the cone check; ResetVars sets it to 0.
        /// </summary>
        public double z;

        /// <summary>
        /// Distance within which a side with a listed border counts as close for edge failure:
        /// max(10·heff, 60·d) under Eurocode, max(10·heff, 60·dnom) otherwise; heff 80 and d 12
        /// give 800.
        /// </summary>
        public double closeDistance;

        // gcdxn,gcdxp,gcdyn,gcdyp -->  varianti su ogni gruppo

        public double alphaseis;
        /// <summary>
        /// Divisor in the shear steel, pry-out and edge utilisation factors; ResetVars sets it to 1
        /// for each point.
        /// </summary>
        public double alphagap;

        // REINFORCEMENT
        public double psisus;
        /// <summary>
        /// Threshold of the sustained-load reduction: when Eurocode alphasus exceeds it, psisus =
        /// psi0sus + 1 − alphasus. ResetVars sets it to 0, so alphasus 0.3 gives psisus 0.7.
        /// </summary>
        public double psi0sus;
        /// <summary>
        /// Multiplier applied to the pull-out, bond and method B/C resistances and to some cone and
        /// splitting base values.
        /// </summary>
        public double psic;

        /// <summary>
        /// Factors written by the most recent verification and copied into its result object; as
        /// fields they only keep the last group's values.
        /// </summary>
        public double psisn;
        public double psiren;
        public double psiecn1;
        public double psiecn2;
        public double psignp;
        public double psiecn;
        public double psimn;
        public double psius;
        public double psihsp;
        public double dpsihsp;

        // General Formulas
        public double n0rkp;
        public double n0rkc;
        public double nrkc;
        public double nrkpb;
        public double nrksp;

        /// <summary>
        /// Bond strength used in n0rkp and in the psignp group factor of the combined check.
        /// </summary>
        public double tRk;
        public double trkcalc;
        /// <summary>
        /// Bond strength used for scrNp outside Eurocode: scrNp = 20·d·√(tRkucr/7.5).
        /// </summary>
        public double tRkucr;

        /// <summary>
        /// Eurocode cone factor for uncracked concrete; kcrN replaces it when cracked. ResetVars
        /// sets both to 0.
        /// </summary>
        public double kucrN;
        public double kcrN;

        /// <summary>
        /// Depth of the combined check: it caps scrNp at 3·hefcalc, is that check's effective depth
        /// and sets psiren there.
        /// </summary>
        public double hefcalc;
        /// <summary>
        /// Set to hefcalc by CombinedFailureEval; the Diviation 29 Eurocode splitting path reads it
        /// for n0rkp.
        /// </summary>
        public double hdeff;

        /// <summary>
        /// Safety factor dividing the method B/C design strength.
        /// </summary>
        public double gammafrk;

        /// <summary>
        /// Method B/C strength for uncracked concrete: f0rd and frd equal it × psic × 1000 /
        /// gammafrk.
        /// </summary>
        public double frk;
        /// <summary>
        /// Method B/C strength used instead of frk when the concrete is cracked.
        /// </summary>
        public double fcrk;

        public bool noTensionInProject;
        public bool spacingWarning;

        public string leoDebug;

        // Ancillary variables
        public string anchorType;

        public int assortmentID;

        public AnchorBaseMaterialData anchorBaseMaterial;
        public AnchorBulk_StrenghtData anchorBulk_Strenght;

        public List<Temperature> temps;
        /// <summary>
        /// Verify advanced in case of Capacity Design "b"
        /// </summary>
        /// <returns></returns>
        public bool VerifyAdvancedSeismicSpecialConditions()
        {
            // Capacity design "b" test: steel must govern against every concrete failure mode,
            // then the rotation must reach the required value. The three lists are rebuilt on
            // every call, so entry j always belongs to group j of the matching finalData list.
            nrkkpb = new List<double>();
            nrkkc = new List<double>();
            nrkkcsp = new List<double>();

            // alphaseis holds whatever the last verification in TensionVerification left in the
            // field. The 1000 brings the steel and pull-out resistances to the scale of the group
            // nrkc values, which cone checks compare with unscaled loads.
            nrkks = nrks * alphaseis * 1000;
            nrkkp = nrkp * alphaseis * 1000;

            // Group resistances are taken in the same order as the group lists, so the later index
            // lookups by group number stay aligned.
            for (int i = 0; i < finalData.tensionConcreteConeFailure.concreteConeFailureGroup.Count; i++)
            {
                nrkkc.Add((double)finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].TensConFailVal.nrkc * alphaseis);
            }

            for (int i = 0; i < finalData.tensionCombinedFailure.combinedFailureGroup.Count; i++)
            {
                nrkkpb.Add((double)finalData.tensionCombinedFailure.combinedFailureGroup[i].TensCombFailVal.nrkc * alphaseis);
            }

            for (int i = 0; i < finalData.tensionsplittingFailure.splittingFailureGroup.Count; i++)
            {
                nrkkcsp.Add((double)finalData.tensionsplittingFailure.splittingFailureGroup[i].TensSplFailVal.nrksp * alphaseis);
            }

            #region SPECIFIC CASES FOR METHOD C -> NRKKS(15) AND NRKPB(EJOT)
            // With Diviation 29 each anchor is tested against its own group: steel resistance per
            // unit of the anchor's tension must not exceed 0.7 × group resistance / (gamma2 ×
            // group tension). Example: nrkks 30000 and N 10000 give 3; nrkkpb 60000, nsdg 20000
            // and gamma2 1 give 2.1, so the check fails.
            if (Diviation == 29)
            {
                int anId;
                for (int i = 0; i < arm.numarm; i++)
                {
                    // anId ends as the last group that lists anchor i; groups from
                    // CreateAnchorGroups are disjoint, so at most one can match.
                    anId = -1;
                    for (int j = 0; j < finalData.tensionCombinedFailure.combinedFailureGroup.Count; j++)
                    {
                        if (finalData.tensionCombinedFailure.combinedFailureGroup[j].anchorId.Contains(i))
                        {
                            anId = j;
                        }
                    }

                    if (anId != -1)
                    {
                        // Anchors in a combined group are tension-loaded, because the groups come
                        // from loadedInTensionAnchorsId, so the divisor is positive.
                        if (nrkks / finalData.tensionLoadOnAnchor[i] > 0.7f * nrkkpb[anId] / (gamma2 * finalData.tensionCombinedFailure.combinedFailureGroup[anId].nsdg))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // An anchor in no group is held against every group, as outside Diviation 29.
                        if (nrkks > 0.7f * nrkkpb.Min() / gamma2) { return false; }
                    }

                }

                // Second pass with the same rule against the cone groups; an anchor without a cone
                // group is compared with the weakest group.
                for (int i = 0; i < arm.numarm; i++)
                {
                    anId = -1;
                    for (int j = 0; j < finalData.tensionConcreteConeFailure.concreteConeFailureGroup.Count; j++)
                    {
                        if (finalData.tensionConcreteConeFailure.concreteConeFailureGroup[j].anchorId.Contains(i))
                        {
                            anId = j;
                        }
                    }
                    if (anId != -1)
                    {
                        if (nrkks / finalData.tensionLoadOnAnchor[i] > 0.7f * nrkkc[anId] / (gamma2 * finalData.tensionConcreteConeFailure.concreteConeFailureGroup[anId].nsdg))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (nrkks > 0.7f * nrkkc.Min() / gamma2) { return false; }
                    }

                }
            }
            else
            {
                // Outside Diviation 29 there is no per-anchor scaling: nrkks is compared directly
                // with 0.7 of each cone group's resistance and of nrkkp, each over gamma2.
                // Example: nrkks 20000, group 40000, gamma2 1.2 give a limit of 23333, which
                // passes.
                for (int i = 0; i < nrkkc.Count; i++)
                {
                    if (nrkks > 0.7f * nrkkc[i] / gamma2)
                    { 
                        return false;
                    }
                }
              
                if (nrkks > 0.7f * nrkkp / gamma2) { return false; }

            }

            #endregion
            // Rotation test: strLenght × (largest anchor tension / arm.af) / 210000 must reach
            // requiredRotation, and gamrot of 1 leaves it unchanged. Example: strLenght 100,
            // tension 22620 and af 113.1 give 200, so the rotation is about 0.095.
            double rot = (double)localAcpProject.Seismic.strLenght *
                                 (finalData.tensionLoadOnAnchor.Max() / arm.af) /
                                   210000;
            double gamrot = 1;
            if (rot / gamrot < (double)localAcpProject.Seismic.requiredRotation)
            { return false; }
            return true;
        }

        /// <summary>
        /// Finds the governing fixing point by comparing each entry from index 1 with the current
        /// winningFinalDataIndex. Strict &gt; keeps the earlier point on ties, so PDFs 80, 95, 95
        /// give index 1.
        /// </summary>
        private void CombinedFramesUtilizationFactors()
        {
            for (int i = 1; i < finalDataList.Count; i++)
            {
                if (finalDataList[i].totalCombined.betaCombinedMaxPDF >
                    finalDataList[winningFinalDataIndex].totalCombined.betaCombinedMaxPDF)
                {
                    winningFinalDataIndex = i;
                }

            }
        }


        
        /// <summary>
        /// Method B path: the "MethodB" mode uses heff with scr/ccr, or sccr/cccr when cracked,
        /// with no close-edge reduction. Its groups come from loadedInCombinationAnchorsId, so
        /// LoadsCombination must run first, which MethodBC ensures.
        /// </summary>
        private void MethodB()
        {
            ConcreteConeFailureEval(ref finalData.methodBVerifications, false, "MethodB");

            // Each group's result replaces its TensConFailVal; EvaluateSingleAnchorFactors reads
            // frd and f0rd from there, so it must come after this loop.
            for (int i = 0; i < finalData.methodBVerifications.concreteConeFailureGroup.Count; i++)
            {
                finalData.methodBVerifications.concreteConeFailureGroup[i].TensConFailVal = MethodBVerification(ref finalData.methodBVerifications, i);
            }

            EvaluateSingleAnchorFactors();

        }


        /// <summary>
        /// Design resistance per anchor of one method B group, frd = acn·psisn·psiren·f0rd /
        /// (anchors in group × a0cn). Example: acn 1.5·a0cn, both factors 1, f0rd 5000 and two
        /// anchors give 3750 each.
        /// </summary>
        public ConcreteConeFailureValues MethodBVerification(ref ConcreteConeFailure ConConeFailStruct, int cont)
        {
            ConcreteConeFailureValues concreteConeFailureVal = new ConcreteConeFailureValues();

            concreteConeFailureVal.a0cn = ConConeFailStruct.a0cn;
            concreteConeFailureVal.acn = ConConeFailStruct.concreteConeFailureGroup[cont].acn;
            // minc becomes the smallest of the group's four edge distances, the one edge that
            // reduces psisn.
            minc = ConConeFailStruct.concreteConeFailureGroup[cont].gcdxp;

            if (ConConeFailStruct.concreteConeFailureGroup[cont].gcdxn < minc)
            {
                minc = ConConeFailStruct.concreteConeFailureGroup[cont].gcdxn;
            }

            if (ConConeFailStruct.concreteConeFailureGroup[cont].gcdyp < minc)
            {
                minc = ConConeFailStruct.concreteConeFailureGroup[cont].gcdyp;
            }

            if (ConConeFailStruct.concreteConeFailureGroup[cont].gcdyn < minc)
            {
                minc = ConConeFailStruct.concreteConeFailureGroup[cont].gcdyn;
            }

            // psisn stays 1 at or beyond cdcrn; below it minc 75 with cdcrn 150 gives 0.7 + 0.3 ×
            // 0.5 = 0.85.
            psisn = 1;

            if (minc < ConConeFailStruct.cdcrn)
            {
                psisn = 0.7f + 0.3f * minc / ConConeFailStruct.cdcrn;
            }

            concreteConeFailureVal.psisn = psisn;
            psiren = 1;

            // Both branches give 1.0 except when heff < 100 in the else branch, where psiren = 0.5
            // + heff/200, so heff 60 gives 0.8. The non-short-circuit | and & give the same result
            // here as || and &&.
            if (dist_re >= 150 | (dia <= 10) & (dist_re >= 100))
            {
                psiren = 1.0;
            }

            else
            {
                psiren = 1.0;
                if (heff < 100)
                {
                    psiren = 0.5 + heff / 200;
                }
            }

            concreteConeFailureVal.psiren = psiren;

            // f0rd uses fcrk for cracked concrete and frk otherwise, each × psic × 1000 /
            // gammafrk.
            if (localAcpProject.Concrete.Cracked)
            {
                concreteConeFailureVal.f0rd = fcrk * psic * 1000 / gammafrk;
            }

            else
            {
                concreteConeFailureVal.f0rd = frk * psic * 1000 / gammafrk;
            }

            concreteConeFailureVal.frd = (concreteConeFailureVal.acn *
                   concreteConeFailureVal.psisn * concreteConeFailureVal.psiren *
                   concreteConeFailureVal.f0rd) / (ConConeFailStruct.concreteConeFailureGroup[cont].anchorId.Count * 
                   concreteConeFailureVal.a0cn);

            return concreteConeFailureVal;
        }

        /// <summary>
        /// Adds one entry to vrksla, betaf and noleverflag for each anchor and each group
        /// containing it. With a lever arm, and a caller other than "zaldetix", the lever-arm resistance
        /// is reduced by the tension ratio and capped. Otherwise the combined load is compared with
        /// frd.
        /// </summary>
        private void EvaluateSingleAnchorFactors()
        {
            double vrksla = 0;


            // Anchors are the outer loop and groups the inner one, so an anchor in no group (zero
            // combined load) adds nothing. The lists then hold one entry per grouped anchor in
            // anchor order, not one per anchor.
            for (int i = 0; i < arm.numarm; i++)
            {
                for (int j = 0; j < finalData.methodBVerifications.concreteConeFailureGroup.Count; j++)
                {
                    if (finalData.methodBVerifications.concreteConeFailureGroup[j].anchorId.Contains(i))
                    {
                        // CONTROLLO LEVA
                        if (localAcpProject.Leverarm && (finalData.tensionLoadOnAnchor[i] / (finalData.methodBVerifications.concreteConeFailureGroup[j].TensConFailVal.f0rd) < 1) && program != "zaldetix")
                        {

                            // vrksla = alpham·m0rks·(1 − N/f0rd)/(e1 + a3); here the tension is
                            // compared with the group's f0rd, not its frd. Example: m0rks 100,
                            // alpham 1, N/f0rd 0.5 and e1 + a3 of 25 give 2.
                            vrksla = (localAcpProject.LeverarmAlpham * m0rks * (1 - (finalData.tensionLoadOnAnchor[i] / 
                                                    (finalData.methodBVerifications.concreteConeFailureGroup[j].TensConFailVal.f0rd))) / (e1 + a3));

                            // Cap: vrksla·1000/gammam0rks may not exceed the group frd, so frd
                            // 3000 with gammam0rks 1.25 limits vrksla to 3.75.
                            if (((vrksla * 1000) / gammam0rks) > finalData.methodBVerifications.concreteConeFailureGroup[j].TensConFailVal.frd)
                            {
                                vrksla = (finalData.methodBVerifications.concreteConeFailureGroup[j].TensConFailVal.frd * gammam0rks / 1000);
                            }

                            finalData.methodBVerifications.vrksla.Add(vrksla);
                            // betaf = V·gammam0rks·0.001/vrksla; V 1500, gammam0rks 1.25 and
                            // vrksla 2 give 0.9375.
                            finalData.methodBVerifications.betaf.Add(finalData.ShearOnAnchor[i] * gammam0rks * 0.001f / vrksla);

                            finalData.methodBVerifications.noleverflag.Add(false);
                        }
                        else
                        {
                            finalData.methodBVerifications.vrksla.Add(0);
                            // Without the lever arm the anchor's combined load √(N² + V²) is
                            // divided by the group frd.
                            finalData.methodBVerifications.betaf.Add(finalData.combinedLoadOnAnchor[i] / 
                                                                        (finalData.methodBVerifications.concreteConeFailureGroup[j].TensConFailVal.frd));
                            finalData.methodBVerifications.noleverflag.Add(false);
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Runs only when methodB, methodC or isPrestressedSlab is set. LoadsCombination first
        /// fills combinedLoadOnAnchor and loadedInCombinationAnchorsId; method B or a prestressed
        /// slab wins over method C when both are set.
        /// </summary>
        private void MethodBC()
        {

            LoadsCombination();

            if (methodB || isPrestressedSlab)
            {
                MethodB();
            }
            else if (methodC)
            {
                MethodC();
            }

        }

        private void LoadsCombination()
        {


            // Combined load per anchor is the vector sum of tension and total shear, so N 3000 and
            // V 4000 give 5000.
            for (int i = 0; i < arm.numarm; i++)
            {
                finalData.combinedLoadOnAnchor.Add(Math.Sqrt(Math.Pow(finalData.tensionLoadOnAnchor[i], 2) + Math.Pow(finalData.ShearOnAnchor[i], 2)));
            }

            // Only anchors with a positive combined load join the method B groups.
            for (int j = 0; j < finalData.combinedLoadOnAnchor.Count; j++)
            {
                if (finalData.combinedLoadOnAnchor[j] > 0)
                {
                    loadedInCombinationAnchorsId.Add(j);
                }
            }
        }


        /// <summary>
        /// Method C uses one frd for all anchors, with no group areas or edge factors: the
        /// characteristic strength × psic × 1000 / gammafrk.
        /// </summary>
        private void MethodC()
        {

            double frd;

            if (localAcpProject.Concrete.Cracked)
            {
                frd = (fcrk * 1000 * psic / gammafrk);
            }

            else
            {
                frd = (frk * 1000 * psic / gammafrk);
            }

            for (int i = 0; i < arm.numarm; i++)
            {
                double vrksla;

                // The lever-arm branch applies only when the anchor's tension is below frd and the
                // caller is not "zaldetix"; the moment resistance is then reduced by the tension ratio.
                // Example: m0rks 60, alpham 1, N / frd 0.25 and e1 + a3 = 20 give 60 · 0.75 / 20 =
                // 2.25.
                if (localAcpProject.Leverarm && (finalData.tensionLoadOnAnchor[i] / frd) < 1 && program != "zaldetix")
                {

                    vrksla = (localAcpProject.LeverarmAlpham * m0rks * (1 - (finalData.tensionLoadOnAnchor[i] / frd)) / (e1 + a3));

                    // Same cap as method B: vrksla·1000/gammam0rks may not exceed frd.
                    if (((vrksla * 1000) / gammam0rks) > frd)
                    {
                        vrksla = (frd * gammam0rks / 1000);
                    }

                    finalData.methodCVerifications.vrksla.Add(vrksla);
                    finalData.methodCVerifications.betaf.Add(finalData.ShearOnAnchor[i] * gammam0rks * 0.001f / vrksla);
                    finalData.methodCVerifications.noleverflag.Add(false);
                }
                else
                {
                    // Without the lever arm the factor is combined load / frd, so 5000 over 4000
                    // gives 1.25; noleverflag is true only on this branch.
                    finalData.methodCVerifications.vrksla.Add(0);
                    finalData.methodCVerifications.betaf.Add(finalData.combinedLoadOnAnchor[i] / frd);
                    finalData.methodCVerifications.noleverflag.Add(true);
                }
            }

            finalData.methodCVerifications.frd = frd;
        }

        /// <summary>
        /// Relative path, so the results file is written in the process's current working
        /// directory.
        /// </summary>
        private string calcLogPath = "./CalcResults.txt";
        /// <summary>
        /// introcontent collects the geometry header, and WriteIntroResults replaces the file's
        /// contents with it.
        /// </summary>
        private string introcontent = "";
        private string content = "";

        // Constructors

        public Calculate()
        {
            // Allocates every collection that StartCalc appends to. SetAbilitations then sets
            // Fire, Seismic, Eurocode and Cracked to false, so those paths stay off unless the
            // caller sets the flags on localAcpProject after construction.
            localAcpProject = new CalcProjectData();
            projectData = new ZALNERIA.Calculate.CalcProjectData();
            finalData = new CalcData();
            finalDataList = new List<CalcData>();
            framesList = new List<CalcFrame>();
            frameDeflections = new List<FrameVerification>();
            frameBending = new List<FrameVerification>();

            temps = new List<Temperature>();

            SetAbilitations();
        }

        // Main Function
        public int StartCalc(string p, bool isPrestressed)
        {
            // Returns −1 when the capacity design "b" check fails, 0 when a fixing point fails its own
            // checks or the governing utilisation exceeds 100, and 1 otherwise. Every fixing point of
            // every beam of every frame is checked in turn, and its result is appended to finalDataList.
            program = p;
            // isPrestressedSlab forces the method B path in MethodBC and EvaluateBandCBeta, and
            // like methodB it skips the full tension and shear checks.
            isPrestressedSlab = isPrestressed;
            // Records whether any fixing point fails its own limits; the loop still runs on, so
            // every point gets its CalcData.
            bool pointFailed = false;


            // Frame deflection and bending checks run first, and only for the zalneria caller.
            if (p.Equals("zalneria"))
            {
                if (projectData.frameBendingResistanceVerification || projectData.frameElasticDeflectionVerification)
                {
                    FrameVerification();
                }
            }

            for (int i = 0; i < framesList.Count; i++)
            {

                for (int j = 0; j < framesList[i].beams.Count; j++)
                {

                    for (int k = 0; k < framesList[i].beams[j].support.Count; k++)
                    {
                        // The zalneria caller supplies edge distances and anchor coordinates in a
                        // unit 1000 times larger, so both are scaled by 1000 here and in the
                        // anchor loop. Other callers pass them already in the scaled unit.
                        edgeList = projectData.columnList[framesList[i].GetColumnNumber()].zoneList[framesList[i].GetZoneNumber()].edgeList;
                        if (p.Equals("zalneria"))
                        {
                            cxp = framesList[i].cxp * 1000;
                            cxn = framesList[i].cxn * 1000;
                            cyp = framesList[i].cyp * 1000;
                            cyn = framesList[i].cyn * 1000;
                        }
                        else
                        {
                            cxp = framesList[i].cxp;
                            cxn = framesList[i].cxn;
                            cyp = framesList[i].cyp;
                            cyn = framesList[i].cyn;
                        }

                        // Fresh id, rectangle and group lists for this point, so nothing from the
                        // previous fixing point is appended to; it must run before Tension and
                        // Shear.
                        InitVarsForCalcCycle();
                        CalcFixingPoints fixpoint = framesList[i].beams[j].support[k];

                        // A new CalcData per point; the previous one survives only in
                        // finalDataList, and every verification writes through this field.
                        finalData = new CalcData();

                        // Scans all frames each time, so each new CalcData receives the same
                        // overall multiple-use maximum.
                        MultipleUseVerification();

                        localAcpProject.Leverarm = framesList[i].leverArm;
                        // LeverarmAlpham is fixed at 1 here, so lever-arm resistances use m0rks
                        // unscaled.
                        localAcpProject.LeverarmAlpham = 1;
                        localAcpProject.LeverarmDistance = projectData.columnList[framesList[i].GetColumnNumber()].zoneList[framesList[i].GetZoneNumber()].supportDmortar;

                        // tfix must be set before Setup, which derives e1 = LeverarmDistance +
                        // tfix/2 from it; LeverarmDistance 5 and tfix 10 give e1 = 10.
                        if (localAcpProject.Leverarm)
                        {
                            a3 = 0.5f * (float)dnom;
                            localAcpProject.Anchorplate.tfix = (decimal)projectData.columnList[framesList[i].GetColumnNumber()].zoneList[framesList[i].GetZoneNumber()].supportTfix;
                        }
                        else
                        {
                            a3 = 0;
                        }


                        // The thickness is truncated to an integer; Setup copies it to H, which
                        // the splitting and edge checks compare with.
                        localAcpProject.Concrete.Height = (int)projectData.material.Thickness;

                        //Chiama SetUp
                        Setup(localAcpProject);

                        // The indices are stored before Tension because SetBorders reads
                        // frameIndex to find this frame's edge offsets.
                        finalData.frameIndex = i;
                        finalData.beamIndex = j;
                        finalData.supportIndex = k;


                        //Setup the ancors coords
                        for (int p1 = 0; p1 < fixpoint.anchors.Count; p1++)
                        {
                            localAcpProject.anchorPositions.Add(new AnchorLayout((decimal)fixpoint.anchors[p1].getX(), (decimal)fixpoint.anchors[p1].getY()));
                            double unit=1;
                            if (p.Equals("zalneria")) { unit = 1000; }
                            // Coordinates are scaled by 1000 for "zalneria" and by 1 otherwise,
                            // matching the scaling of cxp..cyn above.
                            arm.x.Add(fixpoint.anchors[p1].getX() * unit);
                            arm.y.Add(fixpoint.anchors[p1].getY() * unit);
                            // Anchors added here are unslotted in both directions (1), so each
                            // takes a share of x and y shear in ShearLoadDistribution.
                            arm.slottedX.Add(1);
                            arm.slottedY.Add(1);

                            // Loads come straight from the fixing point: n is tension, vx and vy
                            // the shear components, v the total shear, one entry per anchor in the
                            // order of arm.x.
                            finalData.tensionLoadOnAnchor.Add(fixpoint.anchors[p1].n);
                            finalData.ShearLoadX.Add(fixpoint.anchors[p1].vx);
                            finalData.ShearLoadY.Add(fixpoint.anchors[p1].vy);
                            finalData.ShearOnAnchor.Add(fixpoint.anchors[p1].v);
                        }

                        // numarm is set after the loop; every later anchor loop uses it as its
                        // bound, so it must match the number of entries just added.
                        arm.numarm = fixpoint.anchors.Count;

                        // A false Tension result ends StartCalc at once with −1, and finalDataList
                        // then lacks this point and all later ones.
                        if (!Tension(p)) { return -1; }

                        // Shear's result is not checked; shear affects the outcome only through
                        // the utilisation factors it stores.
                        Shear(p);

                        if (methodB || methodC || isPrestressedSlab)
                        {
                            MethodBC();
                        }

                      

                        // A result of 0 marks the point as failed, but it is still stored, and its
                        // maxCombined is copied back to the support for
                        // SetMostStressedFixingPointForEachZone.
                        if (CombinedUtilizationFactors() == 0) { pointFailed = true; }
                        finalDataList.Add(finalData);
                        framesList[i].beams[j].support[k].maxCombined = finalData.totalCombined.betaCombinedMaxPDF;

                    }
                }
            }

            // Must run after the loops, since it compares the maxCombined values written above.
            SetMostStressedFixingPointForEachZone();

            // Searches finalDataList for the governing point.
            CombinedFramesUtilizationFactors();

            // 0 when any point failed or the governing percentage is above 100, otherwise 1; the
            // −1 case has already returned inside the loop.
            if (pointFailed || finalDataList[winningFinalDataIndex].totalCombined.betaCombinedMaxPDF > 100)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// For every support, total anchor tension / 1000 divided by the beam's n3 gives
        /// betamultipleuse. Anchors of 2000 and 3000 with n3 10 give 0.5. zoneMaxMultipleUse holds
        /// the per-beam maximum and beamMaxMultipleUse the per-frame one.
        /// </summary>
        private void MultipleUseVerification()
        {
            double zoneMaxMultipleUse = 0;
            double beamMaxMultipleUse = 0;
            double frameMaxMultipleUse = 0;

            for (int i = 0; i < framesList.Count; i++)
            {
                beamMaxMultipleUse = 0;

                for (int j = 0; j < framesList[i].beams.Count; j++)
                {
                    zoneMaxMultipleUse = 0;

                    for (int k = 0; k < framesList[i].beams[j].support.Count; k++)
                    {

                        // Aggregate sums anchor.n starting from 0.0, so a support with no anchors
                        // gives 0.
                        double resSum = framesList[i].beams[j].support[k].anchors.Aggregate(0.0, (sum, anchor) => sum = sum + anchor.n);
                        resSum /= 1000;

                        framesList[i].beams[j].support[k].totalTensionOnAnchors = resSum;
                        framesList[i].beams[j].support[k].betamultipleuse = resSum / framesList[i].beams[j].n3;

                        if (framesList[i].beams[j].support[k].betamultipleuse > zoneMaxMultipleUse)
                        {
                            zoneMaxMultipleUse = framesList[i].beams[j].support[k].betamultipleuse;
                        }
                    }

                    framesList[i].beams[j].maxBeamBetaMultipleUse = zoneMaxMultipleUse;

                    if (framesList[i].beams[j].maxBeamBetaMultipleUse > beamMaxMultipleUse)
                    {
                        beamMaxMultipleUse = framesList[i].beams[j].maxBeamBetaMultipleUse;
                    }
                }

                framesList[i].maxFrameBetaMultipleuse = beamMaxMultipleUse;

                if (framesList[i].maxFrameBetaMultipleuse > frameMaxMultipleUse)
                {
                    frameMaxMultipleUse = framesList[i].maxFrameBetaMultipleuse;
                }
            }

            // Only the overall maximum is put on finalData; beam and frame maxima stay on the
            // frame objects.
            finalData.maxTotaBetalMultipleUse = frameMaxMultipleUse;
        }

        /// <summary>
        /// For each frame, records the beam and support of the largest maxCombined over all its
        /// beams. Strict &gt; keeps the first on ties, and a frame whose values are all ≤ 0 keeps
        /// the indices it already had.
        /// </summary>
        private void SetMostStressedFixingPointForEachZone()
        {
            for (int i = 0; i < framesList.Count; i++)
            {
                double zoneMaxSignicance = 0;
                for (int j = 0; j < framesList[i].beams.Count; j++)
                {
                    for (int k = 0; k < framesList[i].beams[j].support.Count; k++)
                    {
                        if (framesList[i].beams[j].support[k].maxCombined > zoneMaxSignicance)
                        {
                            zoneMaxSignicance = framesList[i].beams[j].support[k].maxCombined;
                            framesList[i].winningBeamIndex = j;
                            framesList[i].winnigFixingPointIndex = k;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prepares shared state for one fixing point: ResetVars first (new arm, zeroed factors),
        /// then e1, then anchor positions into arm, then material values. The parameter shadows the
        /// field, and StartCalc passes that same field.
        /// </summary>
        private void Setup(CalcProjectData localAcpProject)
        {
            ResetVars();

            if (localAcpProject.Leverarm)
            {
                // e1 is the distance the shear acts from the anchor in the lever-arm formulas:
                // LeverarmDistance plus half the plate thickness.
                e1 = localAcpProject.LeverarmDistance + (double)localAcpProject.Anchorplate.tfix / 2;
            }
            else
            {
                e1 = 0;
            }

            for (int i = 0; i < localAcpProject.anchorPositions.Count; i++)
            {
                arm.x.Add(Math.Round((double)localAcpProject.anchorPositions[i].X, 1));
                arm.y.Add(Math.Round((double)localAcpProject.anchorPositions[i].Y, 1));

                // slotType 1 or 3 clears slottedX and 2 or 3 clears slottedY. A 0 flag gives the
                // anchor no share of that shear direction in ShearLoadDistribution and keeps it
                // out of the front anchors in SetFrontEdges.
                if (localAcpProject.anchorPositions[i].slotType == 1
                    || localAcpProject.anchorPositions[i].slotType == 3)
                {
                    arm.slottedX.Add(0); //instead of true.
                }
                else
                {
                    arm.slottedX.Add(1);//instead of false.
                }

                if (localAcpProject.anchorPositions[i].slotType == 2
                    || localAcpProject.anchorPositions[i].slotType == 3)
                {
                    arm.slottedY.Add(0);//instead of true.
                }
                else
                {
                    arm.slottedY.Add(1);//instead of false.
                }
            }

            arm.numarm = localAcpProject.anchorPositions.Count;
            // Section area of one anchor, from its diameter d: the capacity design "b" rotation
            // divides the anchor tension by it.
            arm.af = Math.PI * d * d / 4;
            // H comes from Concrete.Height, which StartCalc sets just before calling Setup.
            H = localAcpProject.Concrete.Height;

            // GetConcrete fills bfck and bfckcube, which SetEstEcm reads two calls later, so the
            // order matters.
            GetConcrete();
            UnitsChange();
            SetSollec();
            SetEstEcm();

            // Empties positions, coordinates and load lists so StartCalc can append this point's
            // own anchors and loads after Setup returns.
            localAcpProject.anchorPositions.Clear();
            arm.x.Clear();
            arm.y.Clear();
            finalData.tensionLoadOnAnchor.Clear();
            finalData.ShearLoadX.Clear();
            finalData.ShearLoadY.Clear();
            finalData.ShearOnAnchor.Clear();
            
        }

        /// <summary>
        /// Frame checks over every non-null zone of every column, one FrameVerification entry per
        /// zone and enabled check, tagged with column j and zone i. The lists are cleared first so
        /// repeated StartCalc calls do not accumulate entries.
        /// </summary>
        private void FrameVerification()
        {
            frameDeflections.Clear();
            frameBending.Clear();

            for (int j = 0; j < projectData.columnList.Count; j++)
            {
                for (int i = 0; i < projectData.columnList[j].zoneList.Count; i++)
                {
                    if (!projectData.columnList[j].zoneList[i].isNull)
                    {
                        // ricavo zone corrente
                        CalcZone currentZone = projectData.columnList[j].zoneList[i];

                        // uguale per entrambi i calcoli
                        CalcSpanDimensions(currentZone);
                        // These steps must keep this order: the tributary areas need ls, bs, lc
                        // and bc, and the distributed loads need the areas.
                        CalcCantileverDimensions(currentZone);
                        CalcTributaryArea();
                        CalcDistrubutedLoads(currentZone);

                        

                        if (projectData.frameElasticDeflectionVerification)
                        {
                            DeflectionSpanEvaluation(currentZone);
                            DeflectionCantileverEvaluation(currentZone);
                            frameDeflections.Add(new FrameVerification(j, i, tribareas, tribareac, qs, qc,
                                ls, lc, defls, deflc, ratios, ratioc));
                        }

                        // Bending entries copy defls, deflc, ratios and ratioc from the fields,
                        // which belong to this zone only when the deflection check also ran for
                        // it.
                        if (projectData.frameBendingResistanceVerification)
                        {
                            CalcMaxBendigMoment();
                            bool resistant = EvaluateResistance(currentZone);
                            frameBending.Add(new FrameVerification(j, i, tribareas, tribareac, qs, qc,
                                ls, lc, defls, deflc, ratios, ratioc, msds, msdc, mrdc, resistant));
                        }

                    }
                }
            }
        }

        /// <summary>
        /// The zone passes only if mrdc is strictly greater than both the span and cantilever
        /// moments, so equality counts as failure.
        /// </summary>
        private bool EvaluateResistance(CalcZone zone)
        {
            mrdc = zone.frameStress * zone.elasticSectionModulus * 1000;

            if (mrdc > msds && mrdc > msdc)
            {
                return true ;
            }

            return false;
        }

        private void CalcMaxBendigMoment()
        {
            // Span moment qs·ls²/8 and cantilever moment qc·lc²/2; qs 2 and ls 1000 give 250000.
            msds = qs * Math.Pow(ls, 2) / 8;
            msdc = qc * Math.Pow(lc, 2) / 2;
        }

        private void DeflectionCantileverEvaluation(CalcZone zone)
        {


            deflc = 0 * qc * Math.Pow(lc, 4) / (zone.elasticModulus * zone.inertiaMomentum * 10000); // 0 invece di 5
            ratioc = lc / deflc;
        }

        private void DeflectionSpanEvaluation(CalcZone zone)
        {

            switch (projectData.frameCond)
            {
                case FrameCondition.CH:
                    defls = 0 * qs * Math.Pow(ls, 4) / (zone.elasticModulus * zone.inertiaMomentum * 10000);
                    break;
                case FrameCondition.CC:
                    defls = 0 * qs * Math.Pow(ls, 4) / (zone.elasticModulus * zone.inertiaMomentum * 10000);
                    break;
                case FrameCondition.HH:
                    defls = 0 * qs * Math.Pow(ls, 4) / (zone.elasticModulus * zone.inertiaMomentum * 10000);
                    break;
            }

            ratios = ls / defls;

        }

        /// <summary>
        /// Load per unit length is area × windPressure × gammaQ × 0.001; area 1500000, pressure 1
        /// and gammaQ 1.5 give 2250.
        /// </summary>
        private void CalcDistrubutedLoads(CalcZone zone)
        {
            qs = tribareas * zone.windPressure * projectData.safetyFactors.gammaQ * 0.001;
            qc = tribareac * zone.windPressure * projectData.safetyFactors.gammaQ * 0.001;
        }

        private void CalcTributaryArea()
        {
            tribareas = ls * bs;
            tribareac = lc * bc;
        }

        /// <summary>
        /// Types "H1" and "H2" measure along the zone width with frameSpacing2, others along the
        /// height with frameSpacing1. The overhang is half the leftover: width 5, spacing 1.5 and
        /// three supports give (5 − 3) × 1000 / 2 = 1000.
        /// </summary>
        private void CalcCantileverDimensions(CalcZone zone)
        {
            if (zone.frameType.Equals("H1") || zone.frameType.Equals("H2"))
            {
                lc = (zone.width - zone.supportSpacing * (zone.supportNumber - 1)) * 1000 / 2;
                bc = (zone.frameSpacing2 * 1000);
            }
            else
            {
                lc = (zone.height - zone.supportSpacing * (zone.supportNumber - 1)) * 1000 / 2;
                bc = (zone.frameSpacing1 * 1000);
            }
        }

        /// <summary>
        /// ls is the support spacing × 1000; bs picks the frame spacing by frame type, as
        /// CalcCantileverDimensions does for bc.
        /// </summary>
        private void CalcSpanDimensions(CalcZone zone)
        {

            ls = (zone.supportSpacing * 1000);

            if (zone.frameType.Equals("H1") || zone.frameType.Equals("H2"))
            {
                bs = zone.frameSpacing2 * 1000;
            }
            else
            {
                bs = zone.frameSpacing1 * 1000;
            }
        }

        /// <summary>
        /// Mean spacing of a group: the distance for two anchors; for more, −1 if they are not
        /// collinear, else the distance between the extreme anchors / (count − 1). Anchors at
        /// (0,0), (100,0), (200,0) give 100.
        /// </summary>
        public double CheckCollinearity(List<int> anchorsPoints) // nel caso le ancore non siano collineari viene utilizzato Convex Hull
        {
            double maxX, maxY, minX, minY;
            if (anchorsPoints.Count == 2)
            {

                return Math.Sqrt(Math.Pow(arm.x[anchorsPoints[0]] - arm.x[anchorsPoints[1]], 2) + Math.Pow(arm.y[anchorsPoints[0]] - arm.y[anchorsPoints[1]], 2));
            }
            else
            {
                // Collinearity is tested on consecutive triples in list order with an exact
                // cross-product equality, so coordinates must match exactly; any failing triple
                // returns −1 and the callers then use CalcConvexHull.
                for (int i = 0; i < anchorsPoints.Count - 2; i++)
                {
                    if (!((arm.y[anchorsPoints[i]] - arm.y[anchorsPoints[i + 1]]) * (arm.x[anchorsPoints[i]] - arm.x[anchorsPoints[i + 2]]) == (arm.y[anchorsPoints[i]] - arm.y[anchorsPoints[i + 2]]) * (arm.x[anchorsPoints[i]] - arm.x[anchorsPoints[i + 1]])))
                    {
                        return -1;
                    }
                }

                // Extremes are found by x, then by y on equal x, so a vertical line of anchors
                // still finds its two ends.
                minX = maxX = arm.x[anchorsPoints[0]];
                minY = maxY = arm.y[anchorsPoints[0]];

                // Find extreme coords
                for (int i = 1; i < anchorsPoints.Count; i++)
                {
                    if (arm.x[anchorsPoints[i]] < minX)
                    {
                        minX = arm.x[anchorsPoints[i]];
                        minY = arm.y[anchorsPoints[i]];
                    }
                    else if (arm.x[anchorsPoints[i]] == minX && arm.y[anchorsPoints[i]] < minY)
                    {
                        minX = arm.x[anchorsPoints[i]];
                        minY = arm.y[anchorsPoints[i]];
                    }

                    if (arm.x[anchorsPoints[i]] > maxX)
                    {
                        maxX = arm.x[anchorsPoints[i]];
                        maxY = arm.y[anchorsPoints[i]];
                    }
                    else if (arm.x[anchorsPoints[i]] == maxX && arm.y[anchorsPoints[i]] > maxY)
                    {
                        maxX = arm.x[anchorsPoints[i]];
                        maxY = arm.y[anchorsPoints[i]];
                    }
                }

                return Math.Sqrt(Math.Pow(maxX - minX, 2) + Math.Pow(maxY - minY, 2)) / (anchorsPoints.Count - 1);
            }
        }

        // Furtehr checking
        private void CombinedFailureEval(CombinedFailure resultData, string tensionORshear)
        {
            // CALCOLO SOSIO
            if (localAcpProject.Eurocode.enabled)
            {
                // Eurocode: psisus lowers the spacing when the sustained fraction alphasus exceeds
                // psi0sus, and scrNp = 7.3·d·√psisus; d 12 with psisus 1 gives 87.6.
                psisus = 1;
                if ((double)localAcpProject.Eurocode.alphasus > psi0sus)
                {
                    psisus = psi0sus + 1 - (double)localAcpProject.Eurocode.alphasus;
                }
                scrNp = 7.3f * d * Math.Pow(psisus, 0.5);
            }
            else
            {
                // Otherwise scrNp = 20·d·√(tRkucr/7.5), so d 12 and tRkucr 10 give about 277.1.
                scrNp = 20 * d * Math.Pow(tRkucr / 7.5, 0.5);
            }
            // ccrNp is taken before the cap below, so it can exceed 1.5·hefcalc.
            ccrNp = scrNp / 2;
            // Cap at 3·hefcalc: with hefcalc 80, 277.1 becomes 240 and cdcrn becomes 120.
            if (scrNp > 3 * hefcalc)
            {
                scrNp = 3 * hefcalc;
            }

            hdeff = hefcalc;
            sdcrn = scrNp;
            cdcrn = scrNp / 2;

            // caso mancante
            CountCloseEdges(cdcrn);
            // CountCloseEdges, just called, uses cdxp..cdyn from the last SetBorders call. With
            // three or four close edges the depth is scaled by the largest close distance: cmax
            // 90, hefcalc 80 and cdcrn 120 give hdeff 60, sdcrn 180, cdcrn 90.
            if (dc > 2)
            {
                resultData.hdeff = cmax * hefcalc / cdcrn;
                resultData.sdcrn = resultData.hdeff / hefcalc * sdcrn;
                resultData.cdcrn = 0.5 * resultData.sdcrn;
            }
            else
            {
                resultData.hdeff = hdeff;
                resultData.sdcrn = sdcrn;
                resultData.cdcrn = cdcrn;
            }

            // Reference area a0cn is the square of the spacing, so sdcrn 180 gives 32400.
            resultData.a0cn = Math.Pow(resultData.sdcrn, 2);

            // The rectangles use the possibly reduced cdcrn, and the group step reads them, so the
            // order is fixed. The group entries go straight into finalData's tension or shear
            // combined list, not through resultData.
            CreateAnchorAreas(resultData.cdcrn);
            CombinedFailureGroupEval(tensionORshear);
        }

        /// <summary>
        /// Dispatches by mode string; a string other than the three shown does nothing.
        /// </summary>
        public void CombinedFailureGroupEval(string tensionORshear)
        {
            if (tensionORshear == "Tension")
            {
                TensionCombinedFailureGroupEval();
            }
            else if (tensionORshear == "Shear1")
            {
                Shear1CombinedFailureGroupEval();
            }
            else if (tensionORshear == "Shear2")
            {
                Shear2CombinedFailureGroupEval();
            }
        }

        /// <summary>
        /// One combined entry per overlap group of tension-loaded anchors, holding ids, group
        /// tension, area, edge distances, eccentricities and spacing. The finalData list must be
        /// empty on entry because entry i is addressed by group index; a new CalcData per point
        /// ensures that.
        /// </summary>
        public void TensionCombinedFailureGroupEval()
        {
            CreateAnchorGroups(loadedInTensionAnchorsId);

            // Calc VARIES -> One Set for each different group (same ACn, but gcdxn, gcdxp ... are different for each group)
            for (int i = 0; i < anchorGroups.Count; i++)
            {
                CombinedFailureGroup newCombinedFailureGroup = new CombinedFailureGroup();
                finalData.tensionCombinedFailure.combinedFailureGroup.Add(newCombinedFailureGroup);
                double enx = 0.0, eny = 0.0;

                AreaCalculator calculatore = new AreaCalculator();
                minTensX = maxTensX = arm.x[anchorGroups[i].anchorsInvolved[0]];
                minTensY = maxTensY = arm.y[anchorGroups[i].anchorsInvolved[0]];


                for (int j = 0; j < anchorGroups[i].anchorsInvolved.Count; j++)
                {
                    finalData.tensionCombinedFailure.combinedFailureGroup[i].anchorId.Add(anchorGroups[i].anchorsInvolved[j]);
                    if (arm.x[anchorGroups[i].anchorsInvolved[j]] < minTensX) { minTensX = arm.x[anchorGroups[i].anchorsInvolved[j]]; }
                    if (arm.x[anchorGroups[i].anchorsInvolved[j]] > maxTensX) { maxTensX = arm.x[anchorGroups[i].anchorsInvolved[j]]; }
                    if (arm.y[anchorGroups[i].anchorsInvolved[j]] < minTensY) { minTensY = arm.y[anchorGroups[i].anchorsInvolved[j]]; }
                    if (arm.y[anchorGroups[i].anchorsInvolved[j]] > maxTensY) { maxTensY = arm.y[anchorGroups[i].anchorsInvolved[j]]; }
                    // enx and eny start from the rectangles' qx and qy corners, not the anchor
                    // coordinates, so a rectangle clipped at an edge shifts the mean.
                    enx = enx + rectanglesList[anchorGroups[i].anchorsInvolved[j]].qx;
                    eny = eny + rectanglesList[anchorGroups[i].anchorsInvolved[j]].qy;
                    calculatore.AddRectangle(rectanglesList[anchorGroups[i].anchorsInvolved[j]]);
                    finalData.tensionCombinedFailure.combinedFailureGroup[i].nsdg += finalData.tensionLoadOnAnchor[anchorGroups[i].anchorsInvolved[j]];
                    
                }

                // Distances from the group's outermost anchors to each edge; the verification
                // takes their minimum as minc for psisn.
                finalData.tensionCombinedFailure.combinedFailureGroup[i].gcdxp = Math.Abs(cxp - maxTensX);
                finalData.tensionCombinedFailure.combinedFailureGroup[i].gcdxn = Math.Abs(cxn - minTensX);
                finalData.tensionCombinedFailure.combinedFailureGroup[i].gcdyp = Math.Abs(cyp - maxTensY);
                finalData.tensionCombinedFailure.combinedFailureGroup[i].gcdyn = Math.Abs(cyn - minTensY);

                enx = enx / anchorGroups[i].anchorsInvolved.Count;
                eny = eny / anchorGroups[i].anchorsInvolved.Count;

                finalData.tensionCombinedFailure.combinedFailureGroup[i].acn = calculatore.Calculate();

                for (int j = 0; j < anchorGroups[i].anchorsInvolved.Count; j++)
                {
                    // Load-weighted eccentricity Σ(mean qx − qx_j)·N_j / nsdg, taken as an
                    // absolute value: corners 0 and 100 with loads 10 and 30 give |(500 −
                    // 1500)/40| = 25.
                    finalData.tensionCombinedFailure.combinedFailureGroup[i].enx += (enx - rectanglesList[anchorGroups[i].anchorsInvolved[j]].qx) * finalData.tensionLoadOnAnchor[anchorGroups[i].anchorsInvolved[j]];
                    finalData.tensionCombinedFailure.combinedFailureGroup[i].eny += (eny - rectanglesList[anchorGroups[i].anchorsInvolved[j]].qy) * finalData.tensionLoadOnAnchor[anchorGroups[i].anchorsInvolved[j]];
                }

                finalData.tensionCombinedFailure.combinedFailureGroup[i].enx = Math.Abs(finalData.tensionCombinedFailure.combinedFailureGroup[i].enx / finalData.tensionCombinedFailure.combinedFailureGroup[i].nsdg);
                finalData.tensionCombinedFailure.combinedFailureGroup[i].eny = Math.Abs(finalData.tensionCombinedFailure.combinedFailureGroup[i].eny / finalData.tensionCombinedFailure.combinedFailureGroup[i].nsdg);

                // A single anchor has spacing 0; otherwise the mean spacing along a line, or the
                // convex-hull measure when the anchors are not collinear.
                if (anchorGroups[i].anchorsInvolved.Count == 1)
                {
                    finalData.tensionCombinedFailure.combinedFailureGroup[i].s = 0.0;
                }
                else
                {
                    finalData.tensionCombinedFailure.combinedFailureGroup[i].s = CheckCollinearity(anchorGroups[i].anchorsInvolved);

                    if (finalData.tensionCombinedFailure.combinedFailureGroup[i].s == -1)
                    {
                        finalData.tensionCombinedFailure.combinedFailureGroup[i].s = CalcConvexHull(anchorGroups[i].anchorsInvolved);
                    }
                }

            }
        }

        /// <summary>
        /// Shear variant with groups that share one load: nsdg is the magnitude of the group's
        /// summed x and y shear, so sums 3 and 4 give 5, and both eccentricities are 0.
        /// </summary>
        public void Shear1CombinedFailureGroupEval()
        {
            CreateAnchorGroups(loadedInShearAnchorsId);


            // Calc VARIES -> One Set for each different group (same ACn, but gcdxn, gcdxp ... are different for each group)
            for (int i = 0; i < anchorGroups.Count; i++)
            {
                CombinedFailureGroup newCombinedFailureGroup = new CombinedFailureGroup();
                finalData.shearCombinedFailure.combinedFailureGroup.Add(newCombinedFailureGroup);
                double Vsdkx = 0.0, Vsdky = 0.0;

                AreaCalculator calculatore = new AreaCalculator();
                minTensX = maxTensX = arm.x[anchorGroups[i].anchorsInvolved[0]];
                minTensY = maxTensY = arm.y[anchorGroups[i].anchorsInvolved[0]];

                for (int j = 0; j < anchorGroups[i].anchorsInvolved.Count; j++)
                {
                    finalData.shearCombinedFailure.combinedFailureGroup[i].anchorId.Add(anchorGroups[i].anchorsInvolved[j]);
                    if (arm.x[anchorGroups[i].anchorsInvolved[j]] < minTensX) { minTensX = arm.x[anchorGroups[i].anchorsInvolved[j]]; }
                    if (arm.x[anchorGroups[i].anchorsInvolved[j]] > maxTensX) { maxTensX = arm.x[anchorGroups[i].anchorsInvolved[j]]; }
                    if (arm.y[anchorGroups[i].anchorsInvolved[j]] < minTensY) { minTensY = arm.y[anchorGroups[i].anchorsInvolved[j]]; }
                    if (arm.y[anchorGroups[i].anchorsInvolved[j]] > maxTensY) { maxTensY = arm.y[anchorGroups[i].anchorsInvolved[j]]; }
                    Vsdkx = Vsdkx + finalData.ShearLoadX[anchorGroups[i].anchorsInvolved[j]];
                    Vsdky = Vsdky + finalData.ShearLoadY[anchorGroups[i].anchorsInvolved[j]];
                    calculatore.AddRectangle(rectanglesList[anchorGroups[i].anchorsInvolved[j]]);
                }

                finalData.shearCombinedFailure.combinedFailureGroup[i].acn = calculatore.Calculate();
                finalData.shearCombinedFailure.combinedFailureGroup[i].gcdxp = Math.Abs(cxp - maxTensX);
                finalData.shearCombinedFailure.combinedFailureGroup[i].gcdxn = Math.Abs(cxn - minTensX);
                finalData.shearCombinedFailure.combinedFailureGroup[i].gcdyp = Math.Abs(cyp - maxTensY);
                finalData.shearCombinedFailure.combinedFailureGroup[i].gcdyn = Math.Abs(cyn - minTensY);
                finalData.shearCombinedFailure.combinedFailureGroup[i].enx = 0;
                finalData.shearCombinedFailure.combinedFailureGroup[i].eny = 0;
                finalData.shearCombinedFailure.combinedFailureGroup[i].nsdg = Math.Sqrt(Math.Pow(Vsdkx, 2) + Math.Pow(Vsdky, 2));

                if (anchorGroups[i].anchorsInvolved.Count == 1)
                {
                    finalData.shearCombinedFailure.combinedFailureGroup[i].s = 0.0;
                }
                else
                {
                    finalData.shearCombinedFailure.combinedFailureGroup[i].s = CheckCollinearity(anchorGroups[i].anchorsInvolved);

                    if (finalData.shearCombinedFailure.combinedFailureGroup[i].s == -1)
                    {
                        finalData.shearCombinedFailure.combinedFailureGroup[i].s = CalcConvexHull(anchorGroups[i].anchorsInvolved);
                    }
                }

            }
        }

        /// <summary>
        /// Per-anchor shear variant: groups are formed only to get their areas, then each anchor
        /// gets its own entry with an equal share of its group's area and its own total shear.
        /// </summary>
        public void Shear2CombinedFailureGroupEval()
        {
            int i, j;
            AreaCalculator calculatore;
            CombinedFailureGroup newconcreteConeFailureGroup;
            // one is a scratch container; only the per-anchor entries built from it reach
            // finalData.
            CombinedFailure one = new CombinedFailure();

            CreateAnchorGroups(loadedInShearAnchorsId);

            // Calc VARIES -> One Set for each different group (same ACn, but gcdxn, gcdxp ... are different for each group)
            for (j = 0; j < anchorGroups.Count; j++)
            {

                newconcreteConeFailureGroup = new CombinedFailureGroup();
                one.combinedFailureGroup.Add(newconcreteConeFailureGroup);

                calculatore = new AreaCalculator();

                for (i = 0; i < anchorGroups[j].anchorsInvolved.Count; i++)
                {
                    one.combinedFailureGroup[j].anchorId.Add(anchorGroups[j].anchorsInvolved[i]);
                    calculatore.AddRectangle(rectanglesList[anchorGroups[j].anchorsInvolved[i]]);
                }

                one.combinedFailureGroup[j].acn = calculatore.Calculate();
            }

            for (i = 0; i < one.combinedFailureGroup.Count; i++)
            {
                for (j = 0; j < one.combinedFailureGroup[i].anchorId.Count; j++)
                {
                    newconcreteConeFailureGroup = new CombinedFailureGroup();
                    // Equal area share: a group of three anchors with area 90000 gives 30000 to
                    // each entry.
                    newconcreteConeFailureGroup.acn = one.combinedFailureGroup[i].acn / one.combinedFailureGroup[i].anchorId.Count;
                    newconcreteConeFailureGroup.anchorId.Add(one.combinedFailureGroup[i].anchorId[j]);
                    minTensX = maxTensX = arm.x[one.combinedFailureGroup[i].anchorId[j]];
                    minTensY = maxTensY = arm.y[one.combinedFailureGroup[i].anchorId[j]];

                    newconcreteConeFailureGroup.gcdxp = Math.Abs(cxp - maxTensX);
                    newconcreteConeFailureGroup.gcdxn = Math.Abs(cxn - minTensX);
                    newconcreteConeFailureGroup.gcdyp = Math.Abs(cyp - maxTensY);
                    newconcreteConeFailureGroup.gcdyn = Math.Abs(cyn - minTensY);

                    newconcreteConeFailureGroup.enx = 0;
                    newconcreteConeFailureGroup.eny = 0;

                    newconcreteConeFailureGroup.s = 0;
                    // Each entry carries only its own anchor's total shear; entries are appended
                    // in group order, then anchor order within the group.
                    newconcreteConeFailureGroup.nsdg = finalData.ShearOnAnchor[one.combinedFailureGroup[i].anchorId[j]];

                    finalData.shearCombinedFailure.combinedFailureGroup.Add(newconcreteConeFailureGroup);
                }
            }
        }

        /// <summary>
        /// Bond (combined pull-out and cone) resistance of one group and its utilisation, stored in
        /// betancombined; tension and shear combined groups both use it.
        /// </summary>
        public ConcreteConeFailureValues CombinedFailureVerification(ref CombinedFailure CombFailStruct, int cont)
        {
            double psignp0;

            ConcreteConeFailureValues combinedFailureVal = new ConcreteConeFailureValues();
            // Seismic: alphaseis is 1 for a single tension-loaded anchor and 0.85 otherwise. The
            // count is of tension-loaded anchors even for shear groups; outside seismic runs the
            // value already in the field is used.
            if (localAcpProject.Seismic.Enabled)
            {
                if (loadedInTensionAnchorsId.Count == 1)
                {
                    alphaseis = 1.0f;
                }
                else
                {
                    alphaseis = 0.85f;
                }
            }

            combinedFailureVal.alphaseis = alphaseis;
            combinedFailureVal.alphagap = alphagap;

            // n0rkp = π·d·hdeff·tRk·psic, × psisus under Eurocode; d 12, hdeff 80, tRk 10 and psic
            // 1 give about 30159.
            if (localAcpProject.Eurocode.enabled)
            {
                psisus = 1;
                if ((double)localAcpProject.Eurocode.alphasus > psi0sus)
                {

                    psisus = psi0sus + 1 - (double)localAcpProject.Eurocode.alphasus;
                }

                n0rkp = psisus * Math.PI * d * CombFailStruct.hdeff * tRk * psic;
            }
            else
            {
                n0rkp = Math.PI * d * CombFailStruct.hdeff * tRk * psic;
            }

            combinedFailureVal.n0rkc = n0rkp;

            minc = CombFailStruct.combinedFailureGroup[cont].gcdxp;

            if (CombFailStruct.combinedFailureGroup[cont].gcdxn < minc)
            {
                minc = CombFailStruct.combinedFailureGroup[cont].gcdxn;
            }

            if (CombFailStruct.combinedFailureGroup[cont].gcdyp < minc)
            {
                minc = CombFailStruct.combinedFailureGroup[cont].gcdyp;
            }

            if (CombFailStruct.combinedFailureGroup[cont].gcdyn < minc)
            {
                minc = CombFailStruct.combinedFailureGroup[cont].gcdyn;
            }

            psisn = 1;

            if (minc < CombFailStruct.cdcrn)
            {
                psisn = 0.7f + 0.3f * minc / CombFailStruct.cdcrn;
            }

            combinedFailureVal.psisn = psisn;
            psiren = 1;

            // psiren here depends on hefcalc, while the cone and splitting checks use heff.
            if (dist_re >= 150 || ((dia <= 10) && (dist_re >= 100)))
            {
                psiren = 1.0;
            }
            else
            {
                psiren = 1.0;
                if (hefcalc < 100)
                {
                    psiren = 0.5 + hefcalc / 200;
                }
            }
            combinedFailureVal.psiren = psiren;


            // psiecn per axis is 1/(1 + 2·e/sdcrn); enx 25 with sdcrn 300 gives about 0.857, and
            // the two axes multiply.
            psiecn1 = 1 / (1 + 2 * (CombFailStruct.combinedFailureGroup[cont].enx / CombFailStruct.sdcrn));
            psiecn2 = 1 / (1 + 2 * (CombFailStruct.combinedFailureGroup[cont].eny / CombFailStruct.sdcrn));

            combinedFailureVal.psiecn = psiecn1 * psiecn2;

            // psignp starts at 0 and is raised to at least 1 below, so the group factor never
            // lowers the resistance.
            psignp = 0;

            if (localAcpProject.Eurocode.enabled)
            {
                double kint = 11;
                if (localAcpProject.Concrete.Cracked) { kint = 7.7f; }
                trkcalc = kint / (Math.PI * d) * Math.Pow(CombFailStruct.hdeff * fck, 0.5);
                psignp0 = Math.Pow(CombFailStruct.combinedFailureGroup[cont].anchorId.Count, 0.5) - (Math.Pow(CombFailStruct.combinedFailureGroup[cont].anchorId.Count, 0.5) - 1) * Math.Pow(tRk / trkcalc, 1.5);
            }
            else
            {
                // Non-Eurocode: psignp0 = √n − (√n − 1)·ratio^1.5, then psignp = psignp0 −
                // √(s/sdcrn)·(psignp0 − 1). Four anchors with ratio 0.5 give psignp0 ≈ 1.646;
                // s/sdcrn 0.25 then gives ≈ 1.323.
                double kucrn = 3.2f;
                if (localAcpProject.Concrete.Cracked) { kucrn = 2.3f; }
                psignp0 = Math.Pow(CombFailStruct.combinedFailureGroup[cont].anchorId.Count, 0.5) - (Math.Pow(CombFailStruct.combinedFailureGroup[cont].anchorId.Count, 0.5) - 1) * Math.Pow(
                    d * tRk / (kucrn * Math.Pow(CombFailStruct.hdeff * fckcube, 0.5)), 1.5);

                if (psignp0 < 1) { psignp0 = 1; }
                psignp = psignp0 - Math.Pow(CombFailStruct.combinedFailureGroup[cont].s / CombFailStruct.sdcrn, 0.5)
                    * (psignp0 - 1);
            }

            if (psignp < 1)
            {
                psignp = 1;
            }
            combinedFailureVal.psignp = psignp;



            // nrkpb = n0rkp·acn/a0cn × factors, so an isolated anchor with acn equal to a0cn and
            // all factors 1 keeps n0rkp.
            nrkpb = n0rkp * (CombFailStruct.combinedFailureGroup[cont].acn) * combinedFailureVal.psisn *
                combinedFailureVal.psiren * combinedFailureVal.psiecn * combinedFailureVal.psignp / CombFailStruct.a0cn;

            combinedFailureVal.nrkc = nrkpb;
            combinedFailureVal.gammanrkc = gammanrkc;
            combinedFailureVal.nrdpb = nrkpb / (gammanrkc);

            // A zero resistance stores −1 instead of dividing by zero; −1 then loses in every
            // later maximum taken with non-negative factors.
            if (nrkpb * alphaseis == 0)
            {
                CombFailStruct.combinedFailureGroup[cont].betancombined = -1;
            }
            else
            {
                // beta = nsdg·gammanrkc/(nrkpb·alphaseis): nsdg 10000, gamma 1.5, nrkpb 30000 and
                // alphaseis 1 give 0.5.
                CombFailStruct.combinedFailureGroup[cont].betancombined = CombFailStruct.combinedFailureGroup[cont].nsdg * gammanrkc / (nrkpb * alphaseis);
            }

            return combinedFailureVal;
        }

        /// <summary>
        /// Returns 1 when the point meets all its limits and 0 otherwise, also filling
        /// finalData.totalCombined.
        /// </summary>
        private int CombinedUtilizationFactors()
        {

            if (methodB || methodC || isPrestressedSlab)
            {
                // Method B/C and prestressed runs only have betaf lists, so they take their own
                // short evaluation.
                return EvaluateBandCBeta();

            }

            // Order matters: per-anchor factors first, then steel, non-steel, combined and total
            // maxima, each step reading lists built by the one before; SetSingleMaxValueForPDF
            // then picks the governing anchor.
            SetAllBetaForAnchors();

            TensionSteelFailureUFactor();
            ShearSteelFailureUFactor();
            CombinedSteelFailureUFactor();
            TensionNoSteelUFactor();
            ShearMaxUFactor();
            CombinedNoSteelUFactor();
            TotalCombinedUFactor();
            SetSingleMaxValueForPDF();

            // In seismic runs the tension and shear maxima already include steel, so three limits
            // suffice.
            if (localAcpProject.Seismic.Enabled)
            {
                if (
                    finalData.totalCombined.betaTensionMaxPDF <= 1 &&
                    finalData.totalCombined.betaShearMaxPDF <= 1 &&
                    finalData.totalCombined.betaCombinedMaxPDF <= 100
                   )
                {
                    finalData.totalCombined.approved = true;
                    return 1;
                }
                return 0;
            }

            // Factors ≤ 1 are fractions, while the PDF limits of 100 are percentages rounded in
            // SetSingleMaxValueForPDF.
            if (
                finalData.totalCombined.betaTensionMaxPDF <= 1 &&
                finalData.totalCombined.betaShearMaxPDF <= 1 &&
                finalData.totalCombined.betaCombinedMaxPDF <= 100 &&
                finalData.totalCombined.betaTensionSteelMaxPDF <= 1 &&
                finalData.totalCombined.betaShearSteelMaxPDF <= 1 &&
                finalData.totalCombined.betaCombinedSteelPDF <= 100
               )
            {
                finalData.totalCombined.approved = true;
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Governing value is the largest betaf, rounded to a whole percent by Convert.ToInt64:
        /// 1.004 gives 100 and passes, 1.006 gives 101 and fails. IndexOf finds the first anchor
        /// with that maximum.
        /// </summary>
        private int EvaluateBandCBeta()
        {
            if (methodB || isPrestressedSlab)
            {
                finalData.winningAnchorIndex = finalData.methodBVerifications.betaf.IndexOf(finalData.methodBVerifications.betaf.Max());
                finalData.totalCombined.betaCombinedMaxPDF = Convert.ToInt64(finalData.methodBVerifications.betaf.Max() * 100);
            }
            else if (methodC)
            {
                finalData.winningAnchorIndex = finalData.methodCVerifications.betaf.IndexOf(finalData.methodCVerifications.betaf.Max());
                finalData.totalCombined.betaCombinedMaxPDF = Convert.ToInt64(finalData.methodCVerifications.betaf.Max() * 100);
            }

            // winningAnchorPDF is 1-based for display; winningAnchorIndex stays 0-based.
            finalData.totalCombined.winningAnchorPDF = finalData.winningAnchorIndex + 1;

            if (finalData.totalCombined.betaCombinedMaxPDF <= 100)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Builds one entry per anchor in each single-check list; a check that did not run or a
        /// group that does not hold the anchor contributes 0.
        /// </summary>
        private void SetAllBetaForAnchors()
        {
            bool used;
            double betaypct;

            for (int i = 0; i < arm.numarm; i++)
            {
                // An empty list means that check produced nothing for this point; betanPullout,
                // for example, stays empty with Diviation 29, since TensionVerification then runs
                // the combined check.
                if (finalData.tensionSteelFailure.betanSteel.Count != 0)
                {
                    finalData.totalCombined.betasOnSingleAnchors.betansteel.Add(finalData.tensionSteelFailure.betanSteel[i]);
                }
                else { finalData.totalCombined.betasOnSingleAnchors.betansteel.Add(0); }
               
                if (finalData.tensionPulloutFailure.betanPullout.Count != 0)
                {
                    finalData.totalCombined.betasOnSingleAnchors.betanpullout.Add(finalData.tensionPulloutFailure.betanPullout[i]);
                }
                else { finalData.totalCombined.betasOnSingleAnchors.betanpullout.Add(0); }
                

                used = false;

                for (int j = 0; j < finalData.tensionConcreteConeFailure.concreteConeFailureGroup.Count; j++)
                {
                    if (finalData.tensionConcreteConeFailure.concreteConeFailureGroup[j].anchorId.Contains(i))
                    {
                        // Diviation 5 runs two cone passes, and the anchor gets the larger of its
                        // main-group and second-pass group factors.
                        if (Diviation == 5)
                        {
                            for (int k = 0; k < finalData.dev5ConcreteConeFailure.concreteConeFailureGroup.Count; k++)
                            {
                                if (finalData.dev5ConcreteConeFailure.concreteConeFailureGroup[k].anchorId.Contains(i))
                                {
                                    if (finalData.tensionConcreteConeFailure.concreteConeFailureGroup[j].betanccone < finalData.dev5ConcreteConeFailure.concreteConeFailureGroup[k].betanccone)
                                    {
                                        finalData.totalCombined.betasOnSingleAnchors.betanccone.Add(finalData.dev5ConcreteConeFailure.concreteConeFailureGroup[k].betanccone);
                                    }
                                    else
                                    {
                                        finalData.totalCombined.betasOnSingleAnchors.betanccone.Add(finalData.tensionConcreteConeFailure.concreteConeFailureGroup[j].betanccone);
                                    }
                                }
                            }
                            used = true;
                        }
                        else
                        {
                            finalData.totalCombined.betasOnSingleAnchors.betanccone.Add(finalData.tensionConcreteConeFailure.concreteConeFailureGroup[j].betanccone);
                            used = true;
                        }
                    }

                }

                if (!used) { finalData.totalCombined.betasOnSingleAnchors.betanccone.Add(0); }

                used = false;


                for (int j = 0; j < finalData.tensionCombinedFailure.combinedFailureGroup.Count; j++)
                {
                    if (finalData.tensionCombinedFailure.combinedFailureGroup[j].anchorId.Contains(i))
                    {
                        finalData.totalCombined.betasOnSingleAnchors.betancombined.Add(finalData.tensionCombinedFailure.combinedFailureGroup[j].betancombined);
                        used = true;
                    }

                }

                if (!used) { finalData.totalCombined.betasOnSingleAnchors.betancombined.Add(0); }



                // Cracked concrete gives splitting a factor of 0 for every anchor.
                if (localAcpProject.Concrete.Cracked)
                {
                    finalData.totalCombined.betasOnSingleAnchors.betansplit.Add(0);
                }
                else
                {
                    used = false;
                    for (int j = 0; j < finalData.tensionsplittingFailure.splittingFailureGroup.Count; j++)
                    {
                        if (finalData.tensionsplittingFailure.splittingFailureGroup[j].anchorId.Contains(i))
                        {
                            finalData.totalCombined.betasOnSingleAnchors.betansplit.Add(finalData.tensionsplittingFailure.splittingFailureGroup[j].betansplit);
                            used = true;
                        }

                    }

                    if (!used) { finalData.totalCombined.betasOnSingleAnchors.betansplit.Add(0); }
                }


                // Shear steel, lever-arm and pry-out lists are indexed by anchor number, so when
                // non-empty they must have numarm entries.
                if (finalData.shearSteelFailure.betasSteel.Count != 0)
                {
                    finalData.totalCombined.betasOnSingleAnchors.betassteel.Add(finalData.shearSteelFailure.betasSteel[i]);
                }
                else { finalData.totalCombined.betasOnSingleAnchors.betassteel.Add(0); }
                
                if (finalData.shearLeverSteelFailure.betasSfla.Count != 0)
                {
                    finalData.totalCombined.betasOnSingleAnchors.betassfla.Add(finalData.shearLeverSteelFailure.betasSfla[i]);
                }
                else { finalData.totalCombined.betasOnSingleAnchors.betassfla.Add(0); }
                
                
                if (finalData.shearPryoutFailure.betasPryout.Count != 0)
                {
                    finalData.totalCombined.betasOnSingleAnchors.betaspryout.Add(finalData.shearPryoutFailure.betasPryout[i]);
                }
                else { finalData.totalCombined.betasOnSingleAnchors.betaspryout.Add(0); }
                

                betaypct = 0;

                // Edge factor is the largest betasedge among all failure bodies of all edge cases
                // that list the anchor, floored at 0.
                for (int k = 0; k < finalData.edgeCaseList.Count; k++)
                {
                    for (int s = 0; s < finalData.edgeCaseList[k].shearFailBodyList.Count; s++)
                    {
                        if (finalData.edgeCaseList[k].shearFailBodyList[s].anchorId.Contains(i))
                        {
                            if (betaypct < finalData.edgeCaseList[k].shearFailBodyList[s].betasedge)
                            {
                                betaypct = finalData.edgeCaseList[k].shearFailBodyList[s].betasedge;
                            }
                        }
                    }
                }

                finalData.totalCombined.betasOnSingleAnchors.betasedge.Add(betaypct);

            }


        }

        /// <summary>
        /// Copies the tension steel factor of each anchor into the maximum list, which has no other
        /// contributor.
        /// </summary>
        private void TensionSteelFailureUFactor()
        {
            for (int i = 0; i < finalData.totalCombined.betasOnSingleAnchors.betansteel.Count; i++)
            {
                finalData.totalCombined.betaTensionSteelMax.Add(finalData.totalCombined.betasOnSingleAnchors.betansteel[i]);
            }
        }

        /// <summary>
        /// Shear steel maximum per anchor is the larger of plain steel failure and lever-arm steel
        /// failure; on a tie the plain value is taken.
        /// </summary>
        private void ShearSteelFailureUFactor()
        {
            for (int i = 0; i < arm.numarm; i++)
            {
                if (finalData.totalCombined.betasOnSingleAnchors.betassteel[i] >= finalData.totalCombined.betasOnSingleAnchors.betassfla[i])
                {
                    finalData.totalCombined.betaShearSteelMax.Add(finalData.totalCombined.betasOnSingleAnchors.betassteel[i]);
                }
                else
                {
                    finalData.totalCombined.betaShearSteelMax.Add(finalData.totalCombined.betasOnSingleAnchors.betassfla[i]);
                }
            }
        }

        /// <summary>
        /// Steel interaction is the sum of squares: tension 0.6 and shear 0.5 give 0.61.
        /// </summary>
        private void CombinedSteelFailureUFactor()
        {
            for (int i = 0; i < arm.numarm; i++)
            {
                finalData.totalCombined.betaCombinedSteel.Add(Math.Pow(finalData.totalCombined.betaTensionSteelMax[i], 2) + Math.Pow(finalData.totalCombined.betaShearSteelMax[i], 2));
            }
        }

        /// <summary>
        /// Non-steel tension maximum is the largest of pull-out, combined, cone and splitting, plus
        /// steel in seismic runs. It starts from the pull-out value with no floor.
        /// </summary>
        private void TensionNoSteelUFactor()
        {
            double bnoSteel = -1;
            for (int i = 0; i < arm.numarm; i++)
            {
                bnoSteel = finalData.totalCombined.betasOnSingleAnchors.betanpullout[i];

                if (finalData.totalCombined.betasOnSingleAnchors.betancombined[i] > bnoSteel)
                {
                    bnoSteel = finalData.totalCombined.betasOnSingleAnchors.betancombined[i];
                }

                if (finalData.totalCombined.betasOnSingleAnchors.betanccone[i] > bnoSteel)
                {
                    bnoSteel = finalData.totalCombined.betasOnSingleAnchors.betanccone[i];
                }
                if (finalData.totalCombined.betasOnSingleAnchors.betansplit[i] > bnoSteel)
                {
                    bnoSteel = finalData.totalCombined.betasOnSingleAnchors.betansplit[i];
                }
                if (localAcpProject.Seismic.Enabled)
                {
                    if (finalData.totalCombined.betasOnSingleAnchors.betansteel[i] > bnoSteel)
                    {
                        bnoSteel = finalData.totalCombined.betasOnSingleAnchors.betansteel[i];
                    }
                }

                finalData.totalCombined.betaTensionMax.Add(bnoSteel);
            }
        }

        /// <summary>
        /// Seismic: the largest of steel, lever-arm, pry-out and edge factors. Otherwise only
        /// pry-out and edge count, since steel shear enters through betaCombinedSteel.
        /// </summary>
        private void ShearMaxUFactor()
        {
            double bSNoSteel = 1;
            for (int i = 0; i < arm.numarm; i++)
            {
                if (localAcpProject.Seismic.Enabled)
                {
                    bSNoSteel = finalData.totalCombined.betasOnSingleAnchors.betassteel[i];
                    if (finalData.totalCombined.betasOnSingleAnchors.betassfla[i] > bSNoSteel)
                    {
                        bSNoSteel = finalData.totalCombined.betasOnSingleAnchors.betassfla[i];
                    }
                    if (finalData.totalCombined.betasOnSingleAnchors.betaspryout[i] > bSNoSteel)
                    {
                        bSNoSteel = finalData.totalCombined.betasOnSingleAnchors.betaspryout[i];
                    }
                    if (finalData.totalCombined.betasOnSingleAnchors.betasedge[i] > bSNoSteel)
                    {
                        bSNoSteel = finalData.totalCombined.betasOnSingleAnchors.betasedge[i];
                    }
                    finalData.totalCombined.betaShearMax.Add(bSNoSteel);
                }
                else
                {
                    finalData.totalCombined.betaShearMax.Add(Math.Max(finalData.totalCombined.betasOnSingleAnchors.betaspryout[i],
                    finalData.totalCombined.betasOnSingleAnchors.betasedge[i]));
                }
            }
        }

        /// <summary>
        /// Takes the smaller of βN^1.5 + βV^1.5 and (βN + βV)/1.2, recording 1 when the second is
        /// used. 0.6 and 0.5 give 0.818 (flag 0); 0.9 and 0.9 give 1.5 instead of 1.708 (flag 1).
        /// </summary>
        private void CombinedNoSteelUFactor()
        {
            for (int i = 0; i < arm.numarm; i++)
            {
                if (Math.Pow(finalData.totalCombined.betaTensionMax[i], 1.5) + Math.Pow(finalData.totalCombined.betaShearMax[i], 1.5) > (
                    (finalData.totalCombined.betaTensionMax[i] + finalData.totalCombined.betaShearMax[i]) / 1.2f))
                {
                    finalData.totalCombined.betaCombined.Add((finalData.totalCombined.betaTensionMax[i] + finalData.totalCombined.betaShearMax[i]) / 1.2f);
                    finalData.totalCombined.AllCombinedUsedFormula.Add(1);
                }
                else
                {
                    finalData.totalCombined.betaCombined.Add(Math.Pow(finalData.totalCombined.betaTensionMax[i], 1.5) + Math.Pow(finalData.totalCombined.betaShearMax[i], 1.5));
                    finalData.totalCombined.AllCombinedUsedFormula.Add(0);
                }
            }

        }

        /// <summary>
        /// Seismic: tension and shear maxima are summed. Otherwise the larger of the steel and
        /// concrete interaction values is kept.
        /// </summary>
        private void TotalCombinedUFactor()
        {
            for (int i = 0; i < arm.numarm; i++)
            {
                if (localAcpProject.Seismic.Enabled)
                {
                    finalData.totalCombined.betaCombinedMax.Add(finalData.totalCombined.betaTensionMax[i] + finalData.totalCombined.betaShearMax[i]);
                }
                else
                {
                    finalData.totalCombined.betaCombinedMax.Add(Math.Max(finalData.totalCombined.betaCombinedSteel[i], finalData.totalCombined.betaCombined[i]));
                }
            }
        }

        /// <summary>
        /// Picks the governing anchor from the total combined factors and copies its values to the
        /// PDF fields.
        /// </summary>
        private void SetSingleMaxValueForPDF()
        {
            List<int> identicalMaximums = new List<int>();

            finalData.totalCombined.betaCombinedMaxPDF = finalData.totalCombined.betaCombinedMax.Max();
            for (int i = 0; i < finalData.totalCombined.betaCombinedMax.Count; i++)
            {
                if (finalData.totalCombined.betaCombinedMax[i] == finalData.totalCombined.betaCombinedMaxPDF)
                {
                    identicalMaximums.Add(i);
                }
            }

            // Among anchors sharing the maximum, the one with the largest tension steel factor
            // wins, the first on equal values.
            finalData.winningAnchorIndex = identicalMaximums[0];
            for (int i = 0; i < identicalMaximums.Count; i++)
            {
                if (finalData.totalCombined.betasOnSingleAnchors.betansteel[identicalMaximums[i]] > finalData.totalCombined.betasOnSingleAnchors.betansteel[finalData.winningAnchorIndex])
                {
                    finalData.winningAnchorIndex = identicalMaximums[i];
                }
            }

            // Percentage rounded by Convert.ToInt64, which rounds ties to even; 0.874 becomes 87.
            finalData.totalCombined.betaCombinedMaxPDF = Convert.ToInt64(finalData.totalCombined.betaCombinedMax.Max() * 100);

            finalData.totalCombined.winningAnchorPDF = finalData.winningAnchorIndex + 1;
            finalData.totalCombined.combinedUsedFormula = finalData.totalCombined.AllCombinedUsedFormula[finalData.winningAnchorIndex];
            finalData.totalCombined.betaCombinedSteelPDF = Convert.ToInt64(finalData.totalCombined.betaCombinedSteel[finalData.winningAnchorIndex] * 100);
            finalData.totalCombined.betaShearMaxPDF = finalData.totalCombined.betaShearMax[finalData.winningAnchorIndex];
            finalData.totalCombined.betaShearSteelMaxPDF = finalData.totalCombined.betaShearSteelMax[finalData.winningAnchorIndex];
            finalData.totalCombined.betaTensionMaxPDF = finalData.totalCombined.betaTensionMax[finalData.winningAnchorIndex];
            finalData.totalCombined.betaTensionSteelMaxPDF = finalData.totalCombined.betaTensionSteelMax[finalData.winningAnchorIndex];

            // The governing anchor index is reused as the winning index of each per-anchor check.
            finalData.totalCombined.winningTensionSteel = finalData.winningAnchorIndex;
            finalData.totalCombined.winningTensionPullout = finalData.winningAnchorIndex;
            finalData.totalCombined.winningShearSteel = finalData.winningAnchorIndex;
            finalData.totalCombined.winningShearfla = finalData.winningAnchorIndex;
            finalData.totalCombined.winningShearpryout = finalData.winningAnchorIndex;
            finalData.totalCombined.winningCombinedSteel = finalData.winningAnchorIndex;

            // Index of the combined group holding the winning anchor; groups are disjoint, so at
            // most one matches.
            for (int i = 0; i < finalData.tensionCombinedFailure.combinedFailureGroup.Count; i++)
            {
                if (finalData.tensionCombinedFailure.combinedFailureGroup[i].anchorId.Contains(finalData.winningAnchorIndex))
                {
                    finalData.totalCombined.winningTensionCombined = i;
                }
            }

            for (int i = 0; i < finalData.tensionConcreteConeFailure.concreteConeFailureGroup.Count; i++)
            {
                if (finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].anchorId.Contains(finalData.winningAnchorIndex))
                {
                    // With Diviation 5 the stored index points into dev5ConcreteConeFailure when
                    // that pass governs, otherwise into tensionConcreteConeFailure, both in the
                    // same field.
                    if (Diviation == 5)
                    {
                        for (int j = 0; j < finalData.dev5ConcreteConeFailure.concreteConeFailureGroup.Count; j++)
                        {
                            if (finalData.dev5ConcreteConeFailure.concreteConeFailureGroup[j].anchorId.Contains(finalData.winningAnchorIndex))
                            {
                                if (finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].betanccone < finalData.dev5ConcreteConeFailure.concreteConeFailureGroup[j].betanccone)
                                {
                                    finalData.totalCombined.winningTensionConcrete = j;
                                }
                                else
                                {
                                    finalData.totalCombined.winningTensionConcrete = i;
                                }
                            }
                        }
                    }
                    else
                    {
                        finalData.totalCombined.winningTensionConcrete = i;
                    }
                }
            }

            for (int i = 0; i < finalData.tensionsplittingFailure.splittingFailureGroup.Count; i++)
            {
                if (finalData.tensionsplittingFailure.splittingFailureGroup[i].anchorId.Contains(finalData.winningAnchorIndex))
                {
                    finalData.totalCombined.winningTensionSplitting = i;
                }
            }

            for (int i = 0; i < finalData.edgeCaseList.Count; i++)
            {
                for (int j = 0; j < finalData.edgeCaseList[i].shearFailBodyList.Count; j++)
                {
                    // Stores the body index j within its edge case whose betasedge equals the
                    // anchor's edge maximum; the case index i is not kept.
                    if (finalData.edgeCaseList[i].shearFailBodyList[j].anchorId.Contains(finalData.winningAnchorIndex) &&
                        finalData.edgeCaseList[i].shearFailBodyList[j].betasedge == finalData.totalCombined.betasOnSingleAnchors.betasedge[finalData.winningAnchorIndex])
                    {
                        finalData.totalCombined.winningShearEdge = j;
                    }
                }
            }

            //Sets the PDF Values

            finalData.totalCombined.betaTotal = Math.Max(Math.Max(finalData.totalCombined.betaTensionSteelMaxPDF,
                finalData.totalCombined.betaTensionMaxPDF), Math.Max(Math.Max(finalData.totalCombined.betaShearSteelMaxPDF,
                finalData.totalCombined.betaShearMaxPDF), finalData.totalCombined.betaCombinedMaxPDF / 100.0)) * 100 + 0.5;

            // Group shear is the magnitude of the summed x and y components; ngsd2tot takes the
            // current ced.
            double vx = 0, vy = 0;
            for (int i = 0; i < finalData.ShearOnAnchor.Count; i++)
            {
                vx += finalData.ShearLoadX[i];
                vy += finalData.ShearLoadY[i];
            }

            finalData.vgsdtot = Math.Sqrt(Math.Pow(vx, 2) + Math.Pow(vy, 2));
            finalData.ngsd2tot = ced;
        }


        /// <summary>
        /// Sets depth, spacing, edge distance and a0cn for one cone result, builds the anchor
        /// rectangles, then fills the groups by mode.
        /// </summary>
        private void ConcreteConeFailureEval(ref ConcreteConeFailure resultData,
                        bool dev5secondCycle, string tensionORshear)
        {
            // Method B takes heff and the stored critical spacings directly, with no close-edge
            // reduction.
            if (tensionORshear == "MethodB")
            {
                resultData.hdeff = heff;
                if (localAcpProject.Concrete.Cracked)
                {
                    resultData.sdcrn = sccr;
                    resultData.cdcrn = cccr;
                }
                else
                {
                    resultData.sdcrn = scr;
                    resultData.cdcrn = ccr;
                }
            }
            else
            {
                double sdcrn2 = 0, cdcrn2 = 0;
                // The second Diviation 5 pass uses 3·heff and 1.5·heff in place of scrn and ccrn,
                // also for the close-edge count.
                if (dev5secondCycle)
                {
                    sdcrn2 = 3 * heff;
                    cdcrn2 = 1.5 * heff;
                    CountCloseEdges(cdcrn2);
                }
                else
                {
                    CountCloseEdges(ccrn);
                }

                // With three or four close edges, hdeff = cmax·heff/c and the spacing scales by
                // hdeff/heff: heff 100, ccrn 150, scrn 300 and cmax 120 give 80, 240 and edge
                // distance 120.
                if (dc > 2)
                {
                    if (dev5secondCycle)
                    {
                        resultData.hdeff = cmax * heff / cdcrn2;
                        resultData.sdcrn = resultData.hdeff / heff * sdcrn2;
                    }
                    else
                    {
                        resultData.hdeff = cmax * heff / ccrn;
                        resultData.sdcrn = resultData.hdeff / heff * scrn;
                    }

                    resultData.cdcrn = 0.5 * resultData.sdcrn;
                }
                else
                {
                    if (dev5secondCycle)
                    {
                        resultData.hdeff = heff;
                        resultData.sdcrn = sdcrn2;
                        resultData.cdcrn = cdcrn2;
                    }
                    else
                    {
                        resultData.hdeff = heff;
                        resultData.sdcrn = scrn;
                        resultData.cdcrn = ccrn;
                    }
                }
            }


            // a0cn is the square of the final spacing; the rectangles use the final edge distance,
            // and the group step reads them, so these lines keep this order.
            resultData.a0cn = Math.Pow(resultData.sdcrn, 2);

            CreateAnchorAreas(resultData.cdcrn);
            ConcreteConeFailureGroupEval(ref resultData, tensionORshear);
        }

        /// <summary>
        /// Dispatch: "Tension" groups tension-loaded anchors, "MethodB" groups combination-loaded
        /// anchors, and the shear modes use loadedInShearAnchorsId.
        /// </summary>
        public void ConcreteConeFailureGroupEval(ref ConcreteConeFailure resultData, string tensionORshear)
        {
            if (tensionORshear == "Tension")
            {
                TensionConcreteConeFailureGroupEval(ref resultData, loadedInTensionAnchorsId);
            }
            else if (tensionORshear == "MethodB")
            {
                TensionConcreteConeFailureGroupEval(ref resultData, loadedInCombinationAnchorsId);
            }
            else if (tensionORshear == "Shear1")
            {
                Shear1ConcreteConeFailureGroupEval(ref resultData);
            }
            else if (tensionORshear == "Shear2")
            {
                Shear2ConcreteConeFailureGroupEval(ref resultData);
            }
        }

        /// <summary>
        /// One cone entry per overlap group of the given anchors, computed like the combined
        /// tension groups. resultData's list must be empty on entry because entries are addressed
        /// by group index.
        /// </summary>
        public void TensionConcreteConeFailureGroupEval(ref ConcreteConeFailure resultData,
                                               List<int> anchorsId)
        {
            CreateAnchorGroups(anchorsId);

            // Calc VARIES -> One Set for each different group (same ACn, but gcdxn, gcdxp ... are different for each group)
            for (int i = 0; i < anchorGroups.Count; i++)
            {
                ConcreteConeFailureGroup newconcreteConeFailureGroup = new ConcreteConeFailureGroup();
                resultData.concreteConeFailureGroup.Add(newconcreteConeFailureGroup);
                double enx = 0.0, eny = 0.0;
                AreaCalculator calculatore = new AreaCalculator();
                minTensX = maxTensX = arm.x[anchorGroups[i].anchorsInvolved[0]];
                minTensY = maxTensY = arm.y[anchorGroups[i].anchorsInvolved[0]];

                for (int j = 0; j < anchorGroups[i].anchorsInvolved.Count; j++)
                {
                    resultData.concreteConeFailureGroup[i].anchorId.Add(anchorGroups[i].anchorsInvolved[j]);
                    if (arm.x[anchorGroups[i].anchorsInvolved[j]] < minTensX) { minTensX = arm.x[anchorGroups[i].anchorsInvolved[j]]; }
                    if (arm.x[anchorGroups[i].anchorsInvolved[j]] > maxTensX) { maxTensX = arm.x[anchorGroups[i].anchorsInvolved[j]]; }
                    if (arm.y[anchorGroups[i].anchorsInvolved[j]] < minTensY) { minTensY = arm.y[anchorGroups[i].anchorsInvolved[j]]; }
                    if (arm.y[anchorGroups[i].anchorsInvolved[j]] > maxTensY) { maxTensY = arm.y[anchorGroups[i].anchorsInvolved[j]]; }
                    enx = enx + rectanglesList[anchorGroups[i].anchorsInvolved[j]].qx;
                    eny = eny + rectanglesList[anchorGroups[i].anchorsInvolved[j]].qy;
                    calculatore.AddRectangle(rectanglesList[anchorGroups[i].anchorsInvolved[j]]);

                    resultData.concreteConeFailureGroup[i].nsdg += finalData.tensionLoadOnAnchor[anchorGroups[i].anchorsInvolved[j]];
                }

                resultData.concreteConeFailureGroup[i].acn = calculatore.Calculate();

                resultData.concreteConeFailureGroup[i].gcdxp = Math.Abs(cxp - maxTensX);
                resultData.concreteConeFailureGroup[i].gcdxn = Math.Abs(cxn - minTensX);
                resultData.concreteConeFailureGroup[i].gcdyp = Math.Abs(cyp - maxTensY);
                resultData.concreteConeFailureGroup[i].gcdyn = Math.Abs(cyn - minTensY);

                enx = enx / anchorGroups[i].anchorsInvolved.Count;
                eny = eny / anchorGroups[i].anchorsInvolved.Count;

                for (int j = 0; j < anchorGroups[i].anchorsInvolved.Count; j++)
                {
                    // Same load-weighted eccentricity as for combined groups, measured on
                    // rectangle corners and divided by group tension.
                    resultData.concreteConeFailureGroup[i].enx += (enx - rectanglesList[anchorGroups[i].anchorsInvolved[j]].qx) * finalData.tensionLoadOnAnchor[anchorGroups[i].anchorsInvolved[j]];
                    resultData.concreteConeFailureGroup[i].eny += (eny - rectanglesList[anchorGroups[i].anchorsInvolved[j]].qy) * finalData.tensionLoadOnAnchor[anchorGroups[i].anchorsInvolved[j]];
                }

                resultData.concreteConeFailureGroup[i].enx = Math.Abs(resultData.concreteConeFailureGroup[i].enx / resultData.concreteConeFailureGroup[i].nsdg);
                resultData.concreteConeFailureGroup[i].eny = Math.Abs(resultData.concreteConeFailureGroup[i].eny / resultData.concreteConeFailureGroup[i].nsdg);

            }
        }

        /// <summary>
        /// Shear cone variant where each group carries the magnitude of its summed shear and has no
        /// eccentricity.
        /// </summary>
        public void Shear1ConcreteConeFailureGroupEval(ref ConcreteConeFailure resultData)
        {
            CreateAnchorGroups(loadedInShearAnchorsId);

            // Calc VARIES -> One Set for each different group (same ACn, but gcdxn, gcdxp ... are different for each group)
            for (int i = 0; i < anchorGroups.Count; i++)
            {
                ConcreteConeFailureGroup newconcreteConeFailureGroup = new ConcreteConeFailureGroup();
                resultData.concreteConeFailureGroup.Add(newconcreteConeFailureGroup);
                double Vsdkx = 0.0, Vsdky = 0.0;
                AreaCalculator calculatore = new AreaCalculator();
                minTensX = maxTensX = arm.x[anchorGroups[i].anchorsInvolved[0]];
                minTensY = maxTensY = arm.y[anchorGroups[i].anchorsInvolved[0]];

                for (int j = 0; j < anchorGroups[i].anchorsInvolved.Count; j++)
                {
                    resultData.concreteConeFailureGroup[i].anchorId.Add(anchorGroups[i].anchorsInvolved[j]);
                    if (arm.x[anchorGroups[i].anchorsInvolved[j]] < minTensX) { minTensX = arm.x[anchorGroups[i].anchorsInvolved[j]]; }
                    if (arm.x[anchorGroups[i].anchorsInvolved[j]] > maxTensX) { maxTensX = arm.x[anchorGroups[i].anchorsInvolved[j]]; }
                    if (arm.y[anchorGroups[i].anchorsInvolved[j]] < minTensY) { minTensY = arm.y[anchorGroups[i].anchorsInvolved[j]]; }
                    if (arm.y[anchorGroups[i].anchorsInvolved[j]] > maxTensY) { maxTensY = arm.y[anchorGroups[i].anchorsInvolved[j]]; }
                    Vsdkx = Vsdkx + finalData.ShearLoadX[anchorGroups[i].anchorsInvolved[j]];
                    Vsdky = Vsdky + finalData.ShearLoadY[anchorGroups[i].anchorsInvolved[j]];
                    calculatore.AddRectangle(rectanglesList[anchorGroups[i].anchorsInvolved[j]]);
                }

                resultData.concreteConeFailureGroup[i].acn = calculatore.Calculate();
                resultData.concreteConeFailureGroup[i].gcdxp = Math.Abs(cxp - maxTensX);
                resultData.concreteConeFailureGroup[i].gcdxn = Math.Abs(cxn - minTensX);
                resultData.concreteConeFailureGroup[i].gcdyp = Math.Abs(cyp - maxTensY);
                resultData.concreteConeFailureGroup[i].gcdyn = Math.Abs(cyn - minTensY);
                resultData.concreteConeFailureGroup[i].enx = 0;
                resultData.concreteConeFailureGroup[i].eny = 0;
                // Vector sum of the group's shear components: 3 and 4 give 5.
                resultData.concreteConeFailureGroup[i].nsdg = Math.Sqrt(Math.Pow(Vsdkx, 2) + Math.Pow(Vsdky, 2));

            }
        }

        /// <summary>
        /// Per-anchor shear cone variant: groups supply areas, and each anchor gets an equal share
        /// of its group's area and its own shear.
        /// </summary>
        public void Shear2ConcreteConeFailureGroupEval(ref ConcreteConeFailure resultData)
        {
            int i, j;
            AreaCalculator calculatore;
            ConcreteConeFailureGroup newconcreteConeFailureGroup;
            ConcreteConeFailure prov = new ConcreteConeFailure();

            CreateAnchorGroups(loadedInShearAnchorsId);

            // Calc VARIES -> One Set for each different group (same ACn, but gcdxn, gcdxp ... are different for each group)
            for (j = 0; j < anchorGroups.Count; j++)
            {

                newconcreteConeFailureGroup = new ConcreteConeFailureGroup();
                prov.concreteConeFailureGroup.Add(newconcreteConeFailureGroup);

                calculatore = new AreaCalculator();

                for (i = 0; i < anchorGroups[j].anchorsInvolved.Count; i++)
                {
                    prov.concreteConeFailureGroup[j].anchorId.Add(anchorGroups[j].anchorsInvolved[i]);
                    calculatore.AddRectangle(rectanglesList[anchorGroups[j].anchorsInvolved[i]]);
                }

                prov.concreteConeFailureGroup[j].acn = calculatore.Calculate();
            }

            for (i = 0; i < prov.concreteConeFailureGroup.Count; i++)
            {
                for (j = 0; j < prov.concreteConeFailureGroup[i].anchorId.Count; j++)
                {
                    newconcreteConeFailureGroup = new ConcreteConeFailureGroup();
                    // Equal share of the group's area, so a group of two with area 50000 gives
                    // 25000 each.
                    newconcreteConeFailureGroup.acn = prov.concreteConeFailureGroup[i].acn / prov.concreteConeFailureGroup[i].anchorId.Count;
                    newconcreteConeFailureGroup.anchorId.Add(prov.concreteConeFailureGroup[i].anchorId[j]);
                    minTensX = maxTensX = arm.x[prov.concreteConeFailureGroup[i].anchorId[j]];
                    minTensY = maxTensY = arm.y[prov.concreteConeFailureGroup[i].anchorId[j]];

                    newconcreteConeFailureGroup.gcdxp = Math.Abs(cxp - maxTensX);
                    newconcreteConeFailureGroup.gcdxn = Math.Abs(cxn - minTensX);
                    newconcreteConeFailureGroup.gcdyp = Math.Abs(cyp - maxTensY);
                    newconcreteConeFailureGroup.gcdyn = Math.Abs(cyn - minTensY);

                    newconcreteConeFailureGroup.enx = 0;
                    newconcreteConeFailureGroup.eny = 0;

                    // Each entry carries only its own anchor's total shear; entries are appended
                    // in group order.
                    newconcreteConeFailureGroup.nsdg = finalData.ShearOnAnchor[prov.concreteConeFailureGroup[i].anchorId[j]];

                    resultData.concreteConeFailureGroup.Add(newconcreteConeFailureGroup);
                }
            }
        }

        /// <summary>
        /// Cone resistance of one group and its utilisation, stored in betanccone; tension, shear
        /// and the second Diviation 5 pass all use it.
        /// </summary>
        public ConcreteConeFailureValues ConcreteConeFailureVerification(ref ConcreteConeFailure ConConeFailStruct,
                                                                bool dev5secondCycle, int cont)
        {
            double kuniversal = 1;
            ConcreteConeFailureValues concreteConeFailureVal = new ConcreteConeFailureValues();
            // Seismic alphaseis: one tension-loaded anchor gives 1 or 0.85 and more give 0.85 or
            // 0.75, the higher one when undercatSeis is set. It is stored on the result only in
            // seismic runs.
            if (localAcpProject.Seismic.Enabled)
            {
                if (loadedInTensionAnchorsId.Count == 1)
                {
                    if (undercatSeis)
                    {
                        alphaseis = 1;
                    }
                    else
                    {
                        alphaseis = 0.85f;
                    }
                }
                else
                {
                    if (undercatSeis)
                    {
                        alphaseis = 0.85f;
                    }
                    else
                    {
                        alphaseis = 0.75;
                    }
                }

                concreteConeFailureVal.alphaseis = alphaseis;
                concreteConeFailureVal.alphagap = alphagap;
            }

            // Eurocode kcr is kucrN, or kcrN when cracked. Fire scales it by hdeff/200, with a
            // further 0.8 for duration 120: hdeff 100 and kcr 7.7 give 3.85, or 3.08 at 120.
            if (localAcpProject.Eurocode.enabled)
            {
                double kcr = kucrN;
                if (localAcpProject.Concrete.Cracked) { kcr = kcrN; }
                if (localAcpProject.Fire.enabled)
                {
                    if (localAcpProject.Fire.duration == 120)
                    {
                        kuniversal = (0.8f * ConConeFailStruct.hdeff / 200 * kcr);
                    }
                    else
                    {
                        kuniversal = (ConConeFailStruct.hdeff / 200 * kcr);
                    }
                }
                else
                { kuniversal = kcr; }

            }
            else //Not Eurocode
            {
                // Non-Eurocode kcr is 10.1 uncracked or 7.2 cracked, with the same fire scaling.
                double kcr = 10.1f;
                if (localAcpProject.Concrete.Cracked) { kcr = 7.2f; }

                if (localAcpProject.Fire.enabled)
                {
                    if (localAcpProject.Fire.duration == 120)
                    {
                        kuniversal = (0.8f * ConConeFailStruct.hdeff / 200 * kcr);
                    }
                    else
                    {
                        kuniversal = (ConConeFailStruct.hdeff / 200 * kcr);
                    }
                }

                else
                { kuniversal = kcr; }
            }


            // Diviation 2 uses √25 = 5 and psic; the second Diviation 5 pass uses 11.625·√fckcube;
            // otherwise kuniversal·√fckcube·hdeff^1.5. kuniversal 10.1, fckcube 25 and hdeff 100
            // give 50500.
            if (Diviation == 2)
            {
                n0rkc = kuniversal * Math.Pow(25, 0.5) * Math.Pow(ConConeFailStruct.hdeff, 1.5) * psic;
            }
            else if (dev5secondCycle)
            {
                n0rkc = 11.625 * Math.Pow(fckcube, 0.5) * Math.Pow(ConConeFailStruct.hdeff, 1.5);
            }
            else
            {
                n0rkc = kuniversal * Math.Pow(fckcube, 0.5) * Math.Pow(ConConeFailStruct.hdeff, 1.5);
            }


            
            // In the first Diviation 5 pass the result takes n0rkc1 × 1000, while the field n0rkc
            // keeps the formula value; nrkc below reads the result's value.
            if (Diviation == 5 && !dev5secondCycle)
            {
                concreteConeFailureVal.n0rkc = n0rkc1 * 1000;
            }
            else
            {
                concreteConeFailureVal.n0rkc = n0rkc;
            }

            // minc becomes the smallest edge distance of this group.
            minc = ConConeFailStruct.concreteConeFailureGroup[cont].gcdxp;

            if (ConConeFailStruct.concreteConeFailureGroup[cont].gcdxn < minc)
            {
                minc = ConConeFailStruct.concreteConeFailureGroup[cont].gcdxn;
            }

            if (ConConeFailStruct.concreteConeFailureGroup[cont].gcdyp < minc)
            {
                minc = ConConeFailStruct.concreteConeFailureGroup[cont].gcdyp;
            }

            if (ConConeFailStruct.concreteConeFailureGroup[cont].gcdyn < minc)
            {
                minc = ConConeFailStruct.concreteConeFailureGroup[cont].gcdyn;
            }

            psisn = 1;

            if (minc < ConConeFailStruct.cdcrn)
            {
                psisn = 0.70f + 0.30f * minc / ConConeFailStruct.cdcrn;
            }

            concreteConeFailureVal.psisn = psisn;
            psiren = 1;

            if (dist_re >= 150 | ((dia <= 10) & (dist_re >= 100)))
            {
                psiren = 1.0;
            }
            else
            {
                psiren = 1.0;
                if (heff < 100)
                {
                    psiren = 0.5 + heff / 200;
                }
            }

            concreteConeFailureVal.psiren = psiren;

            // Eccentricity factors per axis multiply: enx 25 and eny 0 with sdcrn 300 give 0.857 ×
            // 1.
            psiecn1 = 1 / (1 + 2 * (ConConeFailStruct.concreteConeFailureGroup[cont].enx / ConConeFailStruct.sdcrn));
            psiecn2 = 1 / (1 + 2 * (ConConeFailStruct.concreteConeFailureGroup[cont].eny / ConConeFailStruct.sdcrn));

            psiecn = psiecn1 * psiecn2;
            concreteConeFailureVal.psiecn = psiecn;

            // Eurocode psimn rises above 1 when z/heff < 1.5, or when minc ≥ 1.5·heff and ced/nsdg
            // > 0.8: 2 − 0.67·z/heff, at least 1. z = 0.75·heff gives 1.4975.
            if (localAcpProject.Eurocode.enabled)
            {
                psimn = 1;
                if (((minc >= 1.5 * heff) && (ced / ConConeFailStruct.concreteConeFailureGroup[cont].nsdg > 0.8f)) || z / heff < 1.5)
                {
                    psimn = 2 - (0.67f * z / heff);
                    if (psimn < 1) { psimn = 1; }
                }

                // nrkc = n0rkc·acn/a0cn × the edge, reinforcement and eccentricity factors, ×
                // psimn under Eurocode.
                nrkc = concreteConeFailureVal.n0rkc * (ConConeFailStruct.concreteConeFailureGroup[cont].acn) *
                concreteConeFailureVal.psisn * concreteConeFailureVal.psiren *
                concreteConeFailureVal.psiecn * psimn / ConConeFailStruct.a0cn;
            }
            else
            {
                nrkc = concreteConeFailureVal.n0rkc * (ConConeFailStruct.concreteConeFailureGroup[cont].acn) *
                concreteConeFailureVal.psisn * concreteConeFailureVal.psiren *
                concreteConeFailureVal.psiecn / ConConeFailStruct.a0cn;
            }

            concreteConeFailureVal.nrkc = nrkc;
            concreteConeFailureVal.gammanrkc = gammanrkc;
            concreteConeFailureVal.nrdc = nrkc / (gammanrkc);

            // A zero resistance stores −1; otherwise beta = nsdg·gammanrkc/(nrkc·alphaseis).
            if (nrkc * alphaseis == 0)
            {
                ConConeFailStruct.concreteConeFailureGroup[cont].betanccone = -1;
            }
            else
            {
                ConConeFailStruct.concreteConeFailureGroup[cont].betanccone = ConConeFailStruct.concreteConeFailureGroup[cont].nsdg * gammanrkc / (nrkc * alphaseis);
            }

            return concreteConeFailureVal;
        }

        /// <summary>
        /// Finds the sides where edge failure applies, builds edge cases from the front anchors,
        /// then adds a failure body per row of loaded anchors to each case.
        /// </summary>
        private void ConcreteEdgeFailureEval()
        {
            IdentifyCloseEdges();
            SetFrontEdges();
            // Each side with its flag set gets its cases; dxn..dyp were just set by
            // IdentifyCloseEdges, overwriting the CountCloseEdges values.
            if (dxn == 1)
            {
                IdentifyCloseEdgeCases(xnEdgeFrontAnchors, "xn");
            }
            if (dxp == 1)
            {

                IdentifyCloseEdgeCases(xpEdgeFrontAnchors, "xp");
            }
            if (dyn == 1)
            {
                IdentifyCloseEdgeCases(ynEdgeFrontAnchors, "yn");
            }
            if (dyp == 1)
            {
                IdentifyCloseEdgeCases(ypEdgeFrontAnchors, "yp");
            }
            // FailureBodyConfiguration adds bodies for rows that have loaded rows behind them, and
            // the last row's body is added here; null means no anchor of the case carries shear.
            for (int i = 0; i < finalData.edgeCaseList.Count; i++)
            {
                FailureBody edgeFailureBody = FailureBodyConfiguration(finalData.edgeCaseList[i]);
                if (edgeFailureBody != null)
                {
                    finalData.edgeCaseList[i].shearFailBodyList.Add(edgeFailureBody);
                }
            }
        }

        /// <summary>
        /// Finds, among anchors unslotted in each direction, the outermost ones, then collects
        /// every anchor on the same x or y line into the four front lists.
        /// </summary>
        private void SetFrontEdges()
        {
            int i = 0, j, h, k;

            for (j = k = h = i = 0; j < arm.numarm; j++)
            {
                if (arm.slottedX[j] == 1) k++;
                if (arm.slottedY[j] == 1) h++;
            }

            // The first loop counts with k for x and h for y; the second swaps the roles, using h
            // to write xAnchorsArr and k to write yAnchorsArr, so each array fills exactly.
            int[] xAnchorsArr = new int[k];
            int[] yAnchorsArr = new int[h];

            for (i = j = h = k = 0; j < arm.numarm; j++)
            {
                if (arm.slottedX[j] == 1)
                {
                    xAnchorsArr[h] = j;
                    h++;
                }
                if (arm.slottedY[j] == 1)
                {
                    yAnchorsArr[k] = j;
                    k++;
                }
            }

            // After the scans xn holds the smallest x, xS the largest x, yS the smallest y and yn
            // the largest y among the unslotted anchors.
            int xS = 0, xn = 0, yS = 0, yn = 0;
            xn = xS = xAnchorsArr[0];
            yn = yS = yAnchorsArr[0];

            for (h = 0; h < xAnchorsArr.Length; h++) // xAnchorsArr.size NON arm.numarm
            {
                if (arm.x[xn] > arm.x[xAnchorsArr[h]])
                {
                    xn = xAnchorsArr[h];
                }
                if (arm.x[xS] < arm.x[xAnchorsArr[h]])
                {
                    xS = xAnchorsArr[h];
                }
            }

            for (h = 0; h < yAnchorsArr.Length; h++)
            {
                if (arm.y[yS] > arm.y[yAnchorsArr[h]])
                {
                    yS = yAnchorsArr[h];
                }
                if (arm.y[yn] < arm.y[yAnchorsArr[h]])
                {
                    yn = yAnchorsArr[h];
                }
            }


            // Front lists include every anchor on that line, slotted or not, compared by exact
            // coordinate equality.
            for (h = 0; h < arm.numarm; h++)
            {
                if (arm.x[h] == arm.x[xn])
                {
                    xnEdgeFrontAnchors.Add(h);
                }
                if (arm.x[h] == arm.x[xS])
                {
                    xpEdgeFrontAnchors.Add(h);
                }
                if (arm.y[h] == arm.y[yS])
                {
                    ynEdgeFrontAnchors.Add(h);
                }
                if (arm.y[h] == arm.y[yn])
                {
                    ypEdgeFrontAnchors.Add(h);
                }
            }

        }

        /// <summary>
        /// Sets dxn..dyp to 1 for each side whose border is listed and lies closer than
        /// closeDistance to the outermost anchor on that side.
        /// </summary>
        private void IdentifyCloseEdges()
        {
            double qmin = 0.0, qmax = 0.0, qmauyn = 0.0, qmayp = 0.0;
            bool yn = false, xp = false, xn = false, yp = false;

            dxn = 0; dxp = 0; dyn = 0; dyp = 0;

            // closeDistance scales with depth and diameter: heff 80 and dnom 14 give max(800, 840)
            // = 840 outside Eurocode.
            if (localAcpProject.Eurocode.enabled)
            {
                closeDistance = (double)(Math.Max(10 * heff, 60 * d));
            }
            else
            {
                closeDistance = (double)(Math.Max(10 * heff, 60 * dnom));
            }

            // After the loop qmin holds the largest x and qmax the smallest; qmauyn and qmayp
            // below likewise end as the largest and smallest y.
            qmin = qmax = arm.x[0];

            for (int u = 1; u < arm.x.Count; u++)
            {
                if (qmin < arm.x[u])
                {
                    qmin = arm.x[u];
                }
                if (qmax > arm.x[u])
                {
                    qmax = arm.x[u];
                }
            }

            qmauyn = qmayp = arm.y[0];

            for (int u = 1; u < arm.y.Count; u++)
            {
                if (qmauyn < arm.y[u])
                {
                    qmauyn = arm.y[u];
                }
                if (qmayp > arm.y[u])
                {
                    qmayp = arm.y[u];
                }
            }


            double qcdxn, qcdxp, qcdyn, qcdyp;

            // Distances from the outermost anchors to each edge: smallest x to cxn, largest x to
            // cxp, smallest y to cyn, largest y to cyp.
            qcdxn = Math.Abs(qmax - cxn);
            qcdxp = Math.Abs(qmin - cxp);
            qcdyn = Math.Abs(qmayp - cyn);
            qcdyp = Math.Abs(qmauyn - cyp);

            // Mapping used: Top sets yp, Bottom sets yn, Left sets xn and Right sets xp.
            for (int j = 0; j < edgeList.Count; j++)
            {
                switch (edgeList[j].border)
                {
                    case BorderSide.TOP:
                        yp = true;
                        break;

                    case BorderSide.BOTTOM:
                        yn = true;
                        break;

                    case BorderSide.LEFT:
                        xn = true;
                        break;

                    case BorderSide.RIGHT:
                        xp = true;
                        break;
                }
            }

            // Both conditions are needed: a side only 500 from the anchors with closeDistance 800
            // gets its flag only if edgeList has a border on that side.
            if ((qcdxn < closeDistance) & xn)
            {
                dxn = 1;
            }

            if ((qcdxp < closeDistance) & xp)
            {
                dxp = 1;
            }

            if ((qcdyn < closeDistance) & yn)
            {
                dyn = 1;
            }

            if ((qcdyp < closeDistance) & yp)
            {
                dyp = 1;
            }





        }

        /// <summary>
        /// Builds the shear cases for one close side. Shear is redistributed with only front-row
        /// anchors taking the component toward the edge, then one case is made per anchor or per
        /// adjacent pair of the row.
        /// </summary>
        private void IdentifyCloseEdgeCases(List<int> frontAnchors, string closeEdge)
        {

            List<int> anchorsInvolved;
            ConcreteEdgeCase oneCase = new ConcreteEdgeCase();
            List<int> possibleFrontAnchors = new List<int>(frontAnchors); // ridondante
            // The slot flags are changed below to steer ShearLoadDistribution and are restored
            // from these copies at the end.
            savedSlottedX = new List<int>(arm.slottedX);
            savedSlottedY = new List<int>(arm.slottedY);
            ShearLoads shearLoadsInCase = new ShearLoads();

            anchorsInvolved = new List<int>();
            // Front anchors count only if they take shear across the edge: slottedX for x sides,
            // slottedY for y sides.
            for (int i = 0; i < possibleFrontAnchors.Count; i++)
            {
                if (closeEdge[0] == 'x')
                {
                    if (arm.slottedX[possibleFrontAnchors[i]] != 0) anchorsInvolved.Add(possibleFrontAnchors[i]);
                }

                else if (closeEdge[0] == 'y')
                {
                    if (arm.slottedY[possibleFrontAnchors[i]] != 0) anchorsInvolved.Add(possibleFrontAnchors[i]);
                }
            }

            // Anchors off the front row lose their share of the component across the edge, so
            // ShearLoadDistribution puts that whole component on the front row.
            for (int i = 0; i < arm.numarm; i++)
            {
                if (!possibleFrontAnchors.Contains(i))
                {
                    if (closeEdge[0] == 'x')
                    {

                        arm.slottedX[i] = 0;
                    }
                    else if (closeEdge[0] == 'y')
                    {
                        arm.slottedY[i] = 0;
                    }
                }
            }

            // One eligible anchor gives one case; the shear is redistributed with the changed
            // flags, then split into parallel and perpendicular parts.
            if (anchorsInvolved.Count == 1)
            {
                oneCase = new ConcreteEdgeCase();

                shearLoadsInCase = ShearLoadDistribution();

                oneCase = SetShearComponentsCase(shearLoadsInCase, closeEdge);

                shearLoadsInCase = ShearLoadDistribution();

                oneCase.closeEdge = closeEdge;
                oneCase.anchorsRow = new List<int>(possibleFrontAnchors);
                oneCase.firstAnchorId = anchorsInvolved[0];
                finalData.edgeCaseList.Add(oneCase);


            }
            else if (anchorsInvolved.Count == 2)
            {
                // Two eligible anchors give one case that names both.
                oneCase = new ConcreteEdgeCase();

                shearLoadsInCase = ShearLoadDistribution();

                oneCase = SetShearComponentsCase(shearLoadsInCase, closeEdge);

                oneCase.closeEdge = closeEdge;
                oneCase.anchorsRow = new List<int>(possibleFrontAnchors);
                oneCase.firstAnchorId = anchorsInvolved[0];
                oneCase.secondAnchorId = anchorsInvolved[1];
                finalData.edgeCaseList.Add(oneCase);


            }
            else
            {
                // Three or more give one case per adjacent pair, and only the pair keeps its share
                // across the edge; with no eligible anchor this loop runs zero times and no case
                // is added.
                for (int i = 0; i < anchorsInvolved.Count - 1; i++)
                {
                    SetCaseAnchorsConfiguration(anchorsInvolved[i], anchorsInvolved[i + 1], anchorsInvolved, closeEdge);

                    oneCase = new ConcreteEdgeCase();

                    shearLoadsInCase = ShearLoadDistribution();

                    oneCase = SetShearComponentsCase(shearLoadsInCase, closeEdge);
                    oneCase.closeEdge = closeEdge;
                    oneCase.anchorsRow = new List<int>(possibleFrontAnchors);
                    oneCase.firstAnchorId = anchorsInvolved[i];
                    oneCase.secondAnchorId = anchorsInvolved[i + 1];
                    finalData.edgeCaseList.Add(oneCase);
                }

            }

            // Restores the original slot flags so later shear steps see the unchanged layout.
            arm.slottedX = new List<int>(savedSlottedX);
            arm.slottedY = new List<int>(savedSlottedY);
        }

        /// <summary>
        /// Sets the flag across the edge to 1 for every case anchor, then back to 0 for all but
        /// first and second, leaving only the pair active.
        /// </summary>
        private void SetCaseAnchorsConfiguration(int first, int second, List<int> allCaseAnchors, string closeEdge)
        {

            for (int i = 0; i < allCaseAnchors.Count; i++)
            {
                if (closeEdge[0] == 'y')
                {
                    arm.slottedY[allCaseAnchors[i]] = 1;
                }
                else if (closeEdge[0] == 'x')
                {
                    arm.slottedX[allCaseAnchors[i]] = 1;
                }
            }



            for (int i = 0; i < allCaseAnchors.Count; i++)
            {
                if (allCaseAnchors[i] != first && allCaseAnchors[i] != second)
                {
                    if (closeEdge[0] == 'y') { arm.slottedY[allCaseAnchors[i]] = 0; }
                    else if (closeEdge[0] == 'x') { arm.slottedX[allCaseAnchors[i]] = 0; }
                }
            }

        }

        private List<int> SetNextRow(int previousAnchor, string closeEdge)
        {
            List<int> nextRowAnchors = new List<int>();
            List<int> tmpArr = new List<int>();
            int tmp;

            if (closeEdge == "xn")
            {
                for (int i = 0; i < arm.numarm; i++)
                {
                    if (arm.x[i] > arm.x[previousAnchor])
                    {
                        tmpArr.Add(i);
                    }
                }

                tmp = tmpArr[0];

                for (int i = 0; i < tmpArr.Count; i++)
                {
                    if (arm.x[tmp] > arm.x[tmpArr[i]])
                    {
                        tmp = tmpArr[i];
                    }
                }

                for (int i = 0; i < arm.numarm; i++)
                {
                    if (arm.x[i] == arm.x[tmp])
                    {
                        nextRowAnchors.Add(i);
                    }
                }

            }
            else if (closeEdge == "xp")
            {
                for (int i = 0; i < arm.numarm; i++)
                {
                    if (arm.x[i] < arm.x[previousAnchor])
                    {
                        tmpArr.Add(i);
                    }
                }

                tmp = tmpArr[0];

                for (int i = 0; i < tmpArr.Count; i++)
                {
                    if (arm.x[tmp] < arm.x[tmpArr[i]])
                    {
                        tmp = tmpArr[i];
                    }
                }

                for (int i = 0; i < arm.numarm; i++)
                {
                    if (arm.x[i] == arm.x[tmp])
                    {
                        nextRowAnchors.Add(i);
                    }
                }
            }
            else if (closeEdge == "yn")
            {
                for (int i = 0; i < arm.numarm; i++)
                {
                    if (arm.y[i] > arm.y[previousAnchor])
                    {
                        tmpArr.Add(i);
                    }
                }

                tmp = tmpArr[0];

                for (int i = 0; i < tmpArr.Count; i++)
                {
                    if (arm.y[tmp] > arm.y[tmpArr[i]])
                    {
                        tmp = tmpArr[i];
                    }
                }

                for (int i = 0; i < arm.numarm; i++)
                {
                    if (arm.y[i] == arm.y[tmp])
                    {
                        nextRowAnchors.Add(i);
                    }
                }

            }
            else if (closeEdge == "yp")
            {
                for (int i = 0; i < arm.numarm; i++)
                {
                    if (arm.y[i] < arm.y[previousAnchor])
                    {
                        tmpArr.Add(i);
                    }
                }

                tmp = tmpArr[0];

                for (int i = 0; i < tmpArr.Count; i++)
                {
                    if (arm.y[tmp] < arm.y[tmpArr[i]])
                    {
                        tmp = tmpArr[i];
                    }
                }

                for (int i = 0; i < arm.numarm; i++)
                {
                    if (arm.y[i] == arm.y[tmp])
                    {
                        nextRowAnchors.Add(i);
                    }
                }
            }

            return nextRowAnchors;
        }

        /// <summary>
        /// Splits each anchor's redistributed shear into components parallel and perpendicular to
        /// the edge. The perpendicular part counts only when it points toward the edge: negative x
        /// for "xn", positive x for "xp", and likewise in y.
        /// </summary>
        private ConcreteEdgeCase SetShearComponentsCase(ShearLoads sLoads, string closeEdge)
        {
            ConcreteEdgeCase oneCase = new ConcreteEdgeCase();

            // For an "xn" edge, shear x −3 and y 4 give Vperp −3, Vparall 4, Vtot 5; with x +3
            // instead, Vperp is 0 and Vtot 4.
            if (closeEdge == "xn")
            {
                for (int i = 0; i < sLoads.totalShear.Count; i++)
                {
                    oneCase.Vparall.Add(sLoads.shearY[i]);
                    oneCase.Qx.Add(sLoads.shearY[i]);
                    if (sLoads.shearX[i] < 0)
                    {
                        oneCase.Vperp.Add(sLoads.shearX[i]);
                        oneCase.Qy.Add(sLoads.shearX[i]);
                    }
                    else
                    {
                        oneCase.Vperp.Add(0);
                        oneCase.Qy.Add(0);
                    }
                }
            }

            else if (closeEdge == "xp")
            {
                for (int i = 0; i < sLoads.totalShear.Count; i++)
                {
                    oneCase.Vparall.Add(sLoads.shearY[i]);
                    oneCase.Qx.Add(sLoads.shearY[i]);
                    if (sLoads.shearX[i] > 0)
                    {
                        oneCase.Vperp.Add(sLoads.shearX[i]);
                        oneCase.Qy.Add(sLoads.shearX[i]);
                    }
                    else
                    {
                        oneCase.Vperp.Add(0);
                        oneCase.Qy.Add(0);
                    }
                }
            }
            else if (closeEdge == "yn")
            {
                for (int i = 0; i < sLoads.totalShear.Count; i++)
                {
                    oneCase.Vparall.Add(sLoads.shearX[i]);
                    oneCase.Qy.Add(sLoads.shearX[i]);
                    if (sLoads.shearY[i] < 0)
                    {
                        oneCase.Vperp.Add(sLoads.shearY[i]);
                        oneCase.Qx.Add(sLoads.shearY[i]);
                    }
                    else
                    {
                        oneCase.Vperp.Add(0);
                        oneCase.Qx.Add(0);
                    }
                }
            }
            else if (closeEdge == "yp")
            {
                for (int i = 0; i < sLoads.totalShear.Count; i++)
                {
                    oneCase.Vparall.Add(sLoads.shearX[i]);
                    oneCase.Qy.Add(sLoads.shearX[i]);
                    if (sLoads.shearY[i] > 0)
                    {
                        oneCase.Vperp.Add(sLoads.shearY[i]);
                        oneCase.Qx.Add(sLoads.shearY[i]);
                    }
                    else
                    {
                        oneCase.Vperp.Add(0);
                        oneCase.Qx.Add(0);
                    }
                }
            }

            // Vtot is the magnitude of the kept components, one entry per anchor.
            for (int i = 0; i < oneCase.Vperp.Count; i++)
            {
                oneCase.Vtot.Add(Math.Sqrt(Math.Pow(oneCase.Vperp[i], 2) + Math.Pow(oneCase.Vparall[i], 2)));
            }

            return oneCase;
        }

        /// <summary>
        /// Builds edge failure bodies row by row, from the loaded row nearest the edge outward.
        /// Each body gets its edge distance c1, side distance c2, projected areas, design shear,
        /// load angle and eccentricity.
        /// </summary>
        private FailureBody FailureBodyConfiguration(ConcreteEdgeCase consideredCase)
        {
            FailureBody failBody;
            #region VARS
            double q, g, w, e, r;
            AreaCalculator calculatore;

            List<int> fontAnchors = new List<int>();
            List<int> tmpFontAnchors = new List<int>();
            List<int> nextRowAnchors = new List<int>();
            List<int> candidateAnchors = new List<int>();

            string closeEdge = consideredCase.closeEdge;

            double vsk, vscosa, vssena, enns, parallelRatio, parallelSum, perpSum;

            bool iscons;

            int i = 0, l;
            int nextRowX, nextRowY;

            iscons = false;

            int xnWall, xpWall, ynWall, ypWall;

            #endregion

            // INITIALIZE
            xnFailureFrontAnchors = new List<int>();
            xpFailureFrontAnchors = new List<int>();
            ynFailureFrontAnchors = new List<int>();
            ypFailureFrontAnchors = new List<int>();

            // CALC
            List<int> EvalAnchors = new List<int>();

            // Only anchors carrying some shear in this case decide where the rows lie.
            for (int x = 0; x < arm.numarm; x++)
            {
                if (consideredCase.Vperp[x] != 0 || consideredCase.Vparall[x] != 0)
                {
                    EvalAnchors.Add(x);
                }

            }

            // No loaded anchor means no body; the caller then adds nothing to the case.
            if (EvalAnchors.Count > 0)
            {
                ynWall = xnWall = xpWall = ypWall = EvalAnchors[0];
            }
            else
            {
                return null;
            }

            // Despite the names, xpWall ends at the smallest x, xnWall the largest x, ypWall the
            // smallest y and ynWall the largest y among loaded anchors.
            for (int x = 0; x < EvalAnchors.Count; x++)
            {
                if (arm.x[xpWall] > arm.x[EvalAnchors[x]])
                {
                    xpWall = EvalAnchors[x];
                }

                if (arm.x[xnWall] < arm.x[EvalAnchors[x]])
                {
                    xnWall = EvalAnchors[x];
                }

                if (arm.y[ypWall] > arm.y[EvalAnchors[x]])
                {
                    ypWall = EvalAnchors[x];
                }

                if (arm.y[ynWall] < arm.y[EvalAnchors[x]])
                {
                    ynWall = EvalAnchors[x];
                }
            }

            // Failure fronts hold every anchor on the outermost loaded lines: smallest x for "xn",
            // largest x for "xp", smallest y for "yn", largest y for "yp".
            for (int x = 0; x < arm.numarm; x++)
            {
                if (arm.x[x] == arm.x[xpWall])
                {
                    xnFailureFrontAnchors.Add(x);
                }
                if (arm.x[x] == arm.x[xnWall])
                {
                    xpFailureFrontAnchors.Add(x);
                }
                if (arm.y[x] == arm.y[ypWall])
                {
                    ynFailureFrontAnchors.Add(x);
                }
                if (arm.y[x] == arm.y[ynWall])
                {
                    ypFailureFrontAnchors.Add(x);
                }
            }

            // The first row examined is the failure front on the case's own side.
            if (closeEdge == "xn")
            {
                fontAnchors = new List<int>(xnFailureFrontAnchors);
            }
            else if (closeEdge == "xp")
            {
                fontAnchors = new List<int>(xpFailureFrontAnchors);
            }

            else if (closeEdge == "yn")
            {
                fontAnchors = new List<int>(ynFailureFrontAnchors);
            }

            else if (closeEdge == "yp")
            {
                fontAnchors = new List<int>(ypFailureFrontAnchors);
            }

            // Each pass builds one body; iscons set later means a farther loaded row exists, and
            // the next pass starts from it.
            do
            {
                failBody = new FailureBody();
                e = 0;
                enns = 0;
                parallelSum = perpSum = 0;
                // The first pass uses the front row and later passes the row found at the end of
                // the previous pass.
                if (!iscons)
                {
                    tmpFontAnchors = new List<int>(fontAnchors);
                }
                else
                {
                    tmpFontAnchors = new List<int>(nextRowAnchors);
                }

                iscons = false;

                failBody.closeEdge = consideredCase.closeEdge;


                // The case's anchor or anchor pair is recorded on every body of the case.
                failBody.involvedAnchorId.Add(consideredCase.firstAnchorId);
                if (consideredCase.secondAnchorId != -1)
                {
                    failBody.involvedAnchorId.Add(consideredCase.secondAnchorId);
                }

                failBody.anchorId = new List<int>(tmpFontAnchors);

                xpWall = xnWall = tmpFontAnchors[0];

                // For x sides the row's extreme y values give c2, the nearer side distance, and e,
                // the farther one; c1 is the distance from the row to the close edge.
                if (closeEdge[0] == 'x')
                {
                    for (int x = 0; x < tmpFontAnchors.Count; x++)
                    {
                        if (arm.y[xpWall] > arm.y[tmpFontAnchors[x]]) { xpWall = tmpFontAnchors[x]; }
                        if (arm.y[xnWall] < arm.y[tmpFontAnchors[x]]) { xnWall = tmpFontAnchors[x]; }
                    }

                    failBody.c2 = Math.Min(Math.Abs(cyn - arm.y[xpWall]), Math.Abs(cyp - arm.y[xnWall]));
                    e = Math.Max(Math.Abs(cyn - arm.y[xpWall]), Math.Abs(cyp - arm.y[xnWall]));

                    // c1 is measured from the row's first anchor, since all anchors of a row share
                    // the coordinate across the edge.
                    if (closeEdge == "xn")
                    {
                        failBody.c1 = Math.Abs(cxn - arm.x[tmpFontAnchors[0]]);
                    }
                    else if (closeEdge == "xp")
                    {
                        failBody.c1 = Math.Abs(cxp - arm.x[tmpFontAnchors[0]]);
                    }

                }
                else if (closeEdge[0] == 'y')
                {
                    for (int x = 0; x < tmpFontAnchors.Count; x++)
                    {
                        if (arm.x[xpWall] > arm.x[tmpFontAnchors[x]]) { xpWall = tmpFontAnchors[x]; }
                        if (arm.x[xnWall] < arm.x[tmpFontAnchors[x]]) { xnWall = tmpFontAnchors[x]; }
                    }

                    failBody.c2 = Math.Min(Math.Abs(cxn - arm.x[xpWall]), Math.Abs(cxp - arm.x[xnWall]));
                    e = Math.Max(Math.Abs(cxn - arm.x[xpWall]), Math.Abs(cxp - arm.x[xnWall]));

                    if (closeEdge == "yn")
                    {
                        failBody.c1 = Math.Abs(cyn - arm.y[tmpFontAnchors[0]]);
                    }
                    else if (closeEdge == "yp")
                    {
                        failBody.c1 = Math.Abs(cyp - arm.y[tmpFontAnchors[0]]);
                    }
                }



                // When both the side distance and member thickness are within 1.5·c1, c1 is
                // reduced: c1 400, e 300 and H 200 give max(200, 133.3) = 200.
                if ((e <= failBody.c1 * 1.5) && (H <= failBody.c1 * 1.5))
                {
                    failBody.c1 = Math.Max(e / 1.5, H / 1.5);
                }

                // Reference area a0cv = 4.5·c1², so c1 200 gives 180000.
                failBody.a0cv = 4.5 * Math.Pow(failBody.c1, 2);

                // Loaded anchors between the row and the edge are added to the body, so bodies of
                // farther rows include the nearer loaded anchors.
                for (i = 0; i < arm.numarm; i++)
                {
                    if (closeEdge == "xn")
                    {
                        if (arm.x[i] < arm.x[tmpFontAnchors[0]])
                        {
                            if ((consideredCase.Vparall[i] != 0 || consideredCase.Vperp[i] != 0) && !failBody.anchorId.Contains(i))
                            {
                                failBody.anchorId.Add(i);
                            }
                        }
                    }
                    else if (closeEdge == "xp")
                    {
                        if (arm.x[i] > arm.x[tmpFontAnchors[0]])
                        {
                            if ((consideredCase.Vparall[i] != 0 || consideredCase.Vperp[i] != 0) && !failBody.anchorId.Contains(i))
                            {
                                failBody.anchorId.Add(i);
                            }
                        }
                    }
                    else if (closeEdge == "yn")
                    {
                        if (arm.y[i] < arm.y[tmpFontAnchors[0]])
                        {
                            if ((consideredCase.Vparall[i] != 0 || consideredCase.Vperp[i] != 0) && !failBody.anchorId.Contains(i))
                            {
                                failBody.anchorId.Add(i);
                            }
                        }
                    }
                    else if (closeEdge == "yp")
                    {
                        if (arm.y[i] > arm.y[tmpFontAnchors[0]])
                        {
                            if ((consideredCase.Vparall[i] != 0 || consideredCase.Vperp[i] != 0) && !failBody.anchorId.Contains(i))
                            {
                                failBody.anchorId.Add(i);
                            }
                        }
                    }
                }

                // Each anchor of the body adds a projected rectangle, and acv is what
                // AreaCalculator computes from them; r and w collect coordinates for the centroid.
                r = w = 0;
                calculatore = new AreaCalculator();

                if (closeEdge == "yn")
                {

                    // Along the edge a rectangle spans 1.5·c1 either side of the anchor, clipped
                    // to cxn and cxp. Anchor x 200, c1 100, cxn 0 and cxp 1000 give 50 to 350,
                    // width 300.
                    for (i = 0; i < failBody.anchorId.Count; i++)
                    {
                        // Depth across the edge is the smaller of H and 1.5·c1, entered as q =
                        // −depth and g = depth.
                        if (H < failBody.c1 * 1.5)
                        {
                            q = -H;
                            g = H;
                        }
                        else
                        {
                            q = -failBody.c1 * 1.5;
                            g = failBody.c1 * 1.5;
                        }

                        if (Math.Abs(cxn - arm.x[failBody.anchorId[i]]) < failBody.c1 * 1.5)
                        {
                            vsk = cxn;
                        }
                        else
                        {
                            vsk = arm.x[failBody.anchorId[i]] - failBody.c1 * 1.5;
                        }

                        if (Math.Abs(cxp - arm.x[failBody.anchorId[i]]) < failBody.c1 * 1.5)
                        {
                            vscosa = cxp;
                        }
                        else
                        {
                            vscosa = arm.x[failBody.anchorId[i]] + failBody.c1 * 1.5;
                        }

                        vscosa = Math.Abs(vscosa - vsk);
                        calculatore.AddRectangle(new Rectangle(vsk, q, vscosa, g));

                        r += arm.x[failBody.anchorId[i]];
                        w += arm.y[failBody.anchorId[i]];

                    }
                }
                else if (closeEdge == "yp")
                {
                    for (i = 0; i < failBody.anchorId.Count; i++)
                    {
                        if (H < failBody.c1 * 1.5)
                        {
                            q = -H;
                            g = H;
                        }
                        else
                        {
                            q = -failBody.c1 * 1.5;
                            g = failBody.c1 * 1.5;
                        }

                        if (Math.Abs(cxp - arm.x[failBody.anchorId[i]]) < failBody.c1 * 1.5)
                        {
                            vsk = cxp;
                        }
                        else
                        {
                            vsk = arm.x[failBody.anchorId[i]] + failBody.c1 * 1.5;
                        }

                        if (Math.Abs(cxn - arm.x[failBody.anchorId[i]]) < failBody.c1 * 1.5)
                        {
                            vscosa = cxn;
                        }
                        else
                        {
                            vscosa = arm.x[failBody.anchorId[i]] - failBody.c1 * 1.5;
                        }

                        vscosa = Math.Abs(vscosa - vsk);
                        // For "yp" the start runs from the cxp side, so it is passed negated while
                        // the width stays measured between the two ends.
                        calculatore.AddRectangle(new Rectangle(-vsk, q, vscosa, g));
                        r += arm.x[failBody.anchorId[i]];
                        w += arm.y[failBody.anchorId[i]];
                    }
                }
                else if (closeEdge == "xn")
                {
                    // For "xn" the rectangles span y instead of x, starting from the cyp side and
                    // passed negated as for "yp".
                    for (i = 0; i < failBody.anchorId.Count; i++)
                    {
                        if (H < failBody.c1 * 1.5)
                        {
                            q = -H;
                            g = H;
                        }
                        else
                        {
                            q = -failBody.c1 * 1.5;
                            g = failBody.c1 * 1.5;
                        }

                        if (Math.Abs(cyp - arm.y[failBody.anchorId[i]]) < failBody.c1 * 1.5)
                        {
                            vsk = cyp;
                        }
                        else
                        {
                            vsk = arm.y[failBody.anchorId[i]] + failBody.c1 * 1.5;
                        }

                        if (Math.Abs(cyn - arm.y[failBody.anchorId[i]]) < failBody.c1 * 1.5)
                        {
                            vscosa = cyn;
                        }
                        else
                        {
                            vscosa = arm.y[failBody.anchorId[i]] - failBody.c1 * 1.5;
                        }

                        vscosa = Math.Abs(vscosa - vsk);
                        calculatore.AddRectangle(new Rectangle(-vsk, q, vscosa, g));

                        r += arm.x[failBody.anchorId[i]];
                        w += arm.y[failBody.anchorId[i]];
                    }
                }
                else if (closeEdge == "xp")
                {
                    // For "xp" the span along the edge starts from the cyn side and is not
                    // negated.
                    for (i = 0; i < failBody.anchorId.Count; i++)
                    {
                        if (H < failBody.c1 * 1.5)
                        {
                            q = -H;
                            g = H;
                        }
                        else
                        {
                            q = -failBody.c1 * 1.5;
                            g = failBody.c1 * 1.5;
                        }

                        if (Math.Abs(cyn - arm.y[failBody.anchorId[i]]) < failBody.c1 * 1.5)
                        {
                            vsk = cyn;
                        }
                        else
                        {
                            vsk = arm.y[failBody.anchorId[i]] - failBody.c1 * 1.5;
                        }

                        if (Math.Abs(cyp - arm.y[failBody.anchorId[i]]) < failBody.c1 * 1.5)
                        {
                            vscosa = cyp;
                        }
                        else
                        {
                            vscosa = arm.y[failBody.anchorId[i]] + failBody.c1 * 1.5;
                        }

                        vscosa = Math.Abs(vscosa - vsk);
                        calculatore.AddRectangle(new Rectangle(vsk, q, vscosa, g));

                        r += arm.x[failBody.anchorId[i]];
                        w += arm.y[failBody.anchorId[i]];
                    }
                }

                // Projected area of the body, used with a0cv in ConcreteEdgeFailureVerification.
                failBody.acv = calculatore.Calculate();

                vscosa = 0;
                vssena = 0;

                // Parallel components are summed by sign: vscosa collects the negative ones and
                // vssena the positive ones.
                for (i = 0; i < failBody.anchorId.Count; i++)
                {
                    if (consideredCase.Vparall[failBody.anchorId[i]] < 0)
                    {
                        vscosa = vscosa + consideredCase.Vparall[failBody.anchorId[i]];
                    }
                    else
                    {
                        vssena = vssena + consideredCase.Vparall[failBody.anchorId[i]];
                    }
                }

                // Negative over positive magnitude; if every parallel component is 0 the ratio is
                // 0/0, neither branch below matches and only perpendicular components count.
                parallelRatio = Math.Abs(vscosa) / Math.Abs(vssena);

                List<double> sdgfd = new List<double>();
                List<double> dgf = new List<double>();

                for (i = 0; i < failBody.anchorId.Count; i++)
                {
                    dgf.Add(Math.Abs(consideredCase.Vperp[failBody.anchorId[i]]));
                }

                // The dominant parallel direction counts in full; each opposing component adds 0.4
                // of its magnitude to the perpendicular sum.
                for (i = 0; i < failBody.anchorId.Count; i++)
                {
                    if (parallelRatio > 1)
                    {
                        if (consideredCase.Vparall[failBody.anchorId[i]] <= 0)
                        {
                            sdgfd.Add(Math.Abs(consideredCase.Vparall[failBody.anchorId[i]]));
                        }
                        else if (consideredCase.Vparall[failBody.anchorId[i]] > 0)
                        {
                            sdgfd.Add(0); dgf.Add(Math.Abs(consideredCase.Vparall[failBody.anchorId[i]]) * 0.40f);
                        }
                    }
                    else if (parallelRatio <= 1)
                    {
                        if (consideredCase.Vparall[failBody.anchorId[i]] >= 0)
                        {
                            sdgfd.Add(consideredCase.Vparall[failBody.anchorId[i]]);
                        }
                        else if (consideredCase.Vparall[failBody.anchorId[i]] < 0)
                        {
                            sdgfd.Add(0); dgf.Add(Math.Abs(consideredCase.Vparall[failBody.anchorId[i]]) * 0.40f);
                        }
                    }
                }

                for (i = 0; i < sdgfd.Count; i++)
                {
                    parallelSum = parallelSum + sdgfd[i];
                }

                for (i = 0; i < dgf.Count; i++)
                {
                    perpSum = perpSum + dgf[i];
                }

                // Two anchors with Vperp 3 and 3, Vparall 4 and −2: positive dominates, so
                // parallel is 4 and perpendicular 3 + 3 + 0.8 = 6.8.
                parallelSum = Math.Abs(parallelSum);
                perpSum = Math.Abs(perpSum);
                // vsdg is the magnitude of the two sums and alphav its angle from the
                // perpendicular: 6.8 and 4 give vsdg about 7.89 and alphav about 0.53 rad.
                failBody.vsdg = Math.Sqrt(Math.Pow(perpSum, 2) + Math.Pow(parallelSum, 2));
                failBody.alphav = Math.Asin(parallelSum / failBody.vsdg);

                // r and w become the mean anchor coordinates of the body, the reference for
                // eccentricity.
                r = r / failBody.anchorId.Count;
                w = w / failBody.anchorId.Count;

                if (closeEdge[0] == 'y')
                {
                    for (i = 0; i < failBody.anchorId.Count; i++)
                    {
                        enns = enns + consideredCase.Vparall[failBody.anchorId[i]] * (arm.y[failBody.anchorId[i]] - w) + consideredCase.Vperp[failBody.anchorId[i]] * (arm.x[failBody.anchorId[i]] - r);
                    }
                }
                else if (closeEdge[0] == 'x')
                {
                    for (i = 0; i < failBody.anchorId.Count; i++)
                    {
                        enns = enns + consideredCase.Vparall[failBody.anchorId[i]] * (arm.x[failBody.anchorId[i]] - r) + consideredCase.Vperp[failBody.anchorId[i]] * (arm.y[failBody.anchorId[i]] - w);
                    }
                }

                // ev is the moment of the components about the body centroid divided by vsdg,
                // taken as absolute value.
                failBody.ev = Math.Abs(enns / failBody.vsdg);

                nextRowAnchors = new List<int>();
                candidateAnchors = new List<int>();

                // A loaded anchor strictly farther from the edge than this row means another body
                // is needed, so iscons becomes true.
                for (l = 0; l < arm.numarm; l++)
                {
                    if (closeEdge == "xn")
                    {
                        if (arm.x[l] > arm.x[tmpFontAnchors[0]])
                        {
                            if (consideredCase.Vparall[l] != 0 || consideredCase.Vperp[l] != 0)
                            {
                                iscons = true;
                                candidateAnchors.Add(l);
                            }
                        }
                    }
                    else if (closeEdge == "xp")
                    {
                        if (arm.x[l] < arm.x[tmpFontAnchors[0]])
                        {
                            if (consideredCase.Vparall[l] != 0 || consideredCase.Vperp[l] != 0)
                            {
                                iscons = true;
                                candidateAnchors.Add(l);
                            }
                        }
                    }
                    else if (closeEdge == "yn")
                    {
                        if (arm.y[l] > arm.y[tmpFontAnchors[0]])
                        {
                            if (consideredCase.Vparall[l] != 0 || consideredCase.Vperp[l] != 0)
                            {
                                iscons = true;
                                candidateAnchors.Add(l);
                            }
                        }
                    }
                    else if (closeEdge == "yp")
                    {
                        if (arm.y[l] < arm.y[tmpFontAnchors[0]])
                        {
                            if (consideredCase.Vparall[l] != 0 || consideredCase.Vperp[l] != 0)
                            {
                                iscons = true;
                                candidateAnchors.Add(l);
                            }
                        }
                    }
                }

                nextRowX = nextRowY = -1;

                // The next row is the nearest of those farther loaded anchors, and every anchor on
                // its line joins nextRowAnchors.
                if (candidateAnchors.Count != 0)
                {
                    nextRowX = candidateAnchors[0];
                    nextRowY = candidateAnchors[0];

                    for (l = 0; l < candidateAnchors.Count; l++)
                    {
                        if (closeEdge == "xn")
                        {
                            if (arm.x[candidateAnchors[l]] < arm.x[nextRowX])
                            {
                                nextRowX = candidateAnchors[l];
                            }
                        }
                        else if (closeEdge == "xp")
                        {
                            if (arm.x[candidateAnchors[l]] > arm.x[nextRowX])
                            {
                                nextRowX = candidateAnchors[l];
                            }
                        }
                        else if (closeEdge == "yn")
                        {
                            if (arm.y[candidateAnchors[l]] < arm.y[nextRowY])
                            {
                                nextRowY = candidateAnchors[l];
                            }
                        }
                        else if (closeEdge == "yp")
                        {
                            if (arm.y[candidateAnchors[l]] > arm.y[nextRowY])
                            {
                                nextRowY = candidateAnchors[l];
                            }
                        }
                    }

                    // Rows are matched by exact coordinate: y for y sides, x for x sides.
                    for (l = 0; l < arm.numarm; l++)
                    {
                        if (closeEdge[0] == 'y')
                        {
                            if (arm.y[l] == arm.y[nextRowY])
                            {
                                nextRowAnchors.Add(l);
                            }
                        }
                        else if (closeEdge[0] == 'x')
                        {
                            if (arm.x[l] == arm.x[nextRowX])
                            {
                                nextRowAnchors.Add(l);
                            }
                        }
                    }
                }

                // Bodies with a following row are added here; the last row's body is returned and
                // added by the caller, so each row gets exactly one body.
                if (iscons)
                {
                    consideredCase.shearFailBodyList.Add(failBody);
                }


            } while (iscons);

            // The last row's body; ConcreteEdgeFailureEval appends it to the case.
            return failBody;
        }

        /// <summary>
        /// Spacing measure for a non-collinear group: anchor coordinates become points, and the
        /// points ConvexHull.convexhull returns are passed to CalcExternalAnchorsSpacing.
        /// </summary>
        public double CalcConvexHull(List<int> anchorsPoints)
        {
            Point[] anchorsArr = new Point[anchorsPoints.Count];
            Point[] anchorsArrOut;

            for (int i = 0; i < anchorsPoints.Count; i++)
            {
                anchorsArr[i] = new Point(arm.x[anchorsPoints[i]], arm.y[anchorsPoints[i]]);
            }

            // The hull's vertices feed the spacing measure, so interior anchors do not affect it.
            anchorsArrOut = ConvexHull.convexhull(anchorsArr);

            return CalcExternalAnchorsSpacing(anchorsArrOut);
        }

        /// <summary>
        /// Mean of the vertex coordinates; with no points the division is by zero.
        /// </summary>
        public static Point centroid(Point[] pts)
        {
            int c = pts.Length;
            double x = 0; double y = 0;
            for (int i = 0; i < c; i++)
            {
                x += pts[i].x;
                y += pts[i].y;
            }
            return new Point(x / c, y / c);
        }

        /// <summary>
        /// Sums Point.Area2 over the fan of triangles from the centroid to each pair of consecutive
        /// vertices, wrapping with the modulo, and returns half the absolute total as decimal.
        /// </summary>
        public static decimal area(Point[] pts)
        {
            int c = pts.Length;
            Point a = centroid(pts);
            double total = 0.0;

            for (int i = 0; i < c; i++)
            {
                total = total + Point.Area2(a, pts[i], pts[(i + 1) % c]);
            }

            return (decimal)Math.Abs(total / 2);
        }

        /// <summary>
        /// From External ANchors that are creating the convex hull, calculate the distance between them to approximate it to a square 
        /// (r=(a +b)/2) 
        /// </summary>
        /// <param name="anchorspts">array of point containing the convex hull</param>
        /// <returns>The (a+b)/2 ratio</returns>
        private double CalcExternalAnchorsSpacing(Point[] anchorspts)
        {
            // Perimeter of the hull divided by its vertex count: a 100 × 100 square has perimeter
            // 400 and 4 vertices, so the result is 100.
            double tot = 0;

            for (int i = 0; i < anchorspts.Length - 1; i++)
            {
                tot += Math.Sqrt(Math.Pow(Math.Abs(anchorspts[i + 1].x - anchorspts[i].x), 2) +
                                            Math.Pow(Math.Abs(anchorspts[i + 1].y - anchorspts[i].y), 2));
            }

            tot += Math.Sqrt(Math.Pow(Math.Abs(anchorspts[anchorspts.Length - 1].x - anchorspts[0].x), 2) +
                                        Math.Pow(Math.Abs(anchorspts[anchorspts.Length - 1].y - anchorspts[0].y), 2));

            // The closing edge from the last vertex back to the first is added before dividing.
            return tot / anchorspts.Length;
        }

        /// <summary>
        /// Concrete edge resistance of one failure body and its utilisation, stored in that body's
        /// betasedge.
        /// </summary>
        private ConcreteEdgeFailureValue ConcreteEdgeFailureVerification(int edgeCaseCont, int failBodyCont)
        {
            ConcreteEdgeFailureValue concreteEdgeFailureVal = new ConcreteEdgeFailureValue();

            double kan, v0rk, v0rkc, hpowledh, psic1pctpart1;

            double psic1pctpart2, psic1pctpart3, psic1pctpart4, psic1pctpart5, psic1pctpart6, tmpPsic1Pct;

            double psicv = 1;

            concreteEdgeFailureVal.calculated = true;

            // alphaseis is the value left in the field by PryoutFailureVerification, which
            // ShearVerification runs just before this check.
            concreteEdgeFailureVal.alphaseis = alphaseis;
            concreteEdgeFailureVal.alphagap = alphagap;


            // Base factor is 1.7 for cracked concrete and 2.4 for uncracked.
            if (localAcpProject.Concrete.Cracked)
            {
                v0rk = 1.7f;
            }
            else
            {
                v0rk = 2.4f;
            }
            // Exponents for dnom and heff shrink as c1 grows: c1 100 with lf 80 gives 0.1·√0.8 ≈
            // 0.089, and dnom 10 gives 0.1·0.1^0.2 ≈ 0.063.
            psic1pctpart1 = 0.1f * Math.Pow(lf / finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].c1, 0.5f);
            psic1pctpart2 = 0.1f * Math.Pow(dnom / finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].c1, 0.2f);

            // v0rkc = v0rk·dnom^α·heff^β·√strength·c1^1.5, with fck under Eurocode and fckcube
            // otherwise; psicv is 1.
            if (localAcpProject.Eurocode.enabled)
            {
                v0rkc = psicv * v0rk * Math.Pow(dnom, psic1pctpart1) * Math.Pow(heff, psic1pctpart2) *
                                Math.Pow(fck, 0.5) * Math.Pow(finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].c1, 1.5);
            }

            else
            {
                v0rkc = psicv * v0rk * Math.Pow(dnom, psic1pctpart1) * Math.Pow(heff, psic1pctpart2) *
                                Math.Pow(fckcube, 0.5) * Math.Pow(finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].c1, 1.5);
            }

            concreteEdgeFailureVal.v0rkc = v0rkc;

            // psisv falls below 1 when the side distance is under 1.5·c1: c2 150 with c1 200 gives
            // 0.7 + 0.3·150/300 = 0.85.
            psic1pctpart3 = 1;
            if (finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].c2 < 1.5 * finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].c1)
            {
                psic1pctpart3 = 0.70f + 0.30f * finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].c2 / (1.5 * finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].c1);
            }

            concreteEdgeFailureVal.psisv = psic1pctpart3;

            // psihv is √(1.5·c1/H) when above 1, else 1: c1 200 and H 200 give about 1.22.
            psic1pctpart4 = Math.Pow(1.5 * finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].c1 / H, 0.5);

            if (psic1pctpart4 > 1)
            {
                hpowledh = psic1pctpart4;
            }
            else
            {
                hpowledh = 1;
            }

            concreteEdgeFailureVal.psihv = hpowledh;

            // kan defaults to 2 (Eurocode) or 2.5 and is recomputed when alphav ≤ π/2: 1/√(cos² +
            // (sin/2)²) gives 1 at alphav 0 and 2 at π/2, matching the default.
            psic1pctpart5 = 0;

            if (localAcpProject.Eurocode.enabled)
            {
                kan = 2;
            }
            else
            {
                kan = 2.5;
            }

            if (finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].alphav <= (float)(Math.PI * 0.5))
            {
                double cosalpha = Math.Cos(finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].alphav);
                double sinalpha = Math.Sin(finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].alphav);
                if (localAcpProject.Eurocode.enabled)
                {
                    psic1pctpart5 = Math.Pow(cosalpha, 2) +
                                 Math.Pow(sinalpha / 2, 2);
                }
                else
                {
                    psic1pctpart5 = Math.Pow(cosalpha, 2) +
                                 Math.Pow(sinalpha / 2.5, 2);
                }

                kan = Math.Sqrt(1 / psic1pctpart5);
            }

            concreteEdgeFailureVal.psialphav = kan;


            // psiecv = 1/(1 + 2·ev/(3·c1)), at most 1: ev 30 with c1 100 gives about 0.833.
            psic1pctpart6 = 1 / (1 + 2 * finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].ev / (3 * finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].c1));

            if (psic1pctpart6 < 1)
            {
                tmpPsic1Pct = psic1pctpart6;
            }
            else
            {
                tmpPsic1Pct = 1;
            }

            concreteEdgeFailureVal.psiecv = tmpPsic1Pct;

            // psirev is fixed at 1; the variable is reused after its earlier role in kan.
            psic1pctpart5 = 1;

            concreteEdgeFailureVal.psirev = psic1pctpart5;

            // vrkc = v0rkc·acv/a0cv × psisv × psihv × kan × psiecv × psirev.
            tmpPsic1Pct = v0rkc * finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].acv * psic1pctpart3 * hpowledh
                        * kan * tmpPsic1Pct * psic1pctpart5 / finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].a0cv;

            concreteEdgeFailureVal.vrkc = tmpPsic1Pct;

            concreteEdgeFailureVal.gammavrkc = gammavrkc;

            concreteEdgeFailureVal.vrdc = tmpPsic1Pct / (gammavrkc);

            // beta = vsdg·gammavrkc/(vrkc·alphagap·alphaseis).
            finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].betasedge = (finalData.edgeCaseList[edgeCaseCont].shearFailBodyList[failBodyCont].vsdg * gammavrkc / (tmpPsic1Pct * (alphagap) * (alphaseis)));

            return concreteEdgeFailureVal;
        }

        /// <summary>
        /// Pry-out utilisation per anchor from the shear cone groups, and with Diviation 29 also
        /// from the shear combined groups, keeping the larger of the two.
        /// </summary>
        private void PryoutFailureVerification()
        {
            List<double> betaspryoutrifato = new List<double>();
            List<double> betaspryoutcombinato = new List<double>();
            List<int> justtomeass = new List<int>();
            List<int> justtomeassto = new List<int>();

            // Unlike the tension checks, the seismic alphaseis here depends on the total anchor
            // count, not on loaded anchors.
            if (localAcpProject.Seismic.Enabled)
            {
                if (arm.numarm == 1)
                {
                    if (undercatSeis)
                    {
                        alphaseis = 1;
                    }
                    else
                    {
                        alphaseis = 0.85f;
                    }
                }
                else
                {
                    if (undercatSeis)
                    {
                        alphaseis = 0.85f;
                    }
                    else
                    {
                        alphaseis = 0.75;
                    }
                }
            }

            // Diviation 29: each anchor takes the factor of its combined group and of its cone
            // group, or 0 if none; groups are disjoint, so each list gets one entry per anchor.
            if (Diviation == 29)
            {
                for (int i = 0; i < arm.numarm; i++)
                {
                    bool present = false;
                    for (int j = 0; j < finalData.shearCombinedFailure.combinedFailureGroup.Count; j++)
                    {
                        if (finalData.shearCombinedFailure.combinedFailureGroup[j].anchorId.Contains(i))
                        {
                            // The group's stored factor is replaced by the pry-out form
                            // nsdg·gammavrkcp/(k3·nrkc·alphagap·alphaseis): 8000, 1.5, k3 2 and
                            // nrkc 30000 give 0.2.
                            finalData.shearCombinedFailure.combinedFailureGroup[j].betancombined
                                = finalData.shearCombinedFailure.combinedFailureGroup[j].nsdg * gammavrkcp
                                                        / (k3 * finalData.shearCombinedFailure.combinedFailureGroup[j].TensCombFailVal.nrkc * alphagap * alphaseis);

                            betaspryoutcombinato.Add(finalData.shearCombinedFailure.combinedFailureGroup[j].betancombined);
                            justtomeassto.Add(j);
                            present = true;
                        }
                    }

                    if (!present)
                    {
                        betaspryoutcombinato.Add(0);
                        justtomeassto.Add(-1);
                    }

                    present = false;

                    for (int j = 0; j < finalData.shearConcreteConeFailure.concreteConeFailureGroup.Count; j++)
                    {
                        if (finalData.shearConcreteConeFailure.concreteConeFailureGroup[j].anchorId.Contains(i))
                        {
                            finalData.shearConcreteConeFailure.concreteConeFailureGroup[j].betanccone
                                = finalData.shearConcreteConeFailure.concreteConeFailureGroup[j].nsdg * gammavrkcp
                                                     / (k3 * finalData.shearConcreteConeFailure.concreteConeFailureGroup[j].TensConFailVal.nrkc * alphagap * alphaseis);

                            betaspryoutrifato.Add(finalData.shearConcreteConeFailure.concreteConeFailureGroup[j].betanccone);
                            justtomeass.Add(j);
                            present = true;
                        }
                    }

                    if (!present)
                    {
                        betaspryoutrifato.Add(0);
                        justtomeass.Add(-1);
                    }

                }

                // The larger of the two factors is kept per anchor; origin and the resistance
                // reported are those of the last anchor processed.
                for (int i = 0; i < arm.numarm; i++)
                {
                    if (betaspryoutrifato[i] > betaspryoutcombinato[i])
                    {

                        finalData.shearPryoutFailure.betasPryout.Add(betaspryoutrifato[i]);
                        if (justtomeass[i] != -1)
                        {
                            // The resistance is copied only when the anchor belongs to a group; a
                            // −1 marker means none.
                            finalData.shearPryoutFailure.origin = "ConcreteCone";
                            finalData.shearPryoutFailure.nrkc = finalData.shearConcreteConeFailure.concreteConeFailureGroup[justtomeass[i]].TensConFailVal.nrkc;
                        }
                    }
                    else
                    {

                        finalData.shearPryoutFailure.betasPryout.Add(betaspryoutcombinato[i]);
                        if (justtomeassto[i] != -1)
                        {
                            finalData.shearPryoutFailure.origin = "Combined";
                            finalData.shearPryoutFailure.nrkpb = finalData.shearCombinedFailure.combinedFailureGroup[justtomeassto[i]].TensCombFailVal.nrkc;
                        }
                    }

                }

            }
            else
            {
                // Without Diviation 29 only the cone groups count, and the group factor is
                // recomputed with k3 and gammavrkcp for each of its anchors.
                for (int i = 0; i < arm.numarm; i++)
                {
                    bool present = false;
                    for (int j = 0; j < finalData.shearConcreteConeFailure.concreteConeFailureGroup.Count; j++)
                    {
                        if (finalData.shearConcreteConeFailure.concreteConeFailureGroup[j].anchorId.Contains(i))
                        {
                            finalData.shearPryoutFailure.betasPryout.Add(finalData.shearConcreteConeFailure.concreteConeFailureGroup[j].nsdg * gammavrkcp
                                                         / (k3 * finalData.shearConcreteConeFailure.concreteConeFailureGroup[j].TensConFailVal.nrkc * alphagap * alphaseis));

                            finalData.shearPryoutFailure.origin = "ConcreteCone";
                            finalData.shearPryoutFailure.nrkc = finalData.shearConcreteConeFailure.concreteConeFailureGroup[j].TensConFailVal.nrkc;
                            present = true;
                        }
                    }

                    if (!present)
                    {
                        finalData.shearPryoutFailure.betasPryout.Add(0);

                    }

                }



            }

            // The factors used are saved on the result for reporting.
            finalData.shearPryoutFailure.k3 = k3;
            finalData.shearPryoutFailure.gammavrkcp = gammavrkcp;
            finalData.shearPryoutFailure.alphagap = alphagap;
            finalData.shearPryoutFailure.alphaseis = alphaseis;


        }

        /// <summary>
        /// Pull-out utilisation per anchor: 0.001 × tension × gammanrkp / (resistance × psic ×
        /// alphaseis).
        /// </summary>
        public void PullOutFailureVerification()
        {

            // Seismic alphaseis is 1 for one tension-loaded anchor and 0.85 for more.
            if (localAcpProject.Seismic.Enabled)
            {
                if (loadedInTensionAnchorsId.Count == 1)
                {
                    alphaseis = 1;
                }
                else
                {
                    alphaseis = 0.85f;
                }
            }

            double betanpull;
            // Cracked concrete uses ncrkp in place of nrkp.
            double local_nrkp = nrkp;

            if (localAcpProject.Concrete.Cracked)
            {
                local_nrkp = ncrkp;
            }
            for (int i = 0; i < arm.numarm; i++)
            {
                if (localAcpProject.Concrete.Cracked)
                {
                    // Tension 4000, gammanrkp 1.5, resistance 20, psic 1 and alphaseis 1 give 0.3;
                    // unloaded anchors get 0.
                    betanpull = (finalData.tensionLoadOnAnchor[i] * 0.001f * gammanrkp / (local_nrkp * psic * alphaseis));
                }
                else
                {
                    betanpull = (finalData.tensionLoadOnAnchor[i] * 0.001f * gammanrkp / (local_nrkp * psic * alphaseis));
                }

                finalData.tensionPulloutFailure.betanPullout.Add(betanpull);
                finalData.tensionPulloutFailure.alphaseis = alphaseis;
                finalData.tensionPulloutFailure.gammanrkp = gammanrkp;
                finalData.tensionPulloutFailure.local_nrkp = local_nrkp;
                finalData.tensionPulloutFailure.psic = psic;
                // The shared values and nrdp are rewritten on each pass with identical values.
                finalData.tensionPulloutFailure.nrdp = local_nrkp / (gammanrkp);
            }
        }

        private bool Shear(string p)
        {
            // The design shear and its torsion about the plate centroid (xg, yg = 0), which
            // ShearLoadDistribution shares out, are those of the anchor loads.
            vsd1d = finalData.ShearLoadX.Sum();
            vsd2d = finalData.ShearLoadY.Sum();
            mtsdd = Enumerable.Range(0, arm.numarm).Sum(i => arm.x[i] * finalData.ShearLoadY[i] - arm.y[i] * finalData.ShearLoadX[i]);
            ShearLoads shearLoadData = new ShearLoads();
            // This call also sets xga, yga, Mt and Jp and appends to loadedInShearAnchorsId, which
            // the next line replaces.
            shearLoadData = ShearLoadDistribution();

            // Fix for selecting the anchors that have actually some shear on them
            loadedInShearAnchorsId = new List<int>(SetBorders(finalData.ShearOnAnchor, p));

            // With no shear-loaded anchor nothing is checked, the shear lists stay empty and
            // SetAllBetaForAnchors later fills zeros.
            if (loadedInShearAnchorsId.Count == 0)
            {
                return true;
            }
            // Method B/C and prestressed runs skip the full shear checks and rely on the combined
            // load.
            if (!methodB && !methodC && !isPrestressedSlab)
            {
                ShearEvaluation();
                ShearVerification();
            }

            return true;
        }

        /// <summary>
        /// Sets up shear groups: when every x and every y component keeps one sign, groups carry
        /// their summed shear; otherwise each anchor is checked alone. Edge cases follow.
        /// </summary>
        private void ShearEvaluation()
        {
            // Same-sign shear lets a group act as one body; mixed signs would cancel within a
            // summed group, so the per-anchor variant is used.
            if (CheckShearSameSign())
            {
                ConcreteConeFailureEval(ref finalData.shearConcreteConeFailure, false, "Shear1");
                if (Diviation == 29) { CombinedFailureEval(finalData.shearCombinedFailure, "Shear1"); }
            }
            else
            {
                ConcreteConeFailureEval(ref finalData.shearConcreteConeFailure, false, "Shear2");
                if (Diviation == 29) { CombinedFailureEval(finalData.shearCombinedFailure, "Shear2"); }
            }

            // Runs after the cone groups; it rebuilds its own close-edge flags and shear split.
            ConcreteEdgeFailureEval();
        }

        /// <summary>
        /// Order matters: steel first, then cone and combined resistances that pry-out divides by,
        /// then pry-out, then edge checks that read the alphaseis pry-out leaves.
        /// </summary>
        private void ShearVerification()
        {
            // The lever-arm steel check reads tensionSteelFailure.betanSteel, so Tension must
            // already have run.
            ShearSteelFailureVerification();

            for (int i = 0; i < finalData.shearConcreteConeFailure.concreteConeFailureGroup.Count; i++)
            {
                finalData.shearConcreteConeFailure.concreteConeFailureGroup[i].TensConFailVal =
                    ConcreteConeFailureVerification(ref finalData.shearConcreteConeFailure, false, i);

            }

            if (Diviation == 29)
            {
                for (int i = 0; i < finalData.shearCombinedFailure.combinedFailureGroup.Count; i++)
                {
                    finalData.shearCombinedFailure.combinedFailureGroup[i].TensCombFailVal = CombinedFailureVerification(ref finalData.shearCombinedFailure, i);
                }
            }

            // Pry-out reads TensConFailVal.nrkc of the shear groups, so it comes after their
            // verification.
            PryoutFailureVerification();

            // Every body of every edge case gets its own resistance and utilisation.
            for (int i = 0; i < finalData.edgeCaseList.Count; i++)
            {
                for (int j = 0; j < finalData.edgeCaseList[i].shearFailBodyList.Count; j++)
                {
                    finalData.edgeCaseList[i].shearFailBodyList[j].shearEdgeFailureVal = ConcreteEdgeFailureVerification(i, j);
                }
            }
        }

        /// <summary>
        /// Save the result of shear load distribution in the result struct
        /// </summary>
        /// <param name="shearData">Shear Data</param>
        private void SaveGeneralShear(ShearLoads shearData)
        {
            for (int i = 0; i < shearData.totalShear.Count; i++)
            {
                finalData.ShearOnAnchor.Add(shearData.totalShear[i]);
                finalData.ShearLoadX.Add(shearData.shearX[i]);
                finalData.ShearLoadY.Add(shearData.shearY[i]);
                finalData.ShearAngleOnAnchor.Add(shearData.shearAngle[i]);
            }
        }

        /// <summary>
        /// True when all x components share one sign and all y components share one sign; zero
        /// counts as either, so [2, 0, 3] passes and [−1, 2] does not.
        /// </summary>
        private bool CheckShearSameSign()
        {
            bool resX, resY;
            resX = resY = false;

            // max × min ≥ 0 holds exactly when the list has no mix of strictly positive and
            // strictly negative values.
            if (finalData.ShearLoadX.Max() * finalData.ShearLoadX.Min() >= 0)
            {
                resX = true;
            }
            if (finalData.ShearLoadY.Max() * finalData.ShearLoadY.Min() >= 0)
            {
                resY = true;
            }
            return resX & resY;
        }


        /// <summary>
        /// Calculation of shear distribution on each anchor
        /// </summary>
        /// <returns>Array containing shear load on each anchor</returns>
        private ShearLoads ShearLoadDistribution()
        {
            // Shares the design shear and torque among anchors. The direct part is split equally
            // among anchors free in each direction; the torque part is proportional to the
            // distance from the centroid of those anchors.
            int numitats = 0, numitatd = 0;
            double mass;

            List<double> vsdpx = new List<double>();
            List<double> vsdpy = new List<double>();
            List<double> msdgx = new List<double>();
            List<double> msdgy = new List<double>();
            ShearLoads loadCase = new ShearLoads();

            // numitats counts anchors taking x shear and numitatd those taking y shear.
            for (int i = 0; i < arm.numarm; i++)
            {
                numitats += arm.slottedX[i];
                numitatd += arm.slottedY[i];
            }


            xga = yga = 0;

            // Direct share: vsd2d 10 over two free anchors gives 5 each, and an anchor slotted in
            // that direction gets 0.
            for (int i = 0; i < arm.numarm; i++)
            {
                mass = vsd1d / numitats * arm.slottedX[i];
                vsdpx.Add(mass);

                mass = vsd2d / numitatd * arm.slottedY[i];
                vsdpy.Add(mass);

                // Centroids use only free anchors: xga averages x over anchors taking y shear, yga
                // averages y over anchors taking x shear.
                xga += (arm.x[i] * arm.slottedY[i]);
                yga += (arm.y[i] * arm.slottedX[i]);
            }

            xga = xga / numitatd;
            yga = yga / numitats;


            // Torque is moved from the origin to the centroid of free anchors, offset from the
            // plate centroid xg, yg.
            Mt = mtsdd + vsd1d * (yga - yg) - vsd2d * (xga - xg);

            Jp = 0;

            // Jp sums squared distances from the centroid, counted only in directions the anchor
            // takes shear.
            for (int i = 0; i < arm.numarm; i++)
            {
                Jp = Jp + Math.Pow(arm.x[i] - xga, 2) * arm.slottedY[i] + Math.Pow(arm.y[i] - yga, 2) * arm.slottedX[i];
            }



            // Torsion share is Mt/Jp × lever arm: anchors at x −50 and 50 with Mt 500 and Jp 5000
            // get y shares of −5 and +5.
            for (int i = 0; i < arm.numarm; i++)
            {
                if (Mt == 0)
                {
                    mass = 0;
                }
                else
                {
                    mass = -(Mt / Jp * (arm.y[i] - yga) * arm.slottedX[i]);
                }

                msdgx.Add(mass);

                if (Mt == 0)
                {
                    mass = 0;
                }
                else
                {
                    mass = Mt / Jp * (arm.x[i] - xga) * arm.slottedY[i];
                }
                msdgy.Add(mass);


                loadCase.shearX.Add(vsdpx[i] + msdgx[i]);
                loadCase.shearY.Add(vsdpy[i] + msdgy[i]);
            }

            // Total shear is the magnitude of the two components; any anchor with positive total
            // is also added to loadedInShearAnchorsId.
            for (int i = 0; i < arm.numarm; i++)
            {
                mass = Math.Sqrt(Math.Pow(loadCase.shearX[i], 2) + Math.Pow(loadCase.shearY[i], 2));

                // Anchors with zero shear are not listed as shear-loaded.
                if (mass > 0)
                {
                    loadedInShearAnchorsId.Add(i);
                }

                loadCase.totalShear.Add(mass);
                loadCase.shearAngle.Add(CalculateAlpha(mass, loadCase.shearX[i], loadCase.shearY[i]));
            }

            return loadCase;

        }

        /// <summary>
        /// Returns the direction of a shear vector in degrees, from 0 up to 360, counterclockwise
        /// from +x; a zero vector gives 0.
        /// </summary>
        private double CalculateAlpha(double vi, double vix, double viy)
        {
            double settore;
            double results = 0;

            // Each quadrant adds its base angle to an acos of a component ratio, so all four
            // quadrants join without jumps.
            if (vi != 0)
            {
                if (vix >= 0 && viy >= 0)
                {
                    settore = vix / vi;

                    // Clamping keeps the ratio within [−1, 1] so rounding cannot make Math.Acos
                    // return NaN.
                    if (settore < -1)
                    {
                        settore = -1;
                    }
                    if (settore > 1)
                    {
                        settore = 1;
                    }

                    results = Math.Acos(settore);
                }
                else if (vix < 0 && viy >= 0)
                {
                    // Second quadrant: 90° plus acos(vy/v), so vx −1 and vy 0 give 180°.
                    settore = viy / vi;

                    if (settore < -1)
                    {
                        settore = -1;
                    }
                    if (settore > 1)
                    {
                        settore = 1;
                    }

                    results = (Math.PI / 2.0f) + Math.Acos(settore);
                }
                else if (vix < 0 && viy < 0)
                {
                    // Third quadrant: 180° plus acos(−vx/v), so vx −1 and vy −1 give 225°.
                    settore = -vix / vi;

                    if (settore < -1)
                    {
                        settore = -1;
                    }
                    if (settore > 1)
                    {
                        settore = 1;
                    }

                    results = Math.PI + Math.Acos(settore);
                }
                else
                {
                    // Fourth quadrant, also reached by vx ≥ 0 with vy < 0: 270° plus acos(−vy/v),
                    // so vx 1 and vy −1 give 315°.
                    settore = -viy / vi;

                    if (settore < -1)
                    {
                        settore = -1;
                    }
                    if (settore > 1)
                    {
                        settore = 1;
                    }
                    results = (Math.PI * 3 / 2) + Math.Acos(settore);
                }
            }


            // Radians are converted to degrees before returning.
            return results * 180 / Math.PI;
        }

        /// <summary>
        /// Splitting groups for tension-loaded anchors, built like the cone groups but with the
        /// splitting spacing, and written into finalData.tensionsplittingFailure.
        /// </summary>
        private void SplittingFailureGroupEval()
        {
            // The close-edge count uses ccrsp as threshold and the tension-loaded distances from
            // the last SetBorders call.
            CountCloseEdges(ccrsp);

            // Three or four close edges scale depth and spacing by cmax/ccrsp: cmax 100, heff 100,
            // ccrsp 200 and scrsp 400 give 50, 200 and edge distance 100.
            if (dc > 2)
            {
                finalData.tensionsplittingFailure.hdeffsp = cmax * heff / ccrsp;
                finalData.tensionsplittingFailure.sdcrsp = finalData.tensionsplittingFailure.hdeffsp / heff * scrsp;
                finalData.tensionsplittingFailure.cdcrsp = 0.5 * finalData.tensionsplittingFailure.sdcrsp;
            }
            else
            {
                finalData.tensionsplittingFailure.hdeffsp = heff;
                finalData.tensionsplittingFailure.sdcrsp = scrsp;
                finalData.tensionsplittingFailure.cdcrsp = ccrsp;
            }

            // Reference area is the square of the splitting spacing.
            finalData.tensionsplittingFailure.a0cn = Math.Pow(finalData.tensionsplittingFailure.sdcrsp, 2);

            // Rectangles use the splitting edge distance before grouping, since overlap and area
            // depend on it.
            CreateAnchorAreas(finalData.tensionsplittingFailure.cdcrsp);
            CreateAnchorGroups(loadedInTensionAnchorsId);
            // Calc VARIES -> One Set for each different group (same ACn, but gcdxn, gcdxp ... are different for each group)
            for (int i = 0; i < anchorGroups.Count; i++)
            {
                SplittingFailureGroup newSplittingFailureGroup = new SplittingFailureGroup();
                finalData.tensionsplittingFailure.splittingFailureGroup.Add(newSplittingFailureGroup);
                double enx = 0, eny = 0;
                AreaCalculator calculatore = new AreaCalculator();
                minTensX = maxTensX = arm.x[anchorGroups[i].anchorsInvolved[0]];
                minTensY = maxTensY = arm.y[anchorGroups[i].anchorsInvolved[0]];

                for (int j = 0; j < anchorGroups[i].anchorsInvolved.Count; j++)
                {
                    finalData.tensionsplittingFailure.splittingFailureGroup[i].anchorId.Add(anchorGroups[i].anchorsInvolved[j]);
                    if (arm.x[anchorGroups[i].anchorsInvolved[j]] < minTensX) { minTensX = arm.x[anchorGroups[i].anchorsInvolved[j]]; }
                    if (arm.x[anchorGroups[i].anchorsInvolved[j]] > maxTensX) { maxTensX = arm.x[anchorGroups[i].anchorsInvolved[j]]; }
                    if (arm.y[anchorGroups[i].anchorsInvolved[j]] < minTensY) { minTensY = arm.y[anchorGroups[i].anchorsInvolved[j]]; }
                    if (arm.y[anchorGroups[i].anchorsInvolved[j]] > maxTensY) { maxTensY = arm.y[anchorGroups[i].anchorsInvolved[j]]; }
                    enx = enx + rectanglesList[anchorGroups[i].anchorsInvolved[j]].qx;
                    eny = eny + rectanglesList[anchorGroups[i].anchorsInvolved[j]].qy;
                    calculatore.AddRectangle(rectanglesList[anchorGroups[i].anchorsInvolved[j]]);
                    finalData.tensionsplittingFailure.splittingFailureGroup[i].nsdg += finalData.tensionLoadOnAnchor[anchorGroups[i].anchorsInvolved[j]];
                }

                // Edge distances of each group come from its bounding box and give minc in the
                // verification.
                finalData.tensionsplittingFailure.splittingFailureGroup[i].gcdxp = Math.Abs(cxp - maxTensX);
                finalData.tensionsplittingFailure.splittingFailureGroup[i].gcdxn = Math.Abs(cxn - minTensX);
                finalData.tensionsplittingFailure.splittingFailureGroup[i].gcdyp = Math.Abs(cyp - maxTensY);
                finalData.tensionsplittingFailure.splittingFailureGroup[i].gcdyn = Math.Abs(cyn - minTensY);

                enx = enx / anchorGroups[i].anchorsInvolved.Count;
                eny = eny / anchorGroups[i].anchorsInvolved.Count;

                finalData.tensionsplittingFailure.splittingFailureGroup[i].acn = calculatore.Calculate();

                for (int j = 0; j < anchorGroups[i].anchorsInvolved.Count; j++)
                {
                    // Load-weighted eccentricity as in the cone groups, on rectangle corners
                    // divided by group tension.
                    finalData.tensionsplittingFailure.splittingFailureGroup[i].enx += (enx - rectanglesList[anchorGroups[i].anchorsInvolved[j]].qx)
                                                                        * finalData.tensionLoadOnAnchor[anchorGroups[i].anchorsInvolved[j]];
                    finalData.tensionsplittingFailure.splittingFailureGroup[i].eny += (eny - rectanglesList[anchorGroups[i].anchorsInvolved[j]].qy)
                                                                        * finalData.tensionLoadOnAnchor[anchorGroups[i].anchorsInvolved[j]];
                }

                finalData.tensionsplittingFailure.splittingFailureGroup[i].enx = Math.Abs(finalData.tensionsplittingFailure.splittingFailureGroup[i].enx
                                                                            / finalData.tensionsplittingFailure.splittingFailureGroup[i].nsdg);
                finalData.tensionsplittingFailure.splittingFailureGroup[i].eny = Math.Abs(finalData.tensionsplittingFailure.splittingFailureGroup[i].eny
                                                                            / finalData.tensionsplittingFailure.splittingFailureGroup[i].nsdg);
            }
        }

        /// <summary>
        /// Splitting resistance of one group and its utilisation, stored in betansplit; some
        /// geometries skip the check and return with calculated false.
        /// </summary>
        public SplittingFailureValues SplittingFailureVerification(int cont)
        {
            SplittingFailureValues concreteSplittingFailureVal = new SplittingFailureValues();

            // Seismic alphaseis is 1 for one tension-loaded anchor and 0.85 for more.
            if (localAcpProject.Seismic.Enabled)
            {
                if (loadedInTensionAnchorsId.Count == 1)
                {
                    alphaseis = 1.0f;
                }
                else
                {
                    alphaseis = 0.85f;
                }
            }

            minc = finalData.tensionsplittingFailure.splittingFailureGroup[cont].gcdxp;

            if (finalData.tensionsplittingFailure.splittingFailureGroup[cont].gcdxn < minc)
            {
                minc = finalData.tensionsplittingFailure.splittingFailureGroup[cont].gcdxn;
            }

            if (finalData.tensionsplittingFailure.splittingFailureGroup[cont].gcdyp < minc)
            {
                minc = finalData.tensionsplittingFailure.splittingFailureGroup[cont].gcdyp;
            }

            if (finalData.tensionsplittingFailure.splittingFailureGroup[cont].gcdyn < minc)
            {
                minc = finalData.tensionsplittingFailure.splittingFailureGroup[cont].gcdyn;
            }



            // Eurocode path: skip when edges are far enough and the member thick enough, otherwise
            // build the base resistance.
            if (localAcpProject.Eurocode.enabled)
            {
                // Single anchor: skipped when minc ≥ cdcrsp and H ≥ hmin; minc 200, cdcrsp 150, H
                // 250 and hmin 200 skip it.
                if (finalData.tensionsplittingFailure.splittingFailureGroup[cont].anchorId.Count == 1)
                {
                    if (minc >= finalData.tensionsplittingFailure.cdcrsp && H >= hmin) // 3.3.5-23 and 3.3.2
                    {
                        nrksp = 0;
                        concreteSplittingFailureVal.nrksp = 0;
                        concreteSplittingFailureVal.calculated = false;
                        return concreteSplittingFailureVal;
                    }
                }
                else if (finalData.tensionsplittingFailure.splittingFailureGroup[cont].anchorId.Count > 1)
                {
                    // Several anchors need more room: minc ≥ 1.2·cdcrsp together with H ≥ hmin.
                    if (minc >= 1.2f * finalData.tensionsplittingFailure.cdcrsp && H >= hmin) // 3.3.5-24 and 3.3.2
                    {
                        nrksp = 0;
                        concreteSplittingFailureVal.nrksp = 0;
                        concreteSplittingFailureVal.calculated = false;
                        return concreteSplittingFailureVal;
                    }
                }
                // Base value n0rksp × psic, replaced below when n0rksp holds 999.
                n0rkc = n0rksp * psic;


                // On the 999 value, the base becomes the smaller of a cone limit and the bond or
                // pull-out resistance.
                if (n0rksp == 999)
                {
                    double kcr;
                    if (localAcpProject.Concrete.Cracked)
                    {
                        kcr = kcrN;
                    }
                    else
                    {
                        kcr = kucrN;
                    }

                    // Cone limit kcr·√fck·hdeffsp^1.5: kcr 7.7, fck 25 and hdeffsp 100 give 38500.
                    double ancLimit = kcr * Math.Pow(fck, 0.5) * Math.Pow(finalData.tensionsplittingFailure.hdeffsp, 1.5);

                    // Outside Diviation 29 the comparison value is pull-out × psic; with Diviation
                    // 29 it is the bond value built from hdeff.
                    if (Diviation != 29)
                    {
                        n0rkp = nrkp * psic;
                        if (localAcpProject.Concrete.Cracked) { n0rkp = ncrkp * psic; }
                    }
                    else
                    {
                        psisus = 1;
                        if ((double)localAcpProject.Eurocode.alphasus > psi0sus)
                        {
                            psisus = psi0sus + 1 - (double)localAcpProject.Eurocode.alphasus;
                        }

                        n0rkp = psisus * Math.PI * d * hdeff * tRk * psic;
                    }

                    // The smaller value wins: 38500 against 30159 gives 30159.
                    if (ancLimit < n0rkp) { n0rkc = ancLimit; }
                    else { n0rkc = n0rkp; }
                }
                concreteSplittingFailureVal.n0rkc = n0rkc;
            }
            else
            {
                // Non-Eurocode skip needs minc ≥ 1.2·cdcrsp and H strictly above 2·hdeffsp.
                if (minc >= 1.2f * finalData.tensionsplittingFailure.cdcrsp && H > 2 * finalData.tensionsplittingFailure.hdeffsp)
                {
                    nrksp = 0;
                    concreteSplittingFailureVal.nrksp = 0;
                    concreteSplittingFailureVal.calculated = false;
                    return concreteSplittingFailureVal;
                }
                double kcr = 10.1f;

                if (localAcpProject.Concrete.Cracked) { kcr = 7.2f; }

                // Non-Eurocode base by Diviation: 5 uses n0rkc1 × 1000 × psic, 2 uses √25 and
                // psic, 3 uses n0rksp × 1000 × psic, others kcr·√fckcube·hdeffsp^1.5.
                if (Diviation == 5)
                {
                    n0rkc = n0rkc1 * 1000 * psic;
                }
                else if (Diviation == 2)
                {
                    n0rkc = kcr * Math.Pow(25, 0.5) * Math.Pow(finalData.tensionsplittingFailure.hdeffsp, 1.5) * psic;
                }
                else if (Diviation == 3)
                {
                    n0rkc = n0rksp * 1000 * psic;
                }
                else
                {
                    n0rkc = kcr * Math.Pow(fckcube, 0.5) * Math.Pow(finalData.tensionsplittingFailure.hdeffsp, 1.5);
                }

                concreteSplittingFailureVal.n0rkc = n0rkc;
            }

            psisn = 1.0f;

            if (minc < finalData.tensionsplittingFailure.cdcrsp)
            {
                psisn = 0.7f + 0.3f * minc / finalData.tensionsplittingFailure.cdcrsp;
            }

            concreteSplittingFailureVal.psisn = psisn;

            if (dist_re >= 150 | ((dia <= 10) & (dist_re >= 100)))
            {
                psiren = 1.0;
            }
            else if (heff < 100)
            {
                psiren = 0.5 + heff / 200;
            }
            else
            {
                psiren = 1.0;
            }

            concreteSplittingFailureVal.psiren = psiren;

            psiecn1 = 1 / (1 + 2 * (finalData.tensionsplittingFailure.splittingFailureGroup[cont].enx / finalData.tensionsplittingFailure.sdcrsp));
            psiecn2 = 1 / (1 + 2 * (finalData.tensionsplittingFailure.splittingFailureGroup[cont].eny / finalData.tensionsplittingFailure.sdcrsp));
            psiecn = psiecn1 * psiecn2;

            concreteSplittingFailureVal.psiecn = psiecn;

            if (localAcpProject.Eurocode.enabled)
            {
                double psiHlimUp = Math.Pow(H / hmin, 2.0f / 3.0f);
                dpsihsp = 1;
                if (Math.Pow((heff + 1.5 * minc) / hmin, 2.0 / 3.0) > 1)
                {
                    dpsihsp = Math.Pow((heff + 1.5 * minc) / hmin, 2.0f / 3.0f);
                }

                psihsp = dpsihsp;
                if (dpsihsp < psiHlimUp) { psihsp = psiHlimUp; }
                if (dpsihsp > 2) { psihsp = 2; }
            }
            else
            {
                double psiHlimUp = Math.Pow(2.0f * heff / hmin, 2.0f / 3.0f);
                dpsihsp = Math.Pow(H / hmin, 2.0f / 3.0f);

                if (Diviation == 29)
                {
                    psihsp = dpsihsp;
                    if (dpsihsp < 1) { psihsp = 1; }
                    if (dpsihsp > psiHlimUp) { psihsp = psiHlimUp; }
                }
                else if (dpsihsp < 1.5) { psihsp = dpsihsp; }
                else { psihsp = 1.5; }

                if (Diviation == 5)
                {
                    psihsp = 1;
                }
            }

            concreteSplittingFailureVal.psihsp = psihsp;

            nrksp = (n0rkc) * (finalData.tensionsplittingFailure.splittingFailureGroup[cont].acn) * concreteSplittingFailureVal.psisn *
            concreteSplittingFailureVal.psiren * concreteSplittingFailureVal.psiecn * concreteSplittingFailureVal.psihsp / finalData.tensionsplittingFailure.a0cn;

            concreteSplittingFailureVal.nrksp = nrksp;
            concreteSplittingFailureVal.gammacrsp = gammacrsp;
            concreteSplittingFailureVal.nrdsp = nrksp / (gammacrsp);

            if (nrksp * alphaseis == 0)
            {
                finalData.tensionsplittingFailure.splittingFailureGroup[cont].betansplit = -1;
            }
            else
            {
                finalData.tensionsplittingFailure.splittingFailureGroup[cont].betansplit = finalData.tensionsplittingFailure.splittingFailureGroup[cont].nsdg * gammacrsp / (nrksp * alphaseis);
            }

            return concreteSplittingFailureVal;
        }

        public void TensionSteelFailureVerification()
        {
            double betans = 0;
            alphaseis = 1;

            for (int i = 0; i < arm.numarm; i++)
            {
                betans = finalData.tensionLoadOnAnchor[i] * 0.001f * gammanrks / (nrks * alphaseis);
                finalData.tensionSteelFailure.betanSteel.Add(betans);
            }

            finalData.tensionSteelFailure.alphaseis = alphaseis;
            finalData.tensionSteelFailure.gammanrks = gammanrks;
            finalData.tensionSteelFailure.nrks = nrks;
            finalData.tensionSteelFailure.nrds = nrks / (gammanrks);
        }

        private void ShearSteelFailureVerification()
        {
            if (localAcpProject.Seismic.Enabled)
            {
                if (arm.numarm == 1)
                {
                    alphaseis = 1;
                }
                else
                {
                    alphaseis = 0.85f;
                }

            }

            double betaj = 0;

            if (localAcpProject.Leverarm)
            {
                for (int i = 0; i < finalData.ShearOnAnchor.Count; i++)
                {
                    if (i > finalData.tensionSteelFailure.betanSteel.Count - 1)
                    {
                        betaj = 0;
                    }
                    else
                    {
                        betaj = finalData.tensionSteelFailure.betanSteel[i];
                    }


                    double vrksla = (localAcpProject.LeverarmAlpham * m0rks * (1 - betaj) / (e1 + a3));
                    double vrdsla = vrksla / gammam0rks;
                    double betasla = finalData.ShearOnAnchor[i] * 0.001f / vrdsla;

                    finalData.shearLeverSteelFailure.vrksla.Add(vrksla);
                    finalData.shearLeverSteelFailure.betasSfla.Add(betasla);
                    finalData.shearLeverSteelFailure.vrds.Add(vrdsla);
                }

                //backup vars

                finalData.shearLeverSteelFailure.gammam0rks = gammam0rks;
                finalData.shearLeverSteelFailure.m0rks = m0rks;
                finalData.shearLeverSteelFailure.alpham = localAcpProject.LeverarmAlpham;
            }

            for (int i = 0; i < finalData.ShearOnAnchor.Count; i++)
            {
                if (localAcpProject.Eurocode.enabled)
                {
                    finalData.shearSteelFailure.betasSteel.Add(finalData.ShearOnAnchor[i] * 0.001f * gammavrks / (vrks * k51 * alphagap * alphaseis));
                }
                else
                {
                    finalData.shearSteelFailure.betasSteel.Add(finalData.ShearOnAnchor[i] * 0.001f * gammavrks / (vrks * alphagap * alphaseis));
                }
            }

            finalData.shearSteelFailure.gammavrks = gammavrks;
            finalData.shearSteelFailure.vrks = vrks;
            finalData.shearSteelFailure.vrds = vrks / (gammavrks);
            finalData.shearSteelFailure.alphaseis = alphaseis;
            finalData.shearSteelFailure.alphagap = alphagap;
            if (localAcpProject.Eurocode.enabled)
            {
                finalData.shearSteelFailure.k51 = k51;
            }
        }

        private bool Tension(string p)
        {
            // Fix for selecting the anchors that are actually loaded on the tension
            loadedInTensionAnchorsId = new List<int>(SetBorders(finalData.tensionLoadOnAnchor, p));

            if (loadedInTensionAnchorsId.Count == 0)
            {
                return true;
            }

            if (!methodB && !methodC && !isPrestressedSlab)
            {
                TensionEvaluation();
                TensionVerification();

                if (localAcpProject.Seismic.Enabled && localAcpProject.Seismic.CapacityDesign == "b")
                {
                    return VerifyAdvancedSeismicSpecialConditions();
                }
            }

            return true;
        }

        private void TensionEvaluation()
        {
            ConcreteConeFailureEval(ref finalData.tensionConcreteConeFailure, false, "Tension");
            if (Diviation == 5)
            {
                ConcreteConeFailureEval(ref finalData.dev5ConcreteConeFailure, true, "Tension");
            }

            SplittingFailureGroupEval();

            if (Diviation == 29)
            {
                CombinedFailureEval(finalData.tensionCombinedFailure, "Tension");
            }
        }

        private void TensionVerification()
        {
            EvaluateCed();

            TensionSteelFailureVerification();
            if (Diviation == 29)
            {
                for (int i = 0; i < finalData.tensionCombinedFailure.combinedFailureGroup.Count; i++)
                {
                    finalData.tensionCombinedFailure.combinedFailureGroup[i].TensCombFailVal
                        = CombinedFailureVerification(ref finalData.tensionCombinedFailure, i);
                }
            }
            else
            {
                PullOutFailureVerification();
            }

            for (int i = 0; i < finalData.tensionConcreteConeFailure.concreteConeFailureGroup.Count; i++)
            {
                finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].TensConFailVal =
                    ConcreteConeFailureVerification(ref finalData.tensionConcreteConeFailure, false, i);
            }

            if (Diviation == 5)
            {
                for (int i = 0; i < finalData.dev5ConcreteConeFailure.concreteConeFailureGroup.Count; i++)
                {
                    finalData.dev5ConcreteConeFailure.concreteConeFailureGroup[i].TensConFailVal =
                        ConcreteConeFailureVerification(ref finalData.dev5ConcreteConeFailure, true, i);
                }
            }

            if (!localAcpProject.Fire.enabled || !localAcpProject.Concrete.Cracked)
            {
                for (int i = 0; i < finalData.tensionsplittingFailure.splittingFailureGroup.Count; i++)
                {
                    finalData.tensionsplittingFailure.splittingFailureGroup[i].TensSplFailVal = SplittingFailureVerification(i);

                }
            }
        }

        /// <summary>
        /// Getting all the anchors involved n the right side of the load
        /// </summary>
        /// <param name="LoadOnAnchor">load</param>
        /// <param name="p">program name</param>
        /// <returns>List of index of anchors with the load</returns>
        public List<int> SetBorders(List<double> LoadOnAnchor, string p)
        {
            int loop;

            List<int> validAnchors = new List<int>();

            // Setting the Valid Loaded Anchors
            for (loop = 0; loop < arm.numarm; loop++)
            {
                if (LoadOnAnchor[loop] > 0)
                {
                    validAnchors.Add(loop);
                }
            }

            if (validAnchors.Count == 0)
            {
                return validAnchors;
            }


            // Find borders of Anchors Rectangle
            minX = maxX = arm.x[0];
            minY = maxY = arm.y[0];
            for (loop = 0; loop < arm.numarm; loop++)
            {
                if (arm.x[loop] < minX)
                {
                    minX = arm.x[loop];
                }

                if (arm.x[loop] > maxX)
                {
                    maxX = arm.x[loop];
                }

                if (arm.y[loop] < minY)
                {
                    minY = arm.y[loop];
                }

                if (arm.y[loop] > maxY)
                {
                    maxY = arm.y[loop];
                }
            }


            // For callers other than zalneria, the edge values arrive relative to the anchor
            // bounding box and are turned into coordinates here. cxp and cyp are added to the
            // maximum, and cxn and cyn to the minimum, so an edge on the negative side needs a
            // negative value. Example: minX = 0 and cxn = −200 put the edge at x = −200. The
            // frame's values are read on each call, so the tension and shear calls agree.
            if (!p.Equals("zalneria"))
            {
                cxp = maxX + framesList[finalData.frameIndex].cxp;
                cxn = minX + framesList[finalData.frameIndex].cxn;
                cyp = maxY + framesList[finalData.frameIndex].cyp;
                cyn = minY + framesList[finalData.frameIndex].cyn;
            }


            minTensX = maxTensX = arm.x[validAnchors[0]];
            minTensY = maxTensY = arm.y[validAnchors[0]];

            // Find borders of the load block
            for (loop = 0; loop < validAnchors.Count; loop++)
            {
                if (arm.x[validAnchors[loop]] < minTensX) { minTensX = arm.x[validAnchors[loop]]; }
                if (arm.x[validAnchors[loop]] > maxTensX) { maxTensX = arm.x[validAnchors[loop]]; }
                if (arm.y[validAnchors[loop]] < minTensY) { minTensY = arm.y[validAnchors[loop]]; }
                if (arm.y[validAnchors[loop]] > maxTensY) { maxTensY = arm.y[validAnchors[loop]]; }
            }

            cdxp = Math.Abs(cxp - maxTensX);
            cdxn = Math.Abs(cxn - minTensX);
            cdyp = Math.Abs(cyp - maxTensY);
            cdyn = Math.Abs(cyn - minTensY);

            return validAnchors;
        }

        /// <summary>
        /// Check Number of Close Edges
        /// </summary>
        /// <param name="refVariable">Mih</param>
        public void CountCloseEdges(double refVariable)
        {
            dxp = dyp = dxn = dyn = dc = 0;
            cmax = cmaxxp = cmaxxn = cmaxyp = cmaxyn = 0;

            if (cdxp <= refVariable)
            {
                dxp = 1;
                cmaxxp = cdxp;
            }

            if (cdxn <= refVariable)
            {
                dxn = 1;
                cmaxxn = cdxn;
            }

            if (cdyp <= refVariable)
            {
                dyp = 1;
                cmaxyp = cdyp;
            }

            if (cdyn <= refVariable)
            {
                dyn = 1;
                cmaxyn = cdyn;
            }

            dc = dxp + dxn + dyp + dyn;

            double[] tmpMaxArr = { cmaxxp, cmaxxn, cmaxyp, cmaxyn };
            cmax = tmpMaxArr.Max();
        }

        /// <summary>
        /// Create Anchor Areas used for Splitting/Combined/Concrete Cone Resistance Eval
        /// </summary>
        /// <param name="refVariable">cdcrn</param>
        public void CreateAnchorAreas(double refVariable)
        {
            rectanglesList.Clear();

            for (int i = 0; i < arm.numarm; i++)
            {
                double qx, qy, enna, enns;

                if ((arm.x[i] - refVariable) > cxn)
                {
                    qx = arm.x[i] - refVariable;
                }
                else
                {
                    qx = cxn;
                }

                if ((arm.x[i] + refVariable) < cxp)
                {
                    enns = (arm.x[i] + refVariable) - qx;
                }
                else
                {
                    enns = cxp - qx;
                }

                if ((arm.y[i] - refVariable) > cyn)
                {
                    qy = arm.y[i] - refVariable;
                }
                else
                {
                    qy = cyn;
                }

                if ((arm.y[i] + refVariable) < cyp)
                {
                    enna = (arm.y[i] + refVariable) - qy;
                }
                else
                {
                    enna = cyp - qy;
                }
                Rectangle oneRectangle = new Rectangle(qx, qy, enns, enna);
                rectanglesList.Add(oneRectangle);
            }
        }

        /// <summary>
        /// Create "clusters" of overlapping anchors
        /// </summary>
        /// <param name="refId">Array containing the anchors index that we want to merge together because they are overlapping</param>
        public void CreateAnchorGroups(List<int> refId)
        {
            anchorGroups = new List<CalcAnchorGroup>();

            // Building the groups
            for (int i = 0; i < refId.Count - 1; i++)
            {
                for (int j = i + 1; j < refId.Count; j++)
                {
                    if (rectanglesList[refId[i]].FindOverlap(rectanglesList[refId[j]]) != null)
                    {
                        int first, second;
                        first = second = -1;

                        for (int k = 0; k < anchorGroups.Count; k++)
                        {
                            if (anchorGroups[k].anchorsInvolved.Contains(refId[i]))
                            {
                                first = k;
                            }
                            if (anchorGroups[k].anchorsInvolved.Contains(refId[j]))
                            {
                                second = k;
                            }
                        }

                        if (first != -1 && second != -1 && first != second)
                        {
                            if (first < second)
                            {
                                MergeAnchorGroups(first, second);
                            }
                            else
                            {
                                MergeAnchorGroups(second, first);
                            }
                        }
                        else if (first == -1 && second != -1)
                        {
                            anchorGroups[second].anchorsInvolved.Add(refId[i]);
                        }
                        else if (first != -1 && second == -1)
                        {
                            anchorGroups[first].anchorsInvolved.Add(refId[j]);
                        }
                        else if (first == -1 && second == -1)
                        {
                            CalcAnchorGroup newAnchorGroup = new CalcAnchorGroup();
                            newAnchorGroup.anchorsInvolved.Add(refId[i]);
                            newAnchorGroup.anchorsInvolved.Add(refId[j]);
                            anchorGroups.Add(newAnchorGroup);
                        }
                    }
                }
            }

            // Adding non-present anchors in any of the preceeding groups
            for (int i = 0; i < refId.Count; i++)
            {
                int presente = -1;
                for (int j = 0; j < anchorGroups.Count; j++)
                {
                    if (anchorGroups[j].anchorsInvolved.Contains(refId[i]))
                    {
                        presente = j;
                    }
                }

                if (presente == -1)
                {
                    CalcAnchorGroup newAnchorGroup = new CalcAnchorGroup();
                    newAnchorGroup.anchorsInvolved.Add(refId[i]);
                    anchorGroups.Add(newAnchorGroup);
                }
            }
        }

        private void MergeAnchorGroups(int destid, int sourceid)
        {
            for (int i = 0; i < anchorGroups[sourceid].anchorsInvolved.Count; i++)
            {
                anchorGroups[destid].anchorsInvolved.Add(anchorGroups[sourceid].anchorsInvolved[i]);
            }

            anchorGroups.RemoveAt(sourceid);
            anchorGroups[destid].anchorsInvolved.Sort();
        }

        public void EvaluateCed()
        {

        }

        internal void WriteIntroResults()
        {
            introcontent += "************************************************************ \r\n";
            introcontent += "********************* GENERAL GEOMETRY ********************* \r\n";
            introcontent += "************************************************************ \r\n";
            introcontent += "Anchors' centroid: x = " + xga.ToString() + " y = " + yga.ToString() + "\r\n";
            introcontent += "Plate centroid: x = " + xg.ToString() + " y = " + yg.ToString() + "\r\n";
            introcontent += "\r\n";
            File.WriteAllText(calcLogPath, introcontent);
        }

        internal void WriteResults(Family fam)
        {

            content += "***** EVALUATING FAMILY ID: " + fam.ID.ToString() + " ANCHOR ID: " + fam.Anchor.ID.ToString() + "  *****\r\n";

            #region TENSION
            content += "*********************************************************** \r\n";
            content += "************************* TENSION ************************* \r\n";
            content += "*********************************************************** \r\n";

            content += "*************** LOAD ON ALL ANCHORS **************** \r\n";

            for (int i = 0; i < finalData.tensionLoadOnAnchor.Count; i++)
            {
                content += "Ancora: " + (i + 1).ToString() + "; Trazione: " + finalData.tensionLoadOnAnchor[i].ToString() + "\r\n";
            }
            content += "\r\n";

            content += "***** CONCRETE CONE FAILURE EVALUATION - R20 *****\r\n";
            content += "******** VALUES IN COMMON FOR ALL GROUPS ********\r\n";
            content += "hdeff: " + finalData.tensionConcreteConeFailure.hdeff.ToString() + "\r\n";
            content += "sdcrn: " + finalData.tensionConcreteConeFailure.sdcrn.ToString() + "\r\n";
            content += "cdcrn: " + finalData.tensionConcreteConeFailure.cdcrn.ToString() + "\r\n";
            content += "a0cn: " + finalData.tensionConcreteConeFailure.a0cn.ToString() + "\r\n\r\n";

            content += "GRUPPI PRESENTI: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup.Count.ToString() + "\r\n";
            for (int i = 0; i < finalData.tensionConcreteConeFailure.concreteConeFailureGroup.Count; i++)
            {
                content += "********** DATA OF GROUP " + i.ToString() + " **********\r\n";
                content += "acn: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].acn.ToString() + "\r\n";

                content += "ID ancore nel gruppo: ";
                for (int j = 0; j < finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].anchorId.Count; j++)
                {
                    content += (finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].anchorId[j] + 1).ToString() + " ";
                }
                content += "\r\n";

                content += "gcdxp: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].gcdxp.ToString() + "\r\n";
                content += "gcdxn: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].gcdxn.ToString() + "\r\n";
                content += "gcdyp: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].gcdyp.ToString() + "\r\n";
                content += "gcdyn: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].gcdyn.ToString() + "\r\n";
                content += "enx: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].enx.ToString() + "\r\n";
                content += "eny: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].eny.ToString() + "\r\n";
                content += "nsdg: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].nsdg.ToString() + "\r\n";

                content += "******** VERIFICATION DATA ********\r\n";
                content += "n0rkc: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].TensConFailVal.n0rkc.ToString() + "\r\n";
                content += "nrkc: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].TensConFailVal.nrkc.ToString() + "\r\n";
                content += "psisn: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].TensConFailVal.psisn.ToString() + "\r\n";
                content += "psiren: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].TensConFailVal.psiren.ToString() + "\r\n";
                content += "psiecn: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].TensConFailVal.psiecn.ToString() + "\r\n";
                content += "alphagap: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].TensConFailVal.alphagap.ToString() + "\r\n";
                content += "alphaseis: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].TensConFailVal.alphaseis.ToString() + "\r\n";
                content += "UTILIZATION FACTOR: " + finalData.tensionConcreteConeFailure.concreteConeFailureGroup[i].betanccone.ToString() + "\r\n\r\n";
            }

            content += "******* SPLITTING FAILURE EVALUATION - R21 *******\r\n";
            content += "******** VALUES IN COMMON FOR ALL GROUPS ********\r\n";
            content += "hdeffsp: " + finalData.tensionsplittingFailure.hdeffsp.ToString() + "\r\n";
            content += "sdcrnsp: " + finalData.tensionsplittingFailure.sdcrsp.ToString() + "\r\n";
            content += "cdcrnsp: " + finalData.tensionsplittingFailure.cdcrsp.ToString() + "\r\n";
            content += "a0cn: " + finalData.tensionsplittingFailure.a0cn.ToString() + "\r\n\r\n";

            content += "GRUPPI PRESENTI: " + finalData.tensionsplittingFailure.splittingFailureGroup.Count.ToString() + "\r\n";
            for (int i = 0; i < finalData.tensionsplittingFailure.splittingFailureGroup.Count; i++)
            {
                content += "********** DATA OF GROUP " + i.ToString() + " **********\r\n";
                content += "acn: " + finalData.tensionsplittingFailure.splittingFailureGroup[i].acn.ToString() + "\r\n";

                content += "ID ancore nel gruppo: ";
                for (int j = 0; j < finalData.tensionsplittingFailure.splittingFailureGroup[i].anchorId.Count; j++)
                {
                    content += (finalData.tensionsplittingFailure.splittingFailureGroup[i].anchorId[j] + 1).ToString() + " ";
                }
                content += "\r\n";

                content += "gcdxp: " + finalData.tensionsplittingFailure.splittingFailureGroup[i].gcdxp.ToString() + "\r\n";
                content += "gcdxn: " + finalData.tensionsplittingFailure.splittingFailureGroup[i].gcdxn.ToString() + "\r\n";
                content += "gcdyp: " + finalData.tensionsplittingFailure.splittingFailureGroup[i].gcdyp.ToString() + "\r\n";
                content += "gcdyn: " + finalData.tensionsplittingFailure.splittingFailureGroup[i].gcdyn.ToString() + "\r\n";
                content += "enx: " + finalData.tensionsplittingFailure.splittingFailureGroup[i].enx.ToString() + "\r\n";
                content += "eny: " + finalData.tensionsplittingFailure.splittingFailureGroup[i].eny.ToString() + "\r\n";
                content += "nsdg: " + finalData.tensionsplittingFailure.splittingFailureGroup[i].nsdg.ToString() + "\r\n";

                content += "******** VERIFICATION DATA ********\r\n";
                content += "n0rkc: " + finalData.tensionsplittingFailure.splittingFailureGroup[i].TensSplFailVal.n0rkc.ToString() + "\r\n";
                content += "nrksp: " + finalData.tensionsplittingFailure.splittingFailureGroup[i].TensSplFailVal.nrksp.ToString() + "\r\n";
                content += "psisn: " + finalData.tensionsplittingFailure.splittingFailureGroup[i].TensSplFailVal.psisn.ToString() + "\r\n";
                content += "psiren: " + finalData.tensionsplittingFailure.splittingFailureGroup[i].TensSplFailVal.psiren.ToString() + "\r\n";
                content += "psiecn: " + finalData.tensionsplittingFailure.splittingFailureGroup[i].TensSplFailVal.psiecn.ToString() + "\r\n";
                content += "psihsp: " + finalData.tensionsplittingFailure.splittingFailureGroup[i].TensSplFailVal.psihsp.ToString() + "\r\n";
                content += "UTILIZATION FACTOR: " + finalData.tensionsplittingFailure.splittingFailureGroup[i].betansplit.ToString() + "\r\n\r\n";
            }

            content += "******** COMBINED FAILURE EVALUATION - R22 ********\r\n";
            content += "******** VALUES IN COMMON FOR ALL GROUPS ********\r\n";
            content += "hdeff: " + finalData.tensionCombinedFailure.hdeff.ToString() + "\r\n";
            content += "sdcrn: " + finalData.tensionCombinedFailure.sdcrn.ToString() + "\r\n";
            content += "cdcrn: " + finalData.tensionCombinedFailure.cdcrn.ToString() + "\r\n";
            content += "a0cn: " + finalData.tensionCombinedFailure.a0cn.ToString() + "\r\n\r\n";

            content += "GRUPPI PRESENTI: " + finalData.tensionCombinedFailure.combinedFailureGroup.Count.ToString() + "\r\n";
            for (int i = 0; i < finalData.tensionCombinedFailure.combinedFailureGroup.Count; i++)
            {
                content += "********** DATA OF GROUP " + i.ToString() + " **********\r\n";
                content += "acn: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].acn.ToString() + "\r\n";

                content += "ID ancore nel gruppo: ";
                for (int j = 0; j < finalData.tensionCombinedFailure.combinedFailureGroup[i].anchorId.Count; j++)
                {
                    content += (finalData.tensionCombinedFailure.combinedFailureGroup[i].anchorId[j] + 1).ToString() + " ";
                }
                content += "\r\n";

                content += "gcdxp: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].gcdxp.ToString() + "\r\n";
                content += "gcdxn: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].gcdxn.ToString() + "\r\n";
                content += "gcdyp: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].gcdyp.ToString() + "\r\n";
                content += "gcdyn: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].gcdyn.ToString() + "\r\n";
                content += "enx: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].enx.ToString() + "\r\n";
                content += "eny: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].eny.ToString() + "\r\n";
                content += "nsdg: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].nsdg.ToString() + "\r\n";
                content += "s: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].s.ToString() + "\r\n";

                content += "******** VERIFICATION DATA ********\r\n";
                content += "n0rkc: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].TensCombFailVal.n0rkc.ToString() + "\r\n";
                content += "nrkc: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].TensCombFailVal.nrkc.ToString() + "\r\n";
                content += "psisn: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].TensCombFailVal.psisn.ToString() + "\r\n";
                content += "psiren: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].TensCombFailVal.psiren.ToString() + "\r\n";
                content += "psiecn: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].TensCombFailVal.psiecn.ToString() + "\r\n";
                content += "alphagap: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].TensCombFailVal.alphagap.ToString() + "\r\n";
                content += "alphaseis: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].TensCombFailVal.alphaseis.ToString() + "\r\n";
                content += "UTILIZATION FACTOR: " + finalData.tensionCombinedFailure.combinedFailureGroup[i].betancombined.ToString() + "\r\n";
            }

            content += "******** END OF GROUPS SECTION ********\r\n\r\n";

            content += "******** STEEL FAILURE - R23 ********\r\n";
            for (int i = 0; i < finalData.tensionSteelFailure.betanSteel.Count; i++)
            {
                content += "Ancora n " + (i + 1).ToString() + " betansteel: " + finalData.tensionSteelFailure.betanSteel[i].ToString() + "\r\n";
            }
            content += "alphaseis: " + finalData.tensionSteelFailure.alphaseis.ToString() + "\r\n";
            content += "gammanrks: " + finalData.tensionSteelFailure.gammanrks.ToString() + "\r\n";
            content += "nrks: " + finalData.tensionSteelFailure.nrks.ToString() + "\r\n\r\n";

            content += "******** PULL-OUT FAILURE - R23 ********\r\n";
            for (int i = 0; i < finalData.tensionPulloutFailure.betanPullout.Count; i++)
            {
                content += "Ancora n " + (i + 1).ToString() + " betanpullout: " + finalData.tensionPulloutFailure.betanPullout[i].ToString() + "\r\n";
            }

            if (finalData.tensionPulloutFailure.betanPullout.Count != 0)
            {
                content += "alphaseis: " + finalData.tensionPulloutFailure.alphaseis.ToString() + "\r\n";
                content += "gammanrkp: " + finalData.tensionPulloutFailure.gammanrkp.ToString() + "\r\n";
                content += "local_nrkp: " + finalData.tensionPulloutFailure.local_nrkp.ToString() + "\r\n";
                content += "psic: " + finalData.tensionPulloutFailure.psic.ToString() + "\r\n";
            }
            content += "\r\n";
            #endregion



            #region SHEAR
            content += "*********************************************************** \r\n";
            content += "************************** SHEAR ************************** \r\n";
            content += "*********************************************************** \r\n";

            content += "**************** SHEAR ON ALL ANCHORS (R26) *************** \r\n";
            for (int i = 0; i < finalData.ShearOnAnchor.Count; i++)
            {
                content += "Ancora: " + (i + 1).ToString() + "; ShearX: " + finalData.ShearLoadX[i].ToString() +
                                " ShearY: " + finalData.ShearLoadY[i].ToString() +
                                " Total Shear: " + finalData.ShearOnAnchor[i].ToString() +
                                " Angle: " + finalData.ShearAngleOnAnchor[i].ToString() + "\r\n";
            }
            content += "\r\n";

            content += "******** PRYOUT CONCRETE CONE - R27 ********\r\n";
            content += "******** VALUES IN COMMON FOR ALL GROUPS ********\r\n";
            content += "hdeff: " + finalData.shearConcreteConeFailure.hdeff.ToString() + "\r\n";
            content += "sdcrn: " + finalData.shearConcreteConeFailure.sdcrn.ToString() + "\r\n";
            content += "cdcrn: " + finalData.shearConcreteConeFailure.cdcrn.ToString() + "\r\n";
            content += "a0cn: " + finalData.shearConcreteConeFailure.a0cn.ToString() + "\r\n";

            content += "GRUPPI PRESENTI: " + finalData.shearConcreteConeFailure.concreteConeFailureGroup.Count.ToString() + "\r\n";
            for (int i = 0; i < finalData.shearConcreteConeFailure.concreteConeFailureGroup.Count; i++)
            {
                content += "********** DATA OF GROUP " + i.ToString() + " **********\r\n";
                content += "acn: " + finalData.shearConcreteConeFailure.concreteConeFailureGroup[i].acn.ToString() + "\r\n";

                content += "ID ancore nel gruppo: ";
                for (int j = 0; j < finalData.shearConcreteConeFailure.concreteConeFailureGroup[i].anchorId.Count; j++)
                {
                    content += (finalData.shearConcreteConeFailure.concreteConeFailureGroup[i].anchorId[j] + 1).ToString() + " ";
                }
                content += "\r\n";

                content += "gcdxp: " + finalData.shearConcreteConeFailure.concreteConeFailureGroup[i].gcdxp.ToString() + "\r\n";
                content += "gcdxn: " + finalData.shearConcreteConeFailure.concreteConeFailureGroup[i].gcdxn.ToString() + "\r\n";
                content += "gcdyp: " + finalData.shearConcreteConeFailure.concreteConeFailureGroup[i].gcdyp.ToString() + "\r\n";
                content += "gcdyn: " + finalData.shearConcreteConeFailure.concreteConeFailureGroup[i].gcdyn.ToString() + "\r\n";
                content += "enx: " + finalData.shearConcreteConeFailure.concreteConeFailureGroup[i].enx.ToString() + "\r\n";
                content += "eny: " + finalData.shearConcreteConeFailure.concreteConeFailureGroup[i].eny.ToString() + "\r\n";
                content += "vsdg: " + finalData.shearConcreteConeFailure.concreteConeFailureGroup[i].nsdg.ToString() + "\r\n";

                content += "******** BETA FROM VERIFICATION DATA ********\r\n";
                content += "beta: " + finalData.shearConcreteConeFailure.concreteConeFailureGroup[i].betanccone.ToString() + "\r\n";
            }
            content += "\r\n";

            content += "******** PRYOUT COMBINED CONCRETE CONE - R27 ********\r\n";
            content += "******** VALUES IN COMMON FOR ALL GROUPS ********\r\n";
            content += "hdeff: " + finalData.shearCombinedFailure.hdeff.ToString() + "\r\n";
            content += "sdcrn: " + finalData.shearCombinedFailure.sdcrn.ToString() + "\r\n";
            content += "cdcrn: " + finalData.shearCombinedFailure.cdcrn.ToString() + "\r\n";
            content += "a0cn: " + finalData.shearCombinedFailure.a0cn.ToString() + "\r\n";

            content += "GRUPPI PRESENTI: " + finalData.shearCombinedFailure.combinedFailureGroup.Count.ToString() + "\r\n";
            for (int i = 0; i < finalData.shearCombinedFailure.combinedFailureGroup.Count; i++)
            {
                content += "********** DATA OF GROUP " + i.ToString() + " **********\r\n";
                content += "acn: " + finalData.shearCombinedFailure.combinedFailureGroup[i].acn.ToString() + "\r\n";

                content += "ID ancore nel gruppo: ";
                for (int j = 0; j < finalData.shearCombinedFailure.combinedFailureGroup[i].anchorId.Count; j++)
                {
                    content += (finalData.shearCombinedFailure.combinedFailureGroup[i].anchorId[j] + 1).ToString() + " ";
                }
                content += "\r\n";

                content += "gcdxp: " + finalData.shearCombinedFailure.combinedFailureGroup[i].gcdxp.ToString() + "\r\n";
                content += "gcdxn: " + finalData.shearCombinedFailure.combinedFailureGroup[i].gcdxn.ToString() + "\r\n";
                content += "gcdyp: " + finalData.shearCombinedFailure.combinedFailureGroup[i].gcdyp.ToString() + "\r\n";
                content += "gcdyn: " + finalData.shearCombinedFailure.combinedFailureGroup[i].gcdyn.ToString() + "\r\n";
                content += "enx: " + finalData.shearCombinedFailure.combinedFailureGroup[i].enx.ToString() + "\r\n";
                content += "eny: " + finalData.shearCombinedFailure.combinedFailureGroup[i].eny.ToString() + "\r\n";
                content += "vsdg: " + finalData.shearCombinedFailure.combinedFailureGroup[i].nsdg.ToString() + "\r\n";
                content += "s: " + finalData.shearCombinedFailure.combinedFailureGroup[i].s.ToString() + "\r\n";

                content += "******** BETA FROM VERIFICATION DATA ********\r\n";
                content += "beta: " + finalData.shearCombinedFailure.combinedFailureGroup[i].betancombined.ToString() + "\r\n";
            }
            content += "\r\n";

            content += "******** CONCRETE EDGE IDENTIFIED CASES - R27 ********\r\n";
            for (int i = 0; i < finalData.edgeCaseList.Count; i++)
            {
                content += "********** DATA OF CASE " + i.ToString() + " **********\r\n";
                content += "Close Edge: " + finalData.edgeCaseList[i].closeEdge + "\r\n";

                content += "ID ancore nella intera riga considerata: ";
                for (int j = 0; j < finalData.edgeCaseList[i].anchorsRow.Count; j++)
                {
                    content += (finalData.edgeCaseList[i].anchorsRow[j] + 1).ToString() + " ";
                }
                content += "\r\n";
                content += "ID ancore considerate nel case: ";
                content += (finalData.edgeCaseList[i].firstAnchorId + 1).ToString() + " ";
                if (finalData.edgeCaseList[i].secondAnchorId != -1)
                {
                    content += (finalData.edgeCaseList[i].secondAnchorId + 1).ToString() + "";
                }
                content += "\r\n";

                for (int j = 0; j < finalData.edgeCaseList[i].Vparall.Count; j++)
                {
                    content += "Vparr[" + (j + 1).ToString() + "]: " + (finalData.edgeCaseList[i].Vparall[j]).ToString() + "\r\n";
                    content += "Vperp[" + (j + 1).ToString() + "]: " + (finalData.edgeCaseList[i].Vperp[j]).ToString() + "\r\n";
                }
            }
            content += "\r\n";


            content += "******** CONCRETE EDGE FAILURE - R27 ********\r\n";
            #endregion

            #region BETA FACTORS RESULTS

            content += "*********************************************************** \r\n";
            content += "************************** BETA ************************** \r\n";
            content += "*********************************************************** \r\n";

            content += "BETA TENSION CONCRETE CONE: \r\n";
            for (int i = 0; i < finalData.totalCombined.betasOnSingleAnchors.betanccone.Count; i++)
            {
                content += "Ancora" + (i + 1).ToString() + ": " + finalData.totalCombined.betasOnSingleAnchors.betanccone[i].ToString() + "\r\n";
            }

            content += "BETA TENSION COMBINED FAILURE: \r\n";

            for (int i = 0; i < finalData.totalCombined.betasOnSingleAnchors.betancombined.Count; i++)
            {
                content += "Ancora" + (i + 1).ToString() + ": " + finalData.totalCombined.betasOnSingleAnchors.betancombined[i].ToString() + "\r\n";
            }

            content += "BETA TENSION SPLITTING: \r\n";

            for (int i = 0; i < finalData.totalCombined.betasOnSingleAnchors.betansplit.Count; i++)
            {
                content += "Ancora" + (i + 1).ToString() + ": " + finalData.totalCombined.betasOnSingleAnchors.betansplit[i].ToString() + "\r\n";
            }

            content += "BETA TENSION STEEL: \r\n";

            for (int i = 0; i < finalData.totalCombined.betasOnSingleAnchors.betansteel.Count; i++)
            {
                content += "Ancora" + (i + 1).ToString() + ": " + finalData.totalCombined.betasOnSingleAnchors.betansteel[i].ToString() + "\r\n";
            }


            content += "BETA TENSION PULLOUT: \r\n";

            for (int i = 0; i < finalData.totalCombined.betasOnSingleAnchors.betanpullout.Count; i++)
            {
                content += "Ancora" + (i + 1).ToString() + ": " + finalData.totalCombined.betasOnSingleAnchors.betanpullout[i].ToString() + "\r\n";
            }
            content += "BETA SHEAR STEEL: \r\n";

            for (int i = 0; i < finalData.totalCombined.betasOnSingleAnchors.betassteel.Count; i++)
            {
                content += "Ancora" + (i + 1).ToString() + ": " + finalData.totalCombined.betasOnSingleAnchors.betassteel[i].ToString() + "\r\n";
            }

            content += "BETA SHEAR STEEL LEVER ARM: \r\n";
            for (int i = 0; i < finalData.totalCombined.betasOnSingleAnchors.betassfla.Count; i++)
            {
                content += "Ancora" + (i + 1).ToString() + ": " + finalData.totalCombined.betasOnSingleAnchors.betassfla[i].ToString() + "\r\n";
            }

            content += "BETA SHEAR PRYOUT: \r\n";
            for (int i = 0; i < finalData.totalCombined.betasOnSingleAnchors.betaspryout.Count; i++)
            {
                content += "Ancora" + (i + 1).ToString() + ": " + finalData.totalCombined.betasOnSingleAnchors.betaspryout[i].ToString() + "\r\n";
            }

            content += "BETA SHEAR EDGE FAILURE: \r\n";
            for (int i = 0; i < finalData.totalCombined.betasOnSingleAnchors.betasedge.Count; i++)
            {
                content += "Ancora" + (i + 1).ToString() + ": " + finalData.totalCombined.betasOnSingleAnchors.betasedge[i].ToString() + "\r\n";
            }


            content += "BETA FINAL COMBINED MAX(Bcomb,steel; Bcomb,concrete): \r\n";
            for (int i = 0; i < finalData.totalCombined.betaCombinedMax.Count; i++)
            {
                content += "Ancora" + (i + 1).ToString() + ": " + finalData.totalCombined.betaCombinedMax[i].ToString() + "\r\n";
            }

            content += "***************** END OF ANCHOR ID: " + fam.Anchor.ID.ToString() + " *****************\r\n";
            content += "*********************************************************************************************************\r\n";
            content += "*********************************************************************************************************\r\n";
            content += "\r\n";
            #endregion



            File.AppendAllText(calcLogPath, content);
        }

        private void initCalcModule()
        {

        }

        /// <summary>
        /// Optimization of Anchors Depth (Based on numeric resolution of second degree function). Allows a lighter calculation.
        /// Should be done only on active or fluid adhesives.
        /// </summary>
        /// <returns>returns true if successful, false otherwise</returns>
        private bool depthOptimization()
        {
            return false;
        }

        private void oldDoCalc()
        {
            
        }

        /// <summary>
        /// DIN ETA Calculation
        /// </summary>
        /// <returns></returns>
        private bool Diviation29Calc()
        {
            return true;
        }

        private void ResetVars()
        {
            Mt = 0;
            Jp = 0;

            suitableForEurocode = false;
            suitableForFire = false;

            minX = maxX = minY = maxY = 0;
            minTensX = maxTensX = minTensY = maxTensY = 0;

            dxp = dyp = dxn = dyn = dc = 0;
            cmax = cmaxxp = cmaxxn = cmaxyp = cmaxyn = 0;
            cdxp = cdxn = cdyp = cdyn = 0;

            minc = ced = z = 0;

            closeDistance = 0;

            psisus = psi0sus = 0;

            psisn = psiren = psiecn1 = psiecn2 = psiecn = psimn = psius = psihsp = dpsihsp = 0;
            n0rkp = n0rkc = nrkc = nrkpb = nrksp = n0rkc1 = tRk = trkcalc = 0;

            kucrN = kcrN = 0;

            psignp = hdeff = 0;

            spacingWarning = false;

            alphaseis = alphagap = 1;

            xg = 0;
            yg = 0;

            poli = new polygon_section();
            poli.x = new List<double>();
            poli.y = new List<double>();

            arm = new armor_section();
            arm.x = new List<double>();
            arm.y = new List<double>();
            arm.slottedX = new List<int>();
            arm.slottedY = new List<int>();

            sollec = new sollecitazioni_esterne();

            clamped = false;
        }

        private void InitVarsForCalcCycle()
        {
            loadedInTensionAnchorsId = new List<int>();
            loadedInShearAnchorsId = new List<int>();
            loadedInCombinationAnchorsId = new List<int>();

            ynEdgeFrontAnchors = new List<int>();
            ypEdgeFrontAnchors = new List<int>();
            xpEdgeFrontAnchors = new List<int>();
            xnEdgeFrontAnchors = new List<int>();

            ynFailureFrontAnchors = new List<int>();
            ypFailureFrontAnchors = new List<int>();
            xpFailureFrontAnchors = new List<int>();
            xnFailureFrontAnchors = new List<int>();

            rectanglesList = new List<Rectangle>();
            anchorGroups = new List<CalcAnchorGroup>();
        }

        /// <summary>
        /// Gets some bools from the config data of the 
        /// (project,standard) from the Project 
        /// 
        /// Config and stuff specific for single fixing point explore
        /// </summary>
        private void SetAbilitations()
        {
            #region SETTING ALL ABILITATIONS BASED ON PROJECT
            localAcpProject.Fire.enabled = false;
            localAcpProject.Seismic.Enabled = false;
            localAcpProject.Eurocode.enabled = false;
            localAcpProject.Concrete.Cracked = false;

            
            #endregion
        }

        //Gets data from the item in concrete dictionary
        private void GetConcrete()
        {
            switch (localAcpProject.Concrete.Quality)
            {
                case "C12/15":
                    bfck = 12;
                    bfckcube = 15;
                    break;

                case "C16/20":
                    bfck = 16;
                    bfckcube = 20;
                    break;

                case "C20/25":
                    bfck = 20;
                    bfckcube = 25;
                    break;

                case "C25/30":
                    bfck = 25;
                    bfckcube = 30;
                    break;

                case "C30/37":
                    bfck = 30;
                    bfckcube = 37;
                    break;

                case "C35/45":
                    bfck = 35;
                    bfckcube = 45;
                    break;

                case "C40/50":
                    bfck = 40;
                    bfckcube = 50;
                    break;

                case "C45/55":
                    bfck = 45;
                    bfckcube = 55;
                    break;

                case "C50/60":
                    bfck = 50;
                    bfckcube = 60;
                    break;

                default:
                    bfck = 0;
                    bfckcube = 0;
                    break;
            }

        }

        /// Psic is the reduction coefficient used to take into account the
        /// cracking of the concrete due to service moments and shear loads
        /// It has been calculated for all the most common classes of concrete
        /// with a medium ratio of 2.

        private double GetPsic()
        {
            if (methodB)
            {
                fck = 20;
                fckcube = 25;
                return 1;
            }

            fck = bfck;
            fckcube = bfckcube;
            if (localAcpProject.Seismic.Enabled)
            {
                switch ((int)fck)
                {
                    case 20:
                        return 1.0;

                    case 25:
                        return (1 + psic3037seis) / 2;

                    case 30:
                        return psic3037seis;

                    case 35:
                        return (psic3037seis + psic4050seis) / 2;

                    case 40:
                        return psic4050seis;

                    case 45:
                        return (psic4050seis + psic5060seis) / 2;

                    case 50:
                        return psic5060seis;

                    default:
                        break;
                }
            }
            else if (Diviation == 29)
            {
                switch ((int)fck)
                {
                    case 20:
                        return 1;

                    case 25:
                        return (1 + psic3037c) / 2;

                    case 30:
                        return psic3037c;

                    case 35:
                        return (psic3037c + psic4050c) / 2;

                    case 40:
                        return psic4050c;

                    case 45:
                        return (psic4050c + psic5060c) / 2;

                    case 50:
                        return psic5060c;

                    default:
                        break;
                }
            }

            switch ((int)fck)
            {
                case 20:
                    return 1.0;

                case 25:
                    return (1 + psic3037) / 2;

                case 30:
                    return psic3037;

                case 35:
                    return (psic3037 + psic4050) / 2;

                case 40:
                    return psic4050;

                case 45:
                    return (psic4050 + psic5060) / 2;

                case 50:
                    return psic5060;

                default:
                    return 0.0;
            }
        }

        private void UnitsChange()
        {
        }

        private void SetSollec()
        {
            sollec.n = (double)nsdd;
            sollec.mx = (double)msd1d;
            sollec.my = (double)msd2d;
        }

        private void SetEstEcm()
        {

            double e = 210000;
            double ecm = 9500.0f * Math.Pow(bfck + 8, 1.0f / 3.0f);
            double n = e / ecm;

            arm.omogarm = n;
        }

        // Structures
        internal struct armor_section
        {
            //! Section Area
            internal double af;

            //! X-Coordinates
            internal List<double> x;

            //! Y-Coordinate
            internal List<double> y;

            //! X Slot Position
            internal List<int> slottedX;

            //! Y Slot Position
            internal List<int> slottedY;

            //! Number of Sections
            internal int numarm;

            //! Equivalent areas of concrete = areas * ( this value )  
            internal double omogarm;

            internal int fase;
        }

        internal struct deform
        {
            //! Deformation
            internal double[] u;
        }

        internal struct geometry_section
        {
            internal double area;
            internal double scx;
            internal double scy;
            internal double ix;
            internal double iy;
            internal double ixy;
            internal double alfa;
            internal double ia;
            internal double ib;
        }

        /// <summary>
        /// Stores Shape of the Concrete Element
        /// </summary>
        internal struct polygon_section
        {
            //! X Coord
            internal List<double> x;

            //! Y Coord
            internal List<double> y;

            //! How many vertex
            internal int numv;

            //! "Equivalent Areas" = areas * ( this value )
            internal double omog;

            //! Tensions Boolean Flag
            internal bool traz;
        }



        /// <summary>
        /// External actions N,Mx,My
        /// </summary>
        internal struct sollecitazioni_esterne
        {
            ///! N
            internal double n;

            ///! Mx
            internal double mx;

            ///! My
            internal double my;

            //? Action Type
            internal int type;
        }
    }
}
