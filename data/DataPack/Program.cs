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
