/*
 * Builds the ZALNERIA and ZALDETIX report models from ACP results and checks that anchor values,
 * result values and words come through a Json.NET round trip. Each report wraps a calculation that
 * has already run. It takes its catalogue values from the sample family through
 * PopulateAnchorStaticData and its words from SetTranslationsInPdf. It is then serialised and
 * parsed into a JObject so the test can read fields by path.
 */
using MU.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Acp = ZALNERIA.ACP.Calculate;

namespace Suite.Tests
{
    public class ReportModelTests
    {
        [Fact]
        public void BothReportModelsOfAnAcpResultSerialiseWithItsValues()
        {
            Family family = ACPTests.SampleFamily();
            // No word table: each word comes back as its key.
            Helper.Helper.SQLiteUnpackDirectory = TestData.NewFolder();

            // ZALNERIA's report of a method B result, polished to kN as the output grid asks.
            Acp.Calculate methodB = ACPTests.Engine('B', 3000, -4000);
            methodB.StartCalc("zalneria", false);
            // The verdict is set by hand, whatever StartCalc returned.
            methodB.finalData.Verdict = 1;
            var zalneria = new ZALNERIA.Pdf.Pdf(new ZALNERIA.Project.Base(true), methodB, false, true);
            // This overload takes the Anchor record, so hef is filled from Hef.
            zalneria.anchorData.PopulateAnchorStaticData(family, family.Anchor, family.Anchor.Assortment);
            zalneria.SetTranslationsInPdf();
            JObject z = JObject.Parse(JsonConvert.SerializeObject(zalneria));
            Assert.Equal("BA M8x75/10", (string)z["anchorData"]["size"]);
            Assert.Equal(18.3, (double)z["anchorData"]["nrks"], 6);
            Assert.Equal(48.0, (double)z["anchorData"]["hef"], 6);
            // The 3000 N tension and 4000 N shear give √(3² + 4²) = 5 kN on the anchor.
            Assert.Equal(5.0, (double)z["ACPResultData"]["finalDataList"][0]["combinedLoadOnAnchor"][0], 6);
            // The group tension appears as 3.0, which is the 3000 N input in kN.
            Assert.Equal(3.0, (double)z["ACPResultData"]["finalDataList"][0]["methodBVerifications"]["concreteConeFailureGroup"][0]["nsdg"], 6);
            Assert.Equal("175", (string)z["pdfWords"]["approvedproduct_text"]);

            // ZALDETIX's report of a shear result at an edge: every anchor number one-based.
            Acp.Calculate edge = ACPTests.Engine('A', 0, -6000, 50);
            edge.StartCalc("zalneria", false);
            var zaldetix = new ZALDETIX.Pdf.Pdf(new ZALDETIX.Project.Base(true), edge, false, true);
            // The ZALDETIX overload takes the assortment before the anchor.
            zaldetix.anchorData.PopulateAnchorStaticData(family, family.Anchor.Assortment, family.Anchor);
            zaldetix.SetTranslationsInPdf();
            JObject x = JObject.Parse(JsonConvert.SerializeObject(zaldetix));
            JToken result = x["ACPResultData"]["finalDataList"][0];
            Assert.Equal("Bolt anchor BA", (string)x["anchorData"]["name"]);
            Assert.Equal(48.0, (double)x["anchorData"]["hef"], 6);
            Assert.Equal(1, (int)result["shearConcreteConeFailure"]["concreteConeFailureGroup"][0]["anchorId"][0]);
            Assert.Equal(1, (int)result["edgeCaseList"][0]["shearFailBodyList"][0]["anchorId"][0]);
            Assert.Equal(50.0, (double)result["edgeCaseList"][0]["shearFailBodyList"][0]["c1"], 6);
            Assert.Equal("84", (string)x["pdfWords"]["approvedproduct_text"]);
        }
    }
}
