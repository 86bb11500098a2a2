/*
 * Builds the ETICS sample datafile from data/eticsdatafile.sql into a new folder, loads it, and
 * checks its tree of families, sizes, assortments, bulk strengths and materials. It also checks
 * how the texts follow the selected language. Load is public and static because the report test
 * reuses it.
 */
using System.Linq;
using ETICS.Data;
using Xunit;

namespace Suite.Tests
{
    public class ETICSDataTests
    {
        public static Datafile Load()
        {
            var datafile = new Datafile(TestData.Build(TestData.NewFolder(), "eticsdatafile.sqlite", "eticsdatafile.sql"));
            datafile.Load();
            return datafile;
        }

        [Fact]
        public void DatafileLoadsFamiliesSizesAssortmentsAndMaterials()
        {
            var datafile = Load();
            Assert.Equal("ETICS sample datafile", datafile.Name);
            // The families come in datafile order with the screw family first. The driver and
            // report tests rely on families[0] being that family and on its first size holding
            // S8-115 and then S8-135.
            Assert.Equal(new[] { "Screwed-in", "Hammered-in" }, datafile.families.Select(f => f.Type));
            var screw = datafile.families[0];
            Assert.Equal(2, screw.anchors.Count);
            Assert.Equal(new[] { "S8-115", "S8-135" }, screw.anchors[0].assortments.Select(a => a.ArticleCode));
            Assert.Equal(135m, screw.anchors[0].assortments[1].La);
            Assert.Equal(4, screw.anchors[0].anchor_bulkStrengths.Count);
            Assert.Equal("Hammer", screw.anchors[0].anchor_bulkStrengths[1].DrillMode);
            Assert.Equal(3, screw.anchors[0].anchor_baseMatarials.Count);
            // the C12/15 values come from the size row; a size without the flag has none
            Assert.Equal(0.6m, screw.anchors[0].anchor_bulkStrength_C1215.NrkTS);
            Assert.Null(screw.anchors[1].anchor_bulkStrength_C1215);
            Assert.Equal(new[] { "A", "B", "C" }, datafile.materials.Select(m => m.Category));
            Assert.Equal(2, datafile.materials[1].bulk_strengthList.Count);
            Assert.Equal(2, datafile.helpItems.Count);
        }

        [Fact]
        public void TextsFollowTheEticsLanguageAndFallBackToEnglish()
        {
            var datafile = Load();
            var screw = datafile.families[0];
            try
            {
                // The texts follow ETICSselectedLanguage, a Helper static, each time a property is
                // read. Setting it here changes the texts of objects already loaded, and the same
                // screw object reads English again after the reset.
                Helper.Helper.ETICSselectedLanguage = new CommonData.Language { ID = 2 };
                Assert.Equal("Tassello a vite S", screw.Anchor);
                Assert.Equal("S 8", screw.anchors[0].Name_Size);
                Assert.Equal("Tassello a vite 8 mm", screw.anchors[0].Text);
                // an empty text in the selected language keeps the English one
                Assert.Equal("S 10", screw.anchors[1].Name_Size);
                Assert.Equal("Hammered-in anchor for ETICS", datafile.families[1].Description);
            }
            finally
            {
                // Restored in finally, so a failed assertion cannot leave Italian selected for the
                // later tests that share this static.
                Helper.Helper.ETICSselectedLanguage = new CommonData.Language { ID = 1 };
            }
            Assert.Equal("Screw anchor 8 mm", screw.anchors[0].Text);
        }
    }
}
