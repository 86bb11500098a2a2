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

        [Fact]
        public void SavedProjectKeepsSafetyFactorsTensionLimitsAndFrameChecks()
        {
            var project = new Base(true);
            project.safetyFactors = new SafetyFactors { gammaG = 1.35, gammaQ = 1.6 };
            project.maxDesignTensionValue = new MaxDesignTensionValue { n3_3 = 2.5, n3_over = 4 };
            project.frameBendingResistanceVerification = true;
            project.frameElasticDeflectionVerification = true;
            project.frameCondition = FrameCondition.CH;
            string file = Path.GetTempFileName();
            Assert.True(project.Save(file));

            var opened = new Base(true);
            Assert.True(opened.Load(file));
            Assert.Equal(1.35, opened.safetyFactors.gammaG);
            Assert.Equal(1.6, opened.safetyFactors.gammaQ);
            Assert.Equal(2.5, opened.maxDesignTensionValue.n3_3);
            Assert.Equal(4, opened.maxDesignTensionValue.n3_over);
            Assert.True(opened.frameBendingResistanceVerification);
            Assert.True(opened.frameElasticDeflectionVerification);
            Assert.Equal(FrameCondition.CH, opened.frameCondition);
        }
    }
}
