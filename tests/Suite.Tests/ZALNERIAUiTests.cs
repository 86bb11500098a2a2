/*
 * Checks the ZALNERIA input pipeline from a project to calculation input.
 * Evaluation.StartEvaluation fills a ResultData with frames, beams, fixing points and per-anchor
 * loads. PreCheck.StartPreChecks returns the keys of unfit project inputs, and
 * ValidateAnchor.StartValidateAnchor returns the keys of what an anchor does not cover.
 * ZALNERIAData flattens a loaded Datafile into lists. Facade builds one fit project, and most
 * tests start from it and change one input. Each check is then expected to name exactly that key,
 * while an empty list means nothing was found.
 */
using System.Collections.Generic;
using System.Linq;
using MU.Data;
using Xunit;
using ZALNERIA;
using ZALNERIA.Calculate;
using ZALNERIA.Project;

namespace Suite.Tests
{
    public class ZALNERIAUiTests
    {
        // A 2 m x 1.5 m facade in metres, as DoCalc evaluates it: one horizontal beam with two
        // fixing points 1 m apart, each with two anchors 100 mm apart on a 100 x 200 mm plate.
        static Base Facade()
        {
            Base project = new Base(1, 2, 1.5, 0);
            project.material = new ZALNERIA.Project.BaseMaterial { category = Category.A, concreteClass = "C25/30", thickness = 250 };
            Zone zone = project.projectArea.columnList[0].zoneList[0];
            zone.frame.type = FrameType.H1;
            zone.frame.n2 = 1;
            zone.frame.gpm1 = 0.1;
            zone.support.type = SupportType.SYM_S;
            zone.support.n_support = 2;
            // ss is the fixing-point spacing in m, and the test expects 1 m between the two
            // points.
            zone.support.ss = 1;
            zone.support.plateWidth = 100;
            zone.support.plateHeight = 200;
            // s2 is the anchor spacing in mm within a fixing point.
            zone.support.s2 = 100;
            zone.panel.weight = 0.5;
            // 90 mm of eccentricity becomes the 0.09 m lever arm in the moment check below.
            zone.panel.eccentricity = 90;
            zone.windPressure = 1;
            return project;
        }

        static ResultData Evaluate(Base project)
        {
            ResultData result = new ResultData();
            // StartEvaluation fills the ResultData it is given rather than returning one.
            Evaluation.StartEvaluation(project, result);
            return result;
        }

        [Fact]
        public void EvaluationGivesEachAnchorItsLoads()
        {
            ResultData result = Evaluate(Facade());

            CalcBeam beam = result.frames.Single().beams.Single();
            // Two fixing points: the design tension of three or fewer.
            Assert.Equal(3, beam.n3, 6);
            CalcFixingPoints point = beam.support[0];
            Assert.Equal(0.5, point.position.X, 6);
            // The loaded area is 1 m of spacing × 1.5 m of height = 1.5 m².
            Assert.Equal(1.5, point.loadsArea, 6);
            // 1.5 m2 x 1 kN/m2 x 1.5; the frame weighs 0.2 kN over 3 m2 and the panel 0.5 kN/m2, x 1.3.
            Assert.Equal(2.25, point.tension, 6);
            // 1.5 × 1.3 × (0.0667 + 0.5) = 1.105 kN.
            Assert.Equal(1.5 * 1.3 * (0.2 / 3 + 0.5), point.shear, 6);
            // 1.5 × 0.5 × 1.3 × 0.09 = 0.08775 kNm.
            Assert.Equal(1.5 * 0.5 * 1.3 * 0.09, point.moment, 6);
            // Each anchor takes half the tension and half the moment over 0.9 x 100 mm, in N.
            double n = (0.5 * point.tension + 0.5 * point.moment / 0.09) * 1000;
            // Rounding avoids float noise; the two anchor heights differ by the 100 mm s2.
            Assert.Equal(new[] { 0.8, 0.7 }, point.anchors.Select(a => System.Math.Round(a.position.Y, 6)));
            Assert.All(point.anchors, a => Assert.Equal(n, a.n, 6));
            // 500 × shear in kN is half the shear in N: 500 × 1.105 = 552.5 N.
            Assert.All(point.anchors, a => Assert.Equal(500 * point.shear, a.v, 6));
        }

        [Fact]
        public void PreCheckPassesAFitProject()
        {
            Base project = Facade();
            // An empty list means the pre-check found no unfit input.
            Assert.Empty(PreCheck.StartPreChecks(project, Evaluate(project)));
        }

        [Fact]
        public void MasonryWithoutThicknessPassesPreCheckAndACoveringAnchorIsCalculated()
        {
            // The window leaves masonry without a member thickness (0).
            Base project = Facade();
            // Masonry with a catalogue ID but no thickness, which leaves thickness at 0.
            project.material = new ZALNERIA.Project.BaseMaterial { category = Category.B, ID = 1 };
            ResultData result = Evaluate(project);
            Assert.Empty(PreCheck.StartPreChecks(project, result));

            // The anchor carries base-material limits and a bulk strength, which this ETAG 020
            // validation accepts.
            AnchorData anchor = new AnchorData { anchorBaseMaterial = new AnchorBaseMaterialData { hmin = 100, smin1 = 100, smin2 = 100, cmin = 50 }, anchorBulk_Strenght = new AnchorBulk_StrenghtData(null) { frk = 1.5 } };
            Assert.Empty(ValidateAnchor.StartValidateAnchor(project, result, anchor, "ETAG 020"));
        }

        [Theory]
        [InlineData("no zone", PreCheck.NoZone)]
        [InlineData("no concrete class", PreCheck.NoConcreteClass)]
        [InlineData("no material", PreCheck.NoBaseMaterial)]
        [InlineData("no thickness", PreCheck.NoThickness)]
        [InlineData("gamma", PreCheck.SafetyFactors)]
        [InlineData("n3", PreCheck.MaxDesignTension)]
        [InlineData("frame type", PreCheck.NoFrameType)]
        [InlineData("beams", PreCheck.NoBeams)]
        [InlineData("beams outside", PreCheck.BeamsOutside)]
        [InlineData("support type", PreCheck.NoSupportType)]
        [InlineData("fixing points", PreCheck.NoFixingPoints)]
        [InlineData("fixing points outside", PreCheck.FixingPointsOutside)]
        [InlineData("plate", PreCheck.NoPlate)]
        [InlineData("anchor spacing", PreCheck.NoAnchorSpacing)]
        [InlineData("panel", PreCheck.NoPanel)]
        public void PreCheckNamesEachUnfitInput(string input, string key)
        {
            Base project = Facade();
            Zone zone = project.projectArea.columnList[0].zoneList[0];
            // Each case breaks one input of the fit facade.
            switch (input)
            {
                case "no zone": zone.isNull = true; break;
                case "no concrete class": project.material.concreteClass = ""; break;
                case "no material": project.material.category = Category.B; break;
                case "no thickness": project.material.thickness = 0; break;
                case "gamma": project.safetyFactors = new SafetyFactors { gammaG = 1.3, gammaQ = 0 }; break;
                case "n3": project.maxDesignTensionValue = new MaxDesignTensionValue { n3_3 = 3, n3_over = 0 }; break;
                // Casting -1 gives a value the enum does not define.
                case "frame type": zone.frame.type = (FrameType)(-1); break;
                case "beams": zone.frame.n2 = 0; break;
                case "beams outside": zone.frame.n2 = 3; zone.frame.s2 = 1; break;
                case "support type": zone.support.type = (SupportType)(-1); break;
                case "fixing points": zone.support.n_support = 0; break;
                case "fixing points outside": zone.support.ss = 2.5; break;
                case "plate": zone.support.plateHeight = 0; break;
                case "anchor spacing": zone.support.s2 = 0; break;
                case "panel": zone.panel.weight = -1; break;
            }
            // Assert.Equal compares sequences, so exactly one key must come back.
            Assert.Equal(new[] { key }, PreCheck.StartPreChecks(project, Evaluate(project)));
        }

        [Fact]
        public void ValidateAnchorAcceptsACoveringAnchorAndNamesWhatAnotherLacks()
        {
            Base project = Facade();
            ResultData result = Evaluate(project);
            // The anchors are exactly smin apart.
            AnchorData fit = new AnchorData { C2025 = true, fck = 25, nrkp = 5, hmin = 100, smin = 100, cmin = 50 };
            Assert.Empty(ValidateAnchor.StartValidateAnchor(project, result, fit, "ETAG 020"));

            // Not approved for C25/30, no temperature range, thicker member, wider spacing and edge
            // distance than the facade gives (anchors 100 mm apart, 500 mm from the side edges).
            AnchorData unfit = new AnchorData { C1215 = true, fck = 25, nrkp = -1, hmin = 300, smin = 150, cmin = 600 };
            // The keys are compared as a sequence, so their order here is the order the validation
            // reports them in.
            Assert.Equal(new[] { ValidateAnchor.ConcreteClass, ValidateAnchor.Temperature, ValidateAnchor.Thickness, ValidateAnchor.Spacing, ValidateAnchor.EdgeDistance },
                ValidateAnchor.StartValidateAnchor(project, result, unfit, "ETAG 020"));

            // A catalogued masonry the anchor has no rows for; ETAG 001 anchors are for concrete only.
            project.material = new ZALNERIA.Project.BaseMaterial { category = Category.B, ID = 1, thickness = 250 };
            Assert.Equal(new[] { ValidateAnchor.BaseMaterial }, ValidateAnchor.StartValidateAnchor(project, result, fit, "ETAG 020"));
            // The ETAG 001 overload takes a calculation instead of AnchorData and still reports
            // only BaseMaterial for this masonry.
            Assert.Equal(new[] { ValidateAnchor.BaseMaterial }, ValidateAnchor.StartValidateAnchor(project, new ZALNERIA.ACP.Calculate.Calculate(), "ETAG 001"));
        }

        [Fact]
        public void DatafileFlattensIntoTheCalculationLists()
        {
            string folder = TestData.NewFolder();
            Datafile datafile = new Datafile(TestData.Build(folder, "mudatafile.sqlite", "mudatafile.sql"));
            datafile.Load();

            ZALNERIAData data = new ZALNERIAData(datafile);

            // Every anchor of every family appears once in the flat list.
            Assert.Equal(datafile.families.Sum(f => f.anchors.Count), data.anchors.Count);
            Assert.Equal(data.anchors.Sum(a => a.assortments.Count), data.assortments.Count);
            Assert.Equal(6, data.bulkStrenghts.Count);
            // Anchor 1 has bulk-strength rows for base materials 1, 2 and 3, in that order.
            Assert.Equal(new[] { 1, 2, 3 }, data.anchorBulk_Strengths.Where(x => x.AnchorID == 1).Select(x => x.BaseMaterialID));
        }
    }
}
