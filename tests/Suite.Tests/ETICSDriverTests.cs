/*
 * Runs DoCalc.DoCalculation on a sample project and the ETICS sample datafile, then reads each
 * size's outcome from the static DoCalc.calcResults. The tests cover the approved, rejected and
 * unsuitable sizes, the reason code each data rule adds, and how failing prechecks stop the run
 * and leave error messages in OutputManager. Each test builds a new project and datafile, and the
 * tests expect each run to leave only its own results in the shared list.
 */
using System.Collections.Generic;
using System.Linq;
using ETICS;
using ETICS.Data;
using ETICS.Project;
using Xunit;

namespace Suite.Tests
{
    public class ETICSDriverTests
    {
        private static Datafile SampleDatafile()
        {
            Datafile datafile = new Datafile(TestData.Build(TestData.NewFolder(), "eticsdatafile.sqlite", "eticsdatafile.sql"));
            datafile.Load();
            return datafile;
        }

        // Concrete (material 1, strength 1), drilled rotary, anchors 500 x 500 mm under 1.8 kN/m².
        private static Base SampleProject()
        {
            Base project = new Base(ApplicationType.ETICS);
            project.baseMaterial.ID = 1;
            project.baseMaterial.bulkStrengthID = 1;
            project.projectArea.layout.s1 = 500;
            project.projectArea.layout.s2 = 500;
            project.loads.N = 1.8;
            return project;
        }

        /// <summary>
        /// Single throws if a size is missing or listed twice, so every lookup also checks that
        /// there is exactly one result per anchor ID.
        /// </summary>
        private static CalcResult Size(int id)
        {
            return DoCalc.calcResults.Single(x => x.product.anchor.ID == id);
        }

        [Fact]
        public void SizesComeOutApprovedRejectedOrUnsuitable()
        {
            Assert.True(DoCalc.DoCalculation(SampleProject(), SampleDatafile()));

            Assert.Equal(3, DoCalc.calcResults.Count);
            // ned = 1.8 kN/m² x 1.5 x 0.25 m² = 0.675 kN against Nrd 1.2 / 2 = 0.6 kN.
            CalcResult rejected = Size(1);
            // A size that was calculated has no reasons even though it fails. Here 0.675 / 0.6 =
            // 112.5 percent gives verdict 0.
            Assert.Empty(rejected.reasons);
            Assert.Equal(0.25, rejected.evalData.tribarea, 6);
            Assert.Equal(0.675, rejected.evalData.ned, 6);
            Assert.Equal(112.5, rejected.result.beta, 6);
            Assert.Equal(0, rejected.result.verdict);
            Assert.Equal("S8-115", rejected.product.winningAssortment.ArticleCode);
            Assert.Equal(1, rejected.product.anchor_bulkStrength.ID);
            // Against Nrd 1.5 / 2 = 0.75 kN.
            Assert.Equal(1, Size(2).result.verdict);
            Assert.Equal(90, Size(2).result.beta, 6);
            Assert.Equal("S10-155", Size(2).product.winningAssortment.ArticleCode);
            // Size 3 is hammered only.
            Assert.Equal(new List<int> { DoCalc.ReasonDrillMode }, Size(3).reasons);
            // An unsuitable size still names an assortment, but it is read from assortment, not
            // from product.winningAssortment.
            Assert.Equal("N8-095", Size(3).assortment.ArticleCode);
        }

        /// <summary>
        /// Each case changes one input of the sample project, names the size to look at and gives
        /// the exact reason list expected. An empty list means the change leaves that size in the
        /// calculation. Several rules can fire at once, as the solid-brick strength case for size 3
        /// shows, and the list keeps them in the order category, base material, bulk strength.
        /// </summary>
        [Theory]
        [InlineData("category", 2, new[] { DoCalc.ReasonCategory })]
        [InlineData("strength", 2, new[] { DoCalc.ReasonBulkStrength })]
        [InlineData("strength", 3, new[] { DoCalc.ReasonCategory, DoCalc.ReasonBaseMaterial, DoCalc.ReasonBulkStrength })]
        [InlineData("concrete C12/15", 1, new int[0])]
        [InlineData("concrete C16/20", 1, new[] { DoCalc.ReasonConcreteClass })]
        [InlineData("spacing", 1, new[] { DoCalc.ReasonSpacing })]
        [InlineData("edge", 1, new[] { DoCalc.ReasonEdgeDistance })]
        [InlineData("thickness", 1, new[] { DoCalc.ReasonThickness })]
        [InlineData("thin skin", 1, new int[0])]
        [InlineData("thin skin", 2, new[] { DoCalc.ReasonThickness })]
        [InlineData("thin skin", 3, new[] { DoCalc.ReasonThinSkin })]
        [InlineData("length", 3, new[] { DoCalc.ReasonLength })]
        public void EachRuleOfTheDataRulesOutASize(string change, int size, int[] reasons)
        {
            Base project = SampleProject();
            ETICS.Project.BaseMaterial material = project.baseMaterial;
            switch (change)
            {
                case "category":
                    material.category = Category.C;
                    break;
                case "strength":
                    // Solid brick in a strength class size 2 has no values for.
                    material.ID = 2;
                    material.bulkStrengthID = 2;
                    material.category = Category.B;
                    material.drillMode = DrillMode.HAMMER;
                    break;
                case "concrete C12/15":
                case "concrete C16/20":
                    // ID -1 on both fields selects no datafile material, so only the concrete
                    // class describes the base. Substring(9) drops the nine characters of
                    // "concrete ", which leaves C12/15 or C16/20. Size 1 has C12/15 values in the
                    // datafile but none for C16/20.
                    material.ID = -1;
                    material.bulkStrengthID = -1;
                    material.concreteClass = change.Substring(9);
                    break;
                case "spacing":
                    project.projectArea.layout.s1 = 90;
                    break;
                case "edge":
                    project.projectArea.layout.cMin = 90;
                    break;
                case "thickness":
                    material.thickness = 90;
                    break;
                case "thin skin":
                    material.specialCase = true;
                    material.thickness = 45;
                    material.drillMode = DrillMode.HAMMER;
                    material.category = Category.A;
                    // Size 1 is drilled rotary only, so it is checked with the other drill mode.
                    if (size == 1)
                    {
                        material.drillMode = DrillMode.ROTATORY;
                    }
                    break;
                case "length":
                    // Hammer drilling is set so that size 3, which is hammered only, is not
                    // already ruled out by its drill mode, and the length reason shows alone.
                    project.projectArea.eticsLayers.hd = 100;
                    material.drillMode = DrillMode.HAMMER;
                    break;
            }

            Assert.True(DoCalc.DoCalculation(project, SampleDatafile()));
            Assert.Equal(reasons, Size(size).reasons);
        }

        [Fact]
        public void AFailedPrecheckStopsTheCalculation()
        {
            Base project = SampleProject();
            // A zero load fails the prechecks. DoCalculation then returns false, computes no size
            // and leaves a single error, word 1076.
            project.loads.N = 0;

            Assert.False(DoCalc.DoCalculation(project, SampleDatafile()));
            Assert.Empty(DoCalc.calcResults);
            Assert.Equal(new List<string> { Helper.Helper.getWords("1076") }, OutputManager.OutputManager.GetMessages(OutputManager.Level.Error));
        }

        [Fact]
        public void PrechecksReportEachFailingInput()
        {
            Base project = new Base(ApplicationType.PROFILES);
            project.baseMaterial.thickness = 30;
            project.projectArea.eticsLayers.hd = 0;
            project.projectArea.eticsLayers.tProfile = 0;
            project.projectArea.layout.s2 = 0;
            project.projectArea.layout.cMin = 0;
            // Cleared before each StartPrechecks call, so each assertion sees only the messages of
            // its own call.
            OutputManager.OutputManager.Clear();
            Prechecks.StartPrechecks(project);
            // Each failing input adds its own message, in the order 1071 to 1076. 1076 is the word
            // a zero load gives in the test above, and this project's load is left as constructed.
            Assert.Equal(new[] { "1071", "1072", "1073", "1074", "1075", "1076" }.Select(x => Helper.Helper.getWords(x)), OutputManager.OutputManager.GetMessages(OutputManager.Level.Error));

            project.baseMaterial = null;
            OutputManager.OutputManager.Clear();
            Prechecks.StartPrechecks(project);
            // With no base material the first message is 1070, and only that first message is
            // checked.
            Assert.Equal(Helper.Helper.getWords("1070"), OutputManager.OutputManager.GetMessages(OutputManager.Level.Error)[0]);

            OutputManager.OutputManager.Clear();
            Prechecks.StartPrechecks(SampleProject());
            Assert.Empty(OutputManager.OutputManager.GetMessages(OutputManager.Level.Error));
        }
    }
}
