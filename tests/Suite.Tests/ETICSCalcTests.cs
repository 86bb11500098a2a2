/*
 * Runs Calculate.StartCalc on a fresh ETICS project against one bulk-strength row (Nrk 1.2, GammaM
 * 2, NrkTS 0.75), and checks the design resistance, the utilisation and the verdict for a normal
 * base and for a thin skin.
 */
using ETICS.Project;
using ETICS.Data;
using Xunit;

namespace Suite.Tests
{
    public class ETICSCalcTests
    {
        private static ETICS.Calculate.ResultData Run(bool thinSkin, double ned)
        {
            var project = new Base(ApplicationType.ETICS);
            project.baseMaterial.specialCase = thinSkin;
            var calc = new ETICS.Calculate.Calculate();
            calc.evalData.ned = ned;
            return calc.StartCalc(project, new Anchor_BulkStrength { Nrk = 1.2m, GammaM = 2.0m, NrkTS = 0.75m });
        }

        [Fact]
        public void StartCalcGivesUtilisationAndVerdict()
        {
            var pass = Run(false, 0.3);
            // The expected values follow nrd = Nrk / GammaM = 1.2 / 2 = 0.6, and beta = ned / nrd
            // in percent, so 0.3 / 0.6 = 50.
            Assert.Equal(0.6, pass.nrd, 9);
            Assert.Equal(50, pass.beta, 9);
            Assert.Equal(1, pass.verdict);

            var fail = Run(false, 0.9);
            // 0.9 / 0.6 = 150 percent is over the limit, so the verdict is 0.
            Assert.Equal(150, fail.beta, 9);
            Assert.Equal(0, fail.verdict);

            // exactly 100 percent still passes
            Assert.Equal(1, Run(false, 0.6).verdict);
        }

        [Fact]
        public void ThinSkinUsesNrkTS()
        {
            var res = Run(true, 0.3);
            // With specialCase set, the expected nrd is NrkTS / GammaM = 0.75 / 2 = 0.375. A load
            // of 0.3 is 80 percent of it, while 0.5 gives about 133 percent and fails.
            Assert.Equal(0.375, res.nrd, 9);
            Assert.Equal(80, res.beta, 9);
            Assert.Equal(1, res.verdict);
            Assert.Equal(0, Run(true, 0.5).verdict);
        }
    }
}
