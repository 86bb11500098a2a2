/*
 * Builds the whole main window in code: InitializeComponent stores the window in ZALNERIAHome,
 * hooks its mouse-down, closing and content-rendered events, makes MUFgrid (three rows, four
 * columns) the window Content, then runs one builder per area and ArrangeLayout last. Each builder
 * creates its controls, stores them in the fields below, attaches handlers through the small
 * factory helpers at the end, and adds its root element to MUFgrid. The five step panels all go
 * through PlaceInStepArea into rows 1-2 and columns 1-2, next to the step buttons in column 0,
 * while column 3 holds the logo, graphics and output areas. The builders dereference MUFgrid, so
 * they must run after it is created, and WPF throws if an element that already has a parent is
 * added again, so each control is added exactly once.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Shapes;

namespace ZALNERIA
{
    public partial class MainWindow : Window
    {
        #region LAYOUT FIELDS
        /*---------------------------------------------------------------------- LAYOUT ----------------------------------------------------------------------*/
        internal MainWindow ZALNERIAHome;
        /// <summary>
        /// Root layout grid and window Content. Every area is placed into it by row and column
        /// index, so changing the number of row or column definitions shifts those placements, and
        /// WPF clamps any index past the last row or column.
        /// </summary>
        internal Grid MUFgrid;
        /// <summary>
        /// Only row 0, where the menu and logo sit, has its own field; rows 1 and 2 are created
        /// without names and are reachable only through MUFgrid.RowDefinitions.
        /// </summary>
        internal RowDefinition row0;
        /// <summary>
        /// col0 to col2 are the first three of four column definitions; the fourth, which holds the
        /// logo, graphics and output areas, has no field of its own.
        /// </summary>
        internal ColumnDefinition col0;
        internal ColumnDefinition col1;
        internal ColumnDefinition col2;

        /// <summary>
        /// Menu bar spanning all four columns of row 0; its top-level items, in order, are mnuFile,
        /// mnuAnchorsFilter, mnuProjectData, mnuOptions and mnuHelp.
        /// </summary>
        internal Menu menuZALNERIA;
        internal MenuItem mnuFile;
        internal MenuItem mnuNew;
        internal MenuItem mnuSave;
        internal MenuItem mnuOpen;
        internal MenuItem mnuSettings;
        internal MenuItem mnuExit;
        internal MenuItem mnuAnchorsFilter;
        internal MenuItem mnuProjectData;
        internal MenuItem mnuOptions;
        internal MenuItem mnuSafetyFactors;
        internal MenuItem mnuLanguages;
        internal MenuItem mnuHelp;
        internal MenuItem mnuInfo;

        internal Grid grdCompanyLogo;
        internal Image imgCompanyLogo;

        /// <summary>
        /// Outer group of the frame step: grpZone holds grdZone, which holds grpFrame. grpZone, not
        /// grpFrame, is the element placed in MUFgrid.
        /// </summary>
        internal GroupBox grpZone;
        internal Grid grdZone;
        internal GroupBox grpFrame;
        internal Grid grdFrame;
        internal Button btnApplyFrameForAll;
        internal GroupBox grpAdditionalFramesVerification;
        internal CheckBox chkElasticDeflection;
        internal CheckBox chkBendingResistance;
        internal GroupBox grpFrameSpacing;
        internal Grid grdFrameSpacing;
        internal Label lblNumberOfBeams;
        internal Label lblSpacingOfTheBeams;
        /// <summary>
        /// The two number boxes take keys through txtInteger_KeyDown and the two spacing boxes
        /// through txtDecimal_KeyDown; all four share txt_LostFocus.
        /// </summary>
        internal TextBox txtFrameBeamsNumber;
        internal TextBox txtFrameBeamsSpacing;
        internal TextBox txtFrameBeamsNumber2;
        internal TextBox txtFrameBeamsSpacing2;
        internal Label lblSpacingOfTheBeams2;
        /// <summary>
        /// These three radio buttons share one parent grid and have no GroupName, so WPF makes them
        /// one exclusive group, and all three report to rdbFrameInput.
        /// </summary>
        internal RadioButton rdbFreeInput;
        internal RadioButton rdbNumberInput;
        internal RadioButton rdbSpacingInput;
        internal Button btnCalcNBeams;
        internal GroupBox grpSelectFrame;
        internal Button btnAddFrame;
        internal ComboBox cmbFrame;

        internal GroupBox grpSupport;
        internal Grid grdSupport;
        internal GroupBox grpSupportDefinition;
        internal Grid grdSupportDefinition;
        internal Label NumberOfSupportPerBeams;
        internal Label lblSpacingBetweenSupport;
        internal TextBox txtSupportNumbers;
        internal TextBox txtSupportSpacingBeams;
        internal Button btnCalcSupport;
        /// <summary>
        /// Exclusive group of their own: they share grdSupportDefinition as parent, which differs
        /// from the parent of the frame radios, so choosing here never unchecks a frame input mode.
        /// </summary>
        internal RadioButton rdbSupportFreeInput;
        internal RadioButton rdbSupportNumberInput;
        internal RadioButton rdbSupportSpacingInput;
        internal GroupBox grpSupportGeometry;
        internal Grid grdSupportGeometry;
        internal Label lblGeometryOfTheBasePlate;
        internal TextBox txtSupportGeometryW;
        internal TextBox txtSupportTorsionEccentricity;
        internal TextBox txtSupportGeometryH;
        internal Label lblGeometryOfTheBasePlate2;
        internal Label lblSpacingBetweenAnchors;
        internal TextBox txtSupportSpacingAnchors;
        internal TextBox txtSupportSpacingAnchors2;
        internal Label lblSpacingBetweenAnchors2;
        internal GroupBox grpSupportType;
        internal ComboBox cmbSupportType;
        internal GroupBox grpSupportLeverArm;
        internal Grid grdSupportLeverArm;
        internal CheckBox chkSupportLeverArm;
        internal TextBox txtSupportDmortar;
        internal TextBox txtSupportTfix;

        internal GroupBox grpLoads;
        internal GroupBox grpPanel;
        internal Grid grdPanel;
        internal Button btnAddPanel;
        internal Label lblPanelWeighttext;
        /// <summary>
        /// lblPanelWeight and lblPanelEccentricity are labels, not text boxes, so these values can
        /// be shown but not typed; each sits between a caption label and a unit label.
        /// </summary>
        internal Label lblPanelWeight;
        internal Label lblPanelWeightUnit;
        internal Label lblPanelEccentricitytext;
        internal Label lblPanelEccentricity;
        internal Label lblPanelEccentricityUnit;
        internal ComboBox cmbPanel;
        internal GroupBox grpWind;
        internal Grid grdWind;
        internal Label lblLoadPerUnitArea;
        internal TextBox txtWindLoad;
        internal Button btnApplyLoadsForAll;

        internal GroupBox grpBaseMaterial;
        internal Grid grdBaseMaterial;
        internal StackPanel stkMaterial;
        internal GroupBox grpMaterialCategory;
        /// <summary>
        /// rdbCategoryA to rdbCategoryD share stkCategory as parent, while rdbConcreteClass and
        /// rdbPrestressedSlabs sit in grdConcreteType, so the two concrete options form a separate
        /// exclusive group.
        /// </summary>
        internal RadioButton rdbCategoryA;
        internal Grid grdConcreteType;
        internal RadioButton rdbConcreteClass;
        internal RadioButton rdbPrestressedSlabs;
        internal RadioButton rdbCategoryB;
        internal RadioButton rdbCategoryC;
        internal RadioButton rdbCategoryD;
        internal GroupBox grpConcrete;
        internal Grid grdConcrete;
        internal ComboBox cmbConcrete;
        internal Label lblConcrete;
        internal GroupBox grpOtherCategory;
        internal Grid grdOtherCategory;
        /// <summary>
        /// The only combo box not created through NewComboBox.
        /// </summary>
        internal SmoothScrollComboBox cmbMaterial;
        internal Label lblMaterial;
        internal ComboBox cmbStrengthClass;
        internal Label lblStrengthClass;
        internal GroupBox grpJoints;
        internal Grid grdJoints;
        internal ComboBox cmbJointsFill;
        internal Label lblJointsFill;
        internal ComboBox cmbJointsVisibility;
        internal Label lblJointsVisibility;
        internal GroupBox grpMatialInformations;
        internal Grid grdMaterialInformations;
        internal TextBox txtBMThickness;
        internal Label lblBMThickness;
        internal Label lblBMShortTemp;
        internal Label lblBMLongTemp;
        internal TextBox txtBMLongTerm;
        internal TextBox txtBMShortTerm;

        internal GroupBox grpGeometry;
        internal Grid grdGeometry;
        /// <summary>
        /// Unlike the shared input boxes, the facade, column-width and zone-height boxes each get
        /// their own KeyDown and LostFocus handler pair.
        /// </summary>
        internal GroupBox grpFacedeDefinition;
        internal Grid grdFacadeDefinition;
        internal TextBox txtMacroHeight;
        internal Label lblMacroHeight;
        internal TextBox txtMacroWidth;
        internal TextBox txtMacroColumnsNumber;
        internal Label lblMacroWidth;
        internal Label lblMacroColumnNumber;
        internal GroupBox grpColumnDefinition;
        internal Grid grdColumnDefinition;
        internal Label lblColumn;
        internal TextBox txtColumnWidth;
        internal Label lblColumnHeightText;
        internal Label lblColumnWidthText;
        /// <summary>
        /// The field and handler names differ: btnSplitGeometryColumn runs btnSplitColumn_Click and
        /// btnSplitGeometryZone runs btnSplitZone_Click.
        /// </summary>
        internal Button btnSplitGeometryColumn;
        internal Label lblColumnHeight;
        internal Label lblSelectedColumn;
        internal GroupBox grpZoneDefinition;
        internal Grid grdZoneDefinition;
        internal Button btnSetNull;
        internal Label lblGZone;
        internal Label lblZoneIndexG;
        internal TextBox txtZoneHeight;
        internal Label lblZoneHeightText;
        internal Label lblZoneWidthText;
        internal Button btnSplitGeometryZone;
        internal Label lblZoneWidth;

        /// <summary>
        /// A StackPanel despite its prefix; it stacks the five step buttons top to bottom in column
        /// 0.
        /// </summary>
        internal StackPanel grdButtons;
        internal Button btnGeometry;
        internal Button btnBaseMaterial;
        internal Button btnFrame;
        internal Button btnSupport;
        internal Button btnWind;

        internal GroupBox grpGraphics;
        internal Grid grdIntroImage;
        internal Image imgIntro;
        /// <summary>
        /// The only public layout field; every other field in this region is internal.
        /// </summary>
        public WindowsFormsHost winFormHost;

        internal GroupBox grpOutputArea;
        internal Grid grdOutputArea;
        internal GroupBox grpTextHelp;
        internal RichTextBox txtHelp;
        /// <summary>
        /// A Run, not a RichTextBox: it is the single inline of the only paragraph in txtHelp, so
        /// setting its Text changes the help text shown.
        /// </summary>
        internal Run richTextBox;
        internal GroupBox grpWarning;
        internal ListBox lstWarning;
        internal GroupBox grpImageHelp;
        internal Image imgHelp;
        /// <summary>
        /// Status items come in caption and value pairs, for example lblBarFrameTypeText with
        /// lblBarFrameType; the column and zone pairs use an Index suffix on the value label
        /// instead.
        /// </summary>
        internal Label lblBarCol;
        internal Label lblBarColIndex;
        internal Label lblBarZone;
        internal Label lblBarZoneIndex;
        internal Label lblBarFrameTypeText;
        internal Label lblBarFrameType;
        internal Label lblBarFrameSpacingText;
        internal Label lblBarFrameSpacing;
        internal Label lblBarSupportTypeText;
        internal Label lblBarSupportType;
        /// <summary>
        /// An Ellipse shown next to lblFilterStatus; being a Shape, it carries no text, only its
        /// own look.
        /// </summary>
        internal Ellipse ledFilterStatus;
        internal Label lblFilterStatus;
        internal GroupBox grpCalculation;
        internal ProgressBar progressBar;
        internal Button btnCalculate;
        internal Button btnScreenshot;
        /*----------------------------------------------------------------------------------------------------------------------------------------------------*/
        #endregion

        #region LAYOUT
        private void InitializeComponent()
        {
            ZALNERIAHome = this;
            ZALNERIAHome.MouseDown += ZALNERIAHome_MouseDown;
            ZALNERIAHome.Closing += ZALNERIAHome_Closing;
            ZALNERIAHome.ContentRendered += ZALNERIAHome_ContentRendered;

            MUFgrid = new Grid();
            row0 = new RowDefinition();
            MUFgrid.RowDefinitions.Add(row0);
            MUFgrid.RowDefinitions.Add(new RowDefinition());
            MUFgrid.RowDefinitions.Add(new RowDefinition());
            col0 = new ColumnDefinition();
            col1 = new ColumnDefinition();
            col2 = new ColumnDefinition();
            MUFgrid.ColumnDefinitions.Add(col0);
            MUFgrid.ColumnDefinitions.Add(col1);
            MUFgrid.ColumnDefinitions.Add(col2);
            MUFgrid.ColumnDefinitions.Add(new ColumnDefinition());
            Content = MUFgrid;

            InitializeMenu();
            InitializeCompanyLogo();
            InitializeFramePanel();
            InitializeSupportPanel();
            InitializeLoadsPanel();
            InitializeBaseMaterialPanel();
            InitializeGeometryPanel();
            InitializeStepButtons();
            InitializeGraphicsArea();
            InitializeOutputArea();
            ArrangeLayout();
        }

        /// <summary>
        /// The five File entries come from NewFileMenuItem, so only they get the mnu_MouseEnter and
        /// mnu_MouseLeave hover handlers; the other items are created directly and get at most a
        /// Click handler.
        /// </summary>
        private void InitializeMenu()
        {
            menuZALNERIA = new Menu();
            mnuFile = new MenuItem();
            mnuNew = NewFileMenuItem(mnuNew_Click);
            mnuSave = NewFileMenuItem(mnuSave_Click);
            mnuOpen = NewFileMenuItem(mnuOpen_Click);
            mnuSettings = NewFileMenuItem(mnuSettings_Click);
            mnuExit = NewFileMenuItem(btnExit_Click);
            // The order of these Add calls sets the on-screen order: New, Save, Open, Settings,
            // Exit. mnuFile itself has no Click handler and only opens this list.
            mnuFile.Items.Add(mnuNew);
            mnuFile.Items.Add(mnuSave);
            mnuFile.Items.Add(mnuOpen);
            mnuFile.Items.Add(mnuSettings);
            mnuFile.Items.Add(mnuExit);

            // mnuAnchorsFilter and mnuProjectData have no subitems, so clicking them on the bar
            // runs their Click handler directly instead of opening a submenu.
            mnuAnchorsFilter = new MenuItem();
            mnuAnchorsFilter.Click += mnuAnchorsFilter_Click;
            mnuProjectData = new MenuItem();
            mnuProjectData.Click += mnuProjectData_Click;

            mnuOptions = new MenuItem();
            // Of the two Options entries, only mnuSafetyFactors gets a handler in this method.
            mnuSafetyFactors = new MenuItem();
            mnuSafetyFactors.Click += mnuSafetyFactors_Click;
            // mnuLanguages and mnuInfo get their handlers from SetLanguagesMenu and buildInfoMenu.
            mnuLanguages = new MenuItem();
            mnuOptions.Items.Add(mnuSafetyFactors);
            mnuOptions.Items.Add(mnuLanguages);

            mnuHelp = new MenuItem();
            mnuInfo = new MenuItem();
            mnuHelp.Items.Add(mnuInfo);

            // Top-level order on the bar follows these Add calls.
            menuZALNERIA.Items.Add(mnuFile);
            menuZALNERIA.Items.Add(mnuAnchorsFilter);
            menuZALNERIA.Items.Add(mnuProjectData);
            menuZALNERIA.Items.Add(mnuOptions);
            menuZALNERIA.Items.Add(mnuHelp);

            // The span covers column 3 too, so the menu shares row 0, column 3 with the logo grid.
            // The logo is added afterwards, and with equal ZIndex later children draw on top, so
            // the logo covers the menu where the two overlap.
            Grid.SetColumnSpan(menuZALNERIA, 4);
            MUFgrid.Children.Add(menuZALNERIA);
        }

        private void InitializeCompanyLogo()
        {
            grdCompanyLogo = new Grid();
            imgCompanyLogo = new Image();
            grdCompanyLogo.Children.Add(imgCompanyLogo);
            // No row is set, so the logo grid takes the default row 0.
            Grid.SetColumn(grdCompanyLogo, 3);
            MUFgrid.Children.Add(grdCompanyLogo);
        }

        /// <summary>
        /// Nesting is grpZone, grdZone, grpFrame, grdFrame; grdFrame receives four parts: the
        /// apply-for-all button, the verification check boxes, the spacing inputs and the frame
        /// selection. No row or column is set on any grid child here, so at this point they all sit
        /// in cell 0,0 of their grid.
        /// </summary>
        private void InitializeFramePanel()
        {
            grpZone = new GroupBox();
            grdZone = new Grid();
            grpZone.Content = grdZone;

            grpFrame = new GroupBox();
            grdFrame = new Grid();
            grpFrame.Content = grdFrame;
            grdZone.Children.Add(grpFrame);

            btnApplyFrameForAll = NewButton(btnApplyFrameForAll_Click);
            grdFrame.Children.Add(btnApplyFrameForAll);

            grpAdditionalFramesVerification = new GroupBox();
            chkElasticDeflection = new CheckBox();
            // HookCheckedChanged attaches one handler to both Checked and Unchecked, so
            // chkElasticDeflection_Checked runs when the box is ticked and when it is cleared, and
            // has to read IsChecked or the event's RoutedEvent to tell which.
            HookCheckedChanged(chkElasticDeflection, chkElasticDeflection_Checked);
            chkBendingResistance = new CheckBox();
            HookCheckedChanged(chkBendingResistance, chkBendingResistance_Checked);
            var stkVerification = new StackPanel();
            stkVerification.Children.Add(chkElasticDeflection);
            stkVerification.Children.Add(chkBendingResistance);
            grpAdditionalFramesVerification.Content = stkVerification;
            grdFrame.Children.Add(grpAdditionalFramesVerification);

            grpFrameSpacing = new GroupBox();
            grdFrameSpacing = new Grid();
            grpFrameSpacing.Content = grdFrameSpacing;
            lblNumberOfBeams = new Label();
            lblSpacingOfTheBeams = new Label();
            // Integer and decimal boxes differ only in the KeyDown handler passed in;
            // txt_LostFocus is shared by every box created with it here and in the support, loads
            // and base material panels.
            txtFrameBeamsNumber = NewInputTextBox(txtInteger_KeyDown, txt_LostFocus);
            txtFrameBeamsSpacing = NewInputTextBox(txtDecimal_KeyDown, txt_LostFocus);
            txtFrameBeamsNumber2 = NewInputTextBox(txtInteger_KeyDown, txt_LostFocus);
            txtFrameBeamsSpacing2 = NewInputTextBox(txtDecimal_KeyDown, txt_LostFocus);
            lblSpacingOfTheBeams2 = new Label();
            rdbFreeInput = new RadioButton();
            // Moving the choice from rdbFreeInput to rdbNumberInput unchecks one and checks the
            // other, so rdbFrameInput runs twice for a single click, once with each button as
            // sender.
            HookCheckedChanged(rdbFreeInput, rdbFrameInput);
            rdbNumberInput = new RadioButton();
            HookCheckedChanged(rdbNumberInput, rdbFrameInput);
            rdbSpacingInput = new RadioButton();
            HookCheckedChanged(rdbSpacingInput, rdbFrameInput);
            // btnCalcNBeams runs btnCalcFrame_Click.
            btnCalcNBeams = NewButton(btnCalcFrame_Click);
            grdFrameSpacing.Children.Add(lblNumberOfBeams);
            grdFrameSpacing.Children.Add(lblSpacingOfTheBeams);
            grdFrameSpacing.Children.Add(txtFrameBeamsNumber);
            grdFrameSpacing.Children.Add(txtFrameBeamsSpacing);
            grdFrameSpacing.Children.Add(txtFrameBeamsNumber2);
            grdFrameSpacing.Children.Add(txtFrameBeamsSpacing2);
            grdFrameSpacing.Children.Add(lblSpacingOfTheBeams2);
            grdFrameSpacing.Children.Add(rdbFreeInput);
            grdFrameSpacing.Children.Add(rdbNumberInput);
            grdFrameSpacing.Children.Add(rdbSpacingInput);
            grdFrameSpacing.Children.Add(btnCalcNBeams);
            grdFrame.Children.Add(grpFrameSpacing);

            grpSelectFrame = new GroupBox();
            btnAddFrame = NewButton(btnAddFrame_Click);
            // The handler is attached at creation, so it also fires for selections made from code,
            // such as setting SelectedIndex after items are loaded, not only for user picks.
            cmbFrame = NewComboBox(cmbFrame_SelectionChanged);
            var stkSelectFrame = new StackPanel();
            stkSelectFrame.Children.Add(btnAddFrame);
            stkSelectFrame.Children.Add(cmbFrame);
            grpSelectFrame.Content = stkSelectFrame;
            grdFrame.Children.Add(grpSelectFrame);

            // grpZone goes into rows 1-2, columns 1-2, the same cells used by the other four step
            // panels.
            PlaceInStepArea(grpZone);
        }

        /// <summary>
        /// Builds the support step: definition (count, spacing, calculate button, three input-mode
        /// radios), base plate geometry, support type and lever arm, all added to grdSupport with
        /// no row or column set.
        /// </summary>
        private void InitializeSupportPanel()
        {
            grpSupport = new GroupBox();
            grdSupport = new Grid();
            grpSupport.Content = grdSupport;

            grpSupportDefinition = new GroupBox();
            grdSupportDefinition = new Grid();
            grpSupportDefinition.Content = grdSupportDefinition;
            NumberOfSupportPerBeams = new Label();
            lblSpacingBetweenSupport = new Label();
            // txtSupportNumbers takes keys through the integer handler; every other box in this
            // panel uses the decimal one.
            txtSupportNumbers = NewInputTextBox(txtInteger_KeyDown, txt_LostFocus);
            txtSupportSpacingBeams = NewInputTextBox(txtDecimal_KeyDown, txt_LostFocus);
            btnCalcSupport = NewButton(btnCalcSupport_Click);
            rdbSupportFreeInput = new RadioButton();
            // rdbSupportInput runs on both Checked and Unchecked, so a change of input mode calls
            // it twice, once for the button left and once for the button chosen.
            HookCheckedChanged(rdbSupportFreeInput, rdbSupportInput);
            rdbSupportNumberInput = new RadioButton();
            HookCheckedChanged(rdbSupportNumberInput, rdbSupportInput);
            rdbSupportSpacingInput = new RadioButton();
            HookCheckedChanged(rdbSupportSpacingInput, rdbSupportInput);
            grdSupportDefinition.Children.Add(NumberOfSupportPerBeams);
            grdSupportDefinition.Children.Add(lblSpacingBetweenSupport);
            grdSupportDefinition.Children.Add(txtSupportNumbers);
            grdSupportDefinition.Children.Add(txtSupportSpacingBeams);
            grdSupportDefinition.Children.Add(btnCalcSupport);
            grdSupportDefinition.Children.Add(rdbSupportFreeInput);
            grdSupportDefinition.Children.Add(rdbSupportNumberInput);
            grdSupportDefinition.Children.Add(rdbSupportSpacingInput);
            grdSupport.Children.Add(grpSupportDefinition);

            grpSupportGeometry = new GroupBox();
            grdSupportGeometry = new Grid();
            grpSupportGeometry.Content = grdSupportGeometry;
            lblGeometryOfTheBasePlate = new Label();
            txtSupportGeometryW = NewInputTextBox(txtDecimal_KeyDown, txt_LostFocus);
            // Children are added in creation order, which places txtSupportTorsionEccentricity
            // between the W and H boxes; with no TabIndex set, that order is also the default
            // keyboard tab order within grdSupportGeometry.
            txtSupportTorsionEccentricity = NewInputTextBox(txtDecimal_KeyDown, txt_LostFocus);
            txtSupportGeometryH = NewInputTextBox(txtDecimal_KeyDown, txt_LostFocus);
            lblGeometryOfTheBasePlate2 = new Label();
            lblSpacingBetweenAnchors = new Label();
            txtSupportSpacingAnchors = NewInputTextBox(txtDecimal_KeyDown, txt_LostFocus);
            txtSupportSpacingAnchors2 = NewInputTextBox(txtDecimal_KeyDown, txt_LostFocus);
            lblSpacingBetweenAnchors2 = new Label();
            grdSupportGeometry.Children.Add(lblGeometryOfTheBasePlate);
            grdSupportGeometry.Children.Add(txtSupportGeometryW);
            grdSupportGeometry.Children.Add(txtSupportTorsionEccentricity);
            grdSupportGeometry.Children.Add(txtSupportGeometryH);
            grdSupportGeometry.Children.Add(lblGeometryOfTheBasePlate2);
            grdSupportGeometry.Children.Add(lblSpacingBetweenAnchors);
            grdSupportGeometry.Children.Add(txtSupportSpacingAnchors);
            grdSupportGeometry.Children.Add(txtSupportSpacingAnchors2);
            grdSupportGeometry.Children.Add(lblSpacingBetweenAnchors2);
            grdSupport.Children.Add(grpSupportGeometry);

            grpSupportType = new GroupBox();
            // grpSupportType has no inner grid: the combo box is its whole Content.
            cmbSupportType = NewComboBox(cmbSupportType_SelectionChanged);
            grpSupportType.Content = cmbSupportType;
            grdSupport.Children.Add(grpSupportType);

            grpSupportLeverArm = new GroupBox();
            grdSupportLeverArm = new Grid();
            grpSupportLeverArm.Content = grdSupportLeverArm;
            chkSupportLeverArm = new CheckBox();
            // chkSupportLeverArm_Checked also runs when the box is cleared.
            HookCheckedChanged(chkSupportLeverArm, chkSupportLeverArm_Checked);
            txtSupportDmortar = NewInputTextBox(txtDecimal_KeyDown, txt_LostFocus);
            txtSupportTfix = NewInputTextBox(txtDecimal_KeyDown, txt_LostFocus);
            grdSupportLeverArm.Children.Add(chkSupportLeverArm);
            grdSupportLeverArm.Children.Add(txtSupportDmortar);
            grdSupportLeverArm.Children.Add(txtSupportTfix);
            grdSupport.Children.Add(grpSupportLeverArm);

            PlaceInStepArea(grpSupport);
        }

        /// <summary>
        /// Unlike the other step panels, this one is built on a StackPanel, so grpPanel and grpWind
        /// stack top to bottom without any row setup.
        /// </summary>
        private void InitializeLoadsPanel()
        {
            grpLoads = new GroupBox();
            var stkLoads = new StackPanel();
            grpLoads.Content = stkLoads;

            grpPanel = new GroupBox();
            grdPanel = new Grid();
            grpPanel.Content = grdPanel;
            // The panel group pairs a button and a combo box with read-only weight and
            // eccentricity labels.
            btnAddPanel = NewButton(btnAddPanel_Click);
            lblPanelWeighttext = new Label();
            lblPanelWeight = new Label();
            lblPanelWeightUnit = new Label();
            lblPanelEccentricitytext = new Label();
            lblPanelEccentricity = new Label();
            lblPanelEccentricityUnit = new Label();
            cmbPanel = NewComboBox(cmbPanel_SelectionChanged);
            grdPanel.Children.Add(btnAddPanel);
            grdPanel.Children.Add(lblPanelWeighttext);
            grdPanel.Children.Add(lblPanelWeight);
            grdPanel.Children.Add(lblPanelWeightUnit);
            grdPanel.Children.Add(lblPanelEccentricitytext);
            grdPanel.Children.Add(lblPanelEccentricity);
            grdPanel.Children.Add(lblPanelEccentricityUnit);
            grdPanel.Children.Add(cmbPanel);
            stkLoads.Children.Add(grpPanel);

            grpWind = new GroupBox();
            grdWind = new Grid();
            grpWind.Content = grdWind;
            lblLoadPerUnitArea = new Label();
            txtWindLoad = NewInputTextBox(txtDecimal_KeyDown, txt_LostFocus);
            // btnApplyLoadsForAll sits in the wind group, next to txtWindLoad.
            btnApplyLoadsForAll = NewButton(btnApplyLoadsForAll_Click);
            grdWind.Children.Add(lblLoadPerUnitArea);
            grdWind.Children.Add(txtWindLoad);
            grdWind.Children.Add(btnApplyLoadsForAll);
            stkLoads.Children.Add(grpWind);

            PlaceInStepArea(grpLoads);
        }

        /// <summary>
        /// grdBaseMaterial holds one StackPanel, stkMaterial, which stacks in order: category,
        /// concrete, other category, joints and material information groups.
        /// </summary>
        private void InitializeBaseMaterialPanel()
        {
            grpBaseMaterial = new GroupBox();
            grdBaseMaterial = new Grid();
            grpBaseMaterial.Content = grdBaseMaterial;
            stkMaterial = new StackPanel();
            grdBaseMaterial.Children.Add(stkMaterial);

            grpMaterialCategory = new GroupBox();
            var stkCategory = new StackPanel();
            grpMaterialCategory.Content = stkCategory;
            rdbCategoryA = new RadioButton();
            HookCheckedChanged(rdbCategoryA, BaseMaterial_Check);
            // BaseMaterial_Check reads the Tag of its sender: "1" only on category A.
            rdbCategoryA.Tag = "1";
            // grdConcreteType is added right after rdbCategoryA, so the concrete options appear
            // under A. Example: with A and rdbConcreteClass checked, clicking B unchecks A (Tag
            // "1") and checks B (Tag "0"), so BaseMaterial_Check runs twice, while
            // rdbConcreteClass stays checked because it lives in another group.
            grdConcreteType = new Grid();
            rdbConcreteClass = new RadioButton();
            HookCheckedChanged(rdbConcreteClass, BaseMaterial_Check);
            // The concrete options carry Tag "0" like B to D, so the Tag alone cannot tell a
            // concrete option from another category.
            rdbConcreteClass.Tag = "0";
            rdbPrestressedSlabs = new RadioButton();
            HookCheckedChanged(rdbPrestressedSlabs, BaseMaterial_Check);
            rdbPrestressedSlabs.Tag = "0";
            grdConcreteType.Children.Add(rdbConcreteClass);
            grdConcreteType.Children.Add(rdbPrestressedSlabs);
            rdbCategoryB = new RadioButton();
            HookCheckedChanged(rdbCategoryB, BaseMaterial_Check);
            rdbCategoryB.Tag = "0";
            rdbCategoryC = new RadioButton();
            HookCheckedChanged(rdbCategoryC, BaseMaterial_Check);
            rdbCategoryC.Tag = "0";
            rdbCategoryD = new RadioButton();
            HookCheckedChanged(rdbCategoryD, BaseMaterial_Check);
            rdbCategoryD.Tag = "0";
            stkCategory.Children.Add(rdbCategoryA);
            stkCategory.Children.Add(grdConcreteType);
            stkCategory.Children.Add(rdbCategoryB);
            stkCategory.Children.Add(rdbCategoryC);
            stkCategory.Children.Add(rdbCategoryD);
            stkMaterial.Children.Add(grpMaterialCategory);

            grpConcrete = new GroupBox();
            grdConcrete = new Grid();
            grpConcrete.Content = grdConcrete;
            cmbConcrete = NewComboBox(cmbConcrete_SelectionChanged);
            lblConcrete = new Label();
            grdConcrete.Children.Add(cmbConcrete);
            grdConcrete.Children.Add(lblConcrete);
            stkMaterial.Children.Add(grpConcrete);

            grpOtherCategory = new GroupBox();
            grdOtherCategory = new Grid();
            grpOtherCategory.Content = grdOtherCategory;
            // cmbMaterial is a SmoothScrollComboBox created directly, not through NewComboBox, so
            // its SelectionChanged handler is attached here.
            cmbMaterial = new SmoothScrollComboBox();
            cmbMaterial.SelectionChanged += cmbMaterial_SelectionChanged;
            lblMaterial = new Label();
            // cmbStrengthClass, like every combo box but cmbMaterial, gets its handler through
            // NewComboBox.
            cmbStrengthClass = NewComboBox(cmbStrengthClass_SelectionChanged);
            lblStrengthClass = new Label();
            grdOtherCategory.Children.Add(cmbMaterial);
            grdOtherCategory.Children.Add(lblMaterial);
            grdOtherCategory.Children.Add(cmbStrengthClass);
            grdOtherCategory.Children.Add(lblStrengthClass);
            stkMaterial.Children.Add(grpOtherCategory);

            grpJoints = new GroupBox();
            grdJoints = new Grid();
            grpJoints.Content = grdJoints;
            // Both joint combo boxes sit in grdJoints, each next to its caption label.
            cmbJointsFill = NewComboBox(cmbJointsFill_SelectionChanged);
            lblJointsFill = new Label();
            cmbJointsVisibility = NewComboBox(cmbJointsVisibility_SelectionChanged);
            lblJointsVisibility = new Label();
            grdJoints.Children.Add(cmbJointsFill);
            grdJoints.Children.Add(lblJointsFill);
            grdJoints.Children.Add(cmbJointsVisibility);
            grdJoints.Children.Add(lblJointsVisibility);
            stkMaterial.Children.Add(grpJoints);

            grpMatialInformations = new GroupBox();
            grdMaterialInformations = new Grid();
            grpMatialInformations.Content = grdMaterialInformations;
            // All three material boxes use the shared decimal KeyDown and txt_LostFocus handlers.
            txtBMThickness = NewInputTextBox(txtDecimal_KeyDown, txt_LostFocus);
            lblBMThickness = new Label();
            lblBMShortTemp = new Label();
            lblBMLongTemp = new Label();
            txtBMLongTerm = NewInputTextBox(txtDecimal_KeyDown, txt_LostFocus);
            txtBMShortTerm = NewInputTextBox(txtDecimal_KeyDown, txt_LostFocus);
            grdMaterialInformations.Children.Add(txtBMThickness);
            grdMaterialInformations.Children.Add(lblBMThickness);
            grdMaterialInformations.Children.Add(lblBMShortTemp);
            grdMaterialInformations.Children.Add(lblBMLongTemp);
            grdMaterialInformations.Children.Add(txtBMLongTerm);
            grdMaterialInformations.Children.Add(txtBMShortTerm);
            stkMaterial.Children.Add(grpMatialInformations);

            PlaceInStepArea(grpBaseMaterial);
        }

        /// <summary>
        /// grpGeometry is the last step panel added to MUFgrid, so among the five panels sharing
        /// the step cells it draws on top by default z-order.
        /// </summary>
        private void InitializeGeometryPanel()
        {
            grpGeometry = new GroupBox();
            grdGeometry = new Grid();
            grpGeometry.Content = grdGeometry;

            grpFacedeDefinition = new GroupBox();
            grdFacadeDefinition = new Grid();
            grpFacedeDefinition.Content = grdFacadeDefinition;
            // Each facade box passes its own KeyDown and LostFocus pair, but NewInputTextBox still
            // adds the shared txt_GotFocus handler.
            txtMacroHeight = NewInputTextBox(txtMacroHeight_KeyDown, txtMacroHeight_LostFocus);
            lblMacroHeight = new Label();
            txtMacroWidth = NewInputTextBox(txtMacroWidth_KeyDown, txtMacroWidth_LostFocus);
            txtMacroColumnsNumber = NewInputTextBox(txtMacroColumnsNumber_KeyDown, txtMacroColumnsNumber_LostFocus);
            lblMacroWidth = new Label();
            lblMacroColumnNumber = new Label();
            grdFacadeDefinition.Children.Add(txtMacroHeight);
            grdFacadeDefinition.Children.Add(lblMacroHeight);
            grdFacadeDefinition.Children.Add(txtMacroWidth);
            grdFacadeDefinition.Children.Add(txtMacroColumnsNumber);
            grdFacadeDefinition.Children.Add(lblMacroWidth);
            grdFacadeDefinition.Children.Add(lblMacroColumnNumber);
            grdGeometry.Children.Add(grpFacedeDefinition);

            grpColumnDefinition = new GroupBox();
            grdColumnDefinition = new Grid();
            grpColumnDefinition.Content = grdColumnDefinition;
            lblColumn = new Label();
            // Only the column width is editable here; the column height and selected column are
            // shown through labels.
            txtColumnWidth = NewInputTextBox(txtColumnWidth_KeyDown, txtColumnWidth_LostFocus);
            lblColumnHeightText = new Label();
            lblColumnWidthText = new Label();
            btnSplitGeometryColumn = NewButton(btnSplitColumn_Click);
            lblColumnHeight = new Label();
            lblSelectedColumn = new Label();
            grdColumnDefinition.Children.Add(lblColumn);
            grdColumnDefinition.Children.Add(txtColumnWidth);
            grdColumnDefinition.Children.Add(lblColumnHeightText);
            grdColumnDefinition.Children.Add(lblColumnWidthText);
            grdColumnDefinition.Children.Add(btnSplitGeometryColumn);
            grdColumnDefinition.Children.Add(lblColumnHeight);
            grdColumnDefinition.Children.Add(lblSelectedColumn);
            grdGeometry.Children.Add(grpColumnDefinition);

            grpZoneDefinition = new GroupBox();
            grdZoneDefinition = new Grid();
            grpZoneDefinition.Content = grdZoneDefinition;
            btnSetNull = NewButton(btnSetNull_Click);
            lblGZone = new Label();
            lblZoneIndexG = new Label();
            // Only the zone height is editable; the zone width is shown through lblZoneWidth.
            txtZoneHeight = NewInputTextBox(txtZoneHeight_KeyDown, txtZoneHeight_LostFocus);
            lblZoneHeightText = new Label();
            lblZoneWidthText = new Label();
            btnSplitGeometryZone = NewButton(btnSplitZone_Click);
            lblZoneWidth = new Label();
            grdZoneDefinition.Children.Add(btnSetNull);
            grdZoneDefinition.Children.Add(lblGZone);
            grdZoneDefinition.Children.Add(lblZoneIndexG);
            grdZoneDefinition.Children.Add(txtZoneHeight);
            grdZoneDefinition.Children.Add(lblZoneHeightText);
            grdZoneDefinition.Children.Add(lblZoneWidthText);
            grdZoneDefinition.Children.Add(btnSplitGeometryZone);
            grdZoneDefinition.Children.Add(lblZoneWidth);
            grdGeometry.Children.Add(grpZoneDefinition);

            // Same cells as the other four step panels; see PlaceInStepArea.
            PlaceInStepArea(grpGeometry);
        }

        /// <summary>
        /// The five step buttons stack in order Geometry, BaseMaterial, Frame, Support, Wind; no
        /// column is set, so they take column 0.
        /// </summary>
        private void InitializeStepButtons()
        {
            grdButtons = new StackPanel();
            btnGeometry = NewButton(btnGeometry_Click);
            btnBaseMaterial = NewButton(btnBaseMaterial_Click);
            btnFrame = NewButton(btnFrame_Click);
            btnSupport = NewButton(btnSupport_Click);
            btnWind = NewButton(btnWind_Click);
            grdButtons.Children.Add(btnGeometry);
            grdButtons.Children.Add(btnBaseMaterial);
            grdButtons.Children.Add(btnFrame);
            grdButtons.Children.Add(btnSupport);
            grdButtons.Children.Add(btnWind);
            // Spanning rows 1 and 2 matches the row span that PlaceInStepArea gives the step
            // panels, so the buttons line up beside them.
            Grid.SetRow(grdButtons, 1);
            Grid.SetRowSpan(grdButtons, 2);
            MUFgrid.Children.Add(grdButtons);
        }

        /// <summary>
        /// The graphics area sits in row 1, column 3, above the output area in row 2.
        /// </summary>
        private void InitializeGraphicsArea()
        {
            grpGraphics = new GroupBox();
            // No field holds this grid; it can be reached only through grpGraphics.Content.
            var grdGraphics = new Grid();
            grpGraphics.Content = grdGraphics;
            grdIntroImage = new Grid();
            imgIntro = new Image();
            imgIntro.MouseDown += imgIntro_MouseDown;
            grdIntroImage.Children.Add(imgIntro);
            // The host is added after grdIntroImage into the same cell. A WindowsFormsHost shows
            // its hosted control in its own window, which covers any overlapping WPF content
            // whatever the Children order, so the intro image is hidden wherever the host's
            // control is shown.
            winFormHost = new WindowsFormsHost();
            grdGraphics.Children.Add(grdIntroImage);
            grdGraphics.Children.Add(winFormHost);
            Grid.SetRow(grpGraphics, 1);
            Grid.SetColumn(grpGraphics, 3);
            MUFgrid.Children.Add(grpGraphics);
        }

        /// <summary>
        /// Builds the output area in row 2, column 3: help text, warning list, help image, status
        /// labels and calculation group, all added to grdOutputArea with no row or column set.
        /// </summary>
        private void InitializeOutputArea()
        {
            grpOutputArea = new GroupBox();
            grdOutputArea = new Grid();
            grpOutputArea.Content = grdOutputArea;

            grpTextHelp = new GroupBox();
            txtHelp = new RichTextBox();
            richTextBox = new Run();
            // The document holds one paragraph containing the Run stored in richTextBox; if
            // txtHelp.Document is replaced, text written to richTextBox no longer appears.
            txtHelp.Document = new FlowDocument(new Paragraph(richTextBox));
            grpTextHelp.Content = txtHelp;
            grdOutputArea.Children.Add(grpTextHelp);

            grpWarning = new GroupBox();
            lstWarning = new ListBox();
            grpWarning.Content = lstWarning;
            grdOutputArea.Children.Add(grpWarning);

            grpImageHelp = new GroupBox();
            imgHelp = new Image();
            grpImageHelp.Content = imgHelp;
            grdOutputArea.Children.Add(grpImageHelp);

            // Caption and value labels are created in pairs and added to grdOutputArea in the same
            // order.
            lblBarCol = new Label();
            lblBarColIndex = new Label();
            lblBarZone = new Label();
            lblBarZoneIndex = new Label();
            lblBarFrameTypeText = new Label();
            lblBarFrameType = new Label();
            lblBarFrameSpacingText = new Label();
            lblBarFrameSpacing = new Label();
            lblBarSupportTypeText = new Label();
            lblBarSupportType = new Label();
            ledFilterStatus = new Ellipse();
            lblFilterStatus = new Label();
            grdOutputArea.Children.Add(lblBarCol);
            grdOutputArea.Children.Add(lblBarColIndex);
            grdOutputArea.Children.Add(lblBarZone);
            grdOutputArea.Children.Add(lblBarZoneIndex);
            grdOutputArea.Children.Add(lblBarFrameTypeText);
            grdOutputArea.Children.Add(lblBarFrameType);
            grdOutputArea.Children.Add(lblBarFrameSpacingText);
            grdOutputArea.Children.Add(lblBarFrameSpacing);
            grdOutputArea.Children.Add(lblBarSupportTypeText);
            grdOutputArea.Children.Add(lblBarSupportType);
            grdOutputArea.Children.Add(ledFilterStatus);
            grdOutputArea.Children.Add(lblFilterStatus);

            // progressBar, btnCalculate and btnScreenshot stack vertically inside grpCalculation.
            grpCalculation = new GroupBox();
            var stkCalculation = new StackPanel();
            progressBar = new ProgressBar();
            btnCalculate = NewButton(btnCalculate_Click);
            btnScreenshot = NewButton(btnScreenshot_Click);
            stkCalculation.Children.Add(progressBar);
            stkCalculation.Children.Add(btnCalculate);
            stkCalculation.Children.Add(btnScreenshot);
            grpCalculation.Content = stkCalculation;
            grdOutputArea.Children.Add(grpCalculation);

            // Row 2, column 3 puts the output area directly under the graphics area.
            Grid.SetRow(grpOutputArea, 2);
            Grid.SetColumn(grpOutputArea, 3);
            MUFgrid.Children.Add(grpOutputArea);
        }

        /// <summary>
        /// Gives a panel rows 1-2 and columns 1-2 and adds it to MUFgrid, so every step panel
        /// covers exactly the same cells. MUFgrid must already exist, and calling this twice for
        /// one panel throws because the panel would already have a parent.
        /// </summary>
        private void PlaceInStepArea(UIElement panel)
        {
            Grid.SetRow(panel, 1);
            Grid.SetRowSpan(panel, 2);
            Grid.SetColumn(panel, 1);
            Grid.SetColumnSpan(panel, 2);
            MUFgrid.Children.Add(panel);
        }

        /// <summary>
        /// Adds the click handler plus mnu_MouseEnter and mnu_MouseLeave; unlike NewButton and
        /// NewComboBox, this helper is not static.
        /// </summary>
        private MenuItem NewFileMenuItem(RoutedEventHandler click)
        {
            var item = new MenuItem();
            item.Click += click;
            item.MouseEnter += mnu_MouseEnter;
            item.MouseLeave += mnu_MouseLeave;
            return item;
        }

        /// <summary>
        /// Creates a text box with the given KeyDown and LostFocus handlers and the shared
        /// txt_GotFocus handler.
        /// </summary>
        private TextBox NewInputTextBox(KeyEventHandler keyDown, RoutedEventHandler lostFocus)
        {
            var txt = new TextBox();
            txt.LostFocus += lostFocus;
            // txt_GotFocus is hooked to three events; a mouse click into the box can raise
            // GotMouseCapture, GotKeyboardFocus and GotFocus, so it may run several times for one
            // click and should give the same result each time.
            txt.GotFocus += txt_GotFocus;
            txt.GotKeyboardFocus += txt_GotFocus;
            txt.GotMouseCapture += txt_GotFocus;
            txt.KeyDown += keyDown;
            return txt;
        }

        /// <summary>
        /// Creates a button with only its Click handler; content and layout are left to the caller.
        /// </summary>
        private static Button NewButton(RoutedEventHandler click)
        {
            var btn = new Button();
            btn.Click += click;
            return btn;
        }

        /// <summary>
        /// Attaches the handler before any items exist, so it also sees selection changes made from
        /// code.
        /// </summary>
        private static ComboBox NewComboBox(SelectionChangedEventHandler selectionChanged)
        {
            var cmb = new ComboBox();
            cmb.SelectionChanged += selectionChanged;
            return cmb;
        }

        /// <summary>
        /// Accepts any ToggleButton, so it serves both CheckBox and RadioButton.
        /// </summary>
        private static void HookCheckedChanged(ToggleButton toggle, RoutedEventHandler handler)
        {
            // Indeterminate is not hooked, so a three-state check box moving to its null state
            // would not reach the handler.
            toggle.Checked += handler;
            toggle.Unchecked += handler;
        }
        #endregion
    }
}
