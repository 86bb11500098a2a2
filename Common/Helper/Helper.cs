using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using Microsoft.Win32;

namespace Helper
{
    /// <summary>
    /// Shared statics and helpers. The launcher sets the unpack folders (each ends with a
    /// backslash) and its language before it starts a module; a module may set its own language.
    /// This part touches no WPF or WinForms type, so plain classes can use it anywhere.
    /// </summary>
    public static partial class Helper
    {
        public static string SQLiteUnpackDirectory { get; set; }
        public static string ACPunpackDirectory { get; set; }
        public static string REBunpackDirectory { get; set; }
        public static string ETICSunpackDirectory { get; set; }
        public static string MUunpackDirectory { get; set; }
        public static string MIunpackDirectory { get; set; }

        private static CommonData.Language launcherLanguage;
        private static CommonData.Language eticsLanguage;
        private static CommonData.Language muLanguage;
        // The language set last is the one in use; ID 1 (English) until one is set.
        private static int selectedLanguageID = 1;

        public static CommonData.Language LAUNCHERselectedLanguage
        {
            get { return launcherLanguage; }
            set { launcherLanguage = value; UseLanguage(value); }
        }

        public static CommonData.Language ETICSselectedLanguage
        {
            get { return eticsLanguage; }
            set { eticsLanguage = value; UseLanguage(value); }
        }

        /// <summary>
        /// Language of the MU modules (ZALNERIA, ZALDETIX).
        /// </summary>
        public static CommonData.Language MUselectedLanguage
        {
            get { return muLanguage; }
            set { muLanguage = value; UseLanguage(value); }
        }

        private static void UseLanguage(CommonData.Language language)
        {
            if (language != null)
                selectedLanguageID = language.ID;
        }

        /// <summary>
        /// ID of the language in use: the one of the selected-language statics set last, else 1.
        /// </summary>
        public static int getSelectedLanguage()
        {
            return selectedLanguageID;
        }

        private static readonly object wordsLock = new object();
        private static string wordsFile;
        private static DateTime wordsStamp;
        private static Dictionary<long, string> words;

        /// <summary>
        /// Text of a word in the language in use, from the Words table of launcherdb.sqlite in
        /// SQLiteUnpackDirectory. Keys are word IDs with or without leading zeros ("0631" = "631").
        /// A word missing in that language is taken in English (ID 1); a non-numeric or unknown key
        /// comes back as itself.
        /// </summary>
        public static string getWords(string key)
        {
            int wordID;
            if (key == null || !int.TryParse(key, NumberStyles.None, CultureInfo.InvariantCulture, out wordID))
                return key;
            Dictionary<long, string> table = LoadWords();
            string text;
            if (table != null && (table.TryGetValue(WordKey(wordID, getSelectedLanguage()), out text) || table.TryGetValue(WordKey(wordID, 1), out text)))
                return text;
            return key;
        }

        private static long WordKey(int wordID, int languageID)
        {
            return ((long)wordID << 32) | (uint)languageID;
        }

        /// <summary>
        /// The whole table is read once per file and reread when the file changes; null when the
        /// database or its Words table is not there.
        /// </summary>
        private static Dictionary<long, string> LoadWords()
        {
            if (SQLiteUnpackDirectory == null)
                return null;
            string file = HelperSQLite.FixPath(SQLiteUnpackDirectory + "\\launcherdb.sqlite");
            if (!File.Exists(file))
                return null;
            DateTime stamp = File.GetLastWriteTimeUtc(file);
            lock (wordsLock)
            {
                if (words != null && wordsFile == file && wordsStamp == stamp)
                    return words;
                Dictionary<long, string> table = new Dictionary<long, string>();
                int con = HelperSQLite.getConnectionID(file);
                try
                {
                    foreach (GenericSQLiteRow row in HelperSQLite.getSelection(con, "SELECT wordID, languageID, text FROM Words").rows)
                    {
                        string text = row.GetString("text", false);
                        if (text != null)
                            table[WordKey(row.GetInt("wordID", true), row.GetInt("languageID", true))] = text;
                    }
                }
                catch (Microsoft.Data.Sqlite.SqliteException)
                {
                    // A database without a Words table has no translations.
                    return null;
                }
                finally
                {
                    HelperSQLite.closeConnection(con);
                }
                words = table;
                wordsFile = file;
                wordsStamp = stamp;
                return words;
            }
        }

        /// <summary>
        /// Extracts every entry of the zip archive into the folder (created when missing).
        /// </summary>
        public static void unzipAll(string zipPath, string targetDirectory)
        {
            ZipFile.ExtractToDirectory(HelperSQLite.FixPath(zipPath), HelperSQLite.FixPath(targetDirectory), true);
        }

        /// <summary>
        /// Language the product was installed in, from the installer's entry (DisplayName equal to
        /// the product name, value Language = LCID) in the Windows uninstall list. Null when there
        /// is none.
        /// </summary>
        public static CultureInfo getInstallerLanguage(string productName)
        {
            string[] uninstallKeys = { @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall" };
            try
            {
                foreach (RegistryKey root in new RegistryKey[] { Registry.CurrentUser, Registry.LocalMachine })
                {
                    foreach (string keyName in uninstallKeys)
                    {
                        using (RegistryKey uninstall = root.OpenSubKey(keyName))
                        {
                            if (uninstall == null)
                                continue;
                            foreach (string productKey in uninstall.GetSubKeyNames())
                            {
                                using (RegistryKey product = uninstall.OpenSubKey(productKey))
                                {
                                    if (product == null || (product.GetValue("DisplayName") as string) != productName)
                                        continue;
                                    object lcid = product.GetValue("Language");
                                    if (lcid is int && (int)lcid != 0)
                                        return CultureInfo.CreateSpecificCulture(new CultureInfo((int)lcid).Name);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // No registry (not Windows) or no access: no installer language.
            }
            return null;
        }

        /// <summary>
        /// Writes the window icon from launcherdb.sqlite into the folder: Company.launcherIcon as
        /// "launcherIcon.ico" for the launcher, else Program_Settings.icon of program ID id as
        /// "icon.ico". A missing icon is written as a blank one.
        /// </summary>
        public static void ExtractIcon(string program, string directory, int id)
        {
            byte[] icon;
            string fileName;
            int con = HelperSQLite.getConnectionID(SQLiteUnpackDirectory + "\\launcherdb.sqlite");
            try
            {
                if (program == "Launcher")
                {
                    icon = HelperSQLite.getSelection(con, "SELECT launcherIcon FROM Company").rows[0].GetByte("launcherIcon", false);
                    fileName = "launcherIcon.ico";
                }
                else
                {
                    icon = HelperSQLite.getSelection(con, "SELECT icon FROM Program_Settings WHERE program_ID = $p0", id).rows[0].GetByte("icon", false);
                    fileName = "icon.ico";
                }
            }
            finally
            {
                HelperSQLite.closeConnection(con);
            }
            if (icon.Length == 0)
                icon = BlankIcon();
            string folder = HelperSQLite.FixPath(directory);
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, fileName), icon);
        }

        /// <summary>
        /// A 1×1 transparent 32-bit icon.
        /// </summary>
        private static byte[] BlankIcon()
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                w.Write((short)0); w.Write((short)1); w.Write((short)1);
                w.Write((byte)1); w.Write((byte)1); w.Write((byte)0); w.Write((byte)0);
                w.Write((short)1); w.Write((short)32); w.Write(48); w.Write(22);
                w.Write(40); w.Write(1); w.Write(2); w.Write((short)1); w.Write((short)32);
                w.Write(0); w.Write(0); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
                w.Write(0);
                w.Write(0);
                w.Flush();
                return ms.ToArray();
            }
        }
    }
}
