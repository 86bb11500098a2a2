/*
 * Builds the MU sample datafile from data/mudatafile.sql, loads it through MU.Data.Datafile, and
 * checks the version, the base materials and the help items. It then checks the two families with
 * their anchors, assortments, base materials, bulk strengths and temperatures, each attached to
 * its own parent.
 */
using System.Linq;
using MU.Data;
using Xunit;

namespace Suite.Tests
{
    public class MUDataTests
    {
        [Fact]
        public void SampleDatafileLoadsItsCatalogue()
        {
            string path = TestData.Build(TestData.NewFolder(), "mudatafile.sqlite", "mudatafile.sql");
            var datafile = new Datafile(path.Replace('/', '\\'));
            datafile.Load();

            Assert.Equal("engine 1.0", datafile.Version);
            Assert.Equal(4, datafile.basematerials.Count);
            // The categories are sorted before the comparison, so the test holds whatever order
            // the datafile loads them in.
            Assert.Equal(new[] { "a", "b", "c", "d" }, datafile.basematerials.Select(x => x.Category).OrderBy(x => x));
            Assert.Equal(2, datafile.basematerials.Single(x => x.ID == 1).bulkstrenghts.Count);
            Assert.Equal(3, datafile.helpItems.Count);

            Family masonry = datafile.families.Single(x => x.Assessment == "ETAG 020");
            Family concrete = datafile.families.Single(x => x.Assessment == "ETAG 001");
            Assert.True(masonry.C1215 && masonry.C1620 && !masonry.PrestressedSlabs);
            Assert.True(concrete.PrestressedSlabs && concrete.DesignMethods.Contains("A"));

            // Each child sits under its own parent only.
            Anchor anchor = masonry.anchors.Single(x => x.ID == 2);
            Assert.All(masonry.anchors, x => Assert.Equal(masonry.ID, x.FamilyID));
            // Anchor 2 holds only assortments 3 and 4, so no assortment of another anchor is
            // attached to it.
            Assert.Equal(new[] { 3, 4 }, anchor.assortments.Select(x => x.ID));
            Assert.Equal(30.0, anchor.assortments[0].Tfixmax);
            Assert.Equal(10.0, anchor.D0);
            Assert.Equal(2.0m, anchor.C1215T1);
            Assert.Equal(new[] { 1, 2, 3 }, anchor.basematerials.Select(x => x.MaterialID));
            Assert.Equal(2.0m, anchor.bulkstrengths.Single(x => x.BaseMaterialID == 1).FrkT1);
            // Temperatures and base materials also hang on the family itself, apart from those of
            // its anchors.
            Assert.Equal(new[] { 1, 2 }, masonry.temperatures.Select(x => x.TempKey));
            Assert.Equal(50.0, masonry.temperatures[1].LongTerm);
            Assert.Equal(new[] { 1, 2, 3 }, masonry.basematerials.Select(x => x.MaterialID));
            Assert.Equal(29m, concrete.anchors.Single(x => x.ID == 4).ANrks);
        }
    }
}
