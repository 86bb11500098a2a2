using System;
using System.IO;
using Microsoft.Data.Sqlite;

// The tests share Helper.Helper's statics (unpack folders, selected language): one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Suite.Tests
{
    // Builds the sample databases of data/*.sql into a fresh folder for a test.
    public static class TestData
    {
        public static string Root
        {
            get
            {
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "Suite.sln"))) dir = dir.Parent;
                return dir.FullName;
            }
        }

        // A new empty folder, ending with the separator as the unpack directories do.
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "suite-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            return folder;
        }

        // Runs data/<sqlName> (or the given SQL text) into <folder><dbName> and returns the file path.
        public static string Build(string folder, string dbName, string sqlName = null, string sql = null)
        {
            string path = folder + dbName;
            using (var connection = new SqliteConnection("Data Source=" + path + ";Pooling=False"))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql ?? File.ReadAllText(Path.Combine(Root, "data", sqlName));
                command.ExecuteNonQuery();
            }
            return path;
        }
    }
}
