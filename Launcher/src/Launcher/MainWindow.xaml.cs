/*
 * Runs the launcher window for a suite of licensed modules. At start it allows only one running
 * instance and reads the user ID from updaterConfig.ini. It then unpacks each module's zipped
 * SQLite datafile into a per-user folder, loads the launcher's and each module's JSON settings,
 * and picks the interface language. abilitationCheck hides buttons for unlicensed modules and
 * disables those whose DLL is missing; when exactly one module is ready, it starts that module at
 * once and keeps the window hidden. An update check runs on a background task at start and from
 * the menu, passing version lists of licensed DLLs and datafile archives to UpdateManager. userID,
 * the licence flags in launcherData and the settingsPath field are shared by these steps, so the
 * call order in InitLauncher matters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IniParser;
using System.Drawing;
using REB;
using ZALNERIA;
using ZALDETIX;
using ETICS;
using MI;
using Launcher.Properties;
using HelperClass;
using Application = System.Windows.Application;
using Launcher.Data;
using Settings;
using CommonData;
using Updater;
using WindowsFormsApplication1;
using Newtonsoft.Json;
using System.Globalization;

namespace Launcher
{
    /// <summary>
    /// Logica di interazione per MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Variabiles
        /// <summary>
        /// DatafileLoad overwrites datafilePath and unpackDirectory on every call, so after
        /// LoadData they hold the values for the last module it handled.
        /// </summary>
        public string datafilePath = "";
        public String unpackDirectory = "";
        public LauncherData launcherData = new LauncherData();
        public Language selectedLanguage = new Language();
        public List<Language> languages = new List<Language>();

        /// <summary>
        /// Each flag turns false in abilitationCheck when its module is unlicensed or its DLL is
        /// missing. setMenuItem reads the flags to remove menu entries, and the REB, ETICS and MI
        /// click handlers read them to decide whether to launch.
        /// </summary>
        public Boolean btnAcpEn = true;
        public Boolean btnZalneriaEn = true;
        public Boolean btnZaldetixEn = true;
        public Boolean btnRebEn = true;
        public Boolean btnEticsEn = true;
        public Boolean btnMiEn = true;

        /// <summary>
        /// abilitationCheck sets this when exactly one module is ready. With it set, InitLauncher
        /// skips the splash and form setup and leaves the window hidden, the closing handler exits
        /// without asking, and the value is passed to the launched module's window.
        /// </summary>
        public bool automaticStart = false;
        private Splash frmSplash;

        //debugMode
        public bool isDebug = false;

        //LauncherSettings
        public string settingsFileName = "LauncherUserSettings.json";
        /// <summary>
        /// Per-module settings files are named by prefixing the module name to this value, for
        /// example "ACP" gives "ACPuserSettings.json".
        /// </summary>
        public string defaultSettingsFileName = "userSettings.json";
        /// <summary>
        /// userSettings holds the launcher's own settings. The module fields stay null unless that
        /// module is licensed, because InitLauncher loads each one only when its licence flag is
        /// set.
        /// </summary>
        public Settings.Settings userSettings;
        public Settings.Settings ACPuserSettings;
        public Settings.Settings REBuserSettings;
        public Settings.Settings MUCuserSettings;
        public Settings.Settings MUFuserSettings;
        public Settings.Settings ETICSuserSettings;
        public Settings.Settings MIuserSettings;
        /// <summary>
        /// Written by LoadSettings and then by every LoadModulesettings call, so its value depends
        /// on which module was loaded last.
        /// </summary>
        public string settingsPath;

        //updater
        private int userID;
        /// <summary>
        /// All fields below are filled by readConfig from updaterConfig.ini at the start of each
        /// Update run, and they are passed on to UpdateManager.
        /// </summary>
        private string baseProgramVersion;
        private string[] dlls;
        private string baseDatafileVersion;
        private string[] datafiles;
        private string serverUrl;
        private string requireUpdate;
        private string requireInstaller;
        private string deleteInstaller;
        private string requireMD5;
        private int retryMax;

        /// <summary>
        /// Native call used by ShowMainWindow to make another launcher instance's window visible.
        /// </summary>
        [DllImport("User32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        /// <summary>
        /// Window show commands passed to ShowWindow as nCmdShow; only SW_SHOW is used in this
        /// class.
        /// </summary>
        const int SW_HIDE = 0;
        const int SW_SHOW = 5;

        #endregion

        /// <summary>
        /// Runs on a background task (started from InitLauncher and mnuUpdate_Click), so any change
        /// to a control goes through the dispatcher. The Update menu item is disabled first and
        /// re-enabled only by Updater_EndUpdating. When no module is licensed, no UpdateManager is
        /// built and the item stays disabled.
        /// </summary>
        private void Update(bool needResponse = false)
        {
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                               new Action(
                                   delegate ()
                                   {
                                       mnuUpdate.IsEnabled = false;
                                   }));

            // readConfig returns "" on success, or the name of the first missing or invalid key.
            // On failure the message shows that name and the process ends with exit code 1.
            string configLoadError = readConfig("updaterConfig.ini");
            if (!configLoadError.Equals(""))
            {
                System.Windows.MessageBox.Show(Helper.Helper.getWords("1152") + ":\n" + Helper.Helper.getWords("1153") + " " + configLoadError, Helper.Helper.getWords("1150"));
                Environment.Exit(1);
            }

            Boolean atLeastOneProgramAbilitated = launcherData.AbilitationACP ||
                launcherData.AbilitationZALDETIX || launcherData.AbilitationZALNERIA
                || launcherData.AbilitationREB || launcherData.AbilitationETICS
                || launcherData.AbilitationMI;
            // The licence credentials from the launcher datafile are passed unchanged to
            // UpdateManager.
            int loginID = launcherData.ID;
            String loginCompany = launcherData.Company;
            String loginPassword = launcherData.Password;

            if (atLeastOneProgramAbilitated)
            {

                // The middle dash-separated part of the configured version is replaced with the
                // login ID, so at least three parts are needed. For example "1-0-5" with ID 42
                // becomes "1-42-5". readConfig reloads the field on every call, so the replacement
                // starts from the configured value each time.
                string[] strarr = baseDatafileVersion.Split('-');
                baseDatafileVersion = strarr[0] + "-" + loginID.ToString() + "-" + strarr[2];

                // Sums the slots needed for licensed modules. ZALNERIA and ZALDETIX count as 2 together,
                // because isModuleAbilitated accepts both the "ZALNERIA" and "ZALDETIX" DLL names once
                // either licence is set. For example, ACP plus ZALDETIX gives 1 + 2 = 3.
                int count = (launcherData.AbilitationACP ? 1 : 0) + (launcherData.AbilitationETICS ? 1 : 0) + (launcherData.AbilitationZALDETIX || launcherData.AbilitationZALNERIA ? 2 : 0) + (launcherData.AbilitationREB ? 1 : 0) + (launcherData.AbilitationMI ? 1 : 0);
                // Sized for the licensed module slots plus one. The last slot is always the
                // launcher's own version, written after the loop.
                FileVersion[] versionFileDescriptions = new Updater.FileVersion[count + 1];
                int i = 0;

                // GetVersion strips the extension, so an entry such as "ACP.dll" is matched by
                // isModuleAbilitated as "ACP". Only licensed names take a slot, and i counts the
                // filled slots.
                for (int j = 0; j < dlls.Length; j++)
                {
                    FileVersion fileVersion = GetVersion(dlls[j], baseProgramVersion);
                    if (isModuleAbilitated(fileVersion.name))
                    {
                        versionFileDescriptions[i] = fileVersion;
                        i++;
                    }
                }
                versionFileDescriptions[versionFileDescriptions.Length - 1] = new FileVersion("Launcher", Assembly.GetExecutingAssembly().GetName().Version.ToString());

                // The datafile list reuses i from zero and has the same size. "launcherdatafile"
                // is accepted regardless of licences, so it takes one of these slots.
                i = 0;
                string[] datafileDescriptions = new string[count + 1];
                for (int j = 0; j < datafiles.Length; j++)
                {
                    if (isModuleAbilitated(datafiles[j]))
                    {
                        try
                        {
                            // Looks in the per-user folder for an archive whose lower-cased file
                            // name starts with the configured name plus "-" and ends in ".zip".
                            // Configured names must therefore be lower case to match. The first
                            // match found is used.
                            string currentDatafileSQLitePath = Array.Find(Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZALVALOR\\ACP_SUITE\\usr" + loginID.ToString()), file => Path.GetFileName(file).ToLower().StartsWith(datafiles[j] + "-") && file.ToLower().EndsWith(".zip"));
                            if (currentDatafileSQLitePath != null)
                            {
                                // The archive's name without extension serves as the installed
                                // version, for example "datafile-1-42-5.zip" gives
                                // "datafile-1-42-5".
                                datafileDescriptions[i] = Path.GetFileNameWithoutExtension(currentDatafileSQLitePath);
                                i++;
                            }
                            else
                            {
                                // When no archive is installed yet, a name is built from the
                                // configured base version, for example "datafile-" plus "1-42-5".
                                datafileDescriptions[i] = datafiles[j] + "-" + baseDatafileVersion;
                                i++;
                            }
                        }
                        catch (DirectoryNotFoundException)
                        {
                            // A missing per-user folder is handled like a missing archive, using
                            // the base version name.
                            datafileDescriptions[i] = datafiles[j] + "-" + baseDatafileVersion;
                            i++;
                        }
                    }
                }

                ServerInfo serverInfo;
                serverInfo = new Updater.ServerInfo(serverUrl, requireUpdate, requireInstaller, deleteInstaller, requireMD5);
                string dllDirectory = AppDomain.CurrentDomain.BaseDirectory;
                // Program DLLs live next to the launcher executable, while datafiles are kept
                // under the suite folder in local application data.
                string dataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZALVALOR";


                UpdateManager updateManager = new UpdateManager(serverInfo, loginID, loginCompany, loginPassword, versionFileDescriptions, datafileDescriptions, dllDirectory, dataDirectory, retryMax);
                // The handler is attached before Update runs, so the end of updating re-enables
                // the menu item.
                updateManager.EndUpdating += Updater_EndUpdating;
                updateManager.Update(needResponse);
            }
        }

        /// <summary>
        /// Raised by UpdateManager, possibly off the UI thread, so the menu change is marshalled
        /// through the dispatcher.
        /// </summary>
        private void Updater_EndUpdating(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                               new Action(
                                   delegate ()
                                   {
                                       mnuUpdate.IsEnabled = true;
                                   }));
        }

        /// <summary>
        /// Returns the module name (file name without extension) and its version. When the DLL
        /// exists, Assembly.LoadFrom loads it into this process to read the version. When it is
        /// absent, the configured baseProgramVersion is used instead.
        /// </summary>
        private FileVersion GetVersion(string dll, string baseProgramVersion)
        {
            string name = Path.GetFileNameWithoutExtension(dll);
            string path = AppDomain.CurrentDomain.BaseDirectory + dll;
            if (File.Exists(path))
            {
                Version version = Assembly.LoadFrom(path).GetName().Version;
                return new FileVersion(name, version.ToString());
            }
            return new FileVersion(name, baseProgramVersion);
        }

        /// <summary>
        /// Maps DLL and datafile names to licence flags. ZALNERIA, ZALDETIX and "mudatafile" share
        /// one check that passes when either of those two licences is set. "launcherdatafile"
        /// always passes, and names not listed return false.
        /// </summary>
        private bool isModuleAbilitated(String module)
        {
            switch (module)
            {
                case "ACP":
                case "datafile":
                    if (launcherData.AbilitationACP)
                        return true;
                    break;
                case "ETICS":
                case "eticsdatafile":
                    if (launcherData.AbilitationETICS)
                        return true;
                    break;
                case "ZALNERIA":
                case "ZALDETIX":
                case "mudatafile":
                    if (launcherData.AbilitationZALNERIA || launcherData.AbilitationZALDETIX)
                        return true;
                    break;
                case "REB":
                case "rebdatafile":
                    if (launcherData.AbilitationREB)
                        return true;
                    break;
                case "launcherdatafile":
                    return true;
                default:
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Checks the keys in a fixed order and stops at the first failure, returning its key name.
        /// It returns "" when all keys are present and retryMax parses as a non-negative integer,
        /// and "file not found" when the file is absent. Each successful step writes the matching
        /// updater field as a side effect.
        /// </summary>
        private string readConfig(string configFile)
        {
            string filePath = AppDomain.CurrentDomain.BaseDirectory + configFile;
            if (File.Exists(filePath))
            {
                var parser = new FileIniDataParser();
                IniParser.Model.IniData data = parser.ReadFile(filePath);
                // The assignment inside each condition stores the value in the field and tests it
                // in the same step.
                if ((baseProgramVersion = data["programs"]["baseProgramVersion"]) == null)
                {
                    return "baseProgramVersion";
                }
                else if ((dlls = data["programs"]["dlls"].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) == null)
                {
                    return "dlls";
                }
                else if ((baseDatafileVersion = data["datafiles"]["baseDatafileVersion"]) == null)
                {
                    return "baseDatafileVersion";
                }
                else if ((datafiles = data["datafiles"]["datafiles"].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) == null)
                {
                    return "datafiles";
                }
                else if ((serverUrl = data["serverInfo"]["serverUrl"]) == null)
                {
                    return "serverUrl";
                }
                else if ((requireUpdate = data["serverInfo"]["requireUpdate"]) == null)
                {
                    return "requireUpdate";
                }
                else if ((requireInstaller = data["serverInfo"]["requireInstaller"]) == null)
                {
                    return "requireInstaller";
                }
                else if ((deleteInstaller = data["serverInfo"]["deleteInstaller"]) == null)
                {
                    return "deleteInstaller";
                }
                else if ((requireMD5 = data["serverInfo"]["requireMD5"]) == null)
                {
                    return "requireMD5";
                }
                else
                {
                    retryMax = 0;
                    // A retryMax that is missing, not a number or negative all give the same
                    // "retryMax" error; zero is accepted.
                    if (!(Int32.TryParse(data["general"]["retryMax"], out retryMax)) || (retryMax < 0))
                    {
                        return "retryMax";
                    }
                    else
                        return "";
                }
            }
            else
                return "file not found";
        }

        #region Constructors

        /// <summary>
        /// Order of work: a single-instance check, then handling of an optional process-ID
        /// argument, then building the form. A failure while building brings the other instance
        /// forward and kills this process.
        /// </summary>
        public MainWindow()
        {
            // More than one process with this executable's name means another launcher is running.
            // The existing window is brought forward and this process ends.
            if (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location)).Count() > 1)
            {
                ShowMainWindow();
                Environment.Exit(0);
            }

            try
            {
                string[] args = System.Environment.GetCommandLineArgs();

                // A single extra argument is read as a process ID. After a 1.5 s pause,
                // GetProcessById throws ArgumentException if that process has already ended, and
                // that case leads to the "Updated successfully" prompt. Close here only releases
                // this Process object.
                if (args.Length == 2)
                {
                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                    Thread.Sleep(1500);

                    Process.GetProcessById(Convert.ToInt32(args[1])).Close();
                }
            }
            catch (ArgumentException)
            {
                // Answering No ends the process without building the window; Yes continues
                // start-up.
                MessageBoxResult mboxResult = System.Windows.MessageBox.Show("Updated successfully! Do you want to start the program?", "Update", MessageBoxButton.YesNo);
                if (mboxResult == MessageBoxResult.No)
                {
                    Environment.Exit(0);
                }
            }
            catch (Exception e)
            {
                // Any other failure, such as a non-numeric argument, only shows a message and
                // start-up continues.
                System.Windows.MessageBox.Show("Error", e.Message);
            }

            try
            {
                InitializeComponent();
                InitLauncher();
            }
            catch (Exception)
            {
                // Any exception from the window or from InitLauncher ends this process
                // immediately. Before that, the window of any other running instance is shown.
                ShowMainWindow();
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Calls ShowWindow on every other process with the same executable name that has a main
        /// window handle. Processes whose handle is zero are skipped.
        /// </summary>
        private void ShowMainWindow()
        {
            foreach (Process p in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location)))
            {
                if (p.Id != Process.GetCurrentProcess().Id)
                {
                    IntPtr pointer = p.MainWindowHandle;
                    if (pointer != IntPtr.Zero)
                    {
                        ShowWindow(pointer, SW_SHOW);
                    }
                }
            }
        }

        /// <summary>
        /// The order of calls matters. loadUserID must come first because every per-user path uses
        /// userID. LoadData fills the licence flags, which decide which module settings are loaded.
        /// LoadModulesettings changes settingsPath before readSettings. abilitationCheck needs the
        /// controls from InitializeComponent and may set automaticStart.
        /// </summary>
        private void InitLauncher()
        {
            // Windows Forms styles are set up because the launched modules include Windows Forms
            // windows such as frmProgram.
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            // The window stays hidden during loading. It is shown only when no module was started
            // automatically.
            Visibility = Visibility.Hidden;

            loadUserID();
            LoadData();
            LoadSettings();
            if (launcherData.AbilitationACP)
                ACPuserSettings = LoadModulesettings("ACP");
            if (launcherData.AbilitationREB)
                REBuserSettings = LoadModulesettings("REB");
            if (launcherData.AbilitationZALDETIX)
                MUCuserSettings = LoadModulesettings("ZALDETIX");
            if (launcherData.AbilitationZALNERIA)
                MUFuserSettings = LoadModulesettings("ZALNERIA");
            if (launcherData.AbilitationETICS)
                ETICSuserSettings = LoadModulesettings("ETICS");
            if (launcherData.AbilitationMI)
                MIuserSettings = LoadModulesettings("MI");

            readSettings();

            abilitationCheck();

            if (!automaticStart)
            {
                // The splash uses the image from the launcher datafile and stays up while the
                // logo, buttons and menu are set.
                frmSplash = new Splash(launcherData.Splash);
                frmSplash.Show();

                InitForm();

                frmSplash.Close();
                Visibility = Visibility.Visible;
            }

            Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;

            // The startup update check runs in the background with needResponse false, while the
            // menu check passes true.
            Task.Factory.StartNew(() => { Update(false); });
        }

        /// <summary>
        /// Reads "userID" from the [general] section of updaterConfig.ini. A missing file, a
        /// missing key, a non-number, or a value of zero or less shows an error and ends the
        /// process with exit code 1.
        /// </summary>
        private void loadUserID()
        {
            string filePath = AppDomain.CurrentDomain.BaseDirectory + "updaterConfig.ini";
            string error = "";

            if (File.Exists(filePath))
            {
                var parser = new FileIniDataParser();
                IniParser.Model.IniData data = parser.ReadFile(filePath);
                if (!(Int32.TryParse(data["general"]["userID"], out userID)) || (userID <= 0))
                {
                    error = "Field \"userID\" inside \"updaterConfig.ini\" not found or invalid!";
                }
            }
            else
            {
                error = "File \"updaterConfig.ini\" not found!";
            }

            if (!error.Equals(""))
            {
                System.Windows.MessageBox.Show(error, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Environment.Exit(1);
            }
        }
        #endregion

        #region LOAD AND SHOW WINDOWS

        /// <summary>
        /// The launcher's settings live in the Launcher subfolder of the user's folder. The file
        /// holds JSON, one object per line, and the last line read wins.
        /// </summary>
        private void LoadSettings()
        {
            settingsPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZALVALOR\\ACP_SUITE\\usr" + userID.ToString() + "\\Launcher\\";


            // A file that is missing or cannot be read or parsed is replaced by default settings,
            // which are saved at once so the file exists on the next start.
            if (File.Exists(settingsPath + settingsFileName))
            {
                try
                {
                    StreamReader sr = new StreamReader(settingsPath + settingsFileName);
                    while (!sr.EndOfStream)
                    {
                        String jsonString = sr.ReadLine();
                        userSettings = new Settings.Settings();
                        // The loaded object keeps the settingsPath stored in the file, and
                        // SaveSettings later writes to that path.
                        userSettings = JsonConvert.DeserializeObject<Settings.Settings>(jsonString);
                    }
                    sr.Close();
                }
                catch (Exception)
                {
                    userSettings = new Settings.Settings();
                    userSettings.settingsPath = settingsPath;
                    SaveSettings();
                }
            }
            else
            {
                userSettings = new Settings.Settings();
                userSettings.settingsPath = settingsPath;
                SaveSettings();
            }
        }

        /// <summary>
        /// Returns the settings for one module from "&lt;module&gt;userSettings.json", for example
        /// "ACPuserSettings.json". ZALNERIA and ZALDETIX share the MU folder. This call also overwrites the
        /// settingsPath field, which readSettings later uses to build file paths.
        /// </summary>
        private Settings.Settings LoadModulesettings(string module)
        {
            // ZALNERIA and ZALDETIX both use the MU folder, so their files sit side by side as
            // "ZALNERIAuserSettings.json" and "ZALDETIXuserSettings.json".
            if (module.Equals("ZALNERIA") || module.Equals("ZALDETIX"))
                settingsPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZALVALOR\\ACP_SUITE\\usr" + userID.ToString() + "\\MU\\";
            else
                settingsPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZALVALOR\\ACP_SUITE\\usr" + userID.ToString() + "\\" + module + "\\";
            if (File.Exists(settingsPath + module + defaultSettingsFileName))
            {
                try
                {
                    StreamReader sr = new StreamReader(settingsPath + module + defaultSettingsFileName);
                    Settings.Settings loadedSettings = new Settings.Settings();
                    // As with the launcher file, each line is parsed and only the last one is
                    // kept.
                    while (!sr.EndOfStream)
                    {
                        String jsonString = sr.ReadLine();
                        loadedSettings = JsonConvert.DeserializeObject<Settings.Settings>(jsonString);
                    }
                    sr.Close();

                    return loadedSettings;
                }
                catch (Exception)
                {
                    // On a read or parse error, fresh settings are returned without a
                    // settingsPath, and nothing is written to disk.
                    return new Settings.Settings();
                }
            }
            else
            {
                // When there is no file, a default file is written and returned with its settingsPath.
                Settings.Settings settings = new Settings.Settings();
                settings.settingsPath = settingsPath;
                SaveModuleSettings(module, settings);

                return settings;
            }
        }

        /// <summary>
        /// Writes userSettings as one JSON line to its own settingsPath joined with the current
        /// settingsFileName. readSettings reassigns that file name while saving module settings, so
        /// a later call would write under the changed name. Any error returns false, and the
        /// callers in this class ignore the result.
        /// </summary>
        private bool SaveSettings()
        {
            try
            {
                if (!Directory.Exists(userSettings.settingsPath))
                    Directory.CreateDirectory(userSettings.settingsPath);

                StreamWriter sw = new StreamWriter(userSettings.settingsPath + settingsFileName);

                String jsonString = JsonConvert.SerializeObject(userSettings);
                sw.WriteLine(jsonString);
                sw.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the module's settings as one JSON line to
        /// "&lt;settingsPath&gt;&lt;module&gt;userSettings.json", creating the folder first. Any
        /// error is swallowed and returns false.
        /// </summary>
        private bool SaveModuleSettings(string module, Settings.Settings settings)
        {
            try
            {
                if (!Directory.Exists(settings.settingsPath))
                    Directory.CreateDirectory(settings.settingsPath);

                StreamWriter sw = new StreamWriter(settings.settingsPath + module + defaultSettingsFileName);

                String jsonString = JsonConvert.SerializeObject(settings);
                sw.WriteLine(jsonString);
                sw.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Each module falls into one of three cases. If unlicensed, its button grid is removed,
        /// the button disabled and abilitatedModules increased. If licensed but its DLL is missing,
        /// the button is disabled, dimmed and a line added to the message. If licensed and the DLL
        /// is present, errors increases. So errors counts ready modules and abilitatedModules
        /// counts unlicensed ones.
        /// </summary>
        private void abilitationCheck()
        {
            String errorMessage = "";
            int abilitatedModules = 0;
            int errors = 0;
            if (!launcherData.AbilitationACP)
            {
                // Removes the first Grid in the panel whose name contains the module text. The
                // loop stops right after RemoveAt, so the index shift caused by removal is not a
                // problem.
                for (int i = 0; i < wrapButtons.Children.Count; i++)
                {
                    if (wrapButtons.Children[i] is Grid)
                    {
                        if (((Grid)wrapButtons.Children[i]).Name.Contains("ACP"))
                        {
                            wrapButtons.Children.RemoveAt(i);
                            break;
                        }
                    }
                }
                btnACP.IsEnabled = false;
                btnAcpEn = false;
                abilitatedModules++;
            }
            else
            {
                // DLL paths from the launcher datafile are relative to the application folder.
                if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + launcherData.DllACP))
                {
                    errorMessage += "- DLL ACP not found.\n";
                    btnACP.IsEnabled = false;
                    btnAcpEn = false;
                    // Opacity below 1 also makes btnProg_MouseOver skip the hover effect for this
                    // button.
                    btnACP.Opacity = 0.25;
                }
                else
                {
                    errors++;
                }
            }
            if (!launcherData.AbilitationZALNERIA)
            {
                for (int i = 0; i < wrapButtons.Children.Count; i++)
                {
                    if (wrapButtons.Children[i] is Grid)
                    {
                        if (((Grid)wrapButtons.Children[i]).Name.Contains("ZALNERIA"))
                        {
                            wrapButtons.Children.RemoveAt(i);
                            break;
                        }
                    }
                }
                btnZALNERIA.IsEnabled = false;
                btnZalneriaEn = false;
                abilitatedModules++;
            }
            else
            {
                if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + launcherData.DllZALNERIA))
                {
                    errorMessage += "- DLL ZALNERIA not found.\n";
                    btnZALNERIA.IsEnabled = false;
                    btnZalneriaEn = false;
                    btnZALNERIA.Opacity = 0.25;
                }
                else
                {
                    errors++;
                }
            }
            if (!launcherData.AbilitationZALDETIX)
            {
                for (int i = 0; i < wrapButtons.Children.Count; i++)
                {
                    if (wrapButtons.Children[i] is Grid)
                    {
                        if (((Grid)wrapButtons.Children[i]).Name.Contains("ZALDETIX"))
                        {
                            wrapButtons.Children.RemoveAt(i);
                            break;
                        }
                    }
                }
                btnZALDETIX.IsEnabled = false;
                btnZaldetixEn = false;
                abilitatedModules++;
            }
            else
            {
                if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + launcherData.DllZALDETIX))
                {
                    errorMessage += "- DLL ZALDETIX not found.\n";
                    btnZALDETIX.IsEnabled = false;
                    btnZaldetixEn = false;
                    btnZALDETIX.Opacity = 0.25;
                }
                else
                {
                    errors++;
                }
            }
            if (!launcherData.AbilitationREB)
            {
                for (int i = 0; i < wrapButtons.Children.Count; i++)
                {
                    if (wrapButtons.Children[i] is Grid)
                    {
                        if (((Grid)wrapButtons.Children[i]).Name.Contains("REB"))
                        {
                            wrapButtons.Children.RemoveAt(i);
                            break;
                        }
                    }
                }
                btnREB.IsEnabled = false;
                btnRebEn = false;
                abilitatedModules++;
            }
            else
            {
                if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + launcherData.DllREB))
                {
                    errorMessage += "- DLL REB not found.\n";
                    btnREB.IsEnabled = false;
                    btnRebEn = false;
                    btnREB.Opacity = 0.25;
                }
                else
                {
                    // When three ready modules come before this one in the check order, this
                    // grid's left margin grows by 10. This applies only to REB, ETICS and MI,
                    // which are checked after the first three.
                    if (errors == 3)
                    {
                        grdREB.Margin = new Thickness(grdREB.Margin.Left + 10, grdREB.Margin.Top, grdREB.Margin.Right, grdREB.Margin.Bottom);
                    }
                    errors++;
                }
            }
            if (!launcherData.AbilitationETICS)
            {
                for (int i = 0; i < wrapButtons.Children.Count; i++)
                {
                    if (wrapButtons.Children[i] is Grid)
                    {
                        if (((Grid)wrapButtons.Children[i]).Name.Contains("ETICS"))
                        {
                            wrapButtons.Children.RemoveAt(i);
                            break;
                        }
                    }
                }
                btnEtics.IsEnabled = false;
                btnEticsEn = false;
                abilitatedModules++;
            }
            else
            {
                if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + launcherData.DllETICS))
                {
                    errorMessage += "- DLL ETICS not found.\n";
                    btnEtics.IsEnabled = false;
                    btnEticsEn = false;
                    btnEtics.Opacity = 0.25;
                }
                else
                {
                    if (errors == 3)
                    {
                        grdETICS.Margin = new Thickness(grdETICS.Margin.Left + 10, grdETICS.Margin.Top, grdETICS.Margin.Right, grdETICS.Margin.Bottom);
                    }
                    errors++;
                }
            }
            if (!launcherData.AbilitationMI)
            {
                for (int i = 0; i < wrapButtons.Children.Count; i++)
                {
                    if (wrapButtons.Children[i] is Grid)
                    {
                        if (((Grid)wrapButtons.Children[i]).Name.Contains("MI"))
                        {
                            wrapButtons.Children.RemoveAt(i);
                            break;
                        }
                    }
                }
                btnMi.IsEnabled = false;
                btnMiEn = false;
                abilitatedModules++;
            }
            else
            {
                if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + launcherData.DllMI))
                {
                    errorMessage += "- DLL MI not found.\n";
                    btnMi.IsEnabled = false;
                    btnMiEn = false;
                    btnMi.Opacity = 0.25;
                }
                else
                {
                    if (errors == 3)
                    {
                        grdMI.Margin = new Thickness(grdMI.Margin.Left + 10, grdMI.Margin.Top, grdMI.Margin.Right, grdMI.Margin.Bottom);
                    }
                    errors++;
                }
            }

            // With exactly one ready module, that module is opened at once by calling its click
            // handler, in the order ACP, ZALNERIA, ZALDETIX, REB, ETICS, MI. automaticStart is set
            // first so the module and InitLauncher see it. For example, only ACP licensed and
            // present gives errors = 1, and ACP starts.
            if (errors == 1)
            {
                automaticStart = true;
                if (btnACP.IsEnabled)
                {
                    btnACP_Click(btnACP, new RoutedEventArgs());
                }
                else if (btnZALNERIA.IsEnabled)
                {
                    btnZALNERIA_Click(btnZALNERIA, new RoutedEventArgs());
                }
                else if (btnZALDETIX.IsEnabled)
                {
                    btnZALDETIX_Click(btnZALDETIX, new RoutedEventArgs());
                }
                else if (btnREB.IsEnabled)
                {
                    btnREB_Click(btnREB, new RoutedEventArgs());
                }
                else if (btnEtics.IsEnabled)
                {
                    btnEtics_Click(btnEtics, new RoutedEventArgs());
                }
                else if (btnMi.IsEnabled)
                {
                    btnMI_Click(btnEtics, new RoutedEventArgs());
                }
            }
            else if (abilitatedModules >= 3)
            {
                // With three or more unlicensed modules and no automatic start, the window is made
                // 140 shorter to fit the fewer buttons left.
                this.Height -= 140;
            }
            wrapButtons.UpdateLayout();
            if (errorMessage.Length > 0)
            {
                // The missing-DLL list is shown once, after all modules are checked.
                System.Windows.MessageBox.Show(errorMessage);
            }
        }

        /// <summary>
        /// The company logo from the launcher datafile is shown only when its byte array is
        /// non-empty. Its background colour is taken from the logo through Helper.GetLogoColor.
        /// </summary>
        private void setCompanyLogo()
        {
            if (launcherData.Logo.Length > 0)
            {
                BitmapImage logo = Helper.Helper.byteToBitmapImage(launcherData.Logo);
                imgLogo.Source = logo;
                System.Drawing.Color logoColor = Helper.Helper.GetLogoColor(launcherData.Logo);
                grdImgLogo.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(logoColor.A, logoColor.R, logoColor.G, logoColor.B));
            }

            // The window icon is extracted into the launcher's unpack folder only when it is not
            // already there, so later starts reuse the file.
            if (!File.Exists(Helper.Helper.SQLiteUnpackDirectory + @"\launcherIcon.ico"))
            {
                Helper.Helper.ExtractIcon("Launcher", Helper.Helper.SQLiteUnpackDirectory, 0);
            }

            // The icon is loaded through an absolute Uri built from the unpack folder path.
            Icon = (ImageSource)BitmapFrame.Create(new Uri(Helper.Helper.SQLiteUnpackDirectory + @"\launcherIcon.ico", UriKind.Absolute));
        }

        /// <summary>
        /// For each licensed module the button shows its logo, or the bundled no_image picture when
        /// the logo is null or empty. The label and menu header take the module's name from the
        /// datafile, and unlicensed buttons are dimmed to 0.25.
        /// </summary>
        private void setButtonsBackground()
        {
            btnACP.Content = "";
            btnZALNERIA.Content = "";
            btnZALDETIX.Content = "";
            btnREB.Content = "";
            btnEtics.Content = "";
            btnMi.Content = "";
            ImageBrush image = new ImageBrush();
            if (launcherData.AbilitationACP)
            {
                if (launcherData.ACP.ButtonLogo != null && launcherData.ACP.ButtonLogo.Length > 0)
                    image.ImageSource = Helper.Helper.byteToBitmapImage(launcherData.ACP.ButtonLogo);
                else
                    image.ImageSource = Helper.Helper.bitmapToBitmapImage(Launcher.Properties.Resources.no_image);

                lblACP.Text = launcherData.ACP.Name;
                mnuAcp.Header = launcherData.ACP.Name;

                btnACP.Background = image;
            }
            else
                btnACP.Opacity = 0.25;

            if (launcherData.AbilitationZALNERIA)
            {
                // A new brush is made for each module because each brush is assigned as a button's
                // background. Only the first module uses the brush created above.
                image = new ImageBrush();
                if (launcherData.ZALNERIA.ButtonLogo != null && launcherData.ZALNERIA.ButtonLogo.Length > 0)
                    image.ImageSource = Helper.Helper.byteToBitmapImage(launcherData.ZALNERIA.ButtonLogo);
                else
                    image.ImageSource = Helper.Helper.bitmapToBitmapImage(Launcher.Properties.Resources.no_image);

                lblZALNERIA.Text = launcherData.ZALNERIA.Name;
                mnuZalneria.Header = launcherData.ZALNERIA.Name;

                btnZALNERIA.Background = image;
            }
            else
                btnZALNERIA.Opacity = 0.25;
            if (launcherData.AbilitationZALDETIX)
            {
                image = new ImageBrush();
                if (launcherData.ZALDETIX.ButtonLogo != null && launcherData.ZALDETIX.ButtonLogo.Length > 0)
                    image.ImageSource = Helper.Helper.byteToBitmapImage(launcherData.ZALDETIX.ButtonLogo);
                else
                    image.ImageSource = Helper.Helper.bitmapToBitmapImage(Launcher.Properties.Resources.no_image);

                lblZALDETIX.Text = launcherData.ZALDETIX.Name;
                mnuZaldetix.Header = launcherData.ZALDETIX.Name;

                btnZALDETIX.Background = image;
            }
            else
                btnZALDETIX.Opacity = 0.25;
            if (launcherData.AbilitationREB)
            {
                image = new ImageBrush();
                if (launcherData.REB.ButtonLogo != null && launcherData.REB.ButtonLogo.Length > 0)
                    image.ImageSource = Helper.Helper.byteToBitmapImage(launcherData.REB.ButtonLogo);
                else
                    image.ImageSource = Helper.Helper.bitmapToBitmapImage(Launcher.Properties.Resources.no_image);

                lblREB.Text = launcherData.REB.Name;
                mnuReb.Header = launcherData.REB.Name;

                btnREB.Background = image;
            }
            else
                btnREB.Opacity = 0.25;
            if (launcherData.AbilitationETICS)
            {
                image = new ImageBrush();
                if (launcherData.ETICS.ButtonLogo != null && launcherData.ETICS.ButtonLogo.Length > 0)
                    image.ImageSource = Helper.Helper.byteToBitmapImage(launcherData.ETICS.ButtonLogo);
                else
                    image.ImageSource = Helper.Helper.bitmapToBitmapImage(Launcher.Properties.Resources.no_image);

                lblETICS.Text = launcherData.ETICS.Name;
                mnuEtics.Header = launcherData.ETICS.Name;

                btnEtics.Background = image;
            }
            else
                btnEtics.Opacity = 0.25;
            if (launcherData.AbilitationMI)
            {
                image = new ImageBrush();
                if (launcherData.MI.ButtonLogo != null && launcherData.MI.ButtonLogo.Length > 0)
                    image.ImageSource = Helper.Helper.byteToBitmapImage(launcherData.MI.ButtonLogo);
                else
                    image.ImageSource = Helper.Helper.bitmapToBitmapImage(Launcher.Properties.Resources.no_image);

                lblMI.Text = launcherData.MI.Name;
                mnuMi.Header = launcherData.MI.Name;

                btnMi.Background = image;
            }
            else
                btnMi.Opacity = 0.25;
        }

        /// <summary>
        /// Unpacks the launcher datafile and all module datafiles before launcherData.Load runs. It
        /// then sets the shared per-module unpack folders in Helper that the click handlers pass to
        /// the modules. It also reports missing datafiles for licensed modules, sets the title and
        /// loads the language list.
        /// </summary>
        private void LoadData()
        {
            Helper.Helper.SQLiteUnpackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZALVALOR\\ACP_SUITE\\usr" + userID.ToString() + "\\Launcher\\";
            // The user folder holds the datafile archives; it is made on the first start.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZALVALOR\\ACP_SUITE\\usr" + userID.ToString());
            string fileLauncherDatafileMdb = "launcherdb.sqlite";
            string fileAcpDatafileMdb = "acpdatafile.sqlite";
            string fileRebDatafileMdb = "rebardatafile.sqlite";
            string fileMuDatafileMdb = "mudatafile.sqlite";
            string fileEticsDatafileMdb = "eticsdatafile.sqlite";
            string fileMiDatafileMdb = "midatafile.sqlite";

            // The launcher's own result is not checked, while the module results are passed to
            // showErrorMessages.
            DatafileLoad("Launcher", "launcherdatafile-", fileLauncherDatafileMdb);
            Boolean foundAcp = DatafileLoad("ACP", "datafile-", fileAcpDatafileMdb);
            Boolean foundReb = DatafileLoad("REB", "rebdatafile-", fileRebDatafileMdb);
            Boolean foundMu = DatafileLoad("MU", "mudatafile-", fileMuDatafileMdb);
            Boolean foundEtics = DatafileLoad("ETICS", "eticsdatafile-", fileEticsDatafileMdb);
            Boolean foundMi = DatafileLoad("MI", "midatafile-", fileMiDatafileMdb);

            Helper.Helper.ACPunpackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZALVALOR\\ACP_SUITE\\usr" + userID.ToString() + "\\ACP\\";
            Helper.Helper.REBunpackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZALVALOR\\ACP_SUITE\\usr" + userID.ToString() + "\\REB\\";
            Helper.Helper.ETICSunpackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZALVALOR\\ACP_SUITE\\usr" + userID.ToString() + "\\ETICS\\";
            Helper.Helper.MUunpackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZALVALOR\\ACP_SUITE\\usr" + userID.ToString() + "\\MU\\";
            Helper.Helper.MIunpackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZALVALOR\\ACP_SUITE\\usr" + userID.ToString() + "\\MI\\";

            try
            {
                launcherData.Load();
            }
            catch (FileNotFoundException)
            {
                // On FileNotFoundException from Load, an error is shown and Close is called, and
                // the code below still runs.
                System.Windows.MessageBox.Show("No SQLite database!", "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                Close();
            }

            showErrorMessages(foundAcp, foundReb, foundMu, foundEtics, foundMi, fileAcpDatafileMdb, fileRebDatafileMdb, fileMuDatafileMdb, fileEticsDatafileMdb, fileMiDatafileMdb);

            Title = launcherData.Name;

            languages = CommonData.Language.GetAll(Helper.Helper.SQLiteUnpackDirectory);
        }

        /// <summary>
        /// A savedLanguage of 0 means no language has been chosen yet. In that case the installer's
        /// culture is tried first, then the default language. The choice is saved to the launcher
        /// settings and copied into each loaded module file that also has 0. Otherwise a language
        /// set in the ACP settings replaces the launcher's. The resolved language is then shared
        /// through Helper and the menus are translated.
        /// </summary>
        private void readSettings()
        {
            if (userSettings != null)
            {
                if (userSettings.savedLanguage == 0)
                {
                    string installLanguage = "";
                    CultureInfo installerCulture = Helper.Helper.getInstallerLanguage(launcherData.Name);
                    if (installerCulture != null)
                        installLanguage = installerCulture.Name.Substring(3);
                    if (!String.IsNullOrEmpty(installLanguage) && languages.Exists(x => x.Code == installLanguage))
                    {
                        selectedLanguage = languages.SingleOrDefault(x => x.Code == installLanguage);
                    }
                    else
                    {
                        selectedLanguage = languages.SingleOrDefault(x => x.ID == userSettings.defaultLanguage);
                    }
                    userSettings.savedLanguage = selectedLanguage.ID;
                    // Saved before settingsFileName is reassigned below, so this write still goes
                    // to the launcher's own file name.
                    SaveSettings();
                    if (ACPuserSettings != null && ACPuserSettings.savedLanguage == 0)
                    {
                        ACPuserSettings.savedLanguage = selectedLanguage.ID;
                        // settingsFileName is changed here, but SaveModuleSettings builds its own
                        // file name, so this write is not affected.
                        settingsFileName = "ACP" + defaultSettingsFileName;
                        SaveModuleSettings("ACP", ACPuserSettings);
                    }
                    if (REBuserSettings != null && REBuserSettings.savedLanguage == 0)
                    {
                        if (launcherData.AbilitationREB)
                        {
                            REBuserSettings.savedLanguage = selectedLanguage.ID;
                            settingsFileName = "REB" + defaultSettingsFileName;
                            SaveModuleSettings("REB", REBuserSettings);
                        }
                        else
                        {
                            // The file is deleted under settingsPath, which at this point holds
                            // the folder from the last LoadModulesettings call.
                            File.Delete(settingsPath + "REB" + defaultSettingsFileName);
                        }
                    }
                    if (MUCuserSettings != null && MUCuserSettings.savedLanguage == 0)
                    {
                        if (launcherData.AbilitationZALDETIX)
                        {
                            MUCuserSettings.savedLanguage = selectedLanguage.ID;
                            settingsFileName = "ZALDETIX" + defaultSettingsFileName;
                            SaveModuleSettings("ZALDETIX", MUCuserSettings);
                        }
                        else
                        {
                            File.Delete(settingsPath + "ZALDETIX" + defaultSettingsFileName);
                        }
                    }
                    if (MUFuserSettings != null && MUFuserSettings.savedLanguage == 0)
                    {
                        if (launcherData.AbilitationZALNERIA)
                        {
                            MUFuserSettings.savedLanguage = selectedLanguage.ID;
                            settingsFileName = "ZALNERIA" + defaultSettingsFileName;
                            SaveModuleSettings("ZALNERIA", MUFuserSettings);
                        }
                        else
                        {
                            File.Delete(settingsPath + "ZALNERIA" + defaultSettingsFileName);
                        }
                    }
                    if (ETICSuserSettings != null && ETICSuserSettings.savedLanguage == 0)
                    {
                        if (launcherData.AbilitationETICS)
                        {
                            ETICSuserSettings.savedLanguage = selectedLanguage.ID;
                            settingsFileName = "ETICS" + defaultSettingsFileName;
                            SaveModuleSettings("ETICS", ETICSuserSettings);
                        }
                        else
                        {
                            File.Delete(settingsPath + "ETICS" + defaultSettingsFileName);
                        }
                    }
                }
                else
                {
                    // When the launcher already has a language, a different language saved in the
                    // ACP settings replaces it.
                    if (ACPuserSettings != null && ACPuserSettings.savedLanguage != userSettings.savedLanguage)
                    {
                        userSettings.savedLanguage = ACPuserSettings.savedLanguage;
                        SaveSettings();
                    }
                }
            }

            // The saved ID is looked up again here, falling back to the default language when no
            // entry matches.
            selectedLanguage = languages.SingleOrDefault(x => x.ID == userSettings.savedLanguage);
            if (selectedLanguage == null)
            {
                selectedLanguage = languages.SingleOrDefault(x => x.ID == userSettings.defaultLanguage);
            }
            // Published through Helper so that Helper.getWords and the modules see the selected
            // language.
            Helper.Helper.LAUNCHERselectedLanguage = selectedLanguage;

            TranslateForm();
        }

        /// <summary>
        /// Builds one line for each licensed module whose datafile was not unpacked. ZALNERIA and
        /// ZALDETIX share the MU datafile, so either licence leads to the same check. Nothing is
        /// shown when every datafile is present.
        /// </summary>
        private void showErrorMessages(Boolean acp, Boolean reb, Boolean mu, Boolean etics, Boolean mi, string acpDatafileMdb, string rebDatafileMdb, string muDatafileMdb, string eticsDatafileMdb, string miDatafileMdb)
        {
            string message = "";
            if (launcherData.AbilitationACP)
            {
                if (!acp)
                {
                    message += "- No " + acpDatafileMdb + " found!\n";
                }
            }
            if (launcherData.AbilitationREB)
            {
                if (!reb)
                {
                    message += "- No " + rebDatafileMdb + " found!\n";
                }
            }
            if (launcherData.AbilitationZALNERIA || launcherData.AbilitationZALDETIX)
            {
                if (!mu)
                {
                    message += "- No " + muDatafileMdb + " found!\n";
                }
            }
            if (launcherData.AbilitationETICS)
            {
                if (!etics)
                {
                    message += "- No " + eticsDatafileMdb + " found!\n";
                }
            }
            if (launcherData.AbilitationMI)
            {
                if (!mi)
                {
                    message += "- No " + miDatafileMdb + " found!\n";
                }
            }

            if (message.Length > 0)
            {
                System.Windows.MessageBox.Show(message);
            }
        }
        #endregion

        #region SQLITE MANAGEMENT METHODS

        /// <summary>
        /// Searches only the subfolders of the launcher unpack folder, not the folder itself. It
        /// finds the file with the latest write time whose full path contains "sqlite" and copies
        /// it into the unpack folder, replacing any file with that name. It returns false when no
        /// such file exists.
        /// </summary>
        private bool SQLiteManagement()
        {
            // lastDate starts at DateTime.MinValue, so the first matching file always becomes the
            // current candidate.
            DateTime lastDate = new DateTime();
            string mostRecentFilename = "";

            //Check all folders
            foreach (string dir in Directory.GetDirectories(Helper.Helper.SQLiteUnpackDirectory))
            {
                //Check all files
                foreach (string file in Directory.GetFiles(dir))
                {
                    if (file.Contains("sqlite"))
                    {
                        //Compare the last edit date of each file
                        if (File.GetLastWriteTime(file) > lastDate)
                        {
                            //If so, assign the actual date and filename
                            lastDate = File.GetLastWriteTime(file);
                            mostRecentFilename = file;
                        }
                    }
                }
            }

            if (mostRecentFilename != "")
            {
                File.Copy(mostRecentFilename, Helper.Helper.SQLiteUnpackDirectory + Path.GetFileName(mostRecentFilename), true);
                return true;
            }
            return false;
        }

        #endregion

        #region DATA MANAGEMENT METHODS

        /// <summary>
        /// Makes sure the folder "usr&lt;userID&gt;\&lt;programFolder&gt;" contains the unpacked
        /// datafile. It returns true when the folder already holds datafilesqlite or an archive was
        /// unzipped, and false when no archive was found. The archive is searched by file-name
        /// prefix and ".zip" ending, with the name lower-cased, so the prefix must be lower case,
        /// for example "rebdatafile-" matching "rebdatafile-1-42-5.zip".
        /// </summary>
        private Boolean DatafileLoad(String programFolder, String datafilename, string datafilesqlite)
        {
            unpackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZALVALOR\\ACP_SUITE\\usr" + userID.ToString() + "\\" + programFolder;
            if (!Directory.Exists(unpackDirectory))
            {
                // The per-user folder is searched first, so an archive installed by the updater
                // takes priority over one shipped with the application.
                string[] files = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\ZALVALOR\\ACP_SUITE\\usr" + userID.ToString());
                datafilePath = Array.Find(files, file => Path.GetFileName(file).ToLower().StartsWith(datafilename) && file.ToLower().EndsWith(".zip"));

                if (datafilePath == null || datafilePath == "")
                {
                    files = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory);
                    datafilePath = Array.Find(files, file => Path.GetFileName(file).ToLower().StartsWith(datafilename) && file.ToLower().EndsWith(".zip"));

                    if (datafilePath == null || datafilePath == "")
                    {
                        return false;
                    }
                    else
                    {
                        // An archive found only in the application folder is copied into the user
                        // folder, where the next lookup and the updater's version list find it.
                        // Unzipping still reads from the application folder path.
                        File.Copy(datafilePath, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                        @"\ZALVALOR\ACP_SUITE\usr" + userID.ToString() + "\\" + Path.GetFileName(datafilePath));
                    }
                }
                Helper.Helper.unzipAll(datafilePath, unpackDirectory);
                return true;
            }
            else
            {
                // A folder without the expected .sqlite file is deleted and the method calls
                // itself. The folder is then missing, so the call takes the unpack branch and does
                // not recurse again.
                if (!File.Exists(unpackDirectory + @"\\" + datafilesqlite))
                {
                    Directory.Delete(unpackDirectory, true);
                    return DatafileLoad(programFolder, datafilename, datafilesqlite);
                }
                else
                {
                    return true;
                }
            }
        }

        #endregion

        #region GRAPHIC METHODS

        /// <summary>
        /// Sets the menu headers from Helper.getWords in the language chosen by readSettings, which
        /// calls this method at its end.
        /// </summary>
        public void TranslateForm()
        {
            mnuFile.Header = Helper.Helper.getWords("3");
            mnuInfo.Header = Helper.Helper.getWords("736");
            mnuExit.Header = Helper.Helper.getWords("118");
            mnuUpdate.Header = Helper.Helper.getWords("117");
            mnuVersion.Header = Helper.Helper.getWords("890");
        }

        /// <summary>
        /// Called only when no module starts automatically, and after abilitationCheck, because
        /// setMenuItem reads the enable flags that it sets.
        /// </summary>
        private void InitForm()
        {
            setCompanyLogo();
            setButtonsBackground();
            setMenuItem();
        }

        /// <summary>
        /// Removes the menu entries for every module whose flag is false, whether unlicensed or
        /// missing its DLL. It then sets the Update item's icon from a bundled image processed by
        /// Helper.ImageBackgroundPolish.
        /// </summary>
        private void setMenuItem()
        {
            if (!btnAcpEn)
                mnuFile.Items.Remove(mnuAcp);
            if (!btnZalneriaEn)
                mnuFile.Items.Remove(mnuZalneria);
            if (!btnZaldetixEn)
                mnuFile.Items.Remove(mnuZaldetix);
            if (!btnRebEn)
                mnuFile.Items.Remove(mnuReb);
            if (!btnEticsEn)
                mnuFile.Items.Remove(mnuEtics);
            if (!btnMiEn)
                mnuFile.Items.Remove(mnuMi);

            mnuUpdate.Icon = new System.Windows.Controls.Image { Source = Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(Launcher.Properties.Resources.update1)) };
        }

        #endregion

        #region BUTTONS METHODS

        /// <summary>
        /// Each module handler builds that module's window from its unpack folder, its data from
        /// the launcher datafile and automaticStart, then hands the window to DllSpawner.
        /// abilitationCheck also calls these handlers directly for the automatic start.
        /// </summary>
        private void btnACP_Click(object sender, RoutedEventArgs e)
        {
            if (btnACP.IsEnabled)
                new DllSpawner(new WindowsFormsApplication1.frmProgram(Helper.Helper.ACPunpackDirectory, launcherData.ACP, automaticStart));
        }

        private void btnZALNERIA_Click(object sender, RoutedEventArgs e)
        {
            if (btnZALNERIA.IsEnabled)
                new DllSpawner(new ZALNERIA.MainWindow(Helper.Helper.MUunpackDirectory, launcherData.ZALNERIA, automaticStart));
        }

        private void btnZALDETIX_Click(object sender, RoutedEventArgs e)
        {
            if (btnZALDETIX.IsEnabled)
                new DllSpawner(new ZALDETIX.MainWindow(Helper.Helper.MUunpackDirectory, launcherData.ZALDETIX, automaticStart));
        }

        private void btnREB_Click(object sender, RoutedEventArgs e)
        {
            // REB, ETICS and MI check their enable flags instead of IsEnabled; abilitationCheck
            // sets both to false in the same places.
            if (btnRebEn)
                new DllSpawner(new REB.MainWindow(Helper.Helper.REBunpackDirectory, launcherData.REB, automaticStart));
        }

        private void btnEtics_Click(object sender, RoutedEventArgs e)
        {
            if (btnEticsEn)
                new DllSpawner(new ETICS.MainWindow(Helper.Helper.ETICSunpackDirectory, launcherData.ETICS, automaticStart));
        }

        private void btnMI_Click(object sender, RoutedEventArgs e)
        {
            if (btnMiEn)
                new DllSpawner(new MI.MainWindow(Helper.Helper.MIunpackDirectory, launcherData.MI, automaticStart));
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation and ends the whole process on Yes, which also closes any
            // module windows opened in it.
            MessageBoxResult result = System.Windows.MessageBox.Show(Helper.Helper.getWords("262"), Helper.Helper.getWords("156"), MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (result == MessageBoxResult.Yes)
                Environment.Exit(0);
        }

        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }


        /// <summary>
        /// Shows the launcher assembly's version, the same value sent to the updater as "Launcher".
        /// </summary>
        private void mnuVersion_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.MessageBox.Show(Assembly.GetExecutingAssembly().GetName().Version.ToString());
        }

        #endregion

        #region Events
        /// <summary>
        /// The same handler works for entering and leaving, because it reads IsMouseOver to choose
        /// the state. Dimmed buttons (opacity below 1) get no border or hand cursor.
        /// </summary>
        private void btnProg_MouseOver(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            if (btn.Opacity < 1)
                return;
            else
            {
                if (btn.IsMouseOver)
                {
                    btn.BorderThickness = new Thickness(2);
                    btn.BorderBrush = System.Windows.Media.Brushes.Black;
                    // Mouse.OverrideCursor changes the cursor for the whole application, so it is
                    // reset to Arrow when the mouse leaves.
                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Hand;
                }
                else
                {
                    btn.BorderThickness = new Thickness(0);
                    btn.BorderBrush = System.Windows.Media.Brushes.Transparent;
                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                }
            }
        }

        /// <summary>
        /// Gestisce il trascinamento della form sullo schermo
        /// </summary>
        private void WinLauncher_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }

        /// <summary>
        /// A manual check runs on a background task with needResponse set to true. Update disables
        /// the menu item until EndUpdating fires.
        /// </summary>
        private void mnuUpdate_Click(object sender, RoutedEventArgs e)
        {
            Task.Factory.StartNew(() => { Update(true); });
        }

        #region Summary

        /// <summary>
        /// Gestisce l'evento "chiusura finestra".
        /// </summary>
        #endregion
        private void WinLauncher_Closing(object sender, CancelEventArgs e)
        {
            // During an automatic start the process ends without asking. Otherwise the user
            // confirms, and a No answer sets Cancel so the window stays open.
            if (this.automaticStart == true)
            {
                Environment.Exit(0);
            }
            else
            {
                MessageBoxResult result = System.Windows.MessageBox.Show(Helper.Helper.getWords("262"), Helper.Helper.getWords("156"), MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (result == MessageBoxResult.Yes)
                {
                    Environment.Exit(0);
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Focus in apertura
        /// </summary>
        private void WinLauncher_Loaded(object sender, RoutedEventArgs e)
        {
            // Brings the window to the front once it has loaded.
            this.Activate();
        }

        #endregion
    }
}
