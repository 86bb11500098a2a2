using System.IO;
using Xunit;
using ZALNERIA.Project;

namespace Suite.Tests
{
    public class ZALNERIAProjectTests
    {
        [Fact]
        public void SavedProjectOpensWithWhatItHeld()
        {
            var project = new Base(4, 2000, 1500, 500);
            project.material = new BaseMaterial(Category.A, 7, "Brick", 3, 300);
            project.projectNote.projectName = "Facade A";
            string file = Path.GetTempFileName();
            Assert.True(project.Save(file));

            var opened = new Base(true);
            Assert.True(opened.Load(file));
            Assert.Equal("Brick", opened.material.name);
            Assert.Equal(300, opened.material.thickness);
            Assert.Equal(4, opened.projectArea.columnList.Count);
            Assert.Equal(500, opened.projectArea.columnList[1].columnRect.GetWidth());
            Assert.Equal("Facade A", opened.projectNote.projectName);
        }
    }
}
