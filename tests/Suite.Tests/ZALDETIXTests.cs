/*
 * Exercises the ceiling calculation end to end through DoCalc. NewDoCalc builds a datafile from
 * SQL in a fresh folder, points the static unpack directory at that folder, loads the datafile and
 * wraps it in a DoCalc. Ceiling builds a concrete ceiling project whose weight, fire flag and edge
 * distance each test can vary. Rows narrows a result list to one assessment family. The tests
 * compare verdicts and utilisations across loads, temperatures, fire and edges, round-trip a
 * project through a file, and check the report built from one result row.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALDETIX;
using ZALDETIX.Project;

namespace Suite.Tests
{
    public class ZALDETIXTests
    {
        /// <summary>
        /// Each call builds its own datafile in a new folder, so tests do not share one;
        /// MUunpackDirectory is static, so the most recent call sets it for the whole process.
        /// </summary>
        private static DoCalc NewDoCalc()
        {
            string folder = TestData.NewFolder();
            Helper.Helper.MUunpackDirectory = folder;
            MU.Data.Datafile datafile = new MU.Data.Datafile(TestData.Build(folder, "mudatafile.sqlite", "mudatafile.sql"));
            datafile.Load();
            return new DoCalc(datafile);
        }

        // A ceiling of C20/25 concrete, 200 mm thick, hung every 1 m × 1 m from one anchor per
        // fixing point; weight in kN/m².
        private static Base Ceiling(double weight, bool fire = false, double edge = 6000)
        {
            Base project = new Base(true);
            project.material = new BaseMaterial(Category.A, -1, "C20/25", -1) { concreteClass = "C20/25" };
            // s1 and s2 of 1000 give the 1 m grid and H the 200 mm slab; edge defaults to 6000,
            // the far case that the edge test compares with its 100 and 60 mm runs.
            project.designData = new DesignData(DesignCase.CEILING) { H = 200, s1 = 1000, s2 = 1000, weight = weight, edgeXp = edge };
            project.Fire = new Fire { enabled = fire, duration = 90, nSideExposed = 1 };
            return project;
        }

        /// <summary>
        /// Matching is by substring of the assessment text. Assert.NotEmpty matters because
        /// Assert.All passes on an empty list, so without it a family that produced no rows would
        /// pass every check.
        /// </summary>
        private static List<ResultRow> Rows(List<ResultRow> rows, string etag)
        {
            List<ResultRow> found = rows.Where(x => x.assessment.Contains(etag)).ToList();
            Assert.NotEmpty(found);
            return found;
        }

        [Fact]
        public void CeilingPassesUnderALightLoadAndFailsUnderAHeavyOneOnBothEngines()
        {
            DoCalc doCalc = NewDoCalc();
            List<ResultRow> light = doCalc.DoCalculation(Ceiling(0.5));
            List<ResultRow> heavy = doCalc.DoCalculation(Ceiling(30));

            // Each family must return rows for both loads. A passing row has verdict 1 and a
            // utilisation from 0.01 to 1; a failing row has verdict 0 and a utilisation above 1.
            // The multiple-use value, 0.675 / 3 = 0.225, is checked on every light row whatever
            // its family.
            foreach (string etag in new[] { "ETAG 020", "ETAG 001" })
            {
                Assert.All(Rows(light, etag), x => { Assert.Equal(1, x.verdict); Assert.InRange(x.util, 0.01, 1); });
                Assert.All(Rows(heavy, etag), x => { Assert.Equal(0, x.verdict); Assert.True(x.util > 1); });
            }
            // Multiple use: 0.5 kN/m² · 1 m² · γG 1.35 on one fixing point over the 3 kN limit.
            Assert.All(light, x => Assert.Equal(0.675 / 3, x.muUtil, 6));
        }

        [Fact]
        public void AnAnchorWithNoTemperatureRangeForTheCeilingIsNotCalculated()
        {
            // 60/90 °C: the ETAG 020 family's ranges are 24/40 and 50/80.
            Base project = Ceiling(0.5);
            project.material.longTermTemp = 60;
            project.material.shortTermTemp = 90;

            // Verdict -1 marks a row that is not calculated, as distinct from 0 for a failed
            // check, and its reason must equal the text of word 1321.
            Assert.All(Rows(NewDoCalc().DoCalculation(project), "ETAG 020"), x =>
            {
                Assert.Equal(-1, x.verdict);
                Assert.Equal(Helper.Helper.getWords("1321"), x.unsuitableReasons);
            });
        }

        [Fact]
        public void FireAndANearEdgeRaiseTheUtilisation()
        {
            DoCalc doCalc = NewDoCalc();
            List<ResultRow> cold = doCalc.DoCalculation(Ceiling(2));
            List<ResultRow> fire = doCalc.DoCalculation(Ceiling(2, fire: true));

            // Fire lowers the concrete cone resistance of the ETAG 001 engine: an anchor that
            // holds the ceiling cold fails under fire.
            List<ResultRow> cold001 = Rows(cold, "ETAG 001");
            List<ResultRow> fire001 = Rows(fire, "ETAG 001");
            // Rows are paired by position, so this relies on the project yielding its ETAG 001
            // rows in the same order and number with and without fire.
            for (int i = 0; i < cold001.Count; i++)
                Assert.True(fire001[i].util > cold001[i].util);
            // At least one anchor must flip from pass to fail; the others only need a higher
            // utilisation.
            Assert.Contains(Enumerable.Range(0, cold001.Count), i => cold001[i].verdict == 1 && fire001[i].verdict == 0);
            // An edge at the anchors' cmin, in either engine's edge convention: 100 mm for the
            // frame plugs, 60 mm for the 10 mm bolt anchor.
            foreach ((string etag, double c) in new[] { ("ETAG 020", 100.0), ("ETAG 001", 60.0) })
            {
                List<ResultRow> near = Rows(doCalc.DoCalculation(Ceiling(2, edge: c)), etag);
                List<ResultRow> far = Rows(cold, etag);
                Assert.Contains(Enumerable.Range(0, far.Count), i => near[i].util > far[i].util);
            }
        }

        [Fact]
        public void ProjectSavedAndOpenedKeepsItsInputs()
        {
            Base project = Ceiling(1.2, fire: true, edge: 300);
            project.safetyFactors = new SafetyFactors { gammaG = 1.5, gammaQ = 1.6 };
            project.maxDesignTensionValue = new MaxDesignTensionValue { n3_3 = 2, n3_over = 4 };
            string file = TestData.NewFolder() + "p.zdx";
            project.Save(file);

            Base opened = new Base(true);
            Assert.True(opened.Load(file));
            Assert.Equal(1.5, opened.safetyFactors.gammaG);
            Assert.Equal(4, opened.maxDesignTensionValue.n3_over);
            Assert.Equal(300, opened.designData.edgeXp);
            Assert.Equal("C20/25", opened.material.concreteClass);
            Assert.True(opened.Fire.enabled);
        }

        [Fact]
        public void ReportOfAResultSerialisesWithItsValues()
        {
            DoCalc doCalc = NewDoCalc();
            Base project = Ceiling(0.5);
            project.projectNote.projectName = "Hall B";
            ResultRow row = Rows(doCalc.DoCalculation(project), "ETAG 001")[0];

            // BuildPdf's result is serialised with Json.NET and parsed back, so the checks follow
            // the report's JSON property names rather than its C# types.
            JObject json = JObject.Parse(JsonConvert.SerializeObject(doCalc.BuildPdf(project, row, "Company", "long")));

            Assert.True((bool)json["etag001"]);
            Assert.Equal("Hall B", (string)json["projectData"]["projectNote"]["projectName"]);
            Assert.Equal(0.5, (double)json["projectData"]["design"]["weight"]);
            Assert.Equal(row.family.Anchorname, (string)json["anchorData"]["name"]);
            Assert.Equal(row.assortment.Realname, (string)json["anchorData"]["size"]);
            Assert.Equal("Company", (string)json["pdfInfo"]["companyName"]);
            // The report holds the utilisation as a percentage in the first finalDataList entry,
            // so a util of 0.4 must appear as 40, to 6 decimals.
            Assert.Equal(row.util * 100, (double)json["ACPResultData"]["finalDataList"][0]["totalCombined"]["betaCombinedMaxPDF"], 6);
            // Verdict 1 gives the approved text (word 175).
            Assert.Equal(Helper.Helper.getWords("175"), (string)json["pdfWords"]["approvedproduct_text"]);
        }
    }
}
