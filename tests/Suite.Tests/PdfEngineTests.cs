using System;
using System.IO;
using System.Text;
using Xunit;

namespace Suite.Tests
{
    // The PdfEngine stand-in, as the modules start it: <json file> <module>.
    public class PdfEngineTests
    {
        [Fact]
        public void WritesTheReportNamedInTheJsonWithTheFolderImages()
        {
            string folder = TestData.NewFolder();
            File.WriteAllBytes(folder + "logo.png", Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            File.WriteAllText(folder + "newpdfoutput.json",
                "{\"pdfInfo\":{\"fileName\":\"report.pdf\",\"resourcesPath\":\"" + folder.Replace("\\", "\\\\") + "\"},"
                + "\"pdfWords\":{\"inputData\":\"Input data\"},\"projectData\":{\"loads\":[1.5,{\"N\":2}]}}");

            Assert.Equal(0, PdfEngine.Program.Main(new[] { folder + "newpdfoutput.json", "etics" }));

            string pdf = Encoding.Latin1.GetString(File.ReadAllBytes(folder + "report.pdf"));
            Assert.StartsWith("%PDF", pdf);
            Assert.Contains("/Subtype /Image", pdf);
        }

        [Fact]
        public void FailsWithoutWritingWhenTheJsonIsMissing()
        {
            string folder = TestData.NewFolder();

            Assert.NotEqual(0, PdfEngine.Program.Main(new[] { folder + "newpdfoutput.json", "zalneria" }));
            Assert.Empty(Directory.GetFiles(folder));
        }
    }
}
