/*
 * Saves a fully filled project to a JSON file, opens it again and compares both as serialised
 * JSON. It also checks how Load treats a file with the note missing or with a required section
 * missing.
 */
using System.IO;
using Newtonsoft.Json;
using ETICS.Project;
using Xunit;

namespace Suite.Tests
{
    public class ETICSProjectTests
    {
        /// <summary>
        /// Every field gets a value unlike its default, so any field that Save, Load or the copy
        /// constructor drops shows up as a JSON difference.
        /// </summary>
        private static Base Filled()
        {
            var p = new Base(ApplicationType.PROFILES);
            var m = p.baseMaterial;
            m.ID = 2; m.bulkStrengthID = 3; m.name = "Solid clay brick"; m.concreteClass = "C20/25";
            m.category = Category.B; m.bulkDensity = 18; m.compressiveStrengthFb = 20; m.thickness = 240;
            m.specialCase = true; m.drillMode = DrillMode.HAMMER; m.fccyl = 20; m.fccube = 25; m.expansion = 1; m.hefreal = 30;
            p.projectArea.eticsLayers.tTol = 10; p.projectArea.eticsLayers.hd = 120; p.projectArea.eticsLayers.tProfile = 8;
            p.projectArea.layout.s1 = 400; p.projectArea.layout.s2 = 500; p.projectArea.layout.cMin = 100;
            p.loads.N = 1.1; p.loads.yq = 1.35;
            p.projectNote.projectName = "Facade"; p.projectNote.referenceCode = "R1"; p.projectNote.designOffice = "DO";
            p.projectNote.designPersonInCharge = "DP"; p.projectNote.constructionOffice = "CO";
            p.projectNote.constructionPersonInCharge = "CP"; p.projectNote.projectNoteText = "note";
            return p;
        }

        [Fact]
        public void SavedProjectOpensWithEveryField()
        {
            var project = Filled();
            string file = Path.GetTempFileName();
            Assert.True(project.Save(file));

            var opened = new Base(ApplicationType.ETICS);
            Assert.True(opened.Load(file));
            Assert.Equal(JsonConvert.SerializeObject(project), JsonConvert.SerializeObject(opened));
            // new Base(project) is held to the same JSON as the original, so the copy carries
            // every field too.
            Assert.Equal(JsonConvert.SerializeObject(project), JsonConvert.SerializeObject(new Base(project)));
        }

        [Fact]
        public void OpeningAFileWithoutNoteKeepsTheNoteAndWithoutASectionFails()
        {
            var project = Filled();
            project.projectNote = null;
            string file = Path.GetTempFileName();
            project.Save(file);
            var opened = new Base(ApplicationType.ETICS);
            // A note set before Load survives when the file has none, while the other fields, such
            // as thickness, still come from the file.
            opened.projectNote.projectName = "kept";
            Assert.True(opened.Load(file));
            Assert.Equal("kept", opened.projectNote.projectName);
            Assert.Equal(240, opened.baseMaterial.thickness);

            project.loads = null;
            project.Save(file);
            // A file without the loads section makes Load return false instead.
            Assert.False(new Base(ApplicationType.ETICS).Load(file));
        }
    }
}
