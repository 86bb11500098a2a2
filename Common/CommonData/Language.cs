using System.Collections.Generic;
using Helper;

namespace CommonData
{
    /// <summary>
    /// A row of the Languages table of launcherdb.sqlite. Code is the region part of a culture
    /// name ("IT" for "it-IT").
    /// </summary>
    public class Language
    {
        public int ID { get; set; }
        public byte[] Flag { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }

        /// <summary>
        /// Every language of the Languages table in directory + "launcherdb.sqlite".
        /// </summary>
        public static List<Language> GetAll(string directory)
        {
            List<Language> languages = new List<Language>();
            int con = HelperSQLite.getConnectionID(directory + "\\launcherdb.sqlite");
            try
            {
                foreach (GenericSQLiteRow row in HelperSQLite.getSelection(con, "SELECT * FROM Languages").rows)
                {
                    Language language = new Language();
                    language.ID = row.GetInt("ID", true);
                    language.Flag = row.GetByte("Flag", false);
                    language.Name = row.GetString("Name", true);
                    language.Code = row.GetString("Code", true);
                    languages.Add(language);
                }
            }
            finally
            {
                HelperSQLite.closeConnection(con);
            }
            return languages;
        }
    }

    /// <summary>
    /// Translated texts of a module (ZALNERIA keeps a list of them).
    /// </summary>
    public class LanguageText
    {
    }
}
