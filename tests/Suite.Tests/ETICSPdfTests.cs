using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ETICS.Calculate;
using ETICS.Project;
using Xunit;

namespace Suite.Tests
{
    public class ETICSPdfTests
    {
        [Fact]
        public void ReportModelSerialisesWithTheValuesOfItsInputs()
        {
            string folder = TestData.NewFolder();
            TestData.Build(folder, "launcherdb.sqlite", sql: "CREATE TABLE Words(wordID INTEGER, languageID INTEGER, text TEXT);"
                + "INSERT INTO Words VALUES (1253, 1, 'Screwed-in anchor'), (1254, 1, 'Hammered-in anchor'), (768, 1, 'Other category'), (1256, 1, 'Hammer drilling');");
            Helper.Helper.SQLiteUnpackDirectory = folder;
            Helper.Helper.ETICSselectedLanguage = new CommonData.Language { ID = 1 };
            var datafile = ETICSDataTests.Load();
            var family = datafile.families[0];

            var project = new Base(ApplicationType.ETICS);
            project.baseMaterial.thickness = 240;
            project.baseMaterial.category = Category.E;
            var product = new Product(family, family.anchors[0], family.anchors[0].assortments);
            product.winningAssortment = product.assortmentList[1];
            product.anchor_bulkStrength = family.anchors[0].anchor_bulkStrengths[1];
            var calc = new ETICS.Calculate.Calculate();
            calc.evalData.ned = 0.15;
            ResultData result = calc.StartCalc(project, product.anchor_bulkStrength);

            var json = JObject.Parse(JsonConvert.SerializeObject(new ETICS.Pdf.Pdf(project, result, product, calc.evalData)));
            Assert.Equal(240, (double)json["projectData"]["baseMaterial"]["thickness"]);
            Assert.Equal(50, (double)json["result"]["beta"], 6);
            Assert.Equal(1, (int)json["result"]["verdict"]);
            Assert.Equal(0.15, (double)json["evalData"]["ned"]);
            Assert.Equal("S8-135", (string)json["product"]["winningAssortment"]["ArticleCode"]);
            Assert.Equal("Screw anchor S", (string)json["product"]["family"]["Anchor"]);
            Assert.Equal("Screwed-in anchor", (string)json["pdfWords"]["anchorTypeValue"]);
            Assert.Equal("Other category", (string)json["pdfWords"]["materialCategory"]);
            Assert.Equal("Hammer drilling", (string)json["pdfWords"]["drillType"]);

            product.family = datafile.families[1];
            Assert.Equal("Hammered-in anchor", new ETICS.Pdf.Pdf(project, result, product, calc.evalData).pdfWords.anchorTypeValue);
        }
    }
}
