// Build tool: DataPack <data folder> <output folder> <version>
// Runs each <data folder>/<name>.sql into <name>.sqlite and packs it as <prefix>-<version>.zip in the
// output folder, the archives the launcher's DatafileLoad looks for beside it. Missing SQL is skipped.
using System;
using System.IO;
using System.IO.Compression;
using Microsoft.Data.Sqlite;

namespace DataPack
{
    public static class Program
    {
        // archive prefix, SQL file, database name inside the archive
        private static readonly string[,] datafiles =
        {
            { "launcherdatafile", "launcherdb.sql", "launcherdb.sqlite" },
            { "eticsdatafile", "eticsdatafile.sql", "eticsdatafile.sqlite" },
            { "mudatafile", "mudatafile.sql", "mudatafile.sqlite" },
        };

        // Files of each archive that its datafile names by ID: blank (white 1x1 PNG) placeholders for pictures
        // and blank one-page PDFs for documents (approvals, product sheets, help files).
        private static readonly string[][] blankImages = { new string[0], new[] { "201", "202", "203", "301", "302", "401", "402", "403" }, new[] { "1", "201", "202" } };
        private static readonly string[][] blankPdfs = { new string[0], new[] { "1", "2", "101", "102", "103", "104", "105", "106" }, new[] { "11", "12", "13", "101", "102", "103", "104" } };
        private static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");
        private static readonly byte[] blankPdf = System.Text.Encoding.ASCII.GetBytes("%PDF-1.4\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj\n2 0 obj<</Type/Pages/Kids[3 0 R]/Count 1>>endobj\n3 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]>>endobj\nxref\n0 4\n0000000000 65535 f \n0000000009 00000 n \n0000000052 00000 n \n0000000101 00000 n \ntrailer<</Size 4/Root 1 0 R>>\nstartxref\n164\n%%EOF\n");

        public static int Main(string[] args)
        {
            string dataFolder = args[0], outputFolder = args[1], version = args[2];
            Directory.CreateDirectory(outputFolder);
            for (int i = 0; i < datafiles.GetLength(0); i++)
            {
                string sqlPath = Path.Combine(dataFolder, datafiles[i, 1]);
                if (!File.Exists(sqlPath))
                {
                    Console.WriteLine("DataPack: " + datafiles[i, 1] + " not there, skipped");
                    continue;
                }

                string work = Path.Combine(Path.GetTempPath(), "datapack-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(work);
                using (var connection = new SqliteConnection("Data Source=" + Path.Combine(work, datafiles[i, 2]) + ";Pooling=False"))
                {
                    connection.Open();
                    var command = connection.CreateCommand();
                    command.CommandText = File.ReadAllText(sqlPath);
                    command.ExecuteNonQuery();
                }
                foreach (string name in blankImages[i])
                    File.WriteAllBytes(Path.Combine(work, name), blankPng);
                foreach (string name in blankPdfs[i])
                    File.WriteAllBytes(Path.Combine(work, name), blankPdf);

                // The launcher takes the first archive with the prefix, so older versions go.
                foreach (string old in Directory.GetFiles(outputFolder, datafiles[i, 0] + "-*.zip"))
                    File.Delete(old);
                string zipPath = Path.Combine(outputFolder, datafiles[i, 0] + "-" + version + ".zip");
                ZipFile.CreateFromDirectory(work, zipPath);
                Directory.Delete(work, true);
                Console.WriteLine("DataPack: " + zipPath);
            }
            return 0;
        }
    }
}
