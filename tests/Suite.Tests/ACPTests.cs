/*
 * Runs the ACP anchor engine on one fixing point with a single anchor and checks which design
 * check decides the outcome. SampleFamily loads the sample datafile and selects an anchor and
 * assortment, and Engine copies that anchor's catalogue values into a fresh calculation, builds
 * one frame, beam, fixing point and anchor, and returns it without running it. Each test then
 * calls StartCalc with "zalneria"; the tests expect 1 for a passing design, 0 for a failing one
 * and -1 when capacity design stops the run, and read finalData or finalDataList for the check
 * behind the verdict. ReportModelTests reuses both helpers.
 */
using System.Linq;
using MU.Data;
using Xunit;
using ZALNERIA.Calculate;
using ZALNERIA.Project;
using Acp = ZALNERIA.ACP.Calculate;

namespace Suite.Tests
{
    public class ACPTests
    {
        // The first anchor of the sample datafile's ETAG 001 family (concrete), with its first assortment.
        internal static Family SampleFamily()
        {
            // Each call loads its own Datafile, so the Family objects returned by separate calls
            // are separate objects.
            var datafile = new Datafile(TestData.Build(TestData.NewFolder(), "mudatafile.sqlite", "mudatafile.sql"));
            datafile.Load();
            // First throws if no family's Assessment contains "ETAG 001".
            Family family = datafile.families.First(f => f.Assessment.Contains("ETAG 001"));
            // Engine and PopulateAnchorStaticData read the anchor and assortment through
            // family.Anchor, so both must be set here; index 0 throws on an empty list.
            family.Anchor = family.anchors[0];
            family.Anchor.Assortment = family.Anchor.assortments[0];
            return family;
        }

        // One fixing point with one anchor, loads in N, filled as DoCalc fills it for concrete
        // C20/25 given by class (method 'A', 'B' or 'C') or a prestressed slab ('P'). edgeXn is the
        // distance in mm of a LEFT border (the xn edge) from the anchor; the other edges are far.
        internal static Acp.Calculate Engine(char method, double n, double vx, double edgeXn = 5000, int H = 300)
        {
            Anchor a = SampleFamily().Anchor;
            // Only 'B' and 'C' set a method flag; 'A' and 'P' leave both false, and 'P' is told
            // apart only by the second argument the tests pass to StartCalc.
            var calc = new Acp.Calculate { Diviation = 1, methodB = method == 'B', methodC = method == 'C', anchorType = "Mechanical", psic = 1 };
            calc.localAcpProject.Concrete.Quality = "C20/25";
            calc.fck = 20;
            calc.fckcube = 25;
            calc.gammanrks = (double)a.AGammanrks; calc.gammanrkp = (double)a.AGammanrkp; calc.gammanrkc = (double)a.AGammanrkc;
            calc.gammavrks = (double)a.AGammavrks; calc.gammavrkc = (double)a.AGammavrkc; calc.gammavrkcp = (double)a.AGammavrkcp;
            // ncrkp and nrkp both take ANrkp.
            calc.gammacrsp = (double)a.AGammacrsp; calc.nrks = (double)a.ANrks; calc.ncrkp = calc.nrkp = (double)a.ANrkp;
            calc.k3 = (double)a.AK; calc.scrn = (double)a.AScrn; calc.ccrn = (double)a.ACcrn; calc.scrsp = (double)a.AScrsp;
            calc.ccrsp = (double)a.ACcrsp; calc.lf = (double)a.Alf; calc.n0rksp = (double)a.N0rksp; calc.hmin = (double)a.Hmin;
            // Method A takes ACmag and ASmag, every other method takes the CB_ values; each value
            // goes into two fields.
            calc.cccr = calc.ccr = (double)(method == 'A' ? a.ACmag : a.CB_Ccr);
            calc.scr = calc.sccr = (double)(method == 'A' ? a.ASmag : a.CB_Scr);
            calc.gammafrk = (double)a.BC_C1620_GammaMc;
            // frk and fcrk both take the C16/20 value.
            calc.frk = calc.fcrk = (double)a.BC_F0Rk_C1620;
            calc.vrks = (double)a.AVrks; calc.gammam0rks = (double)a.GammaMs; calc.m0rks = (double)a.MRks;
            calc.heff = (double)a.Hef; calc.dnom = (double)a.Dnom; calc.d = (double)a.D; calc.df = (double)a.Df; calc.d0 = a.D0;

            // The zalneria caller gives lengths in m.
            var zone = new CalcZone { frameType = "H1" };
            zone.edgeList.Add(new CalcProjectEdge { border = BorderSide.LEFT });
            calc.projectData.columnList.Add(new CalcColumn());
            calc.projectData.columnList[0].zoneList.Add(zone);
            // With a negative materialID, the ACP PdfAnchor constructor sets frk to 0 and never
            // reads anchorBulk_Strenght, which Engine leaves unset.
            calc.projectData.material.materialID = -1;
            // H is in mm; the default is 300, and the splitting test passes 100.
            calc.projectData.material.Thickness = H;
            // The mm edge distance becomes a negative boundary in m: the default 5000 gives -5,
            // the same distance as the other three sides, while 50 gives -0.05.
            var frame = new CalcFrame(0, 0, false) { cxn = -edgeXn / 1000, cxp = 5, cyn = -5, cyp = 5 };
            var beam = new CalcBeam(0) { n3 = 3 };
            var point = new CalcFixingPoints(0, 0, 0.1, 0.1);
            // v holds the size of the shear, so a vx of -500 gives v = 500.
            point.anchors.Add(new CalcAnchor(0, 0) { n = n, vx = vx, v = System.Math.Abs(vx) });
            beam.support.Add(point);
            frame.beams.Add(beam);
            calc.framesList.Add(frame);
            return calc;
        }

        [Fact]
        public void MethodAPassesSmallLoadAndFailsLargeOne()
        {
            Acp.Calculate small = Engine('A', 1000, -500), large = Engine('A', 20000, -500);
            Assert.Equal(1, small.StartCalc("zalneria", false));
            Assert.Equal(0, large.StartCalc("zalneria", false));
            Assert.True(small.finalDataList[0].totalCombined.approved);
            // A failed tension check shows as a tension ratio above 1.
            Assert.True(large.finalDataList[0].totalCombined.betaTensionMaxPDF > 1);
        }

        [Fact]
        public void TensionAboveOneFailsThoughTheInteractionValueIsBelow100()
        {
            Acp.Calculate calc = Engine('A', 6500, 0);
            Assert.Equal(0, calc.StartCalc("zalneria", false));
            // The combined value is limited at 100 and the tension ratio at 1, so tension alone
            // fails the design here.
            Assert.True(calc.finalData.totalCombined.betaTensionMaxPDF > 1 && calc.finalData.totalCombined.betaCombinedMaxPDF <= 100);
        }

        [Fact]
        public void MethodsBAndCAndPrestressedSlabsRunTheSimplifiedCheck()
        {
            foreach (char method in "BCP")
            {
                Acp.Calculate small = Engine(method, 500, -500), large = Engine(method, 20000, 0);
                // Only the prestressed slab passes true.
                Assert.Equal(1, small.StartCalc("zalneria", method == 'P'));
                Assert.Equal(0, large.StartCalc("zalneria", method == 'P'));
                // Method C stores its check in methodCVerifications; B and P both store theirs in
                // methodBVerifications.
                Acp.ConcreteConeFailure check = method == 'C' ? large.finalData.methodCVerifications : large.finalData.methodBVerifications;
                // One anchor gives exactly one betaf entry.
                Assert.Single(check.betaf);
                Assert.True(check.betaf[0] > 1);
            }
        }

        [Fact]
        public void EdgeCheckDecidesShearNearTheEdge()
        {
            Acp.Calculate far = Engine('A', 0, -6000), near = Engine('A', 0, -6000, 50);
            Assert.Equal(1, far.StartCalc("zalneria", false));
            Assert.Equal(0, near.StartCalc("zalneria", false));
            // Single throws unless there is exactly one edge case with exactly one failure body.
            Acp.FailureBody body = near.finalData.edgeCaseList.Single().shearFailBodyList.Single();
            // c1 equals the 50 mm edge distance given to Engine.
            Assert.Equal(50, body.c1, 6);
            Assert.True(body.betasedge > 1.2);
            // At 5000 mm no edge case is produced.
            Assert.Empty(far.finalData.edgeCaseList);
        }

        [Fact]
        public void SplittingCheckDecidesTensionInAThinMember()
        {
            // Both anchors sit 50 mm from the edge; only the member thickness differs, 300 mm
            // against 100 mm.
            Acp.Calculate thick = Engine('A', 5900, 0, 50), thin = Engine('A', 5900, 0, 50, 100);
            Assert.Equal(1, thick.StartCalc("zalneria", false));
            Assert.Equal(0, thin.StartCalc("zalneria", false));
            Acp.BetasOnSingleAnchors betas = thin.finalData.totalCombined.betasOnSingleAnchors;
            // Splitting alone exceeds 1, so it is what fails the thin member.
            Assert.True(betas.betansplit[0] > 1 && betas.betanpullout[0] < 1 && betas.betanccone[0] < 1);
        }

        [Fact]
        public void CombinedCheckFailsTensionAndShearThatPassAlone()
        {
            Assert.Equal(1, Engine('A', 5400, 0).StartCalc("zalneria", false));
            Assert.Equal(1, Engine('A', 0, -7000).StartCalc("zalneria", false));
            Acp.Calculate both = Engine('A', 5400, -7000);
            Assert.Equal(0, both.StartCalc("zalneria", false));
            // Each load passes alone, so the failure comes from the combined formula.
            Assert.Equal(1, both.finalData.totalCombined.combinedUsedFormula);
        }

        [Fact]
        public void CapacityDesignBStopsAtTooSmallARotation()
        {
            // Weak steel keeps the strength conditions; the rotation over 100 mm of an 8 mm anchor
            // at 1000 N is 100 x (1000 / 50.27) / 210000 = 0.00947.
            foreach (decimal required in new[] { 0.009m, 0.01m })
            {
                Acp.Calculate calc = Engine('A', 1000, 0);
                // 0.00947 lies between 0.009 and 0.01, so the two required values fall on either
                // side of it.
                calc.nrks = 1;
                calc.localAcpProject.Seismic.Enabled = true;
                calc.localAcpProject.Seismic.CapacityDesign = "b";
                calc.localAcpProject.Seismic.strLenght = 100;
                calc.localAcpProject.Seismic.requiredRotation = required;
                // A required rotation of 0.009 is below 0.00947 and the run goes on; 0.01 is above
                // it and StartCalc returns -1.
                Assert.Equal(required < 0.0095m, calc.StartCalc("zalneria", false) != -1);
            }
        }
    }
}
