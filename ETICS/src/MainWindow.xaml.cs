using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommonData;
using ETICS.Data;
using ETICS.Graphics2D;
using ETICS.Project;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace ETICS
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private string unpackDirectory;
        private ProgramData programSettings;
        private bool automaticStart;
        private string settingsFileName = "ETICSuserSettings.json";
        private Settings.Settings userSettings;
        private Datafile datafile;
        private Base projectData;
        private string projectFilePath = "";
        private BaseGraphics graphics;
        private CustomGLControl glControl;
        private bool loading;

        // Concrete given only by its class; every class stronger than C12/15 takes the C16/20
        // values of the datafile.
        private readonly string[] concreteClasses = { "C12/15", "C16/20", "C20/25", "C25/30", "C30/37", "C35/45", "C40/50", "C45/55", "C50/60" };

        /// <summary>
        /// The language is set before the datafile loads, because its names are read in the
        /// selected language.
        /// </summary>
        public MainWindow(string unpackDirectory, ProgramData programSettings, bool automaticStart)
        {
            this.unpackDirectory = unpackDirectory;
            this.programSettings = programSettings;
            this.automaticStart = automaticStart;
            InitializeComponent();
            InitForm();
        }

        private void InitForm()
        {
            LoadSettings();
            datafile = new Datafile(unpackDirectory + "eticsdatafile.sqlite");
            datafile.Load();
            projectData = new Base(ApplicationType.ETICS);
            SetLanguagesMenu();
            BuildHelpMenu();
            TranslateForm();
            UpdateGuiInputs();
            Graphics2DInit();
        }

        #region Settings and language
        /// <summary>
        /// The launcher keeps the module's settings, with the saved language, in the unpack folder.
        /// An unknown language falls back to the first of the module.
        /// </summary>
        private void LoadSettings()
        {
            userSettings = new Settings.Settings();
            if (File.Exists(unpackDirectory + settingsFileName))
            {
                // As in the launcher, the last line of the file holds the settings.
                foreach (string line in File.ReadAllLines(unpackDirectory + settingsFileName))
                {
                    if (line.Trim().Length > 0)
                    {
                        userSettings = JsonConvert.DeserializeObject<Settings.Settings>(line);
                    }
                }
            }
            Language language = programSettings.languages.FirstOrDefault(x => x.ID == userSettings.savedLanguage) ?? programSettings.languages.FirstOrDefault();
            Helper.Helper.ETICSselectedLanguage = language;
        }

        private void SaveSettings()
        {
            File.WriteAllText(unpackDirectory + settingsFileName, JsonConvert.SerializeObject(userSettings) + Environment.NewLine);
        }

        private void SetLanguagesMenu()
        {
            foreach (Language language in programSettings.languages)
            {
                MenuItem item = new MenuItem { Header = language.Name, Tag = language, IsCheckable = true };
                item.IsChecked = language.ID == Helper.Helper.ETICSselectedLanguage.ID;
                item.Click += mnuLanguage_Click;
                mnuLanguages.Items.Add(item);
            }
        }

        private void mnuLanguage_Click(object sender, RoutedEventArgs e)
        {
            Language language = (Language)((MenuItem)sender).Tag;
            Helper.Helper.ETICSselectedLanguage = language;
            userSettings.savedLanguage = language.ID;
            SaveSettings();
            foreach (MenuItem item in mnuLanguages.Items)
            {
                item.IsChecked = item.Tag == language;
            }
            mnuHelp.Items.Clear();
            BuildHelpMenu();
            TranslateForm();
            UpdateGuiInputs();
        }

        /// <summary>
        /// Each help item is a document of the datafile, unpacked under its ID, named by its word.
        /// </summary>
        private void BuildHelpMenu()
        {
            foreach (HelpItems help in datafile.helpItems)
            {
                MenuItem item = new MenuItem { Header = Helper.Helper.getWords(help.WordID.ToString()), Tag = help.ID };
                item.Click += mnuHelpItem_Click;
                mnuHelp.Items.Add(item);
            }
        }

        private void mnuHelpItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string file = Path.GetTempPath() + Guid.NewGuid().ToString() + ".pdf";
                File.Copy(unpackDirectory + ((MenuItem)sender).Tag.ToString(), file);
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(file) { UseShellExecute = true });
            }
            catch (IOException exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        private void TranslateForm()
        {
            Title = programSettings.Name;
            mnuFile.Header = Helper.Helper.getWords("3");
            mnuNew.Header = Helper.Helper.getWords("737");
            mnuOpen.Header = Helper.Helper.getWords("114");
            mnuSave.Header = Helper.Helper.getWords("113");
            mnuProjectNote.Header = Helper.Helper.getWords("0799");
            mnuExit.Header = Helper.Helper.getWords("156");
            mnuLanguages.Header = Helper.Helper.getWords("4");
            mnuHelp.Header = Helper.Helper.getWords("5");

            lblApplicationType.Content = Helper.Helper.getWords("0788");
            lblBaseMaterial.Content = Helper.Helper.getWords("1088");
            lblBulkStrength.Content = Helper.Helper.getWords("1089");
            lblConcreteClass.Content = Helper.Helper.getWords("0764");
            lblCategory.Content = Helper.Helper.getWords("1087");
            lblThickness.Content = Helper.Helper.getWords("1091");
            chkThinSkin.Content = Helper.Helper.getWords("1111");
            lblDrillMode.Content = Helper.Helper.getWords("1106");
            lblTtol.Content = Helper.Helper.getWords("1092");
            lblHd.Content = Helper.Helper.getWords("1093");
            lblTprofile.Content = Helper.Helper.getWords("1094");
            lblS1.Content = Helper.Helper.getWords("1096") + " s1";
            lblS2.Content = Helper.Helper.getWords("1096") + " s2";
            lblCmin.Content = Helper.Helper.getWords("966");
            lblN.Content = Helper.Helper.getWords("1097");
            lblYq.Content = Helper.Helper.getWords("1098");
            btnCalculate.Content = Helper.Helper.getWords("8");
        }
        #endregion

        #region Inputs
        /// <summary>
        /// Fills the choices and shows the project's values; the loading flag keeps the change
        /// handlers from writing back half-filled inputs.
        /// </summary>
        private void UpdateGuiInputs()
        {
            loading = true;
            Project.BaseMaterial material = projectData.baseMaterial;

            cmbApplicationType.ItemsSource = new[] { Helper.Helper.getWords("964"), Helper.Helper.getWords("965") };
            cmbApplicationType.SelectedIndex = (int)projectData.applicationType;
            // The last choice is concrete given only by its class.
            List<string> materials = datafile.materials.Select(x => x.Name).ToList();
            materials.Add(Helper.Helper.getWords("0764"));
            cmbBaseMaterial.ItemsSource = materials;
            int materialIndex = datafile.materials.FindIndex(x => x.ID == material.ID);
            cmbBaseMaterial.SelectedIndex = material.ID < 0 && material.concreteClass != "" ? materials.Count - 1 : materialIndex;
            FillBulkStrengths();
            cmbConcreteClass.ItemsSource = concreteClasses;
            cmbConcreteClass.SelectedItem = material.concreteClass;
            cmbCategory.ItemsSource = new[] { Helper.Helper.getWords("0763"), Helper.Helper.getWords("0766"), Helper.Helper.getWords("0767"), Helper.Helper.getWords("0768"), Helper.Helper.getWords("971") };
            cmbCategory.SelectedIndex = (int)material.category;
            txtThickness.Text = material.thickness.ToString();
            chkThinSkin.IsChecked = material.specialCase;
            cmbDrillMode.ItemsSource = new[] { Helper.Helper.getWords("1255"), Helper.Helper.getWords("1256"), Helper.Helper.getWords("1257") };
            cmbDrillMode.SelectedIndex = (int)material.drillMode;
            txtTtol.Text = projectData.projectArea.eticsLayers.tTol.ToString();
            txtHd.Text = projectData.projectArea.eticsLayers.hd.ToString();
            txtTprofile.Text = projectData.projectArea.eticsLayers.tProfile.ToString();
            txtS1.Text = projectData.projectArea.layout.s1.ToString();
            txtS2.Text = projectData.projectArea.layout.s2.ToString();
            txtCmin.Text = projectData.projectArea.layout.cMin.ToString();
            txtN.Text = projectData.loads.N.ToString();
            txtYq.Text = projectData.loads.yq.ToString();

            loading = false;
            InputsAbilitation();
        }

        private Data.BaseMaterial SelectedMaterial()
        {
            return cmbBaseMaterial.SelectedIndex >= 0 && cmbBaseMaterial.SelectedIndex < datafile.materials.Count ? datafile.materials[cmbBaseMaterial.SelectedIndex] : null;
        }

        private void FillBulkStrengths()
        {
            Data.BaseMaterial material = SelectedMaterial();
            List<Bulk_Strength> strengths = material != null ? material.bulk_strengthList : new List<Bulk_Strength>();
            cmbBulkStrength.ItemsSource = strengths.Select(x => "fb " + x.CompStrFb.ToString() + " MPa, " + x.BulkDensity.ToString() + " kN/m³").ToList();
            cmbBulkStrength.SelectedIndex = strengths.FindIndex(x => x.ID == projectData.baseMaterial.bulkStrengthID);
        }

        private void InputsAbilitation()
        {
            bool concrete = cmbBaseMaterial.SelectedIndex == datafile.materials.Count;
            cmbBulkStrength.IsEnabled = !concrete;
            cmbConcreteClass.IsEnabled = concrete;
            txtTprofile.IsEnabled = projectData.applicationType == ApplicationType.PROFILES;
        }

        /// <summary>
        /// A new material brings its strength classes, the first one chosen, and, where the datafile
        /// names one of A-E, its category.
        /// </summary>
        private void cmbBaseMaterial_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (loading)
            {
                return;
            }
            loading = true;
            projectData.baseMaterial.bulkStrengthID = -1;
            FillBulkStrengths();
            if (cmbBulkStrength.Items.Count > 0)
            {
                cmbBulkStrength.SelectedIndex = 0;
            }
            Category category;
            Data.BaseMaterial material = SelectedMaterial();
            if (material != null && Enum.TryParse(material.Category, out category))
            {
                cmbCategory.SelectedIndex = (int)category;
            }
            loading = false;
            Input_Changed(sender, e);
        }

        private void Input_Changed(object sender, RoutedEventArgs e)
        {
            if (loading)
            {
                return;
            }
            UpdateProjectData();
            InputsAbilitation();
            if (glControl != null)
            {
                glControl.Invalidate();
            }
        }

        /// <summary>
        /// Writes every input into the project. A number that does not parse keeps the value it
        /// had.
        /// </summary>
        private void UpdateProjectData()
        {
            Project.BaseMaterial material = projectData.baseMaterial;
            projectData.applicationType = (ApplicationType)Math.Max(0, cmbApplicationType.SelectedIndex);

            Data.BaseMaterial selected = SelectedMaterial();
            if (selected != null)
            {
                Bulk_Strength strength = cmbBulkStrength.SelectedIndex >= 0 ? selected.bulk_strengthList[cmbBulkStrength.SelectedIndex] : null;
                material.ID = selected.ID;
                material.name = selected.Name;
                material.concreteClass = "";
                material.bulkStrengthID = strength != null ? strength.ID : -1;
                material.compressiveStrengthFb = strength != null ? (double)strength.CompStrFb : 0;
                material.bulkDensity = strength != null ? (double)strength.BulkDensity : 0;
            }
            else if (cmbBaseMaterial.SelectedIndex == datafile.materials.Count)
            {
                material.ID = -1;
                material.bulkStrengthID = -1;
                material.name = cmbBaseMaterial.SelectedItem.ToString();
                material.concreteClass = cmbConcreteClass.SelectedItem != null ? cmbConcreteClass.SelectedItem.ToString() : "";
                material.compressiveStrengthFb = 0;
                material.bulkDensity = 0;
            }
            material.category = (Category)Math.Max(0, cmbCategory.SelectedIndex);
            material.thickness = ReadInput(txtThickness, material.thickness);
            material.specialCase = chkThinSkin.IsChecked == true;
            material.drillMode = (DrillMode)Math.Max(0, cmbDrillMode.SelectedIndex);

            projectData.projectArea.eticsLayers.tTol = ReadInput(txtTtol, projectData.projectArea.eticsLayers.tTol);
            projectData.projectArea.eticsLayers.hd = ReadInput(txtHd, projectData.projectArea.eticsLayers.hd);
            projectData.projectArea.eticsLayers.tProfile = ReadInput(txtTprofile, projectData.projectArea.eticsLayers.tProfile);
            projectData.projectArea.layout.s1 = ReadInput(txtS1, projectData.projectArea.layout.s1);
            projectData.projectArea.layout.s2 = ReadInput(txtS2, projectData.projectArea.layout.s2);
            projectData.projectArea.layout.cMin = ReadInput(txtCmin, projectData.projectArea.layout.cMin);
            projectData.loads.N = ReadInput(txtN, projectData.loads.N);
            projectData.loads.yq = ReadInput(txtYq, projectData.loads.yq);
        }

        private double ReadInput(TextBox txt, double value)
        {
            double result;
            return double.TryParse(txt.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out result) ? result : value;
        }
        #endregion

        #region Graphics
        private void Graphics2DInit()
        {
            graphics = new BaseGraphics();
            glControl = new CustomGLControl();
            glControl.Load += new EventHandler(this.glControl_Load);
            glControl.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl_Paint);
            glControl.Resize += new EventHandler(this.glControl_Resize);
            glControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.glControl_MouseDown);
            glControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.glControl_MouseMove);
            glControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.glControl_MouseUp);
            glControl.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.glControl_MouseWheel);
            winFormHost.Child = glControl;
        }

        private void glControl_Load(object sender, EventArgs e)
        {
            glControl.MakeCurrent();
            graphics.load();
            graphics.SetupViewport(glControl.Width, glControl.Height);
            // The report's structure image needs framebuffer objects at its full size.
            if (!graphics.GLVersionOK || !graphics.FBOSupport)
            {
                MessageBox.Show("OpenGL " + graphics.openGLversion, programSettings.Name, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            glControl.Invalidate();
        }

        /// <summary>
        /// The scene is rebuilt from the project on every paint, so changing the project and
        /// invalidating redraws it.
        /// </summary>
        private void glControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            glControl.MakeCurrent();
            graphics.clear();
            graphics.scene.UpdateScene(projectData, ref graphics.camera);
            graphics.paint();
            glControl.SwapBuffers();
        }

        private void glControl_Resize(object sender, EventArgs e)
        {
            glControl.MakeCurrent();
            graphics.SetupViewport(glControl.Width, glControl.Height);
            glControl.Invalidate();
        }

        private void glControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            graphics._mouseStartX = e.X;
            graphics._mouseStartY = e.Y;
            graphics.mouseup = false;
        }

        /// <summary>
        /// Dragging with the left button turns the view: sideways changes theta, up and down phi.
        /// </summary>
        private void glControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (graphics.mouseup || e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            if (e.X != graphics._mouseStartX)
            {
                graphics.camera.MoveCamera(e.X > graphics._mouseStartX ? 3 : 4);
            }
            if (e.Y != graphics._mouseStartY)
            {
                graphics.camera.MoveCamera(e.Y > graphics._mouseStartY ? 1 : 2);
            }
            graphics._mouseStartX = e.X;
            graphics._mouseStartY = e.Y;
            glControl.Invalidate();
        }

        /// <summary>
        /// The right button resets the view; a left click on a value label moves to its input.
        /// </summary>
        private void glControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            graphics.mouseup = true;
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                graphics.camera.MoveCamera(7);
                glControl.Invalidate();
                return;
            }
            global::CommonData.Label label = graphics.scene.clickOnLabel(e.X, glControl.Height - e.Y, graphics.camera.cameraMatrix, graphics.projection, glControl.Width, glControl.Height);
            if (label != null)
            {
                switch (label.name)
                {
                    case "thickness":
                        txtThickness.Focus();
                        break;
                    case "ttol":
                        txtTtol.Focus();
                        break;
                    case "hd":
                        txtHd.Focus();
                        break;
                    case "tprofile":
                        txtTprofile.Focus();
                        break;
                }
            }
        }

        private void glControl_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            graphics.camera.MoveCamera(e.Delta > 0 ? 5 : 6);
            glControl.Invalidate();
        }
        #endregion

        #region Calculation
        /// <summary>
        /// The prechecks' messages are shown instead of any result when one fails.
        /// </summary>
        private void btnCalculate_Click(object sender, RoutedEventArgs e)
        {
            UpdateProjectData();
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            bool done = DoCalc.DoCalculation(projectData, datafile);
            System.Windows.Input.Mouse.OverrideCursor = null;
            if (!done)
            {
                MessageBox.Show(string.Join(Environment.NewLine, OutputManager.OutputManager.GetMessages(OutputManager.Level.Error)), programSettings.Name, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            List<ResultDataView> results = new List<ResultDataView>();
            foreach (CalcResult res in DoCalc.calcResults)
            {
                if (res.reasons.Count > 0)
                {
                    results.Add(new ResultDataView(res.product, res.assortment, res.reasons.ConvertAll(x => Helper.Helper.getWords(x.ToString()))));
                }
                else
                {
                    results.Add(new ResultDataView(res.product, res.result, res.evalData));
                }
            }
            // The report needs a logo file; a program without one writes an empty file.
            byte[] logo = programSettings.PrintLogo ?? programSettings.Logo ?? new byte[0];
            OutputGrid outputGrid = new OutputGrid(results, projectData, logo, glControl, graphics, datafile.Name);
            outputGrid.Owner = this;
            outputGrid.Show();
        }
        #endregion

        #region Menus
        private void mnuNew_Click(object sender, RoutedEventArgs e)
        {
            projectData = new Base(ApplicationType.ETICS);
            projectFilePath = "";
            Title = programSettings.Name;
            UpdateGuiInputs();
            glControl.Invalidate();
        }

        private void mnuOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.Filter = "ETICS project files (*.etics)|*.etics";
            openDialog.Title = Helper.Helper.getWords("847");
            if (openDialog.ShowDialog() == true)
            {
                Base opened = new Base(ApplicationType.ETICS);
                if (opened.Load(openDialog.FileName))
                {
                    projectData = opened;
                    projectFilePath = openDialog.FileName;
                    Title = programSettings.Name + " - " + Path.GetFileName(projectFilePath);
                    UpdateGuiInputs();
                    glControl.Invalidate();
                }
            }
        }

        private void mnuSave_Click(object sender, RoutedEventArgs e)
        {
            UpdateProjectData();
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = "ETICS project files (*.etics)|*.etics";
            saveDialog.Title = Helper.Helper.getWords("747");
            saveDialog.FileName = Path.GetFileName(projectFilePath);
            if (saveDialog.ShowDialog() == true)
            {
                projectFilePath = saveDialog.FileName;
                projectData.Save(projectFilePath);
                Title = programSettings.Name + " - " + Path.GetFileName(projectFilePath);
            }
        }

        private void mnuProjectNote_Click(object sender, RoutedEventArgs e)
        {
            ProjectNote projectNote = new ProjectNote(projectData.projectNote, this);
            projectNote.Owner = this;
            projectNote.ShowDialog();
        }

        private void mnuExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The modules share the words: the one in front uses its own language.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            Helper.Helper.ETICSselectedLanguage = Helper.Helper.ETICSselectedLanguage;
        }

        /// <summary>
        /// Started on its own, without the launcher's window, the module ends the application.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (automaticStart)
            {
                Application.Current.Shutdown();
            }
        }
        #endregion
    }
}
