/*
 * Builds a WPF window that edits one design project and runs its calculation. LoadData first sets
 * the language, the datafile, the calculator and the material list, and then InitForm creates the
 * menu and one labelled input row per field, in the order the rows are added. Values move between
 * the controls and the shared projectData object through two mirror methods: UpdateInputs copies
 * the project into the controls, and UpdateProjectData copies the controls back. Saving and
 * calculating both call UpdateProjectData first, so the project holds what is on screen. Results
 * fill the grid, and a selected row with no unsuitable reasons can be rendered to a PDF and
 * opened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ZALDETIX.Project;

namespace ZALDETIX
{
    /// <summary>
    /// The ZALDETIX module window, started by the launcher. It loads the MU datafile, holds one
    /// project (new, open, save), shows its inputs, and hands the calculation and the report to
    /// DoCalc; the results are listed with verdict and utilisation, and a row's report is built
    /// on request.
    /// </summary>
    public class MainWindow : Window
    {
        /// <summary>
        /// File names are appended to this prefix by plain string concatenation, so it must end
        /// with a directory separator for the settings and datafile paths to resolve.
        /// </summary>
        private string unpackDirectory;
        private CommonData.ProgramData programSettings;
        /// <summary>
        /// Read only when the window closes, to decide whether closing also shuts down the
        /// application.
        /// </summary>
        private bool automaticStart;

        /// <summary>
        /// New and Open replace this object as a whole, and each replacement is followed by
        /// UpdateInputs so the controls show the new project.
        /// </summary>
        public Base projectData = new Base(true);
        /// <summary>
        /// Empty until the project is opened or saved; the save dialog uses it as the proposed file
        /// name.
        /// </summary>
        public string ProjectFilePath = "";
        private MU.Data.Datafile MUCdata;
        /// <summary>
        /// Built once in LoadData from the loaded datafile, and shared by Calculate and Report.
        /// </summary>
        private DoCalc doCalc;

        /// <summary>
        /// AddRow appends every row here, so the on-screen order is the order of the Add calls in
        /// InitForm.
        /// </summary>
        private StackPanel inputs = new StackPanel();
        /// <summary>
        /// Columns are generated from the properties of the result objects, and Report reads the
        /// selected item.
        /// </summary>
        private DataGrid grdResults = new DataGrid { AutoGenerateColumns = true, IsReadOnly = true };
        private ComboBox cmbDesignCase, cmbAnchoragePoints, cmbMaterial, cmbJoints, cmbSupportType;
        private TextBox txtWeight, txtS1, txtS2, txtH, txtEdgeXn, txtEdgeXp, txtEdgeYn, txtEdgeYp, txtLongTemp, txtShortTemp;
        private TextBox txtSupportS1, txtSupportS2, txtN3, txtN3Over, txtGammaG, txtGammaQ, txtFireDuration, txtFireSides;
        private TextBox txtProject, txtReference, txtDesignOffice, txtDesignPerson, txtConstructionOffice, txtConstructionPerson, txtNote;
        private CheckBox chkJointsVisible, chkFire;

        // Concrete given by class has ID −1; catalogued materials keep their datafile ID.
        private List<BaseMaterial> materials = new List<BaseMaterial>();

        public MainWindow(string unpackDirectory, CommonData.ProgramData settings, bool automaticStart)
        {
            this.automaticStart = automaticStart;
            this.unpackDirectory = unpackDirectory;
            this.programSettings = settings;
            // Runs after the fields are assigned because LoadData reads unpackDirectory and
            // programSettings.
            InitForm();
        }

        private void InitForm()
        {
            // Must come before the controls are created, because the material combo is built from
            // the list that LoadData fills.
            LoadData();
            Title = programSettings.Name;
            Width = 1100;
            Height = 760;

            Menu menu = new Menu();
            // The new-project item resets the project and the file path and refreshes the controls
            // without asking to save.
            menu.Items.Add(NewMenuItem("3", null,
                NewMenuItem("737", (s, e) => { projectData = new Base(true); ProjectFilePath = ""; UpdateInputs(); }),
                NewMenuItem("114", (s, e) => OpenProject()),
                NewMenuItem("113", (s, e) => SaveProject())));
            menu.Items.Add(NewMenuItem("8", (s, e) => Calculate()));
            menu.Items.Add(NewMenuItem("PDF", (s, e) => Report()));

            // Enum combos hold the boxed enum values themselves, which lets UpdateInputs select by
            // value and UpdateProjectData cast SelectedItem straight back.
            cmbDesignCase = AddCombo("788", Enum.GetValues(typeof(DesignCase)));
            txtWeight = AddText("699");
            txtS1 = AddText("803");
            txtS2 = AddText("804");
            txtH = AddText("590");
            // The four edge rows share one label word and differ only by the suffix.
            txtEdgeXn = AddText("801", " x-");
            txtEdgeXp = AddText("801", " x+");
            txtEdgeYn = AddText("801", " y-");
            txtEdgeYp = AddText("801", " y+");
            cmbMaterial = AddCombo("609", materials.Select(x => x.name));
            cmbJoints = AddCombo("839", Enum.GetValues(typeof(Joints)));
            chkJointsVisible = AddCheck("840");
            txtLongTemp = AddText("668");
            txtShortTemp = AddText("669");
            cmbSupportType = AddCombo("690", Enum.GetValues(typeof(SupportType)));
            txtSupportS1 = AddText("692", " 1");
            txtSupportS2 = AddText("692", " 2");
            cmbAnchoragePoints = AddCombo("802", Enum.GetValues(typeof(AnchoragePoints)));
            txtN3 = AddText("n3 ≤ 3");
            txtN3Over = AddText("n3 > 3");
            txtGammaG = AddText("γG");
            txtGammaQ = AddText("γQ");
            chkFire = AddCheck("539");
            txtFireDuration = AddText("540");
            txtFireSides = AddText("541");
            txtProject = AddText("37");
            txtReference = AddText("38");
            txtDesignOffice = AddText("39");
            txtDesignPerson = AddText("40");
            txtConstructionOffice = AddText("41");
            // Reuses the design person's label word; the suffix only adds a trailing space.
            txtConstructionPerson = AddText("40", " ");
            txtNote = AddText("587");

            // Two rows (auto height for the menu, the rest for content) and two columns (a fixed
            // 380 for inputs, the rest for results), with the menu spanning both columns.
            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(380) });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            Grid.SetColumnSpan(menu, 2);
            ScrollViewer scroll = new ScrollViewer { Content = inputs };
            Grid.SetRow(scroll, 1);
            Grid.SetRow(grdResults, 1);
            Grid.SetColumn(grdResults, 1);
            grid.Children.Add(menu);
            grid.Children.Add(scroll);
            grid.Children.Add(grdResults);
            Content = grid;

            Closing += MainWindow_Closing;
            // Fills the freshly built controls from the default project created with the field.
            UpdateInputs();
        }

        /// <summary>
        /// The language the launcher saved for the module, the MU datafile the launcher unpacked,
        /// and the base materials to choose from: the concrete classes, then the datafile's
        /// catalogued materials.
        /// </summary>
        private void LoadData()
        {
            // The launcher keeps the module's language in ZALDETIXuserSettings.json in the MU folder.
            Settings.Settings userSettings = new Settings.Settings();
            // Each non-blank line is deserialized in turn, so the last non-blank line wins;
            // without the file, the defaults of a new Settings object are used.
            if (File.Exists(unpackDirectory + "ZALDETIXuserSettings.json"))
                foreach (string line in File.ReadAllLines(unpackDirectory + "ZALDETIXuserSettings.json"))
                    if (line.Trim().Length > 0)
                        userSettings = Newtonsoft.Json.JsonConvert.DeserializeObject<Settings.Settings>(line);
            // The saved language is preferred, then the default language; if neither ID is in the
            // list, null is assigned.
            Helper.Helper.MUselectedLanguage = programSettings.languages.Find(x => x.ID == userSettings.savedLanguage) ?? programSettings.languages.Find(x => x.ID == userSettings.defaultLanguage);

            MUCdata = new MU.Data.Datafile(unpackDirectory + "mudatafile.sqlite");
            MUCdata.Load();
            doCalc = new DoCalc(MUCdata);

            // Concrete classes go first, so combo indexes 0 to 8 are concrete and the datafile
            // materials follow from index 9 in datafile order.
            foreach (string c in new[] { "C12/15", "C16/20", "C20/25", "C25/30", "C30/37", "C35/45", "C40/50", "C45/55", "C50/60" })
                materials.Add(new BaseMaterial(Category.A, -1, c, -1) { concreteClass = c });
            // The category text is parsed case-insensitively into Category; a name that matches no
            // member makes Enum.Parse throw, which aborts loading.
            foreach (MU.Data.BaseMaterial m in MUCdata.basematerials)
                materials.Add(new BaseMaterial((Category)Enum.Parse(typeof(Category), m.Category, true), m.ID, m.Name, -1));
        }

        private MenuItem NewMenuItem(string word, RoutedEventHandler click, params MenuItem[] items)
        {
            MenuItem item = new MenuItem { Header = Helper.Helper.getWords(word) };
            // The handler is attached only when one is given, so a parent item such as the first
            // menu just opens its sub-items.
            if (click != null)
                item.Click += click;
            foreach (MenuItem i in items)
                item.Items.Add(i);
            return item;
        }

        private T AddRow<T>(string word, string suffix, T control) where T : Control
        {
            DockPanel row = new DockPanel { Margin = new Thickness(4, 2, 4, 2) };
            // The label has a fixed width and the DockPanel's last child fills the rest, so every
            // input lines up and stretches.
            row.Children.Add(new Label { Content = Helper.Helper.getWords(word) + suffix, Width = 200 });
            row.Children.Add(control);
            inputs.Children.Add(row);
            return control;
        }

        private TextBox AddText(string word, string suffix = "")
        {
            return AddRow(word, suffix, new TextBox());
        }

        private ComboBox AddCombo(string word, System.Collections.IEnumerable items)
        {
            return AddRow(word, "", new ComboBox { ItemsSource = items });
        }

        private CheckBox AddCheck(string word)
        {
            return AddRow(word, "", new CheckBox { VerticalAlignment = VerticalAlignment.Center });
        }

        /// <summary>
        /// Both Num overloads use the current culture, so a value written into a box reads back
        /// unchanged; with comma decimals, 2.5 shows as "2,5" and parses back to 2.5.
        /// </summary>
        private static string Num(double value)
        {
            return value.ToString(CultureInfo.CurrentCulture);
        }

        private static double Num(TextBox text)
        {
            double value;
            // Empty or unparsable text yields 0 instead of an error, so "abc" reaches the project
            // and the calculation as zero.
            return double.TryParse(text.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : 0;
        }

        /// <summary>
        /// Shows the project in the inputs.
        /// </summary>
        private void UpdateInputs()
        {
            DesignData d = projectData.designData;
            cmbDesignCase.SelectedItem = d.designCase;
            txtWeight.Text = Num(d.weight);
            txtS1.Text = Num(d.s1);
            txtS2.Text = Num(d.s2);
            txtH.Text = Num(d.H);
            txtEdgeXn.Text = Num(d.edgeXn);
            txtEdgeXp.Text = Num(d.edgeXp);
            txtEdgeYn.Text = Num(d.edgeYn);
            txtEdgeYp.Text = Num(d.edgeYp);
            cmbAnchoragePoints.SelectedItem = d.anchoragePoints;

            BaseMaterial m = projectData.material;
            // Catalogued materials match by ID alone, but every concrete class shares ID -1 and
            // also needs the class string; for example, ID -1 with "C25/30" gives index 3, and no
            // match gives -1, which clears the selection.
            cmbMaterial.SelectedIndex = materials.FindIndex(x => x.ID == m.ID && (m.ID >= 0 || x.concreteClass == m.concreteClass));
            cmbJoints.SelectedItem = m.joints_type;
            chkJointsVisible.IsChecked = m.jointsVisibility;
            txtLongTemp.Text = Num(m.longTermTemp);
            txtShortTemp.Text = Num(m.shortTermTemp);

            cmbSupportType.SelectedItem = projectData.support.type;
            txtSupportS1.Text = Num(projectData.support.s1);
            txtSupportS2.Text = Num(projectData.support.s2);
            txtN3.Text = Num(projectData.maxDesignTensionValue.n3_3);
            txtN3Over.Text = Num(projectData.maxDesignTensionValue.n3_over);
            txtGammaG.Text = Num(projectData.safetyFactors.gammaG);
            txtGammaQ.Text = Num(projectData.safetyFactors.gammaQ);
            chkFire.IsChecked = projectData.Fire.enabled;
            txtFireDuration.Text = Num(projectData.Fire.duration);
            txtFireSides.Text = projectData.Fire.nSideExposed.ToString();

            ProjectNote n = projectData.projectNote;
            txtProject.Text = n.projectName;
            txtReference.Text = n.referenceCode;
            txtDesignOffice.Text = n.designOffice;
            txtDesignPerson.Text = n.designPersonInCharge;
            txtConstructionOffice.Text = n.constructionOffice;
            txtConstructionPerson.Text = n.constructionPersonInCharge;
            txtNote.Text = n.projectNoteText;
        }

        /// <summary>
        /// Writes the inputs into the project.
        /// </summary>
        private void UpdateProjectData()
        {
            DesignData d = projectData.designData;
            // A combo with no selection falls back to a fixed enum value instead of failing on the
            // unboxing cast.
            d.designCase = (DesignCase)(cmbDesignCase.SelectedItem ?? DesignCase.CEILING);
            d.weight = Num(txtWeight);
            d.s1 = Num(txtS1);
            d.s2 = Num(txtS2);
            d.H = Num(txtH);
            d.edgeXn = Num(txtEdgeXn);
            d.edgeXp = Num(txtEdgeXp);
            d.edgeYn = Num(txtEdgeYn);
            d.edgeYp = Num(txtEdgeYp);
            d.anchoragePoints = (AnchoragePoints)(cmbAnchoragePoints.SelectedItem ?? AnchoragePoints.N3);

            // SelectedIndex lines up with the materials list because the combo items were
            // projected from that list in the same order. With no selection, the current material
            // is kept and only its joint and temperature fields are overwritten below.
            if (cmbMaterial.SelectedIndex >= 0)
            {
                BaseMaterial chosen = materials[cmbMaterial.SelectedIndex];
                // concreteClass is set explicitly from the chosen entry so that a concrete class
                // can be found again by UpdateInputs.
                projectData.material = new BaseMaterial(chosen) { concreteClass = chosen.concreteClass };
            }
            BaseMaterial m = projectData.material;
            m.joints_type = (Joints)(cmbJoints.SelectedItem ?? Joints.FILLED);
            m.jointsVisibility = chkJointsVisible.IsChecked == true;
            m.longTermTemp = Num(txtLongTemp);
            m.shortTermTemp = Num(txtShortTemp);

            projectData.support.type = (SupportType)(cmbSupportType.SelectedItem ?? SupportType.SINGLE);
            projectData.support.s1 = Num(txtSupportS1);
            projectData.support.s2 = Num(txtSupportS2);
            // These three parts are replaced with new objects on each call, while designData,
            // support and projectNote are edited in place.
            projectData.maxDesignTensionValue = new MaxDesignTensionValue { n3_3 = Num(txtN3), n3_over = Num(txtN3Over) };
            projectData.safetyFactors = new SafetyFactors { gammaG = Num(txtGammaG), gammaQ = Num(txtGammaQ) };
            // The side count is parsed as a number and truncated, so "2.7" becomes 2.
            projectData.Fire = new Fire { enabled = chkFire.IsChecked == true, duration = Num(txtFireDuration), nSideExposed = (int)Num(txtFireSides) };

            ProjectNote n = projectData.projectNote;
            n.projectName = txtProject.Text;
            n.referenceCode = txtReference.Text;
            n.designOffice = txtDesignOffice.Text;
            n.designPersonInCharge = txtDesignPerson.Text;
            n.constructionOffice = txtConstructionOffice.Text;
            n.constructionPersonInCharge = txtConstructionPerson.Text;
            n.projectNoteText = txtNote.Text;
        }

        private bool SaveProject()
        {
            // Runs before the dialog, so even a cancelled save leaves the project updated from the
            // screen.
            UpdateProjectData();
            SaveFileDialog saveDialog = new SaveFileDialog { Filter = "ZALDETIX project files (*.zdx)|*.zdx", Title = Helper.Helper.getWords("747"), FileName = ProjectFilePath };
            // Returning false on cancel is what lets the closing handler keep the window open.
            if (saveDialog.ShowDialog(this) != true)
                return false;
            ProjectFilePath = saveDialog.FileName;
            projectData.Save(ProjectFilePath);
            Title = programSettings.Name + " - " + Path.GetFileName(ProjectFilePath);
            return true;
        }

        private void OpenProject()
        {
            OpenFileDialog openDialog = new OpenFileDialog { Filter = "ZALDETIX project files (*.zdx)|*.zdx", Title = Helper.Helper.getWords("847") };
            if (openDialog.ShowDialog(this) != true)
                return;
            // Loaded into a new project, so a file that fails to load leaves the open one as it was.
            Base loaded = new Base(true);
            // A failed load is reported by the message below, and the current project stays
            // untouched.
            if (!loaded.Load(openDialog.FileName))
            {
                MessageBox.Show(Helper.Helper.getWords("847") + ": " + openDialog.FileName);
                return;
            }
            projectData = loaded;
            ProjectFilePath = openDialog.FileName;
            Title = programSettings.Name + " - " + Path.GetFileName(ProjectFilePath);
            UpdateInputs();
        }

        private void Calculate()
        {
            // On an exception, the message is shown and the grid keeps its previous results.
            UpdateProjectData();
            try
            {
                // Replacing ItemsSource clears the selection, so Report needs a row chosen from
                // the new results.
                grdResults.ItemsSource = doCalc.DoCalculation(projectData);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The report of the selected row, rendered by the report engine and opened.
        /// </summary>
        private void Report()
        {
            // The cast gives null when nothing is selected.
            ResultRow row = grdResults.SelectedItem as ResultRow;
            // A row that was not calculated has no report, as in ZALNERIA.
            if (row == null || row.unsuitableReasons.Length > 0)
                return;
            // Report uses projectData as last written by a save or a calculation, not the current
            // contents of the controls. A null path means no file was produced; otherwise the path
            // is opened through the shell with its default viewer.
            string pdf = DoCalc.RunPdfEngine(doCalc.BuildPdf(projectData, row, programSettings.Name, "long"));
            if (pdf == null)
                MessageBox.Show("Failed to create PDF", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            else
                Process.Start(new ProcessStartInfo(pdf) { UseShellExecute = true });
        }

        /// <summary>
        /// Offers to save the project; when the launcher started this module on its own, closing
        /// it ends the application.
        /// </summary>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // Yes saves and cancels the close if the save dialog is dismissed, No closes without
            // saving, and Cancel keeps the window open.
            switch (MessageBox.Show(Helper.Helper.getWords("894"), Helper.Helper.getWords("156"), MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation))
            {
                case MessageBoxResult.Yes:
                    if (!SaveProject())
                    {
                        e.Cancel = true;
                        return;
                    }
                    break;
                case MessageBoxResult.Cancel:
                    e.Cancel = true;
                    return;
            }
            // Reached only when the close goes ahead.
            if (automaticStart)
                Application.Current.Shutdown();
        }
    }
}
