using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Data.Sqlite;

namespace Helper
{
    /// <summary>
    /// Result of HelperSQLite.getSelection: every row of the query, read in full, so the same
    /// connection can run further queries while the rows are walked.
    /// </summary>
    public class SQLiteSelection
    {
        public List<GenericSQLiteRow> rows = new List<GenericSQLiteRow>();
    }

    /// <summary>
    /// One row of a selection. The getters take the column name and whether the value is required:
    /// a required value that is missing or NULL throws, an optional one gives the type's default
    /// (an empty array for a blob, since callers read its Length).
    /// </summary>
    public class GenericSQLiteRow
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal void Add(string column, object value)
        {
            // With SELECT * over a join the first column of a repeated name is kept.
            if (!values.ContainsKey(column))
                values.Add(column, value is DBNull ? null : value);
        }

        private object Get(string column, bool required)
        {
            object value;
            values.TryGetValue(column, out value);
            if (value == null && required)
                throw new InvalidDataException("Required column \"" + column + "\" is missing or NULL");
            return value;
        }

        public int GetInt(string column, bool required)
        {
            object value = Get(column, required);
            return value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public string GetString(string column, bool required)
        {
            object value = Get(column, required);
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public byte[] GetByte(string column, bool required)
        {
            object value = Get(column, required);
            return value as byte[] ?? new byte[0];
        }

        public bool GetBool(string column, bool required)
        {
            object value = Get(column, required);
            if (value == null)
                return false;
            string text = value as string;
            if (text != null)
                return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
            return Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
        }

        public decimal GetDecimal(string column, bool required)
        {
            object value = Get(column, required);
            return value == null ? 0m : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Open SQLite connections kept under an integer ID. One ID serves nested queries until
    /// closeConnection.
    /// </summary>
    public static class HelperSQLite
    {
        private static readonly Dictionary<int, SqliteConnection> connections = new Dictionary<int, SqliteConnection>();
        private static int lastID = 0;

        /// <summary>
        /// The code writes Windows paths; on other systems the backslashes become the platform
        /// separator.
        /// </summary>
        internal static string FixPath(string path)
        {
            return path == null || Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Opens an existing database file; a missing file throws FileNotFoundException instead of
        /// creating an empty database.
        /// </summary>
        public static int getConnectionID(string sqliteFilePath)
        {
            string path = FixPath(sqliteFilePath);
            if (!File.Exists(path))
                throw new FileNotFoundException("SQLite database not found", path);
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = path;
            builder.Mode = SqliteOpenMode.ReadWrite;
            builder.Pooling = false;
            SqliteConnection connection = new SqliteConnection(builder.ToString());
            connection.Open();
            lock (connections)
            {
                lastID++;
                connections.Add(lastID, connection);
                return lastID;
            }
        }

        /// <summary>
        /// The values are bound to the parameters $p0, $p1, ... of the query.
        /// </summary>
        public static SQLiteSelection getSelection(int connectionID, string sql, params object[] values)
        {
            SqliteConnection connection;
            lock (connections)
                connection = connections[connectionID];
            SQLiteSelection selection = new SQLiteSelection();
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("$p" + i, values[i]);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        GenericSQLiteRow row = new GenericSQLiteRow();
                        for (int i = 0; i < reader.FieldCount; i++)
                            row.Add(reader.GetName(i), reader.GetValue(i));
                        selection.rows.Add(row);
                    }
                }
            }
            return selection;
        }

        public static void closeConnection(int connectionID)
        {
            SqliteConnection connection;
            lock (connections)
            {
                if (!connections.TryGetValue(connectionID, out connection))
                    return;
                connections.Remove(connectionID);
            }
            connection.Dispose();
        }
    }
}
