using CommonData;
using Helper;
using System;
using System.Collections.Generic;

namespace Launcher.Data
{
    /// <summary>
    /// Holds the launcher's configuration read from the SQLite database by Load. The data is only
    /// valid after Load has run.
    /// </summary>
    public class LauncherData
    {

        /// <summary>
        /// ID globale del launcher
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Nome dell'azienda
        /// </summary>
        public string Company { get; set; }

        /// <summary>
        /// Password da inserire per l'avvio del programma
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Immagine del logo dell'azienda
        /// </summary>
        public Byte[] Logo { get; set; }

        /// <summary>
        /// Immagine di background del launcher
        /// </summary>
        public Byte[] Splash { get; set; }

        /// <summary>
        /// icona del launcer
        /// </summary>
        public Byte[] Icon { get; set; }

        /// <summary>
        /// Nome del programma
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Url dell'aggiornamento far partire i programmi
        /// </summary>
        public string UpdateUrl { get; set; }

        /// <summary>
        /// Url del sito web
        /// </summary>
        public string Website { get; set; }

        /// <summary>
        /// Permette l'abilitazione di ACP nel launcher
        /// </summary>
        public bool AbilitationACP { get; set; }

        /// <summary>
        /// Permette l'abilitazione di ZALNERIA nel launcher
        /// </summary>
        public bool AbilitationZALNERIA { get; set; }

        /// <summary>
        /// permette l'abilitazione di ZALDETIX nel launcher
        /// </summary>
        public bool AbilitationZALDETIX { get; set; }

        /// <summary>
        /// Permette l'abilitazione di REB nel launcher
        /// </summary>
        public bool AbilitationREB { get; set; }

        /// <summary>
        /// Permette l'abilitazione di ETICS nel launcher
        /// </summary>
        public bool AbilitationETICS { get; set; }

        /// <summary>
        /// Permette l'abilitazione di MI nel launcher
        /// </summary>
        public bool AbilitationMI { get; set; }

        /// <summary>
        /// setting dll
        /// </summary>
        public string DllACP { get; set; }

        /// <summary>
        /// setting dll
        /// </summary>
        public string DllZALNERIA { get; set; }

        /// <summary>
        /// setting dll
        /// </summary>
        public string DllZALDETIX { get; set; }

        /// <summary>
        /// setting dll
        /// </summary>
        public string DllREB { get; set; }

        /// <summary>
        /// setting dll
        /// </summary>
        public string DllETICS { get; set; }

        /// <summary>
        /// setting dll
        /// </summary>
        public string DllMI { get; set; }

        /// <summary>
        /// variabile che contiene tutti i dati che servono a utilizzare il modulo
        /// </summary>
        public ProgramData ACP { get; set; }

        /// <summary>
        /// variabile che contiene tutti i dati che servono a utilizzare il modulo
        /// </summary>
        public ProgramData ZALNERIA { get; set; }

        /// <summary>
        /// variabile che contiene tutti i dati che servono a utilizzare il modulo
        /// </summary>
        public ProgramData ZALDETIX { get; set; }

        /// <summary>
        /// variabile che contiene tutti i dati che servono a utilizzare il modulo
        /// </summary>
        public ProgramData REB { get; set; }

        /// <summary>
        /// variabile che contiene tutti i dati che servono a utilizzare il modulo
        /// </summary>
        public ProgramData ETICS { get; set; }

        /// <summary>
        /// variabile che contiene tutti i dati che servono a utilizzare il modulo
        /// </summary>
        public ProgramData MI { get; set; }


        /// <summary>
        /// Costruttore
        /// </summary>
        public LauncherData()
        {
        }

        /// <summary>
        /// Metodo che popola tutte le variabili della classe Launcher con i dati del DB
        /// </summary>
        public void Load ()
        {
            //prendo la connessione
            string sqlCmdCompany = "SELECT * FROM Company JOIN Abilitation";
            
            // The database file is expected to be named launcherdb.sqlite, inside
            // Helper.SQLiteUnpackDirectory.
            int dbconnection = HelperSQLite.getConnectionID(Helper.Helper.SQLiteUnpackDirectory + "\\" + "launcherdb.sqlite");

            // Every LoadProgram call reuses this open connection, so all module loading must stay
            // inside the try, before the finally closes the connection.
            try
            {
                // Only the first row is used. The JOIN has no ON clause, so every Company row is
                // paired with every Abilitation row. If either table is empty, indexing rows[0]
                // throws, and the finally block still closes the connection.
                GenericSQLiteRow row = HelperSQLite.getSelection(dbconnection, sqlCmdCompany).rows[0];
                ID = row.GetInt("ID", true);
                Company = row.GetString("name", true);
                Password = row.GetString("password", true);

                Logo = row.GetByte("logo", false);
                Splash = row.GetByte("splash", false);
                Icon = row.GetByte("launcherIcon", false);

                Name = row.GetString("launcherName", true);
                UpdateUrl = row.GetString("UpdateUrl", true);

                Website = row.GetString("website", true);

                // The enable flags are read from the same joined row as the company data.
                AbilitationACP = row.GetBool("ACPabilitation", false);
                AbilitationZALNERIA = row.GetBool("MUFabilitation", false);
                AbilitationZALDETIX = row.GetBool("MUCabilitation", false);
                AbilitationREB = row.GetBool("REBabilitation", false);
                AbilitationETICS = row.GetBool("ETICSabilitation", false);
                AbilitationMI = row.GetBool("MIabilitation", false);

                // A module that is not enabled keeps a null ProgramData. Callers must check the
                // matching Abilitation flag before using it.
                if(AbilitationACP)
                {
                    ACP = LoadProgram(dbconnection, ProgramType.ACP);
                }

                if (AbilitationZALNERIA)
                {
                    ZALNERIA = LoadProgram(dbconnection, ProgramType.ZALNERIA);
                }

                if (AbilitationZALDETIX)
                {
                    ZALDETIX = LoadProgram(dbconnection, ProgramType.ZALDETIX);
                }

                if (AbilitationREB)
                {
                    REB = LoadProgram(dbconnection, ProgramType.REB);
                }

                if (AbilitationETICS)
                {
                    ETICS = LoadProgram(dbconnection, ProgramType.ETICS);
                }

                if (AbilitationMI)
                {
                    MI = LoadProgram(dbconnection, ProgramType.MI);
                }        
            }
            finally
            {
                // close
                HelperSQLite.closeConnection(dbconnection);
            }

            // These names are only assigned after the database read has finished without an
            // exception. If Load throws, they stay null.
            DllACP = "ACP.dll";
            DllZALNERIA = "ZALNERIA.dll";
            DllZALDETIX = "ZALDETIX.dll";
            DllREB = "REB.dll";
            DllETICS = "ETICS.dll";
            DllMI = "MI.dll";
        }

        /// <summary>
        /// Metodo che carica le impostazioni opzionali di ogni programma
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="module"></param>
        /// <returns></returns>
        public ProgramData LoadProgram(int connection, ProgramType module)
        {
            // A new instance is made on each call, so calling Load again replaces the earlier
            // module objects for the enabled modules.
            ProgramData PD = new ProgramData();

            //sql delle impostazioni del programma
            string sqlCmd = "SELECT * FROM Program_Settings WHERE program_ID = " + ((int)module).ToString("d");
            // The row is found by the enum's integer value, so each ProgramType value must match a
            // program_ID in Program_Settings. If an enabled module has no row, rows[0] throws and
            // Load stops. Later modules stay unloaded and the Dll names are never set.
            GenericSQLiteRow row = HelperSQLite.getSelection(connection, sqlCmd).rows[0];
            
            //riempio la classe con tutti i valori
            PD.Module = module;
            // Because of the WHERE filter, this always equals (int)module.
            PD.ID = row.GetInt("program_ID", true);
            PD.Name = row.GetString("programName", true);
            PD.ButtonLogo = row.GetByte("buttonLogo", false);
            PD.Logo = row.GetByte("logo", false);
            PD.Splash = row.GetByte("splash", false);
            PD.Intro = row.GetByte("intro", false);
            PD.Icon = row.GetByte("icon", false);
            PD.PrintLogo = row.GetByte("printLogo", false);
            // Languages come from a separate query on the same connection, so this must run before
            // the connection is closed.
            PD.languages = LoadLanguages(connection, module);
            
            // The caller owns the returned object, and it is stored on one of the module
            // properties.
            return PD;
        }

        /// <summary>
        /// metodo che carica tutte le lingue di un determinato programma
        /// </summary>
        /// <param name="connection">id di connessione del database</param>
        /// <param name="module">tipo di programma in esame</param>
        /// <returns></returns>
        public List<Language> LoadLanguages(int connection, ProgramType module)
        {
            // The list keeps the order in which the query returns the rows.
            List<Language> languages = new List<Language>();

            //select di tutte le lingue
            string sqlCmd = "SELECT * FROM Languages WHERE " + module.ToString() + "_abilitation = 1";

            // If no language is enabled for the module, the loop does nothing and an empty list is
            // returned, never null.
            var dt = HelperSQLite.getSelection(connection, sqlCmd);
            //ciclo in tutti i record del database delle lingue e aggiungo a la lista
            foreach (GenericSQLiteRow lang in dt.rows)
            {
                Language language = new Language();
                language.ID = lang.GetInt("ID", true);
                language.Flag = lang.GetByte("Flag", false);
                language.Name = lang.GetString("Name", true);
                language.Code = lang.GetString("Code", true);

                // Rows are added as they are read, with no check for duplicates.
                languages.Add(language);
            }

            return languages;
        }
    }
}
