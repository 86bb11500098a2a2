/*
 * Drives the facade calculation directly rather than through DoCalc. LoadFamily picks one anchor
 * and size from a freshly built datafile. NewCalc fills a Calculate with one real zone plus a null
 * zone, and one frame holding one beam with one fixing point of two anchors. It then adds the
 * anchor data for either concrete or masonry. StartCalc("zalneria") returns 1 for a pass, 0 for a
 * failure and 2 for the rejection under unfilled joints; each test then reads the per-fixing-point
 * and per-zone results from resultData.
 */
using System.Linq;
using MU.Data;
using Xunit;
using ZALNERIA.Calculate;
using ZALNERIA.Project;

namespace Suite.Tests
{
    // The engine fed as DoCalc feeds it: a one-zone facade 2 m x 1.5 m (geometry in m, loads in N)
    // and the 10 mm frame anchor of the sample datafile (ETAG 020 family), project at 24/40 °C
    // (TempKey 1).
    public class ZALNERIACalcTests
    {
        /// <summary>
        /// Single throws unless there is exactly one ETAG 020 family and one anchor with ID 2. The
        /// chosen Anchor and its first Assortment are stored on the family because NewCalc reads
        /// family.Anchor.
        /// </summary>
        private static Family LoadFamily()
        {
            var datafile = new Datafile(TestData.Build(TestData.NewFolder(), "mudatafile.sqlite", "mudatafile.sql"));
            datafile.Load();
            Family family = datafile.families.Single(x => x.Assessment.Contains("ETAG 020"));
            family.Anchor = family.anchors.Single(x => x.ID == 2);
            family.Anchor.Assortment = family.Anchor.assortments[0];
            return family;
        }

        // materialID >= 0: catalogued masonry; -1: concrete C16/20 by class.
        private static Calculate NewCalc(Family family, int materialID, double x1, double x2, double n, double vx1, double vx2)
        {
            Anchor a = family.Anchor;
            var calc = new Calculate();
            calc.projectData.safetyFactors.gammaG = 1.3;
            calc.projectData.safetyFactors.gammaQ = 1.5;
            calc.projectData.material.materialID = materialID;
            calc.projectData.material.jointsType = Joints.FILLED.ToString();
            calc.projectData.material.jointsVisibility = true;
            calc.projectData.material.Thickness = 200;
            calc.projectData.columnList.Add(new CalcColumn());
            // Frame stress 160 and section modulus 1000 give the mrdc of 160 · 1000 · 1000 that
            // the frame test asserts.
            var zone = new CalcZone { frameType = "H1", width = 2, height = 1.5, supportSpacing = 1, supportNumber = 2, frameSpacing2 = 0.5, frameStress = 160, elasticSectionModulus = 1000, windPressure = 1 };
            // With borders on both sides of the 2 m zone, an anchor at x 0.6 m lies 600 mm from
            // the left edge and 1400 mm from the right, the two c1 values the concrete test
            // expects.
            zone.edgeList.Add(new CalcProjectEdge { border = BorderSide.LEFT, type = BorderType.BORDER });
            zone.edgeList.Add(new CalcProjectEdge { border = BorderSide.RIGHT, type = BorderType.BORDER });
            calc.projectData.columnList[0].zoneList.Add(zone);
            // The null zone stays in the list so that the frame test can show it gets no result
            // entry.
            calc.projectData.columnList[0].zoneList.Add(new CalcZone { isNull = true });

            var frame = new CalcFrame(0, 0, false) { cxn = 0, cxp = 2, cyn = 0, cyp = 1.5 };
            var beam = new CalcBeam(0.75) { n3 = 3 };
            var fixingPoint = new CalcFixingPoints(new Point(x1, 0.75), 0.1, 0.1);
            // The first anchor sits at height 0.75 and the second at 0.85. With x1 = x2 = 0.6 they
            // are 100 mm apart; 0.6 and 1.6 put them √(1000² + 100²) ≈ 1005 mm apart, beyond ccr,N
            // 140 mm. v takes |vx|, so a vx of -50 gives 50.
            fixingPoint.anchors.Add(new CalcAnchor(x1, 0.75) { n = n, vx = vx1, v = System.Math.Abs(vx1) });
            fixingPoint.anchors.Add(new CalcAnchor(x2, 0.85) { n = n, vx = vx2, v = System.Math.Abs(vx2) });
            beam.support.Add(fixingPoint);
            frame.beams.Add(beam);
            calc.resultData.frames.Add(frame);

            var d = new AnchorData();
            d.assortment = new AssortmentData(family);
            d.assessment = family.Assessment;
            d.dnom = (double)a.Dnom;
            d.hnom = (double)a.Hnom;
            d.cmin = (double)a.Cmin;
            // The concrete branch reads the anchor's C16/20 values and uses GammaMc both for shear
            // and for gammaMc itself; the masonry branch sets only gammaMs plus the bulk strength
            // data.
            if (materialID < 0)
            {
                d.fckcube = 20;
                d.tensGammaMc = (double)a.C1620GammaMc;
                d.ccrn = (double)a.CcrN_C1620;
                d.smin = (double)a.SminC1620;
                d.shearGammaMs = (double)a.ShearGammaMs;
                d.shearGammaMc = d.gammaMc = (double)a.GammaMc;
                d.nrkp = (double)a.C1620T1;
                d.tensGammaMs = (double)a.TensGammaMs;
                d.nrks = (double)a.TensNrks;
                d.vrks = (double)a.ShearVrks;
                d.mrks = (double)a.MRks;
            }
            else
            {
                d.gammaMs = (double)a.GammaMs;
                // Single throws unless the anchor has exactly one bulk strength row for the chosen
                // material.
                AnchorBulk_Strenght bulk = a.bulkstrengths.Single(x => x.BaseMaterialID == materialID);
                d.anchorBulk_Strenght = new AnchorBulk_StrenghtData(bulk) { frk = (double)bulk.FrkT1 };
            }
            calc.anchorData = d;
            return calc;
        }

        [Fact]
        public void MasonryAnchorPassesASmallLoadAndFailsALargeOne()
        {
            Family family = LoadFamily();
            Calculate small = NewCalc(family, 1, 1.0, 1.0, 200, 100, 100);
            Assert.Equal(1, small.StartCalc("zalneria"));
            // frd = alphaRed 1 * frk 2.0 kN * 1000 / 2.5 = 800 N per anchor.
            Assert.Equal(800, small.resultData.frames[0].beams[0].support[0].frd, 6);
            // The combined ratio is √(200² + 100²) / 800 = 223.6 / 800 ≈ 0.280. With 1000 N it
            // becomes 1005 / 800 ≈ 1.26, so the second run fails.
            Assert.Equal(System.Math.Sqrt(200 * 200 + 100 * 100) / 800, small.resultData.maxTotalBeta, 6);

            Assert.Equal(0, NewCalc(family, 1, 1.0, 1.0, 1000, 100, 100).StartCalc("zalneria"));
        }

        [Fact]
        public void UnfilledJointsRejectOnlyAGroupAbove2kN()
        {
            Family family = LoadFamily();
            Calculate small = NewCalc(family, 1, 1.0, 1.0, 200, 100, 100), large = NewCalc(family, 1, 1.0, 1.0, 2100, 100, 100);
            // Both projects switch to unfilled joints after NewCalc. The 2100 N run would already
            // exceed the 800 N frd, yet StartCalc returns 2 rather than 0, so the joint rule
            // decides the result.
            small.projectData.material.jointsType = large.projectData.material.jointsType = Joints.NOT_FILLED.ToString();
            Assert.Equal(1, small.StartCalc("zalneria"));
            Assert.Equal(2, large.StartCalc("zalneria"));
        }

        [Fact]
        public void ConcreteRouteForNegativeMaterialID()
        {
            Family family = LoadFamily();
            Calculate small = NewCalc(family, -1, 0.6, 0.6, 300, 100, -50);
            Assert.Equal(1, small.StartCalc("zalneria"));
            CalcFixingPoints fp = small.resultData.frames[0].beams[0].support[0];
            // Pull-out: 0.3 kN * 1.8 / 2.5 kN.
            Assert.Equal(0.3 * 1.8 / 2.5, fp.maxBetaPullout, 6);
            // Both anchors, 100 mm apart, share one cone (ccr,N 140 mm); the shear is checked
            // against the left and the right edge, each with its own distance.
            Assert.Single(fp.concreteConeFailure.anchorGroups);
            var edges = fp.concreteEdgeFailure.anchorGroups[0].edgeGroup;
            Assert.Equal(new[] { 600.0, 1400.0 }, edges.Select(x => System.Math.Round(x.c1)));

            // At 1500 N the pull-out ratio becomes 1.5 · 1.8 / 2.5 = 1.08, above 1, and the run
            // fails.
            Assert.Equal(0, NewCalc(family, -1, 0.6, 0.6, 1500, 100, -50).StartCalc("zalneria"));
        }

        [Fact]
        public void AnchorsFartherApartThanTheCriticalSpacingMakeSeparateCones()
        {
            Calculate calc = NewCalc(LoadFamily(), -1, 0.6, 1.6, 300, 0, 0);
            calc.StartCalc("zalneria");
            var groups = calc.resultData.frames[0].beams[0].support[0].concreteConeFailure.anchorGroups;
            Assert.Equal(2, groups.Count);
            // Each cone then carries one anchor's 300 N on its own.
            Assert.All(groups, g => Assert.Equal(300, g.nsdg));
        }

        [Fact]
        public void FrameChecksRunPerZoneAndBendingFollowsTheWindLoad()
        {
            Family family = LoadFamily();
            foreach (double wind in new[] { 1.0, 2.0 })
            {
                Calculate calc = NewCalc(family, 1, 1.0, 1.0, 200, 100, 100);
                calc.projectData.frameBendingResistanceVerification = true;
                calc.projectData.frameElasticDeflectionVerification = true;
                calc.projectData.frameCond = FrameCondition.HH;
                calc.projectData.columnList[0].zoneList[0].windPressure = wind;
                calc.StartCalc("zalneria");

                // The null zone gets no entry.
                Assert.Single(calc.resultData.frameDeflections);
                FrameVerification bending = Assert.Single(calc.resultData.frameBending);
                // Span 1 m, beam spacing 0.5 m: q = 1000 * 500 * wind * 1.5 * 0.001, M = q l² / 8.
                Assert.Equal(750 * wind * 1000 * 1000 / 8, bending.msds, 3);
                Assert.Equal(160 * 1000 * 1000, bending.mrdc, 3);
                // M is 93.75 × 10⁶ · wind against an mrdc of 160 × 10⁶. Wind 1 passes, while wind
                // 2 gives 187.5 × 10⁶ and fails; the break-even lies near 1.71, so wind < 1.5
                // separates the two cases.
                Assert.Equal(wind < 1.5, bending.mrdc > bending.msds);
            }
        }
    }
}
