/*
 * Main window logic: it builds the form from saved settings and data, then keeps a project model
 * in step with the input controls. The model is a macro area split into columns, each column split
 * into zones, and each zone carries frame, support, panel and wind-pressure data beside one shared
 * base material. Edits flow from the controls into projectData through the Update*Data methods,
 * and StartChecks then evaluates the project and lists the messages it returns. Width and height
 * edits go through UpdateGeometricProjectData, which resizes the selected column or zone against a
 * neighbour, clears every frame and support layout, refills the controls and reports the reset.
 * The geometry methods share selectedColumn, selectedZone and the inputIncrement flag that
 * setInputDirection sets before each resize.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using Microsoft.Win32;
using System.Security.Cryptography;
using ZALNERIA.Project;
using System.Xml.Serialization;
using ZALNERIA.Graphics2D;
using CommonData;
using System.Windows.Threading;
using System.Drawing.Drawing2D;

namespace ZALNERIA
{
    /// <summary>
    /// Logica di interazione per MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Language state: the current language, the available ones and the loaded text entries.
        /// </summary>
        public CommonData.Language selectedLanguage = new CommonData.Language();
        public List<CommonData.Language> languages = new List<CommonData.Language>();
        public List<LanguageText> languageText = new List<LanguageText>();
        public string datafilename = "";
        public string unpackDirectory = "";
        private string datafileversion = "";
        /// <summary>
        /// Relative file name of the per-user settings file.
        /// </summary>
        public string settingsFileName = "ZALNERIAuserSettings.json";
        /// <summary>
        /// Project model that every Update* method reads and writes; it is created through the
        /// constructor overload that takes true.
        /// </summary>
        public ZALNERIA.Project.Base projectData = new ZALNERIA.Project.Base(true);
        public string ProjectFilePath = "";
        /// <summary>
        /// Item lists for the joint visibility and joint fill choices.
        /// </summary>
        private List<string> jointsVisibility = new List<string>();
        private List<string> jointsFill = new List<string>();
        /// <summary>
        /// View lists that feed the combo boxes; UpdatePanel finds panelList items by panelName,
        /// and UpdateBMInputs finds baseMaterials, bulkStrenghts and prestressedSlabs items by ID.
        /// </summary>
        private List<FrameView> frameList = new List<FrameView>();
        private List<PanelView> panelList = new List<PanelView>();
        private List<FrameView> frameTypeList = new List<FrameView>();
        private List<SupportView> supportTypeList = new List<SupportView>();
        private List<LanguageView> availableLanguages = new List<LanguageView>();
        private List<BaseMaterialView> baseMaterials = new List<BaseMaterialView>();
        private List<Bulk_StrenghtView> bulkStrenghts = new List<Bulk_StrenghtView>();
        private List<PrestressedSlabsView> prestressedSlabs = new List<PrestressedSlabsView>();
        private List<string> concreteList = new List<string>();
        /// <summary>
        /// Drawing state; its scene's scalingFactor drives scalingFactorX and scalingFactorY in
        /// UpdateGUIInputs.
        /// </summary>
        private BaseGraphics graphics = new BaseGraphics();
        /// <summary>
        /// Both factors start at 1 and are recomputed only while the scene scaling factor is above
        /// 1.
        /// </summary>
        private double scalingFactorX = 1;
        private double scalingFactorY = 1;
        /// <summary>
        /// Drag flags; every direction starts enabled and dragFinished starts true.
        /// </summary>
        private bool draggableLeft = true;
        private bool draggableRight = true;
        private bool draggableUp = true;
        private bool draggableDown = true;
        private bool dragFinished = true;

        /// <summary>
        /// The three arguments are stored before InitializeComponent and InitForm, because the
        /// initialisation reads them.
        /// </summary>
        public MainWindow(string unpackDirectory, ProgramData settings, bool automaticStart) {
            this.automaticStart = automaticStart;
            this.unpackDirectory = unpackDirectory;
            this.programSettings = settings;
            InitializeComponent();
            InitForm();
        }

        /// <summary>
        /// Restores state, position and size from userSettings, so it needs LoadSettings to have
        /// run first. The Manual startup location lets the Left and Top values set here take effect
        /// instead of a computed position.
        /// </summary>
        private void WindowLayout() {
            this.WindowState = this.userSettings.WindowState;
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.Left = this.userSettings.FormLocation.X;
            this.Top = this.userSettings.FormLocation.Y;
            this.Width = this.userSettings.FormSize.Width;
            this.Height = this.userSettings.FormSize.Height;
        }

        /// <summary>
        /// The order matters: settings are loaded and the layout applied inside a CmToM/MToCm pair,
        /// data is loaded before the menus, buttons and languages are built, and graphics are set
        /// up before the initial state and selection. A first StartChecks(false) then fills the
        /// warning list.
        /// </summary>
        private void InitForm() {
            CmToM(false);
            LoadSettings();
            WindowLayout();
            MToCm(false);
            LoadData();
            buildInfoMenu();
            buildHelpMenu();
            SetItem();
            InitButtons();
            SetLanguagesMenu();
            // The scene status is updated before Graphics2DInit runs.
            this.graphics.scene.UpdateStatus(true, false);
            Graphics2DInit();
            InitialState();
            SelectButton();
            TextBoxHandlers();
            SupportInputAbilitation();
            // Sets the Arrow cursor; StartChecks sets Wait and then Arrow again.
            Mouse.OverrideCursor = Cursors.Arrow;
            StartChecks(false);
        }

        /// <summary>
        /// Hides the splash at once. The Close is passed to the dispatcher at Background priority,
        /// and Invoke returns only after that close has run.
        /// </summary>
        public void closeSplash() {
            this.winSplash.Hide();
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => {
                this.winSplash.Close();
            }));
        }

        /// <summary>
        /// Applies edits of the column width and zone height only while geometryDefined is false,
        /// then always clears the layout, refreshes the controls and the selected zone, and runs
        /// StartChecks(true). The text boxes are scaled by 100 before they are compared with
        /// rectangle sizes, so the 0.8 minimum here matches the 80 limit in the resize methods.
        /// Empty text is skipped, and any other text that is not a number makes Double.Parse throw.
        /// </summary>
        private void UpdateGeometricProjectData() {
            if (!geometryDefined) {
                // When a column exists to the right, width is traded with it through ColumnUpdate.
                // A last column that has a column before it trades with that one through
                // LastColumnUpdate. A layout with only one column leaves the width unchanged.
                if (txtColumnWidth.Text!="" && Double.Parse(txtColumnWidth.Text) >= 0.8 && projectData.projectArea.columnList.Count > this.selectedColumn + 1) {
                    setInputDirection(Double.Parse(txtColumnWidth.Text)*100, this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetWidth());
                    this.ColumnUpdate();
                    this.personalGeom = true;
                } else if (this.selectedColumn - 1 >= 0 && this.projectData.projectArea.columnList.Count == this.selectedColumn + 1 && txtColumnWidth.Text!="" && Double.Parse(txtColumnWidth.Text) >= 0.8) {
                    setInputDirection(Double.Parse(txtColumnWidth.Text) * 100, this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetWidth());
                    this.LastColumnUpdate();
                    this.personalGeom = true;
                }
                // The zone is resized only when its height actually changes. A last zone that has
                // a zone before it goes to LastZoneUpdate; any other zone goes to ZoneUpdate,
                // which repeats its own empty, minimum and next-zone checks.
                if (txtZoneHeight.Text!="" && Double.Parse(txtZoneHeight.Text) * 100 != this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].zoneRect.GetHeight()) {

                    if (this.selectedZone - 1 >= 0 && this.projectData.projectArea.columnList[this.selectedColumn].zoneList.Count == this.selectedZone + 1 && Double.Parse(txtZoneHeight.Text) >= 0.8) {
                        setInputDirection(Double.Parse(txtZoneHeight.Text) * 100, this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].zoneRect.GetHeight());
                        this.LastZoneUpdate();
                        this.personalGeom = true;
                    } else {
                        // ZoneUpdate calls setInputDirection itself, because this branch does not.
                        this.ZoneUpdate();
                    }
                }
            }

            // Clearing runs after every geometry edit, whether or not a resize happened.
            // StartChecks(true) below then reports the reset instead of evaluating.
            this.CleanLayoutData();

            this.UpdateGUIInputs();
            this.UpdateSelectedZone(this.selectedColumn, this.selectedZone);

            this.StartChecks(true);
        }

        /// <summary>
        /// Sets the frame spacings and counts and the support spacings and count to 0 in every zone
        /// of every column. Plate sizes, eccentricity, dmortar and tfix are kept.
        /// </summary>
        private void CleanLayoutData() {
            foreach (ZALNERIA.Project.Column column in this.projectData.projectArea.columnList) {

                foreach (ZALNERIA.Project.Zone zone in column.zoneList) {
                    zone.frame.s1 = zone.frame.s2 = zone.frame.n1 = zone.frame.n2 = 0;

                    zone.support.s1 = zone.support.s2 = zone.support.ss = zone.support.n_support = 0;
                }
            }
        }

        /// <summary>
        /// Resizes the last zone of the selected column against the zone before it. Its far edge
        /// stays fixed and the shared edge moves, so only the last zone's start and both heights
        /// change. Example: the last zone is 200 high, the previous zone 300, and the text reads
        /// 2.5. The difference is 50, the check gives 300 - 50 = 250 ≥ 80, the last zone starts 50
        /// lower in Y and becomes 250 high, and the previous zone becomes 250 high.
        /// </summary>
        private void LastZoneUpdate() {
            ZALNERIA.Project.Zone zoneToUpdate = this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone];
            ZALNERIA.Project.Zone zoneReciprocal = this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone - 1];

            if (this.inputIncrement) {

                double difference = (Double.Parse(txtZoneHeight.Text) * 100) - zoneToUpdate.zoneRect.GetHeight();
                // Growing is refused when it would leave the previous zone below 80.
                if (zoneReciprocal.zoneRect.GetHeight() - difference>=80) {
                    zoneToUpdate.zoneRect.UpdateRectangle(new ZALNERIA.Project.Point(zoneToUpdate.zoneRect.GetStartingPoint().X, zoneToUpdate.zoneRect.GetStartingPoint().Y - difference), zoneToUpdate.zoneRect.GetWidth(), zoneToUpdate.zoneRect.GetHeight() + difference);
                    zoneReciprocal.zoneRect.UpdateRectangle(zoneReciprocal.zoneRect.GetStartingPoint(), zoneReciprocal.zoneRect.GetWidth(), zoneReciprocal.zoneRect.GetHeight() - difference);
                }
                
            } else {

                // On shrinking, di is the amount removed. The check is the same as requiring the
                // new height to be at least 80, and the previous zone grows by di.
                double di = zoneToUpdate.zoneRect.GetHeight() - (Double.Parse(txtZoneHeight.Text)*100);
                if (zoneToUpdate.zoneRect.GetHeight() - di>=80) {
                    zoneToUpdate.zoneRect.UpdateRectangle(new ZALNERIA.Project.Point(zoneToUpdate.zoneRect.GetStartingPoint().X, zoneToUpdate.zoneRect.GetStartingPoint().Y + di), zoneToUpdate.zoneRect.GetWidth(), zoneToUpdate.zoneRect.GetHeight()-di);
                    zoneReciprocal.zoneRect.UpdateRectangle(zoneReciprocal.zoneRect.GetStartingPoint(), zoneReciprocal.zoneRect.GetWidth(), zoneReciprocal.zoneRect.GetHeight() + di);
                }
            }
        }

        /// <summary>
        /// Resizes the last column against the column before it, along X, and moves the shared edge
        /// while the far edge stays fixed. The column and each of its zones get the new start X and
        /// width. The previous column and its zones keep their start and change width by the
        /// difference, and the previous column takes the selected column's height.
        /// </summary>
        private void LastColumnUpdate() {
            if (this.inputIncrement) {
                double difference = (Double.Parse(txtColumnWidth.Text) * 100) - this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetWidth();
                // Growing is refused when it would leave the previous column below 80 wide.
                if (this.projectData.projectArea.columnList[this.selectedColumn - 1].columnRect.GetWidth() - difference >=80) {
                    this.projectData.projectArea.columnList[this.selectedColumn].columnRect.UpdateRectangle(new ZALNERIA.Project.Point(this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetStartingPoint().X - difference, this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetStartingPoint().Y), Double.Parse(txtColumnWidth.Text) * 100, this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetHeight());
                    foreach (ZALNERIA.Project.Zone zone in this.projectData.projectArea.columnList[this.selectedColumn].zoneList) {
                        zone.zoneRect.UpdateRectangle(new ZALNERIA.Project.Point(this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetStartingPoint().X, zone.zoneRect.GetStartingPoint().Y), Double.Parse(txtColumnWidth.Text) * 100, zone.zoneRect.GetHeight());
                    }
                    this.projectData.projectArea.columnList[this.selectedColumn - 1].columnRect.UpdateRectangle(this.projectData.projectArea.columnList[this.selectedColumn - 1].columnRect.GetStartingPoint(), this.projectData.projectArea.columnList[this.selectedColumn - 1].columnRect.GetWidth() - difference, this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetHeight());
                    foreach (ZALNERIA.Project.Zone zone in this.projectData.projectArea.columnList[this.selectedColumn - 1].zoneList) {
                        zone.zoneRect.UpdateRectangle(zone.zoneRect.GetStartingPoint(), zone.zoneRect.GetWidth() - difference, zone.zoneRect.GetHeight());
                    }
                }
                
                
            } else {
                // On shrinking, the difference is positive. The check is the same as requiring the
                // new width to be at least 80, and the previous column widens by the difference.
                double difference =  this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetWidth() - (Double.Parse(txtColumnWidth.Text) * 100);

                if (this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetWidth() - difference >= 80) {
                    this.projectData.projectArea.columnList[this.selectedColumn].columnRect.UpdateRectangle(new ZALNERIA.Project.Point(this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetStartingPoint().X + difference, this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetStartingPoint().Y), Double.Parse(txtColumnWidth.Text) * 100, this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetHeight());
                    foreach (ZALNERIA.Project.Zone zone in this.projectData.projectArea.columnList[this.selectedColumn].zoneList) {
                        zone.zoneRect.UpdateRectangle(new ZALNERIA.Project.Point(this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetStartingPoint().X, zone.zoneRect.GetStartingPoint().Y), Double.Parse(txtColumnWidth.Text) * 100, zone.zoneRect.GetHeight());
                    }
                    this.projectData.projectArea.columnList[this.selectedColumn - 1].columnRect.UpdateRectangle(this.projectData.projectArea.columnList[this.selectedColumn - 1].columnRect.GetStartingPoint(), this.projectData.projectArea.columnList[this.selectedColumn - 1].columnRect.GetWidth() + difference, this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetHeight());
                    foreach (ZALNERIA.Project.Zone zone in this.projectData.projectArea.columnList[this.selectedColumn - 1].zoneList) {
                        zone.zoneRect.UpdateRectangle(zone.zoneRect.GetStartingPoint(), zone.zoneRect.GetWidth() + difference, zone.zoneRect.GetHeight());
                    }
                }
            }
        }

        /// <summary>
        /// Resizes a zone that has a zone after it. The selected zone keeps its start and takes the
        /// new height, and the next zone's start moves by the difference while its far edge stays
        /// fixed. Example: a zone of 300 with a next zone of 200, and the text reads 3.5. The
        /// difference is 50, the check gives 200 - 50 = 150 ≥ 80, the zone becomes 350, and the
        /// next zone starts 50 later and is 150 high.
        /// </summary>
        private void ZoneUpdate() {
            if (txtZoneHeight.Text!="" && Double.Parse(txtZoneHeight.Text) >= 0.8 && this.projectData.projectArea.columnList[this.selectedColumn].zoneList.Count > this.selectedZone + 1) {
                setInputDirection(Double.Parse(txtZoneHeight.Text) * 100, this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].zoneRect.GetHeight());
                if (this.inputIncrement) {
                    double difference = Math.Abs(Double.Parse(txtZoneHeight.Text) * 100 - this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].zoneRect.GetHeight());
                    // Only growing is checked, because shrinking enlarges the next zone.
                    if (this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone + 1].zoneRect.GetHeight() - difference >=80) {
                        this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].zoneRect.UpdateRectangle(this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].zoneRect.GetStartingPoint(), this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].zoneRect.GetWidth(), Double.Parse(txtZoneHeight.Text) * 100);
                        this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone + 1].zoneRect.UpdateRectangle(new ZALNERIA.Project.Point(this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone + 1].zoneRect.GetStartingPoint().X, this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone + 1].zoneRect.GetStartingPoint().Y + difference), this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone + 1].zoneRect.GetWidth(), this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone + 1].zoneRect.GetHeight() - difference);
                    }
                    
                } else {
                    // Here the difference is current minus new, so subtracting it moves the next
                    // zone's start back and adding it enlarges that zone.
                    double difference = this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].zoneRect.GetHeight() - Double.Parse(txtZoneHeight.Text) * 100;
                    this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].zoneRect.UpdateRectangle(this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].zoneRect.GetStartingPoint(), this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].zoneRect.GetWidth(), Double.Parse(txtZoneHeight.Text) * 100);
                    this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone + 1].zoneRect.UpdateRectangle(new ZALNERIA.Project.Point(this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone + 1].zoneRect.GetStartingPoint().X, this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone + 1].zoneRect.GetStartingPoint().Y - difference), this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone + 1].zoneRect.GetWidth(), this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone + 1].zoneRect.GetHeight() + difference);
                }
            }
        }


        /// <summary>
        /// Trades width between the selected column and the column to its right. The selected
        /// column and its zones keep their start X and take the new width. The next column and its
        /// zones move their start X by the difference, and each of those zones takes the next
        /// column's new width. The caller has already run setInputDirection.
        /// </summary>
        private void ColumnUpdate() {
            

            if (this.inputIncrement) {
                double difference = Double.Parse(txtColumnWidth.Text) * 100 - this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetWidth();
                // Growing is refused when it would leave the next column below 80 wide; shrinking
                // needs no check, because the next column widens.
                if (this.projectData.projectArea.columnList[this.selectedColumn + 1].columnRect.GetWidth() - difference >= 80) {
                    this.projectData.projectArea.columnList[this.selectedColumn].columnRect.UpdateRectangle(this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetStartingPoint(), Double.Parse(txtColumnWidth.Text) * 100, this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetHeight());
                    for (int i = 0; i < this.projectData.projectArea.columnList[this.selectedColumn].zoneList.Count; i++) {
                        this.projectData.projectArea.columnList[this.selectedColumn].zoneList[i].zoneRect.UpdateRectangle(this.projectData.projectArea.columnList[this.selectedColumn].zoneList[i].zoneRect.GetStartingPoint(), Double.Parse(txtColumnWidth.Text) * 100, this.projectData.projectArea.columnList[this.selectedColumn].zoneList[i].zoneRect.GetHeight());
                    }
                    this.projectData.projectArea.columnList[this.selectedColumn + 1].columnRect.UpdateRectangle(new ZALNERIA.Project.Point(this.projectData.projectArea.columnList[this.selectedColumn + 1].columnRect.GetStartingPoint().X + difference, this.projectData.projectArea.columnList[this.selectedColumn + 1].columnRect.GetStartingPoint().Y), this.projectData.projectArea.columnList[this.selectedColumn + 1].columnRect.GetWidth() - difference, this.projectData.projectArea.columnList[this.selectedColumn + 1].columnRect.GetHeight());
                    for (int i = 0; i < this.projectData.projectArea.columnList[this.selectedColumn + 1].zoneList.Count; i++) {
                        this.projectData.projectArea.columnList[this.selectedColumn + 1].zoneList[i].zoneRect.UpdateRectangle(new ZALNERIA.Project.Point(this.projectData.projectArea.columnList[this.selectedColumn + 1].zoneList[i].zoneRect.GetStartingPoint().X + difference, this.projectData.projectArea.columnList[this.selectedColumn + 1].zoneList[i].zoneRect.GetStartingPoint().Y), this.projectData.projectArea.columnList[this.selectedColumn + 1].columnRect.GetWidth(), this.projectData.projectArea.columnList[this.selectedColumn + 1].zoneList[i].zoneRect.GetHeight());
                    }
                }
                
            } else {
                double difference = this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetWidth() - Double.Parse(txtColumnWidth.Text) * 100;
                this.projectData.projectArea.columnList[this.selectedColumn].columnRect.UpdateRectangle(this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetStartingPoint(), Double.Parse(txtColumnWidth.Text) * 100, this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetHeight());
                for (int i = 0; i < this.projectData.projectArea.columnList[this.selectedColumn].zoneList.Count; i++) {
                    this.projectData.projectArea.columnList[this.selectedColumn].zoneList[i].zoneRect.UpdateRectangle(this.projectData.projectArea.columnList[this.selectedColumn].zoneList[i].zoneRect.GetStartingPoint(), Double.Parse(txtColumnWidth.Text) * 100, this.projectData.projectArea.columnList[this.selectedColumn].zoneList[i].zoneRect.GetHeight());
                }
                this.projectData.projectArea.columnList[this.selectedColumn + 1].columnRect.UpdateRectangle(new ZALNERIA.Project.Point(this.projectData.projectArea.columnList[this.selectedColumn + 1].columnRect.GetStartingPoint().X -difference, this.projectData.projectArea.columnList[this.selectedColumn + 1].columnRect.GetStartingPoint().Y), this.projectData.projectArea.columnList[this.selectedColumn + 1].columnRect.GetWidth() + difference, this.projectData.projectArea.columnList[this.selectedColumn + 1].columnRect.GetHeight());
                for (int i = 0; i < this.projectData.projectArea.columnList[this.selectedColumn + 1].zoneList.Count; i++) {
                    this.projectData.projectArea.columnList[this.selectedColumn + 1].zoneList[i].zoneRect.UpdateRectangle(new ZALNERIA.Project.Point(this.projectData.projectArea.columnList[this.selectedColumn + 1].zoneList[i].zoneRect.GetStartingPoint().X - difference, this.projectData.projectArea.columnList[this.selectedColumn + 1].zoneList[i].zoneRect.GetStartingPoint().Y), this.projectData.projectArea.columnList[this.selectedColumn + 1].columnRect.GetWidth(), this.projectData.projectArea.columnList[this.selectedColumn + 1].zoneList[i].zoneRect.GetHeight());
                }
            }
        }

        /// <summary>
        /// Refills every input group from the model for the selected column and zone, inside the
        /// same CmToM/MToCm pair that InitForm uses. It then recomputes the scaling factors,
        /// refreshes the outputs and opacity, and asks glControl to repaint.
        /// </summary>
        private void UpdateGUIInputs() {
            
            CmToM(false);
            UpdateMacroRectangleInputs();
            UpdateBMInputs();
            UpdateGeometricInputs();
            UpdateFrameInputs();
            UpdateSupportInputs();
            UpdatePanel();
            UpdateWindPressureInputs();
            MToCm(false);

            // Each factor is the scene scaling factor divided by a fixed ratio times the control's
            // width or height. Example: a scaling factor of 2 on a control 1000 wide gives about 2
            // / 509.2 ≈ 0.0039 for X.
            if (this.graphics.scene.scalingFactor > (float)1) {
                double ratioHolder = 0.5092297899427116;
                this.scalingFactorX = this.graphics.scene.scalingFactor / (ratioHolder * this.glControl.Width);
                ratioHolder = 0.550314465408805;
                this.scalingFactorY = this.graphics.scene.scalingFactor / (ratioHolder * this.glControl.Height); 
            }
            
            this.UpdateGUIOutputs();

            this.SetElementsOpacity(this.MUFgrid);
            
            if (this.glControl != null) {
                this.glControl.Invalidate();
            }
        }

        /// <summary>
        /// Selects the combo item whose panelName equals the zone's panel name. IndexOf returns -1
        /// when no such view exists, because Find then gives null, or when the view is not among
        /// the items.
        /// </summary>
        private void UpdatePanel() {
            int panelId = this.cmbPanel.Items.IndexOf(this.panelList.Find(panel => panel.panelName == this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].panel.name));
            if (panelId != -1) {
                this.cmbPanel.SelectedIndex = panelId;
            }else {
                // With no match, the first item is selected and the zone gets a new panel copied
                // from one whose weight is -1, so its previous panel data is dropped.
                this.cmbPanel.SelectedIndex = 0;
                ZALNERIA.Project.Panel panel = new ZALNERIA.Project.Panel();
                panel.weight = -1;
                this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].panel = new ZALNERIA.Project.Panel(panel);
            }
        }

        private void UpdateWindPressureInputs() {
            this.txtWindLoad.Text = this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].windPressure.ToString();
        }

        /// <summary>
        /// Shows the support fields as stored, except ss, which is stored 100 times larger and is
        /// divided here. UpdateSupportData multiplies it back. Example: a stored 150 is shown as
        /// 1.5.
        /// </summary>
        private void UpdateSupportInputs() {
            ZALNERIA.Project.Zone zoneToUpdate = this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone];
            this.txtSupportTorsionEccentricity.Text = zoneToUpdate.support.et.ToString();
            this.txtSupportDmortar.Text = zoneToUpdate.support.dmortar.ToString();
            this.txtSupportTfix.Text = zoneToUpdate.support.tfix.ToString();
            this.txtSupportNumbers.Text = zoneToUpdate.support.n_support.ToString();
            this.txtSupportGeometryW.Text = zoneToUpdate.support.plateWidth.ToString();
            this.txtSupportGeometryH.Text = zoneToUpdate.support.plateHeight.ToString();
            this.txtSupportSpacingAnchors.Text = zoneToUpdate.support.s1.ToString();
            this.txtSupportSpacingAnchors2.Text = zoneToUpdate.support.s2.ToString();
            this.txtSupportSpacingBeams.Text = (zoneToUpdate.support.ss / 100).ToString();
        }

        /// <summary>
        /// The counts are shown as stored, and the spacings are divided by 100 to match
        /// UpdateFrameData, which multiplies them by 100.
        /// </summary>
        private void UpdateFrameInputs() {
            this.txtFrameBeamsNumber.Text = this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].frame.n1.ToString();
            this.txtFrameBeamsNumber2.Text = this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].frame.n2.ToString();
            this.txtFrameBeamsSpacing.Text = (this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].frame.s1 / 100).ToString();
            this.txtFrameBeamsSpacing2.Text = (this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].frame.s2 / 100).ToString();
        }

        /// <summary>
        /// Column height and zone width go to labels and cannot be edited. Column width and zone
        /// height go to the text boxes that UpdateGeometricProjectData reads back. All four are
        /// rounded to 2 decimals.
        /// </summary>
        private void UpdateGeometricInputs() {
            this.lblColumnHeight.Content= Math.Round(this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetHeight(),2).ToString();
            this.txtColumnWidth.Text = Math.Round(this.projectData.projectArea.columnList[this.selectedColumn].columnRect.GetWidth(), 2).ToString();
            this.txtZoneHeight.Text = Math.Round(this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].zoneRect.GetHeight(), 2).ToString();
            this.lblZoneWidth.Content = Math.Round(this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].zoneRect.GetWidth(), 2).ToString();
        }

        /// <summary>
        /// Fills the base material controls from the project data. The choice between prestressed
        /// slabs and a concrete class for category A is made only while loading; during a normal
        /// refresh the user's current choice is kept. The category and combo handlers clear the
        /// material, so a loaded one is read from its copy and put back at the end.
        /// </summary>
        private void UpdateBMInputs() {
            ZALNERIA.Project.BaseMaterial loaded = new ZALNERIA.Project.BaseMaterial(this.projectData.material);
            switch (this.projectData.material.category) {
                case ZALNERIA.Project.Category.A: this.rdbCategoryA.IsChecked = true;
                    if (this.loading) {
                        if (loaded.ID > 0) {
                            this.rdbPrestressedSlabs.IsChecked = true;
                        } else {
                            this.rdbConcreteClass.IsChecked = true;
                            this.cmbConcrete.SelectedItem = loaded.concreteClass;
                        }
                    } break;
                case ZALNERIA.Project.Category.B: this.rdbCategoryB.IsChecked = true; break;
                case ZALNERIA.Project.Category.C: this.rdbCategoryC.IsChecked = true; break;
                case ZALNERIA.Project.Category.D: this.rdbCategoryD.IsChecked = true; break;
            }
            // The material combo is matched only for a positive ID. When Find returns null, the
            // combo's selection is cleared.
            if (loaded.ID > 0 && this.baseMaterials!=null) {
                this.cmbMaterial.SelectedItem= this.baseMaterials.Find(x => x.ID == loaded.ID);
            }
            // Categories B, C and D look up the strength class in bulkStrenghts; category A, or a
            // missing bulk list, uses prestressedSlabs.
            if(loaded.classID > 0) {
                if(this.bulkStrenghts != null && this.projectData.material.category!=ZALNERIA.Project.Category.A) {
                    this.cmbStrengthClass.SelectedItem = this.bulkStrenghts.Find(x => x.ID == loaded.classID);
                }else if(this.prestressedSlabs != null){
                    this.cmbStrengthClass.SelectedItem = this.prestressedSlabs.Find(x => x.ID == loaded.classID);
                }
            }
            if (this.loading) {
                this.projectData.material = loaded;
            }
            // Joint fill is selected by position, as cmbJointsFill_SelectionChanged reads it: the
            // Joints order is the order PopulateJoints fills (words 841-844). Visibility is
            // selected by the translated text.
            this.cmbJointsFill.SelectedIndex = (int)this.projectData.material.joints_type;
            if (this.projectData.material.jointsVisibility) {
                this.cmbJointsVisibility.SelectedItem = Helper.Helper.getWords("845");
            } else {
                this.cmbJointsVisibility.SelectedItem = Helper.Helper.getWords("846");
            }
            this.txtBMThickness.Text = this.projectData.material.thickness.ToString();
            this.txtBMLongTerm.Text = this.projectData.material.longTermTemp.ToString();
            this.txtBMShortTerm.Text = this.projectData.material.shortTermTemp.ToString();
        }

        /// <summary>
        /// The column count comes from the length of the model's column list, not from a stored
        /// value.
        /// </summary>
        private void UpdateMacroRectangleInputs() {
            this.txtMacroHeight.Text = Math.Round(this.projectData.projectArea.macroRect.GetHeight(),2).ToString();
            this.txtMacroWidth.Text = Math.Round(this.projectData.projectArea.macroRect.GetWidth(), 2).ToString();
            this.txtMacroColumnsNumber.Text = this.projectData.projectArea.columnList.Count.ToString();
        }

        /// <summary>
        /// Copies the material, frame, wind and support controls into the model for the selected
        /// column and zone, then runs StartChecks(false). Any field that Double.Parse or
        /// Int32.Parse cannot read throws before the checks run.
        /// </summary>
        private void UpdateProjectData() {
            this.UpdateBaseMaterialData();
            this.UpdateFrameData();
            this.UpdateWindPressureData();
            this.UpdateSupportData();
            // While a beam or support input mode is chosen and its calculate button is under the
            // mouse or focused, the canvas is not invalidated here.
            bool calcBeams = (this.rdbNumberInput.IsChecked == true || this.rdbSpacingInput.IsChecked == true) && (btnCalcNBeams.IsMouseOver || btnCalcNBeams.IsFocused);
            bool calcSupports = (this.rdbSupportNumberInput.IsChecked == true || this.rdbSupportSpacingInput.IsChecked == true) && (btnCalcSupport.IsMouseOver || btnCalcSupport.IsFocused);
            if (!calcBeams && !calcSupports) {
                this.glControl.Invalidate();
            }
            this.StartChecks(false);
        }

        /// <summary>
        /// Compute evaluation
        /// </summary>
        private void StartChecks(bool resetLayout=false) {
            // Shows Wait during the evaluation and restores Arrow when the method reaches its end.
            Mouse.OverrideCursor = Cursors.Wait;
            
            this.lstWarning.Items.Clear();
            List<string> checks;
            ZALNERIA.Calculate.ResultData cTable = new ZALNERIA.Calculate.ResultData();
            // With resetLayout set and macroDefined true, no evaluation runs and the only message
            // is the layout-reset warning. Otherwise Evaluation fills cTable and PreCheck returns
            // the message keys from it.
            if (resetLayout && macroDefined) {
                checks=new List<string>();
                checks.Add("WARNING: The layout of frames and supports has been reset");
            } else {
                Evaluation.StartEvaluation(this.projectData, cTable);
                checks = PreCheck.StartPreChecks(this.projectData, cTable);
            }
            if (checks.Count > 0) {
                
                // Each message is passed through getWords before it is listed.
                foreach (string c in checks) {
                    this.lstWarning.Items.Add(Helper.Helper.getWords(c));
                }
                // The red brush is set only when there are messages, and it is not reset when the
                // list is empty.
                this.lstWarning.Foreground = System.Windows.Media.Brushes.Red;
            }
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// Writes the support controls into the selected zone. dmortar and tfix are read only when
        /// the support has a lever arm, so otherwise they keep their old values.
        /// </summary>
        private void UpdateSupportData() {
            ZALNERIA.Project.Zone zoneToUpdate = this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone];

            if (zoneToUpdate.support.hasLeverArm) {
                zoneToUpdate.support.dmortar = Double.Parse(this.txtSupportDmortar.Text);
                zoneToUpdate.support.tfix = Double.Parse(this.txtSupportTfix.Text);
            }
            zoneToUpdate.support.n_support = Int32.Parse(this.txtSupportNumbers.Text);
            zoneToUpdate.support.plateWidth = Double.Parse(this.txtSupportGeometryW.Text);
            zoneToUpdate.support.plateHeight = Double.Parse(this.txtSupportGeometryH.Text);
            zoneToUpdate.support.s1 = Double.Parse(this.txtSupportSpacingAnchors.Text);
            zoneToUpdate.support.s2 = Double.Parse(this.txtSupportSpacingAnchors2.Text);

            zoneToUpdate.support.et = Double.Parse(this.txtSupportTorsionEccentricity.Text);
            // The beam spacing is entered scaled down by 100 and stored scaled up, which is the
            // reverse of UpdateSupportInputs.
            zoneToUpdate.support.ss = Double.Parse(this.txtSupportSpacingBeams.Text) * 100;
            
        }

        private void UpdateWindPressureData() {
            this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].windPressure = Double.Parse(this.txtWindLoad.Text);
        }

        /// <summary>
        /// Empty spacing fields are skipped, and spacings are stored times 100. A count that is
        /// empty or exactly "1" is skipped and keeps its previous value, which is 0 after
        /// CleanLayoutData.
        /// </summary>
        private void UpdateFrameData() {
            if (this.txtFrameBeamsSpacing.Text != "") {
                this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].frame.s1 = Double.Parse(this.txtFrameBeamsSpacing.Text) * 100;
            }
            if (this.txtFrameBeamsSpacing2.Text != "") {
                this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].frame.s2 = Double.Parse(this.txtFrameBeamsSpacing2.Text) * 100;
            }
            if (this.txtFrameBeamsNumber.Text != "" && this.txtFrameBeamsNumber.Text!="1") {
                this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].frame.n1 = Int32.Parse(this.txtFrameBeamsNumber.Text);
            }
            if (this.txtFrameBeamsNumber2.Text != "" && this.txtFrameBeamsNumber2.Text != "1") {
                this.projectData.projectArea.columnList[this.selectedColumn].zoneList[this.selectedZone].frame.n2 = Int32.Parse(this.txtFrameBeamsNumber2.Text);
            }
        }

        /// <summary>
        /// Thickness and both temperatures are parsed with no empty check, so an empty field
        /// throws.
        /// </summary>
        private void UpdateBaseMaterialData() {
            this.projectData.material.thickness = Double.Parse(this.txtBMThickness.Text);
            this.projectData.material.shortTermTemp = Double.Parse(this.txtBMShortTerm.Text);
            this.projectData.material.longTermTemp = Double.Parse(this.txtBMLongTerm.Text);
        }
    }
}
