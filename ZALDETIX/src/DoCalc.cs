/*
 * Checks every anchor assortment in the loaded datafile against one fixing point and turns a
 * chosen result into a report. DoCalculation walks families and anchors in Sort order. For each
 * assortment it builds a calculation with NewE020 or NewE001, which share NewFrame,
 * SetProjectData, TempKey and ByTemp. Validate then tests whether the approval data covers the
 * project, and StartCalc runs only when it does. The loop writes family.Anchor and
 * anchor.Assortment as shared state that the builders read, so both must be set before each
 * builder call. BuildPdf fills a report from one ResultRow, and RunPdfEngine hands it to an
 * external executable as JSON.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MU.Data;
using Newtonsoft.Json;
using ZALDETIX.Project;
using ZALNERIA.Calculate;

namespace ZALDETIX
{
    /// <summary>
    /// One row of the result list: an assortment of the datafile with the calculation that
    /// checked it, its verdict (1 pass; 0 fail; 2 rejected by the masonry grouping; −1 capacity
    /// design failed, or not calculated because the approval data does not cover the project,
    /// with the reasons) and its utilisations.
    /// </summary>
    public class ResultRow
    {
        /// <summary>
        /// Exactly one of E020calculate and E001calculate is set, chosen by the family's
        /// assessment. Validate and BuildPdf test E020calculate for null to tell the engines apart.
        /// </summary>
        public Family family;
        public MU.Data.Anchor anchor;
        public Assortment assortment;
        public ZALNERIA.Calculate.Calculate E020calculate;
        public ZALNERIA.ACP.Calculate.Calculate E001calculate;

        public string name { get; set; }
        public string size { get; set; }
        public string assessment { get; set; }
        public int verdict { get; set; }
        /// <summary>
        /// util and muUtil stay 0 for rows that were not calculated. For ETAG 001 rows util is
        /// betaCombinedMaxPDF divided by 100, so 85 becomes 0.85.
        /// </summary>
        public double util { get; set; }
        public double muUtil { get; set; }
        /// <summary>
        /// Holds the translated reasons joined with newlines. It stays empty for calculated rows.
        /// </summary>
        public string unsuitableReasons { get; set; } = "";
        // The report shifts the calculation's anchor numbers in place: only its first report does.
        public bool polishData = true;
    }

    /// <summary>
    /// The calculation behind the ZALDETIX window, free of WPF. The project describes one fixing
    /// point of a suspended ceiling (or pipe): 1, 2 or 4 anchors by support type, carrying the
    /// permanent load of the area (or length) the fixing point holds. Every assortment of the MU
    /// datafile is checked with the engine its family's assessment names, as ZALNERIA's DoCalc
    /// chooses: ETAG 020 → ZALNERIA.Calculate, ETAG 001 → ZALNERIA.ACP.Calculate. Lengths are in
    /// mm, loads on anchors in N, the weight in kN/m² (kN/m for pipes).
    /// </summary>
    public class DoCalc
    {
        /// <summary>
        /// Must already be loaded: DoCalculation reads its families and BuildPdf reads its Version.
        /// </summary>
        public Datafile datafile;
        /// <summary>
        /// Replaced by a new list on each DoCalculation call, so a list returned earlier is not
        /// changed by a later run.
        /// </summary>
        public List<ResultRow> results = new List<ResultRow>();

        public DoCalc(Datafile datafile)
        {
            this.datafile = datafile;
        }

        public List<ResultRow> DoCalculation(Base project)
        {
            results = new List<ResultRow>();

            // Rows come out in family Sort order, then anchor Sort order, then the order of the
            // anchor's assortments.
            foreach (Family family in datafile.families.OrderBy(x => x.Sort))
            {
                // Assessment is matched by substring. Text that contains "ETAG 020" takes the
                // masonry engine even if it also contains "ETAG 001".
                bool e020 = family.Assessment.Contains("ETAG 020");
                // A family that names neither guideline gets no calculation and no row.
                if (!e020 && !family.Assessment.Contains("ETAG 001"))
                    continue;

                foreach (MU.Data.Anchor anchor in family.anchors.OrderBy(x => x.Sort))
                {
                    // Both lookups are keyed on the project's material ID. A negative ID bypasses
                    // the skip below, so the anchor goes on with baseMaterial and bulk possibly
                    // null.
                    AnchorBaseMaterial baseMaterial = anchor.basematerials.FirstOrDefault(x => x.MaterialID == project.material.ID);
                    AnchorBulk_Strenght bulk = anchor.bulkstrengths.FirstOrDefault(x => x.BaseMaterialID == project.material.ID);
                    // A catalogued base material the anchor has no strength for is not offered.
                    if (project.material.ID >= 0 && bulk == null)
                        continue;

                    foreach (Assortment assortment in anchor.assortments)
                    {
                        // These shared objects are overwritten for each assortment, and NewE020
                        // and NewE001 read them. The row keeps its own anchor and assortment
                        // references for the report.
                        family.Anchor = anchor;
                        anchor.Assortment = assortment;
                        ResultRow row = new ResultRow { family = family, anchor = anchor, assortment = assortment, name = family.Anchorname, size = assortment.Realname, assessment = family.Assessment };

                        if (e020)
                            row.E020calculate = NewE020(project, family, baseMaterial, bulk);
                        else
                            row.E001calculate = NewE001(project, family, baseMaterial, bulk);
                        // An anchor whose approval data does not cover the project is not
                        // calculated, as in ZALNERIA.
                        List<int> reasons = Validate(project, row);
                        // Validate reads values the builder just set, such as fck, hmin and the
                        // frame. It therefore must run after NewE020 or NewE001 and before
                        // StartCalc. A row with any reason is never calculated.
                        if (reasons.Count > 0)
                        {
                            row.verdict = -1;
                            // Each reason is a word ID, converted to its decimal string and looked
                            // up with getWords.
                            row.unsuitableReasons = string.Join("\n", reasons.Select(x => Helper.Helper.getWords(x.ToString())));
                        }
                        else if (e020)
                        {
                            // StartCalc's return value becomes the verdict directly. The
                            // utilisations are read from the engine's result data after it
                            // returns.
                            row.verdict = row.E020calculate.StartCalc("zaldetix");
                            row.util = row.E020calculate.resultData.maxTotalBeta;
                            row.muUtil = row.E020calculate.resultData.maxTotalBetaMultipleUse;
                        }
                        else
                        {
                            // Catalogued concrete is a prestressed slab.
                            row.verdict = row.E001calculate.StartCalc("zaldetix", project.material.category == Category.A && project.material.ID >= 0);
                            // The governing fixing point is the one the report shows.
                            row.E001calculate.finalData = row.E001calculate.finalDataList[row.E001calculate.winningFinalDataIndex];
                            // finalData must be set here, because BuildPdf later writes the
                            // verdict into it. The utilisation is divided by 100, so 85 gives
                            // 0.85.
                            row.util = row.E001calculate.finalData.totalCombined.betaCombinedMaxPDF / 100;
                            row.muUtil = row.E001calculate.finalData.maxTotaBetalMultipleUse;
                        }
                        results.Add(row);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// The fixing point with its anchors and loads. relativeEdges gives the edges as distances
        /// from the anchors (ZALNERIA.ACP.Calculate's convention for callers other than ZALNERIA);
        /// otherwise they are coordinates (ZALNERIA.Calculate's).
        /// </summary>
        private static CalcFrame NewFrame(Base project, bool relativeEdges)
        {
            DesignData design = project.designData;
            Support support = project.support;
            // SINGLE gives one anchor at x = 0; other types give two at ±s1/2, so s1 = 200 gives
            // −100 and 100. Only QUADRUPLE adds two y positions at ±s2/2, which makes four
            // anchors.
            double[] xs = support.type == SupportType.SINGLE ? new[] { 0.0 } : new[] { -support.s1 / 2, support.s1 / 2 };
            double[] ys = support.type == SupportType.QUADRUPLE ? new[] { -support.s2 / 2, support.s2 / 2 } : new[] { 0.0 };

            CalcFrame frame = new CalcFrame(0, 0, support.hasLeverArm);
            // With coordinates, each edge lies beyond the outermost anchor. Anchors at ±100 with
            // edgeXp = edgeXn = 150 give cxp = 250 and cxn = −250. With relative edges the same
            // inputs give 150 and −150.
            frame.cxp = (relativeEdges ? 0 : xs.Max()) + design.edgeXp;
            frame.cxn = (relativeEdges ? 0 : xs.Min()) - design.edgeXn;
            frame.cyp = (relativeEdges ? 0 : ys.Max()) + design.edgeYp;
            frame.cyn = (relativeEdges ? 0 : ys.Min()) - design.edgeYn;

            CalcBeam beam = new CalcBeam(0);
            beam.n3 = design.anchoragePoints == AnchoragePoints.N3 ? project.maxDesignTensionValue.n3_3 : project.maxDesignTensionValue.n3_over;

            CalcFixingPoints point = new CalcFixingPoints(new ZALNERIA.Project.Point(0, 0), support.plateWidth, support.plateHeight);
            // kN/m² over s1·s2 mm², or kN/m over s1 mm for pipes, times γG, in N.
            double load = design.weight * project.safetyFactors.gammaG * (design.designCase == DesignCase.PLUMBING ? design.s1 : design.s1 * design.s2 / 1000);
            // The point stores the load divided by 1000, and each anchor gets an equal share of
            // it. For example, weight 0.5, γG 1.35 and s1 = s2 = 1000 outside the plumbing case
            // give 675. That makes 0.675 as tension and 337.5 per anchor with two anchors. The
            // load uses designData's s1 and s2, while the positions use the support's.
            point.tension = load / 1000;
            foreach (double x in xs)
            {
                foreach (double y in ys)
                {
                    CalcAnchor anchor = new CalcAnchor(x, y);
                    anchor.n = load / (xs.Length * ys.Length);
                    point.anchors.Add(anchor);
                }
            }
            beam.support.Add(point);
            frame.beams.Add(beam);
            return frame;
        }

        /// <summary>
        /// Copies the safety factors, joint data, material ID and member thickness H into the
        /// engine's project data. It then adds one column holding one zone. Both builders call it
        /// before they add their frame.
        /// </summary>
        private static void SetProjectData(ZALNERIA.Calculate.CalcProjectData data, Base project)
        {
            data.safetyFactors.gammaG = project.safetyFactors.gammaG;
            data.safetyFactors.gammaQ = project.safetyFactors.gammaQ;
            data.material.jointsType = project.material.joints_type.ToString();
            data.material.jointsVisibility = project.material.jointsVisibility;
            data.material.materialID = project.material.ID;
            data.material.Thickness = project.designData.H;

            CalcZone zone = new CalcZone();
            zone.supportLeverArm = project.support.hasLeverArm;
            zone.supportDmortar = project.support.dmortar;
            zone.supportTfix = project.support.tfix;
            zone.width = project.designData.s1;
            zone.height = project.designData.s2;
            // All four edges are there; one as far as the 6000 default never counts as close.
            foreach (ZALNERIA.Project.BorderSide side in Enum.GetValues(typeof(ZALNERIA.Project.BorderSide)))
                zone.edgeList.Add(new CalcProjectEdge { border = side, type = ZALNERIA.Project.BorderType.BORDER });
            // Appends to columnList, so calling this twice on the same data leaves two columns.
            data.columnList.Add(new CalcColumn());
            data.columnList[0].zoneList.Add(zone);
        }

        /// <summary>
        /// TempKey of the family's temperature range that covers both project temperatures with
        /// the smallest long-term limit, or −1 when none does.
        /// </summary>
        private static int TempKey(Family family, Base project)
        {
            // For example, with ranges 24/40 °C and 50/80 °C and a project at 30/60 °C, only the
            // second covers both temperatures, so its key is used. A project at 90 °C long-term
            // matches no range and gives −1.
            Temperature row = family.temperatures.Where(x => project.material.longTermTemp <= x.LongTerm && project.material.shortTermTemp <= x.ShortTerm)
                .OrderBy(x => x.LongTerm).FirstOrDefault();
            return row == null ? -1 : row.TempKey;
        }

        /// <summary>
        /// The value of the column T1..T5 the key names: −1 when no range matched, 0 for a key
        /// outside 1..5.
        /// </summary>
        private static double ByTemp(int key, params double[] values)
        {
            // For example, key 3 returns the third value, key 0 or 6 returns 0, and −1 is returned
            // unchanged as the resistance.
            if (key == -1)
                return -1;
            return key >= 1 && key <= values.Length ? values[key - 1] : 0;
        }

        private static bool IsConcreteClass(Base project)
        {
            // A concrete class chosen by name is marked by category A with a negative material ID.
            // Catalogued concrete has an ID of 0 or more and is treated as a prestressed slab in
            // DoCalculation.
            return project.material.category == Category.A && project.material.ID < 0;
        }

        /// <summary>
        /// The reasons (word IDs) why the row's approval data does not cover the project, by the
        /// rules and limits ZALNERIA's ValidateAnchor applies (AnchorRules): concrete class,
        /// temperature range, base material, member thickness H, the spacing of the fixing
        /// point's anchors and its edge distances. Empty when it covers the project.
        /// </summary>
        private static List<int> Validate(Base project, ResultRow row)
        {
            List<int> reasons = new List<int>();
            double hmin, smin1, smin2, cmin;
            CalcFrame frame;
            // For ETAG 020, a concrete class uses the anchor's own limits. A catalogued material
            // with no AnchorBaseMaterial row stops with the base-material reason alone. Any other
            // case uses the masonry limits.
            if (row.E020calculate != null)
            {
                AnchorData data = row.E020calculate.anchorData;
                frame = row.E020calculate.resultData.frames[0];
                if (IsConcreteClass(project))
                {
                    AnchorRules.CheckConcreteClass(project.material.concreteClass, data.fck, data.C1215, data.C1620, data.C2025, reasons);
                    AnchorRules.CheckTemperature(data.nrkp, reasons);
                    hmin = data.hmin;
                    // A concrete class has one smin, which is used in both directions.
                    smin1 = smin2 = data.smin;
                    cmin = data.cmin;
                }
                else if (data.anchorBaseMaterial == null)
                {
                    reasons.Add(AnchorRules.BaseMaterial);
                    // Returning here skips the thickness, spacing and edge checks, because their
                    // limits are never assigned on this path.
                    return reasons;
                }
                else
                {
                    AnchorRules.CheckTemperature(data.anchorBulk_Strenght.frk, reasons);
                    hmin = data.anchorBaseMaterial.hmin;
                    smin1 = data.anchorBaseMaterial.smin1;
                    smin2 = data.anchorBaseMaterial.smin2;
                    cmin = data.anchorBaseMaterial.cmin;
                }
            }
            else
            {
                ZALNERIA.ACP.Calculate.Calculate calc = row.E001calculate;
                frame = calc.framesList[0];
                // ETAG 001 anchors are approved for concrete only.
                if (project.material.category != Category.A || (!IsConcreteClass(project) && calc.anchorBaseMaterial == null))
                {
                    reasons.Add(AnchorRules.BaseMaterial);
                    return reasons;
                }
                // Catalogued concrete skips the class check and goes straight to the temperature
                // check on frk.
                if (IsConcreteClass(project))
                    AnchorRules.CheckConcreteClass(project.material.concreteClass, calc.fck, calc.C1215, calc.C1620, calc.C2025, reasons);
                AnchorRules.CheckTemperature(calc.frk, reasons);
                hmin = calc.hmin;
                smin1 = smin2 = calc.smin;
                cmin = calc.cmin;
            }
            DesignData design = project.designData;
            AnchorRules.CheckThickness(design.H, hmin, reasons);
            // Spacing is checked on the single fixing point NewFrame built. Edge distance uses the
            // smallest of the four entered edges, so edges of 200, 150, 300 and 80 check 80
            // against cmin.
            if (AnchorRules.TooClose(frame.beams[0].support[0], 1, smin1, smin2))
                reasons.Add(AnchorRules.Spacing);
            if (AnchorRules.TooNearEdge(new[] { design.edgeXn, design.edgeXp, design.edgeYn, design.edgeYp }.Min(), 1, cmin))
                reasons.Add(AnchorRules.EdgeDistance);
            return reasons;
        }

        /// <summary>
        /// Builds the ETAG 020 calculation: project data, one frame with the edges as coordinates,
        /// then AnchorData taken from family.Anchor and its current Assortment.
        /// </summary>
        private ZALNERIA.Calculate.Calculate NewE020(Base project, Family family, AnchorBaseMaterial baseMaterial, AnchorBulk_Strenght bulk)
        {
            ZALNERIA.Calculate.Calculate calc = new ZALNERIA.Calculate.Calculate();
            SetProjectData(calc.projectData, project);
            calc.resultData.frames.Add(NewFrame(project, false));

            MU.Data.Anchor a = family.Anchor;
            AnchorData data = calc.anchorData = new AnchorData();
            data.assortment = new AssortmentData(family);
            data.familyId = family.ID;
            data.assessment = family.Assessment;
            int key = TempKey(family, project);
            string concreteClass = project.material.concreteClass ?? "";
            bool c1215 = concreteClass.Equals("C12/15");

            if (IsConcreteClass(project))
            {
                // The strengths come from fixed positions in a six-character class name, so
                // "C20/25" gives 20 and 25. A name of any other length gives 0 for both.
                data.fck = concreteClass.Length == 6 ? double.Parse(concreteClass.Substring(1, 2)) : 0;
                data.fckcube = concreteClass.Length == 6 ? double.Parse(concreteClass.Substring(4, 2)) : 0;
                data.C1215 = family.C1215;
                data.C1620 = family.C1620;
                data.C2025 = family.C2025;
                // For C12/15, hmin is HminC1215 only when the family allows that class, and 0
                // otherwise. Every other class uses HminC1620.
                data.hmin = c1215 ? (family.C1215 ? (double)a.HminC1215 : 0) : (double)a.HminC1620;
            }
            else
            {
                // Masonry limits are copied only when a matching row exists. When none does,
                // anchorBaseMaterial stays null and Validate reports the base material.
                if (baseMaterial != null)
                {
                    data.anchorBaseMaterial = new AnchorBaseMaterialData();
                    data.anchorBaseMaterial.anchorID = baseMaterial.AnchorID;
                    data.anchorBaseMaterial.materialID = baseMaterial.MaterialID;
                    data.anchorBaseMaterial.hmin = (double)baseMaterial.Hmin;
                    data.anchorBaseMaterial.cmin = (double)baseMaterial.Cmin;
                    data.anchorBaseMaterial.gsmin1 = (double)baseMaterial.Smin1ag;
                    data.anchorBaseMaterial.gsmin2 = (double)baseMaterial.Smin2ag;
                    data.anchorBaseMaterial.smin1 = (double)baseMaterial.Smin1fe;
                    data.anchorBaseMaterial.smin2 = (double)baseMaterial.Smin2fe;
                    // Anchors nearer than these spacings act as a group (half the spacing each side).
                    data.scrn1 = data.anchorBaseMaterial.smin1 / 2;
                    data.scrn2 = data.anchorBaseMaterial.smin2 / 2;
                }
                data.anchorBulk_Strenght = new AnchorBulk_StrenghtData(bulk);
                // frk takes the FrkT column named by the temperature key, or −1 when no range
                // covers the project.
                data.anchorBulk_Strenght.frk = ByTemp(key, (double)bulk.FrkT1, (double)bulk.FrkT2, (double)bulk.FrkT3, (double)bulk.FrkT4, (double)bulk.FrkT5);
            }

            // Category A covers both concrete classes and catalogued concrete. Any class text
            // other than C12/15, including none, selects the C1620 columns.
            if (project.material.category == Category.A)
            {
                data.tensGammaMc = c1215 ? (double)a.C1215GammaMc : (double)a.C1620GammaMc;
                data.ccrn = c1215 ? (double)a.CcrN_C1215 : (double)a.CcrN_C1620;
                data.smin = c1215 ? (double)a.SminC1215 : (double)a.SminC1620;
                data.nrkp = c1215 ? ByTemp(key, (double)a.C1215T1, (double)a.C1215T2, (double)a.C1215T3, (double)a.C1215T4, (double)a.C1215T5)
                    : ByTemp(key, (double)a.C1620T1, (double)a.C1620T2, (double)a.C1620T3, (double)a.C1620T4, (double)a.C1620T5);
                data.shearGammaMs = (double)a.ShearGammaMs;
                data.shearGammaMc = data.gammaMc = (double)a.GammaMc;
                data.tensGammaMs = (double)a.TensGammaMs;
                data.nrks = (double)a.TensNrks;
                data.vrks = (double)a.ShearVrks;
                data.mrks = (double)a.MRks;
            }
            else
            {
                data.gammaMs = (double)a.GammaMs;
            }
            // These values apply in every category and come from the anchor and the assortment
            // that are current when the method is called.
            data.dnom = (double)a.Dnom;
            data.hnom = (double)a.Hnom;
            data.cmin = (double)a.Cmin;
            data.tfix = (double)a.Assortment.Tfix;
            data.tfixmin = (double)a.Assortment.Tfixmin;
            data.tfixmax = (double)a.Assortment.Tfixmax;
            data.D = (double)a.D;
            data.dv = (double)a.Dv;
            return calc;
        }

        /// <summary>
        /// Builds the ETAG 001 calculation with the edges given relative to the anchors. The
        /// letters in DesignMethods pick the data set: B wins over C, and with neither the method A
        /// columns are used.
        /// </summary>
        private ZALNERIA.ACP.Calculate.Calculate NewE001(Base project, Family family, AnchorBaseMaterial baseMaterial, AnchorBulk_Strenght bulk)
        {
            ZALNERIA.ACP.Calculate.Calculate calc = new ZALNERIA.ACP.Calculate.Calculate();
            SetProjectData(calc.projectData, project);
            calc.framesList.Add(NewFrame(project, true));

            MU.Data.Anchor a = family.Anchor;
            int key = TempKey(family, project);
            string concreteClass = project.material.concreteClass ?? "";
            bool c1215 = concreteClass.Equals("C12/15");

            calc.assortmentId = calc.assortmentID = a.Assortment.ID;
            calc.methodB = family.DesignMethods.Contains("B");
            calc.methodC = !calc.methodB && family.DesignMethods.Contains("C");
            calc.anchorType = family.AnchorType;
            calc.Diviation = 1;
            calc.localAcpProject.Fire.enabled = project.Fire.enabled;
            calc.localAcpProject.Fire.duration = project.Fire.duration;

            if (IsConcreteClass(project))
            {
                calc.localAcpProject.Concrete.Quality = concreteClass;
                // The class text is read at positions 1-2 and 4-5, so "C30/37" gives 30 and 37.
                calc.bfck = calc.fck = double.Parse(concreteClass.Substring(1, 2));
                calc.bfckcube = calc.fckcube = double.Parse(concreteClass.Substring(4, 2));
                calc.C1215 = family.C1215;
                calc.C1620 = family.C1620;
                calc.C2025 = family.C2025;
            }

            if (!calc.methodB && !calc.methodC)
            {
                calc.gammanrks = (double)a.AGammanrks;
                calc.gammanrkp = (double)a.AGammanrkp;
                calc.gammanrkc = (double)a.AGammanrkc;
                calc.gammavrks = (double)a.AGammavrks;
                calc.gammavrkc = (double)a.AGammavrkc;
                calc.gammavrkcp = (double)a.AGammavrkcp;
                calc.gammacrsp = (double)a.AGammacrsp;
                calc.nrks = (double)a.ANrks;
                calc.ncrkp = calc.nrkp = (double)a.ANrkp;
                calc.k3 = (double)a.AK;
                calc.scrn = (double)a.AScrn;
                calc.ccrn = (double)a.ACcrn;
                calc.scrsp = (double)a.AScrsp;
                calc.ccrsp = (double)a.ACcrsp;
                calc.lf = (double)a.Alf;
                calc.psic3037 = calc.psic3037c = (double)a.AC3037;
                calc.psic4050 = calc.psic4050c = (double)a.AC4050;
                calc.psic5060 = calc.psic5060c = (double)a.AC5060;
                // N0rksp is parsed back from its text with a leading "0", so 12.5 becomes "012.5"
                // and then 12.5. A result of 0 is replaced by 999.
                calc.n0rksp = double.Parse("0" + a.N0rksp.ToString());
                if (calc.n0rksp == 0)
                    calc.n0rksp = 999;
                calc.cccr = calc.ccr = (double)a.ACmag;
                calc.scr = calc.sccr = (double)a.ASmag;
                calc.scmin = calc.smin = (double)a.ASmin;
                calc.ccmin = calc.cmin = (double)a.ACmin;
                calc.hmin = (double)a.Hmin;
                // ψc by concrete class: 1 at C20/25 and below the table, the table values at
                // C30/37, C40/50, C50/60 and the mean of the neighbours between them.
                double[] psic = { 1, (1 + calc.psic3037) / 2, calc.psic3037, (calc.psic3037 + calc.psic4050) / 2, calc.psic4050, (calc.psic4050 + calc.psic5060) / 2, calc.psic5060 };
                // For example, fck 35 gives step 3, the mean of the C30/37 and C40/50 values, and
                // fck 20 gives step 0, that is 1. fck 32, 15 or 55 fails the range or
                // multiple-of-5 test and also gives 1.
                int step = ((int)calc.fck - 20) / 5;
                calc.psic = calc.fck >= 20 && calc.fck <= 50 && (int)calc.fck % 5 == 0 ? psic[step] : 1;
            }
            else
            {
                // Methods B and C take ψc as 1 and choose the C12/15 or C1620 columns by class.
                // Mechanical anchors get a single F0Rk, while others get the temperature column.
                calc.psic = 1;
                calc.cccr = calc.ccr = (double)a.CB_Ccr;
                calc.scr = calc.sccr = (double)a.CB_Scr;
                calc.cb_cmag = (double)a.CB_Cmag;
                calc.cb_smag = (double)a.CB_Smag;
                calc.scmin = calc.smin = c1215 ? (double)a.BCSmin : (double)a.BC_C1620_Smin;
                calc.ccmin = calc.cmin = c1215 ? (double)a.BCCmin : (double)a.BC_C1620_Cmin;
                calc.hmin = c1215 ? (double)a.BCHmin : (double)a.BC_C1620_Hmin;
                calc.gammafrk = c1215 ? (double)a.BC_GammaMc : (double)a.BC_C1620_GammaMc;
                if (calc.anchorType.Equals("Mechanical"))
                    calc.frk = calc.fcrk = c1215 ? (double)a.BC_F0Rk_C1215 : (double)a.BC_F0Rk_C1620;
                else if (c1215)
                    calc.frk = calc.fcrk = ByTemp(key, (double)a.BC_C1215_F0RkT1, (double)a.BC_C1215_F0RkT2, (double)a.BC_C1215_F0RkT3, (double)a.BC_C1215_F0RkT4, (double)a.BC_C1215_F0RkT5);
                else
                    calc.frk = calc.fcrk = ByTemp(key, (double)a.BC_C1620_F0RkT1, (double)a.BC_C1620_F0RkT2, (double)a.BC_C1620_F0RkT3, (double)a.BC_C1620_F0RkT4, (double)a.BC_C1620_F0RkT5);
            }
            // Shared by all methods and read from the anchor and its current assortment.
            calc.vrks = (double)a.AVrks;
            calc.gammam0rks = (double)a.GammaMs;
            calc.m0rks = (double)a.MRks;
            calc.heff = (double)a.Hef;
            calc.nutheight = (double)a.NutHeight;
            calc.dnom = (double)a.Dnom;
            calc.d = (double)a.D;
            calc.df = (double)a.Df;
            calc.h1 = (double)a.H0;
            calc.d0 = (double)a.D0;
            calc.tfix = (double)a.Assortment.Tfix;
            calc.tfixmin = (double)a.Assortment.Tfixmin;
            calc.tfixmax = (double)a.Assortment.Tfixmax;

            // For a catalogued material the values below override those set above. Catalogued
            // concrete replaces cmin, smin, scr and ccr with the row's limits, and the bulk row
            // supplies the resistance.
            if (!IsConcreteClass(project))
            {
                if (baseMaterial != null)
                    calc.anchorBaseMaterial = new AnchorBaseMaterialData();
                if (baseMaterial != null && project.material.category == Category.A)
                {
                    calc.cmin = (double)baseMaterial.Cmin;
                    calc.smin = (double)baseMaterial.Smin;
                    calc.scr = (double)baseMaterial.PssScr;
                    calc.ccr = (double)baseMaterial.PssCcr;
                }
                calc.anchorBulk_Strenght = new AnchorBulk_StrenghtData(bulk);
                // Mechanical families take frk, fck, fckcube and the partial factor from the
                // catalogued strength class. Other families put the temperature-selected value
                // into anchorBulk_Strenght.frk.
                if (family.Type.Contains("Mechanical") || family.AnchorType.Contains("Mechanical"))
                {
                    calc.frk = (double)bulk.F0Rk;
                    calc.fck = double.Parse(bulk.StrenghtClass.Substring(1, 2));
                    calc.fckcube = double.Parse(bulk.StrenghtClass.Substring(4, 2));
                    calc.gammafrk = (double)bulk.GammaMc;
                }
                else
                {
                    calc.anchorBulk_Strenght.frk = ByTemp(key, (double)bulk.FrkT1, (double)bulk.FrkT2, (double)bulk.FrkT3, (double)bulk.FrkT4, (double)bulk.FrkT5);
                }
            }
            return calc;
        }

        /// <summary>
        /// The report of one row, as ZALNERIA's output grid builds it: verdict, catalogue data,
        /// translations and report information filled in.
        /// </summary>
        public ZALDETIX.Pdf.Pdf BuildPdf(Base project, ResultRow row, string companyName, string reportType)
        {
            ZALDETIX.Pdf.Pdf pdf;
            if (row.E020calculate != null)
            {
                // The verdict is written into the engine result the report reads before the report
                // object is built.
                row.E020calculate.resultData.Verdict = row.verdict;
                pdf = new ZALDETIX.Pdf.Pdf(project, row.E020calculate, false, row.polishData);
            }
            else
            {
                // For ETAG 001 rows the verdict goes into finalData, which DoCalculation set to
                // the winning fixing point for calculated rows.
                row.E001calculate.finalData.Verdict = row.verdict;
                pdf = new ZALDETIX.Pdf.Pdf(project, row.E001calculate, false, row.polishData);
            }
            // Cleared after the first report, so repeating BuildPdf for the same row passes false.
            row.polishData = false;
            pdf.anchorData.PopulateAnchorStaticData(row.family, row.assortment, row.anchor);
            pdf.SetTranslationsInPdf();
            // The name is the local time to the second plus ".pdf", so two reports made within the
            // same second get the same name.
            pdf.pdfInfo.fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf";
            pdf.pdfInfo.companyName = companyName;
            pdf.pdfInfo.programVersion = typeof(DoCalc).Assembly.GetName().Version.ToString();
            // A null Version gives an empty string.
            pdf.pdfInfo.datafileVersion = (datafile.Version ?? "").Replace("engine ", "");
            pdf.pdfInfo.reportType = reportType;
            return pdf;
        }

        /// <summary>
        /// Writes the report as JSON into the MU folder and starts the report engine on it with
        /// "zaldetix"; returns the path of the PDF it wrote, or null when it failed or gave none
        /// within 10 seconds.
        /// </summary>
        public static string RunPdfEngine(ZALDETIX.Pdf.Pdf pdf)
        {
            // The JSON always goes to the same file name, so each call overwrites the previous
            // one.
            string json = Helper.Helper.MUunpackDirectory + "newpdfoutput.json";
            File.WriteAllText(json, JsonConvert.SerializeObject(pdf));
            // Success is judged by whether this file exists after the process exits.
            string output = pdf.pdfInfo.resourcesPath + pdf.pdfInfo.fileName;

            // The executable is looked up in the application's base directory. The JSON path is
            // quoted so that spaces in it survive as one argument.
            ProcessStartInfo info = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PdfEngine.exe"), "\"" + json + "\" zaldetix");
            info.WindowStyle = ProcessWindowStyle.Hidden;
            info.CreateNoWindow = true;
            try
            {
                using (Process p = Process.Start(info))
                {
                    // After 10 000 ms the process is killed and null is returned. A non-negative
                    // exit code counts only if the PDF file also exists.
                    if (!p.WaitForExit(10000))
                    {
                        p.Kill();
                        return null;
                    }
                    return p.ExitCode >= 0 && File.Exists(output) ? output : null;
                }
            }
            catch (Exception)
            {
                // Failures while starting, waiting or killing the process return null. The JSON is
                // written before the try block, so its exceptions propagate to the caller.
                return null;
            }
        }
    }
}
