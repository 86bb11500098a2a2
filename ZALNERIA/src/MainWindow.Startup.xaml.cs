using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MU.Data;
using Newtonsoft.Json;
using ZALNERIA.Project;

namespace ZALNERIA
{
    /// <summary>
    /// Start-up, settings, menus, combo lists and step state of the main window.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// What the code reads of the layout and InitializeComponent does not set: every control
        /// is named after its field (the handlers and CloseSuite test names), the children of each
        /// inner grid go one per row, and the combos bound to objects show and return the member
        /// the handlers read.
        /// </summary>
        private void ArrangeLayout()
        {
            foreach (FieldInfo field in typeof(MainWindow).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                FrameworkElement element = field.GetValue(this) as FrameworkElement;
                if (element != null && element.Name == "")
                {
                    element.Name = field.Name;
                }
                Grid grid = element as Grid;
                if (grid != null && grid != MUFgrid)
                {
                    for (int i = 0; i < grid.Children.Count; i++)
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        Grid.SetRow(grid.Children[i], i);
                    }
                }
            }
            cmbMaterial.DisplayMemberPath = "name";
            cmbStrengthClass.DisplayMemberPath = "strengthClass";
            cmbFrame.DisplayMemberPath = "frameName";
            cmbPanel.DisplayMemberPath = "panelName";
            cmbSupportType.DisplayMemberPath = "name";
            cmbSupportType.SelectedValuePath = "supportType";
        }

        /// <summary>
        /// Reads the settings the launcher keeps for this module in the MU folder (language, save
        /// folder, window layout); a missing file gives the defaults. Their settingsPath stays the
        /// folder, as the launcher writes and reads it.
        /// </summary>
        private void LoadSettings()
        {
            settingsPath = Helper.Helper.MUunpackDirectory + settingsFileName;
            userSettings = new Settings.Settings();
            if (File.Exists(settingsPath))
            {
                userSettings = JsonConvert.DeserializeObject<Settings.Settings>(File.ReadAllText(settingsPath)) ?? userSettings;
            }
            userSettings.settingsPath ??= Helper.Helper.MUunpackDirectory;
        }

        /// <summary>
        /// Written as one JSON line, the form the launcher reads.
        /// </summary>
        private void SaveSettings()
        {
            File.WriteAllText(settingsPath, JsonConvert.SerializeObject(userSettings));
        }

        /// <summary>
        /// Shows the splash while the MU datafile the launcher unpacked is read, and flattens it
        /// for the calculation. The debug text report is written only under a debugger.
        /// </summary>
        private void LoadData()
        {
            winSplash = new global::ACP.Splashscreen.Splash();
            winSplash.Show();
            isDebug = Debugger.IsAttached;
            datafilename = Helper.Helper.MUunpackDirectory + "mudatafile.sqlite";
            MUFdata = new Datafile(datafilename);
            MUFdata.Load();
            datafileversion = MUFdata.Version ?? "";
            SqliteData = new ZALNERIAData(MUFdata);
            SqliteData.filepath = datafilename;
            SqliteData.datafileversion = datafileversion;
        }

        /// <summary>
        /// Info shows the program, its version and the datafile version.
        /// </summary>
        private void buildInfoMenu()
        {
            mnuInfo.Click += (sender, e) => MessageBox.Show(programSettings.Name + " " + Assembly.GetExecutingAssembly().GetName().Version + "\n" + datafileversion, mnuInfo.Header.ToString());
        }

        /// <summary>
        /// One entry per help item of the datafile, above Info: the caption is its word, and the
        /// document is the unpacked file named by its ID, opened from a temporary copy.
        /// </summary>
        private void buildHelpMenu()
        {
            foreach (HelpItems help in SqliteData.helpItems)
            {
                MenuItem item = new MenuItem { Header = Helper.Helper.getWords(help.WordID.ToString()), Tag = help.ID };
                item.Click += mnuHelpItem_Click;
                mnuHelp.Items.Insert(mnuHelp.Items.Count - 1, item);
            }
        }

        private void mnuHelpItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string file = Path.GetTempPath() + Guid.NewGuid().ToString() + ".pdf";
                File.Copy(Helper.Helper.MUunpackDirectory + "\\" + ((MenuItem)sender).Tag.ToString(), file);
                Process.Start(new ProcessStartInfo(file) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The step buttons share one look; SelectButton draws the border of the current one.
        /// </summary>
        private void InitButtons()
        {
            foreach (Button button in grdButtons.Children.OfType<Button>())
            {
                button.Margin = new Thickness(2);
                button.MinHeight = 40;
                button.Background = Brushes.Transparent;
            }
        }

        /// <summary>
        /// The languages of the program, with the one saved in the settings (else the default)
        /// in use. Choosing another translates the window and saves the choice.
        /// </summary>
        private void SetLanguagesMenu()
        {
            languages = programSettings.languages ?? new List<CommonData.Language>();
            availableLanguages = languages.Select(x => new LanguageView(x.ID, x.Name)).ToList();
            mnuLanguages.ItemsSource = availableLanguages;
            mnuLanguages.DisplayMemberPath = "name";
            mnuLanguages.Click += mnuLanguages_Click;
            CommonData.Language saved = languages.Find(x => x.ID == userSettings.savedLanguage) ?? languages.Find(x => x.ID == userSettings.defaultLanguage);
            if (saved != null)
            {
                selectedLanguage = saved;
                Helper.Helper.MUselectedLanguage = saved;
            }
            TranslateForm();
        }

        private void mnuLanguages_Click(object sender, RoutedEventArgs e)
        {
            LanguageView chosen = ((FrameworkElement)e.OriginalSource).DataContext as LanguageView;
            if (chosen != null)
            {
                selectedLanguage = languages.Find(x => x.ID == chosen.ID);
                Helper.Helper.MUselectedLanguage = selectedLanguage;
                userSettings.savedLanguage = chosen.ID;
                SaveSettings();
                // The help items took their captions when built, so they are built again.
                foreach (MenuItem item in mnuHelp.Items.OfType<MenuItem>().Where(x => x != mnuInfo).ToList())
                {
                    mnuHelp.Items.Remove(item);
                }
                buildHelpMenu();
                TranslateForm();
            }
        }

        /// <summary>
        /// A new project: the default facade with its first zone selected, the frame, panel and
        /// support lists rebuilt, the intro shown and the geometry page open. Opening a file runs
        /// it before loading.
        /// </summary>
        private void InitialState()
        {
            projectData = new Project.Base(true);
            ProjectFilePath = "";
            macroDefined = false;
            geometryDefined = false;
            personalGeom = false;
            selectedColumn = 0;
            selectedZone = 0;
            projectData.projectArea.columnList[0].zoneList[0].isSelected = true;
            InitFrameCombo();
            InitPanelCombo();
            SetSupportComboList();
            Title = programSettings.Name;
            imgIntro.Visibility = Visibility.Visible;
            winFormHost.Visibility = Visibility.Hidden;
            UpdateGUIInputs();
            btnGeometry_Click(btnGeometry, new RoutedEventArgs());
        }

        /// <summary>
        /// Text boxes show the text cursor while the mouse is over them (the window sets the
        /// arrow as override cursor).
        /// </summary>
        private void TextBoxHandlers()
        {
            foreach (FieldInfo field in typeof(MainWindow).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                TextBox txt = field.GetValue(this) as TextBox;
                if (txt != null)
                {
                    txt.MouseEnter += txt_MouseEnter;
                    txt.MouseLeave += txt_MouseEnter;
                }
            }
        }

        private void txt_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = ((TextBox)sender).IsMouseOver ? Cursors.IBeam : Cursors.Arrow;
        }

        /// <summary>
        /// A project always has a facade (the default or the loaded one), so the scene drags
        /// columns and zones while the geometry page is open and only selects zones afterwards.
        /// </summary>
        private void StepsManagement()
        {
            graphics.scene.UpdateStatus(true, geometryDefined);
            HandlersManager();
        }

        /// <summary>
        /// The support types with the words of the status bar, after a "none" entry of value -1;
        /// the selected zone's type is selected.
        /// </summary>
        private void SetSupportComboList()
        {
            supportTypeList = new List<SupportView>();
            supportTypeList.Add(new SupportView(-1, Helper.Helper.getWords("1261")));
            supportTypeList.Add(new SupportView((int)SupportType.SYM_M, Helper.Helper.getWords("905")));
            supportTypeList.Add(new SupportView((int)SupportType.SYM_S, Helper.Helper.getWords("904")));
            supportTypeList.Add(new SupportView((int)SupportType.NSYM_M, Helper.Helper.getWords("903")));
            supportTypeList.Add(new SupportView((int)SupportType.NSYM_S, Helper.Helper.getWords("902")));
            cmbSupportType.ItemsSource = supportTypeList;
            cmbSupportType.SelectedValue = (int)projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support.type;
        }

        /// <summary>
        /// The placeholder (no frame type) and then the frames saved by the frame dialog, in its
        /// order, so dialog row n is combo entry n + 1.
        /// </summary>
        private void InitFrameCombo()
        {
            frameList = new List<FrameView>();
            frameList.Add(new FrameView { frameName = Helper.Helper.getWords("1261"), frameType = (FrameType)(-1) });
            frameList.AddRange(ReadSavedConfig<FrameView>("frame.config"));
            cmbFrame.ItemsSource = frameList;
        }

        /// <summary>
        /// The placeholder (weight -1, no panel) and then the panels saved by the panel dialog.
        /// </summary>
        private void InitPanelCombo()
        {
            panelList = new List<PanelView>();
            panelList.Add(new PanelView { panelName = Helper.Helper.getWords("1261"), panelWeight = -1 });
            panelList.AddRange(ReadSavedConfig<PanelView>("panel.config"));
            cmbPanel.ItemsSource = panelList;
        }

        /// <summary>
        /// One JSON object per line, as the frame and panel dialogs save them.
        /// </summary>
        private static List<T> ReadSavedConfig<T>(string fileName)
        {
            List<T> list = new List<T>();
            string path = Helper.Helper.MUunpackDirectory + "\\saved_config\\" + fileName;
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path).Where(x => x.Trim() != ""))
                {
                    // A line that cannot be deserialized is skipped, as the dialogs do.
                    try
                    {
                        list.Add(JsonConvert.DeserializeObject<T>(line));
                    }
                    catch (JsonException err)
                    {
                        Console.WriteLine(err.Message);
                    }
                }
            }
            return list;
        }
    }
}
