// Stand-in for the report engine PdfEngine.exe (outside code, not part of this suite).
// Called as "PdfEngine <json file> <module>": it reads the report the module wrote as JSON and writes
// a plain PDF at pdfInfo.resourcesPath + pdfInfo.fileName that lists every word and value of the
// report, then the images found in that folder. Exit code 0 when written, -1 (with a message) when not.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace PdfEngine
{
    public static class Program
    {
        private static readonly string[] imageExtensions = { ".jpg", ".jpeg", ".png", ".bmp" };

        public static int Main(string[] args)
        {
            try
            {
                JObject report = JObject.Parse(File.ReadAllText(LocalPath(args[0])));
                string folder = LocalPath((string)report["pdfInfo"]["resourcesPath"]);
                string module = args.Length > 1 ? args[1] : "";

                // One line per value: its place in the report, then its text.
                List<string> lines = new List<string> { "Report " + module };
                foreach (JValue value in report.Descendants().OfType<JValue>())
                    if (value.Type != JTokenType.Null)
                        lines.Add(value.Path + ": " + value.ToString());

                PdfDocument document = new PdfDocument();
                XFont font = new XFont(FontName(), 8);
                PdfPage page = null;
                XGraphics gfx = null;
                double y = 0;
                foreach (string line in lines)
                    for (int start = 0; start == 0 || start < line.Length; start += 110)
                    {
                        if (page == null || y > page.Height - 40)
                        {
                            page = document.AddPage();
                            gfx = XGraphics.FromPdfPage(page);
                            y = 40;
                        }
                        gfx.DrawString(line.Substring(start, Math.Min(110, line.Length - start)), font, XBrushes.Black, 40, y);
                        y += 11;
                    }

                if (Directory.Exists(folder))
                    foreach (string file in Directory.GetFiles(folder).Where(f => imageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f))
                    {
                        page = document.AddPage();
                        gfx = XGraphics.FromPdfPage(page);
                        using (XImage image = XImage.FromFile(file))
                        {
                            double scale = Math.Min(1, Math.Min((page.Width - 80) / image.PointWidth, (page.Height - 100) / image.PointHeight));
                            gfx.DrawString(Path.GetFileName(file), font, XBrushes.Black, 40, 40);
                            gfx.DrawImage(image, 40, 60, image.PointWidth * scale, image.PointHeight * scale);
                        }
                    }

                document.Save(folder + (string)report["pdfInfo"]["fileName"]);
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("PdfEngine: the report could not be written: " + e.Message);
                return -1;
            }
        }

        // The modules write Windows paths; on other systems the separators are turned round.
        private static string LocalPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        // PdfSharpCore's own font resolver reads the system fonts: Arial on Windows; elsewhere it
        // would put another face in its place, so a common free face is named there.
        private static string FontName()
        {
            return OperatingSystem.IsWindows() ? "Arial" : "DejaVu Sans";
        }
    }
}
