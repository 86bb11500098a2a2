/*
 * Plain data holders for a frame-and-anchor calculation. On the input side, one project object
 * nests columns, zones and zone edges, and shares a single safety-factor object and a single
 * material object. On the output side, one result object nests frames, beams, fixing points and
 * anchors. Nearly every field is public and mutable, and the types compute nothing themselves:
 * callers fill and read them. Copy constructors on CalcFrame, CalcBeam, CalcFixingPoints,
 * CalcAnchor and the three anchor-group holders rebuild each list level by level, so a copied
 * frame gets its own beam, support and anchor objects.
 */
using System.Collections.Generic;

namespace ZALNERIA.Calculate
{
    public class CalcProjectData
    {
        public List<CalcColumn> columnList;

        public CalcSafetyFactors safetyFactors;

        public CalcMaterial material;

        public bool frameBendingResistanceVerification;

        public bool frameElasticDeflectionVerification;

        public Project.FrameCondition frameCond;

        /// <summary>
        /// Creates the column list, safety factors and material up front, so a caller can add
        /// columns or set factors at once. Both verification flags start false and frameCond starts
        /// at its enum default.
        /// </summary>
        public CalcProjectData()
        {
            columnList = new List<CalcColumn>();
            safetyFactors = new CalcSafetyFactors();
            material = new CalcMaterial();
        }
    }

    public class CalcColumn
    {
        public List<CalcZone> zoneList;

        public CalcColumn()
        {
            zoneList = new List<CalcZone>();
        }
    }

    /// <summary>
    /// Per-zone input. Only edgeList is created by the constructor. The numeric fields start at 0,
    /// frameType at null, and supportLeverArm and isNull at false until the caller assigns them.
    /// </summary>
    public class CalcZone
    {
        public List<CalcProjectEdge> edgeList;
        public string frameType;
        public double frameStress;
        public double inertiaMomentum;
        public double elasticModulus;
        public double frameSpacing1;
        public double frameSpacing2;
        public double elasticSectionModulus;
        public double width;
        public double height;
        public double supportSpacing;
        public double supportDmortar;
        public double supportTfix;
        public int supportNumber;
        public double windPressure;
        public bool supportLeverArm;
        public bool isNull;

        public CalcZone()
        {
            edgeList = new List<CalcProjectEdge>();
        }
    }

    /// <summary>
    /// Two load factors with no constructor, so both read 0 until the caller sets them.
    /// </summary>
    public class CalcSafetyFactors
    {
        public double gammaG;
        public double gammaQ;
    }

    /// <summary>
    /// CalcProjectData creates one instance of this, but materialID, jointsType, jointsVisibility
    /// and Thickness stay at 0, null and false until assigned.
    /// </summary>
    public class CalcMaterial
    {
        public int materialID;
        public string jointsType;
        public bool jointsVisibility;
        public double Thickness;
    }

    public class CalcProjectEdge
    {
        public Project.BorderSide border;
        public Project.BorderType type;

        /// <summary>
        /// Each edge starts as a free left border until the project data sets its side and type.
        /// </summary>
        public CalcProjectEdge()
        {
            border = Project.BorderSide.LEFT;
            type = Project.BorderType.BORDER;
        }
    }

    public class ResultData
    {
        public List<NullZone> nullZoneList;
        public List<CalcFrame> frames;

        /// <summary>
        /// Two separate lists of FrameVerification entries, each entry tagged with its own column
        /// and zone numbers.
        /// </summary>
        public List<FrameVerification> frameDeflections;
        public List<FrameVerification> frameBending;

        public double alphaRed;
        public double maxTotalN;
        public double maxTotalV;
        public double maxTotalBeta;
        public double maxTotalBetaMultipleUse;

        public int winningColumn;
        public int winningZone;
        public int winningFrame;
        public int winningBeam;
        public int winningFixingPoint;
        public int winningAnchor;

        public int Verdict;
        public List<string> unsuitableReasonList;

        /// <summary>
        /// Every list starts empty, and every maximum, winning index and Verdict starts at 0. An
        /// untouched result therefore points at index 0 everywhere, unlike CalcFixingPoints, whose
        /// Point constructor uses -1 for its indices.
        /// </summary>
        public ResultData()
        {
            nullZoneList = new List<NullZone>();
            frames = new List<CalcFrame>();

            unsuitableReasonList = new List<string>();
            frameDeflections = new List<FrameVerification>();
            frameBending = new List<FrameVerification>();

            alphaRed = 0;

            maxTotalN = maxTotalV = maxTotalBeta = maxTotalBetaMultipleUse = 0;

            winningFrame = 0;
            winningColumn = 0;
            winningZone = 0;
            winningBeam = 0;
            winningFixingPoint = 0;
            winningAnchor = 0;
            Verdict = 0;
        }
    }

    public class CalcFrame
    {
        public int columnNumber;
        public int zoneNumber;
        public double cxn;
        public double cxp;
        public double cyn;
        public double cyp;
        public List<CalcBeam> beams;
        public double frameWeight;
        public bool leverArm;
        public int winningBeamIndex;
        public int winnigFixingPointIndex;
        public double maxFrameBetaMultipleuse;

        /// <summary>
        /// Builds an empty frame for column c and zone z with lever-arm flag la. The cx/cy values,
        /// frameWeight, the winning indices and maxFrameBetaMultipleuse stay 0 until set.
        /// </summary>
        public CalcFrame(int c, int z, bool la)
        {
            columnNumber = c;
            zoneNumber = z;
            leverArm = la;
            beams = new List<CalcBeam>();
        }

        /// <summary>
        /// Copies the scalar values and gives the copy a new beam list, each beam rebuilt through
        /// CalcBeam's copy constructor, so changing a copied beam or its supports leaves the source
        /// frame as it was. winningBeamIndex and winnigFixingPointIndex are not carried over and
        /// start at 0 in the copy.
        /// </summary>
        public CalcFrame(CalcFrame sourceFrame)
        {
            columnNumber = sourceFrame.columnNumber;
            zoneNumber = sourceFrame.zoneNumber;
            leverArm = sourceFrame.leverArm;
            cxn = sourceFrame.cxn;
            cxp = sourceFrame.cxp;
            cyn = sourceFrame.cyn;
            cyp = sourceFrame.cyp;
            frameWeight = sourceFrame.frameWeight;
            maxFrameBetaMultipleuse = sourceFrame.maxFrameBetaMultipleuse;

            beams = new List<CalcBeam>();
            foreach (CalcBeam calcBeam in sourceFrame.beams)
                beams.Add(new CalcBeam(calcBeam));
        }

        /// <summary>
        /// Return the same values as the public columnNumber and zoneNumber fields.
        /// </summary>
        public int GetColumnNumber()
        {
            return columnNumber;
        }

        public int GetZoneNumber()
        {
            return zoneNumber;
        }
    }

    public class CalcBeam
    {
        public double beamPosition;
        public List<CalcFixingPoints> support;
        public double n3;
        public double maxBeamBetaMultipleUse;

        /// <summary>
        /// A new beam at the given position with no supports. n3 and maxBeamBetaMultipleUse start
        /// at 0.
        /// </summary>
        public CalcBeam(double position)
        {
            beamPosition = position;
            support = new List<CalcFixingPoints>();
        }

        /// <summary>
        /// Copies position, n3 and maxBeamBetaMultipleUse, then rebuilds each support through the
        /// CalcFixingPoints copy constructor. The copied supports therefore keep only the load
        /// values that constructor carries over, and their other results start at defaults.
        /// </summary>
        public CalcBeam(CalcBeam sourceBeam)
        {
            beamPosition = sourceBeam.beamPosition;
            n3 = sourceBeam.n3;

            support = new List<CalcFixingPoints>();
            maxBeamBetaMultipleUse = sourceBeam.maxBeamBetaMultipleUse;

            foreach (CalcFixingPoints calcFixingPoint in sourceBeam.support)
                support.Add(new CalcFixingPoints(calcFixingPoint));
        }
    }

    public class CalcFixingPoints
    {
        public Project.Point position;
        public double width;
        public double height;
        public List<CalcRectangle> tensionRectanglesList = new List<CalcRectangle>();
        public List<CalcRectangle> shearRectanglesList = new List<CalcRectangle>();
        public double cxn;
        public double cxp;
        public double cyn;
        public double cyp;
        public double loadsArea;
        public double tension;
        public double shear;
        public double moment;
        public double totalTensionOnAnchors;
        public double betamultipleuse;

        public List<CalcAnchor> anchors;

        public ConcreteConeFailure concreteConeFailure;
        public ConcreteEdgeFailure concreteEdgeFailure;

        public NoConcreteBaseMaterial noConcreteBaseMaterial;

        public List<int> loadedInTensionAnchorsId;
        public List<int> loadedInShearAnchorsId;

        public double l;
        public double vrks;
        public double frd; //economy parameter

        public double maxBetaccone;
        public double maxBetaccedge;
        public double maxBetaNSteel;
        public double maxBetaPullout;
        public double maxBetaSSteel;

        public double maxN;
        public double maxV;

        public double maxCombined;

        public int maxCconeIndex;
        public int maxCcEdgeIndex;
        public int maxEdgeGroupIndex;
        public int maxNSteelIndex;
        public int maxPulloutIndex;
        public int maxSSteelIndex;

        public double maxBetaNoConcreteCone;

        public int maxNoConcreteIndex;

        public int winningAnchor;

        /// <summary>
        /// Sets up empty anchor, rectangle, failure-group and loaded-id lists, and zeroes l, vrks,
        /// frd and every max beta before marking the indices.
        /// </summary>
        public CalcFixingPoints(Project.Point p, double width, double height)
        {
            position = p;
            this.width = width;
            this.height = height;
            anchors = new List<CalcAnchor>();
            tensionRectanglesList = new List<CalcRectangle>();
            shearRectanglesList = new List<CalcRectangle>();
            concreteConeFailure = new ConcreteConeFailure();
            concreteEdgeFailure = new ConcreteEdgeFailure();
            noConcreteBaseMaterial = new NoConcreteBaseMaterial();
            loadedInTensionAnchorsId = new List<int>();
            loadedInShearAnchorsId = new List<int>();

            l = 0;
            vrks = 0;

            frd = 0;

            maxBetaccone = maxBetaccedge = maxBetaNSteel = maxBetaPullout = maxBetaSSteel = 0;

            // -1 lies outside every list's index range, so an index never updated by the
            // calculation cannot be read as pointing at the first anchor or group.
            maxCconeIndex = maxCcEdgeIndex = maxEdgeGroupIndex = maxNSteelIndex = maxPulloutIndex = maxSSteelIndex = -1;

            maxBetaNoConcreteCone = 0;

            maxNoConcreteIndex = -1;

            winningAnchor = -1;
        }

        /// <summary>
        /// Creates the same empty lists as the Point constructor. However, the max...Index fields
        /// and winningAnchor keep the int default 0 rather than -1. An untouched support built this
        /// way therefore reports index 0 where the other constructor reports -1.
        /// </summary>
        public CalcFixingPoints(double x, double y, double width, double height)
        {
            position = new Project.Point(x, y);
            this.width = width;
            this.height = height;
            anchors = new List<CalcAnchor>();
            tensionRectanglesList = new List<CalcRectangle>();
            shearRectanglesList = new List<CalcRectangle>();
            concreteConeFailure = new ConcreteConeFailure();
            concreteEdgeFailure = new ConcreteEdgeFailure();
            noConcreteBaseMaterial = new NoConcreteBaseMaterial();
            loadedInTensionAnchorsId = new List<int>();
            loadedInShearAnchorsId = new List<int>();
        }

        /// <summary>
        /// Deep copy of the geometry, anchors, rectangles, failure groups and loaded-anchor id
        /// lists, so the copy can be changed without touching the source support. Of the load and
        /// result values, only loadsArea, tension, shear, moment and totalTensionOnAnchors are
        /// carried over. The rest start at their defaults.
        /// </summary>
        public CalcFixingPoints(CalcFixingPoints sourceSupport)
        {
            position = sourceSupport.position;
            width = sourceSupport.width;
            height = sourceSupport.height;
            concreteEdgeFailure = new ConcreteEdgeFailure(sourceSupport.concreteEdgeFailure);
            concreteConeFailure = new ConcreteConeFailure(sourceSupport.concreteConeFailure);
            noConcreteBaseMaterial = new NoConcreteBaseMaterial(sourceSupport.noConcreteBaseMaterial);

            anchors = new List<CalcAnchor>();
            foreach (CalcAnchor anchors1 in sourceSupport.anchors)
                anchors.Add(new CalcAnchor(anchors1));

            tensionRectanglesList = new List<CalcRectangle>();
            shearRectanglesList = new List<CalcRectangle>();
            foreach (CalcRectangle rectangle2 in sourceSupport.tensionRectanglesList)
                tensionRectanglesList.Add(new CalcRectangle(rectangle2));

            foreach (CalcRectangle rectangle2 in sourceSupport.shearRectanglesList)
                shearRectanglesList.Add(new CalcRectangle(rectangle2));

            loadedInTensionAnchorsId = new List<int>();
            loadedInShearAnchorsId = new List<int>();
            foreach (int i in sourceSupport.loadedInTensionAnchorsId)
                loadedInTensionAnchorsId.Add(i);
            foreach (int j in sourceSupport.loadedInShearAnchorsId)
                loadedInShearAnchorsId.Add(j);

            // Because no index is assigned here, every max...Index field and winningAnchor in a
            // copy is 0, not the -1 the Point constructor sets.
            loadsArea = sourceSupport.loadsArea;
            tension = sourceSupport.tension;
            shear = sourceSupport.shear;
            moment = sourceSupport.moment;
            totalTensionOnAnchors = sourceSupport.totalTensionOnAnchors;
        }
    }

    public class CalcAnchor
    {
        public Project.Point position;
        public double n;
        public double vx;
        public double vy;
        public double v;

        public double betansteel;
        public double betanpullout;
        public double betassteel;
        public double betasedge; //closest edge

        /// <summary>
        /// Stores p as given. The load components n, vx, vy, v and the four betas start at 0.
        /// </summary>
        public CalcAnchor(Project.Point p)
        {
            position = p;
        }

        public CalcAnchor(double x, double y)
        {
            position = new Project.Point(x, y);
        }

        /// <summary>
        /// Builds a new Point from the source's X and Y rather than reusing the source's position
        /// object. It then copies the load components and all four betas, so a copied anchor keeps
        /// its computed results.
        /// </summary>
        public CalcAnchor(CalcAnchor sourceAnchor)
        {
            position = new Project.Point(sourceAnchor.position.X, sourceAnchor.position.Y);
            n = sourceAnchor.n;
            vx = sourceAnchor.vx;
            vy = sourceAnchor.vy;
            v = sourceAnchor.v;
            betansteel = sourceAnchor.betansteel;
            betanpullout = sourceAnchor.betanpullout;
            betassteel = sourceAnchor.betassteel;
            betasedge = sourceAnchor.betasedge;
        }

        public double getX()
        {
            return position.X;
        }

        public double getY()
        {
            return position.Y;
        }
    }

    public class FrameVerification
    {
        public int columnNumber;
        public int zoneNumber;

        public double tribareas;
        public double tribareac;

        public double defls;
        public double deflc;

        public double qs;
        public double qc;

        public double ls;
        public double lc;

        public double ratios;
        public double ratioc;

        public double msds;
        public double msdc;

        public double mrdc;

        private bool verified;

        /// <summary>
        /// The twelve-value form. Arguments map by position: ts and tc to tribareas and tribareac,
        /// s and c to defls and deflc, rs and rc to ratios and ratioc. msds, msdc and mrdc stay 0
        /// and verified stays false.
        /// </summary>
        public FrameVerification(int col, int zone, double ts, double tc, double qs, double qc, double ls, double lc,
            double s, double c, double rs, double rc)
        {
            columnNumber = col;
            zoneNumber = zone;
            tribareas = ts;
            tribareac = tc;
            defls = s;
            deflc = c;
            this.qs = qs;
            this.qc = qc;
            this.ls = ls;
            this.lc = lc;
            ratios = rs;
            ratioc = rc;
        }

        /// <summary>
        /// Takes the same twelve values in the same order, plus the three moment values, with v
        /// stored in the private verified flag.
        /// </summary>
        public FrameVerification(int col, int zone, double ts, double tc, double qs, double qc, double ls, double lc,
            double s, double c, double rs, double rc, double msds, double msdc, double mrdc, bool v)
        {
            columnNumber = col;
            zoneNumber = zone;
            tribareas = ts;
            tribareac = tc;
            defls = s;
            deflc = c;
            this.qs = qs;
            this.qc = qc;
            this.ls = ls;
            this.lc = lc;
            ratios = rs;
            ratioc = rc;
            this.msds = msds;
            this.msdc = msdc;
            this.mrdc = mrdc;
            verified = v;
        }
    }

    public class ConcreteConeFailure
    {
        public List<CalcAnchorGroup> anchorGroups;

        public ConcreteConeFailure()
        {
            anchorGroups = new List<CalcAnchorGroup>();
        }

        /// <summary>
        /// Puts each source group through CalcAnchorGroup's copy constructor into a fresh list.
        /// Adding or removing groups on the copy then leaves the source's list unchanged.
        /// </summary>
        public ConcreteConeFailure(ConcreteConeFailure sourceConcreteConeFailure)
        {
            anchorGroups = new List<CalcAnchorGroup>();

            foreach (CalcAnchorGroup anchorGroup in sourceConcreteConeFailure.anchorGroups)
                anchorGroups.Add(new CalcAnchorGroup(anchorGroup));
        }
    }

    public class ConcreteEdgeFailure
    {
        public List<CalcAnchorGroup> anchorGroups;

        public ConcreteEdgeFailure()
        {
            anchorGroups = new List<CalcAnchorGroup>();
        }


        /// <summary>
        /// Same list rebuild as the cone holder: a new list whose entries come from
        /// CalcAnchorGroup's copy constructor, one per source group, in the same order.
        /// </summary>
        public ConcreteEdgeFailure(ConcreteEdgeFailure sourceConcreteEdgeFailure)
        {
            anchorGroups = new List<CalcAnchorGroup>();

            foreach (CalcAnchorGroup anchorGroup in sourceConcreteEdgeFailure.anchorGroups)
                anchorGroups.Add(new CalcAnchorGroup(anchorGroup));
        }
    }

    public class NoConcreteBaseMaterial
    {
        public List<CalcAnchorGroup> anchorGroups;

        public NoConcreteBaseMaterial()
        {
            anchorGroups = new List<CalcAnchorGroup>();
        }

        /// <summary>
        /// Rebuilds the group list in source order through CalcAnchorGroup's copy constructor,
        /// matching the cone and edge holders, so all three holders of a copied support are
        /// separate lists.
        /// </summary>
        public NoConcreteBaseMaterial(NoConcreteBaseMaterial sourceNoConcreteBaseMaterial)
        {
            anchorGroups = new List<CalcAnchorGroup>();

            foreach (CalcAnchorGroup anchorGroup in sourceNoConcreteBaseMaterial.anchorGroups)
                anchorGroups.Add(new CalcAnchorGroup(anchorGroup));
        }
    }

    public class NullZone
    {
        public int colNumber;
        public int zoneNumber;

        /// <summary>
        /// Holds only a column number and a zone number, the same pair that CalcFrame and
        /// FrameVerification carry to tie their entries to a zone.
        /// </summary>
        public NullZone(int c, int z)
        {
            colNumber = c;
            zoneNumber = z;
        }
    }
}
