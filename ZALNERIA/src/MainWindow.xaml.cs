/*
 * Code-behind for the main WPF window of a design tool built on a grid of columns and zones. Most
 * section buttons hide the other input groups, show one group and refresh the help text and
 * images. Edits are written into projectData at the zone chosen by selectedColumn and
 * selectedZone, and then StartChecks re-validates the project. Modal dialogs for frames, panels
 * and deflection conditions are read back only after they close. The calculation converts units,
 * runs DoCalc with the OpenGL paint handler detached and opens a results window when it succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using System.Xml.Serialization;
using CommonData;
using MU.Data;
using ZALNERIA.Graphics2D;
using ZALNERIA.Project;
using Application = System.Windows.Application;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Button = System.Windows.Controls.Button;
using Color = System.Windows.Media.Color;
using ComboBox = System.Windows.Controls.ComboBox;
using ContextMenu = System.Windows.Controls.ContextMenu;
using Control = System.Windows.Controls.Control;
using DataFormats = System.Windows.DataFormats;
using DataObject = System.Windows.DataObject;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using Image = System.Windows.Controls.Image;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Label = System.Windows.Controls.Label;
using ListBox = System.Windows.Controls.ListBox;
using ListBoxItem = System.Windows.Controls.ListBoxItem;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;
using Orientation = System.Windows.Controls.Orientation;
using TabControl = System.Windows.Controls.TabControl;
using TextBox = System.Windows.Controls.TextBox;
using Thickness = System.Windows.Thickness;
using Timer = System.Windows.Threading.DispatcherTimer;

namespace ZALNERIA
{
    public partial class MainWindow : Window
    {

        private ProgramData programSettings;
        public Datafile MUFdata;
        /// <summary>
        /// When true, a failed calculation closes DoCalc.tw and shows the full exception text
        /// instead of a generic message.
        /// </summary>
        public bool isDebug;
		//global variables
        public ZALNERIAData SqliteData;
        private bool automaticStart;
        
        public Settings.Settings userSettings;
        public string settingsPath;

        public int userID;

        //new winform, panels etc..
        private global::ACP.Splashscreen.Splash winSplash;
        /// <summary>
        /// Each dialog field is recreated on every click and read back after ShowDialog returns, so
        /// it only holds the last dialog opened.
        /// </summary>
        private Panel winPanel;
        private OutputGrid winOutput;
        private PartialSafetyFactors winPartialSafetyFactors;
        private Frame winFrame;
        private AnchorsFilter anchorsFilter;
        private ProjectNote winProjectNote;
        private FrameVerificationCondition winFrameCondition;

        //Reset project
        private Base TempResetProject;

        //Init variables
        private bool loading = false;
        /// <summary>
        /// Set to false by btnGeometry_Click. While it is true, splitting a column or zone first
        /// asks the user to confirm.
        /// </summary>
        private bool geometryDefined = false;
        private bool macroDefined = false;
        private bool inputIncrement = false;
        private bool personalGeom;
        private bool zoneChange = false;
        /// <summary>
        /// Raised only while btnSupport_Click calls SetSupportComboList and lowered right after, so
        /// other code can tell that the support combo is being refilled.
        /// </summary>
        private bool inputAreaChange = false;
        /// <summary>
        /// selectedColumn and selectedZone index
        /// projectData.projectArea.columnList[column].zoneList[zone]. Almost every handler reads or
        /// writes the zone at that pair, so both must stay inside those lists.
        /// </summary>
        private int selectedZone;
        private int selectedColumn;

        /// <summary>
        /// Filled from DoCalc.resDataView after a successful calculation and passed to the
        /// OutputGrid window.
        /// </summary>
        private List<ResultDataView> resultData;

        //Graphics
        CustomGLControl glControl;
        private bool singleClick; //single click means just one point
        private bool increment;
        private bool dragging;
        private Project.Point startingPoint;
        private Project.Point endPoint;
        private Draggable DragDirection;
        private bool resize;
        private int contDefault;
        private bool buttonClick;
        private int dragCount;

        private void btnGeometry_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other section buttons, this one does not call ResetVisibility. It hides
            // the zone group and shows the geometry group directly, and it marks the geometry as
            // undefined again before StepsManagement runs.
            grpZone.Visibility = Visibility.Hidden;
            grpGeometry.Visibility = Visibility.Visible;
            UpdateHelpTxt();
            buttonClick = true;
            geometryDefined = false;
            StepsManagement();
            SelectButton();
            UpdateImages("");            
        }
		
		private void btnScreenshot_Click(object sender, RoutedEventArgs e)
        {  
			// If the configured folder does not exist, the user is warned and the image goes to
			// the Personal (Documents) folder instead.
			string savingPath = userSettings.savePath;
			//Check if the path exists
			if (!Directory.Exists(savingPath))
			{
				System.Windows.Forms.MessageBox.Show(Helper.Helper.getWords("0421") + " " +(savingPath), Helper.Helper.getWords("0420"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				savingPath =  Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}
			
			//saving image
			try
			{
				// The buffers are swapped and the control invalidated before the pixels are read,
				// so the capture uses the frame that was last rendered.
				glControl.SwapBuffers();
				glControl.Invalidate();

				Helper.HelperGL.TakeScreen(glControl.Width, glControl.Height, true, savingPath, "image");

				System.Windows.MessageBox.Show(Helper.Helper.getWords("0393") + " " + savingPath);
			}
			catch (Exception ex)
			{
				// Any failure while capturing or saving is shown as the full exception text and is
				// not rethrown.
				System.Windows.MessageBox.Show(ex.ToString());
			}
        }
        
        /// <summary>
        /// Gives the button under the mouse a 2-pixel black border and clears the border on every
        /// other button in grdButtons. If no button is under the mouse, for example when focus came
        /// from the keyboard, btnGeometry is highlighted as the fallback.
        /// </summary>
        private void SelectButton()
        {
        	int cout = 0;
            foreach (var item in grdButtons.Children)
            {
                if (item is Button)
                {
                	if (((Button)item).IsMouseOver)
	                {
        				cout ++;
	                	((Button)item).BorderBrush = Brushes.Black;     
	                    ((Button)item).BorderThickness = new Thickness(2);	
	                }
	                else
	                {
	                	((Button)item).BorderBrush = Brushes.Transparent;    
	                    ((Button)item).BorderThickness = new Thickness(0);	
	                }                   
                }                
            }
            
            if (cout < 1)
            {
            	btnGeometry.BorderBrush = Brushes.Black;
            	btnGeometry.BorderThickness = new Thickness(2);
            }
        }

        private void btnFrame_Click(object sender, RoutedEventArgs e)
        {
        	
            ResetVisibility();
            buttonClick = true;
            // If none of the three frame input modes is checked, free input is selected, so
            // btnCalcFrame_Click always finds a defined mode.
            if (rdbFreeInput.IsChecked == false && rdbNumberInput.IsChecked == false && rdbSpacingInput.IsChecked == false)
            {
                rdbFreeInput.IsChecked = true;
            }
            grpFrame.Visibility = Visibility.Visible;
            UpdateHelpTxt();
            UpdateImages("");
        }

        private void btnSupport_Click(object sender, RoutedEventArgs e)
        {
        	// Support input is opened only when the current zone's frame type is not "-1" or the
        	// zone is marked null. Otherwise a message is shown and the support group stays
        	// hidden. The images are refreshed and the support width box is focused in both cases.
        	if (projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.type.ToString() != "-1" || projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].isNull)
        	{	
	            ResetVisibility();
	            inputAreaChange = true;
	            SetSupportComboList();
	            inputAreaChange = false;
	            buttonClick = true;
	            // If none of the support input modes is checked, free input is chosen by default,
	            // as in the frame section.
	            if (rdbSupportFreeInput.IsChecked == false && rdbSupportNumberInput.IsChecked == false && rdbSupportSpacingInput.IsChecked == false)
	            {
	                rdbSupportFreeInput.IsChecked = true;
	            }
	            grpSupport.Visibility = Visibility.Visible;
	            UpdateHelpTxt();
	            
        	}else{
	            	System.Windows.MessageBox.Show(Helper.Helper.getWords("887"));
	            }
			UpdateImages("");
			txtSupportGeometryW.Focus();
        }

        private void btnWind_Click(object sender, RoutedEventArgs e)
        {
            ResetVisibility();
            buttonClick = true;
            grpLoads.Visibility = Visibility.Visible;
            UpdateHelpTxt();
            UpdateImages("");
        }

        private void btnBaseMaterial_Click(object sender, RoutedEventArgs e)
        {
            ResetVisibility();
            grpBaseMaterial.Visibility = Visibility.Visible;
            UpdateHelpTxt();
            buttonClick = true;
            UpdateImages("");
        }
        private void btnSetNull_Click(object sender, RoutedEventArgs e)
        {
            // The zone status is toggled first and the zone is then reset. Index 0 of the frame
            // combo is re-selected and the handler is called directly with null arguments, which
            // it ignores, so the zone's frame is replaced by a default Frame.
            ChangeZoneStatus(selectedColumn, selectedZone);
            ZoneReset(selectedColumn, selectedZone);
            cmbFrame.SelectedIndex = 0;
            cmbFrame_SelectionChanged(null, null);
            InputSectionAbilitationManagement();
            UpdateGUIInputs();
            StartChecks(false);
        }

        private void btnSplitColumn_Click(object sender, RoutedEventArgs e)
        {
            
            // Confirmation is asked only once geometry has been defined. The buttons, layout data
            // and checks are refreshed afterwards even if the user answers No.
            if (geometryDefined)
            {                
                // A Yes/No confirmation in Italian. Only Yes leads to SplitColumn.
                if (System.Windows.MessageBox.Show("Sei sicuro di voler dividere la colonna selezionata?", "Split column", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    SplitColumn();
                }                
            }
            else
            {
                SplitColumn();
            }
            ApplyForAllButtonsAbilitation();
            CleanLayoutData();
            // Both split handlers pass true to StartChecks, while the input-editing handlers pass
            // false.
            StartChecks(true);
        }

        private void btnSplitZone_Click(object sender, RoutedEventArgs e)
        {
            
            if (geometryDefined)
            {                
                if (System.Windows.MessageBox.Show("Sei sicuro di voler dividere la zona selezionata?", "Split column", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    SplitZone();
                }                
            }
            else
            {
                SplitZone();
            }
            ApplyForAllButtonsAbilitation();
            CleanLayoutData();
            StartChecks(true);
        }

        private void btnCalcFrame_Click(object sender, RoutedEventArgs e)
        {
            // In number mode the spacing is derived from the beam count, and in spacing mode the
            // count is derived from the spacing. Free input computes nothing and only runs the
            // checks.
            if (rdbNumberInput.IsChecked.Value)
            {
                CalcBeamsSpacing();
            }
            else if (rdbSpacingInput.IsChecked.Value)
            {
                CalcBeamsN();
            }
            StartChecks(false);
        }

        private void btnCalcSupport_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the frame calculation: number mode calls CalcSupportSpacing and
            // spacing mode calls CaclSupportNumber.
            if (rdbSupportNumberInput.IsChecked.Value)
            {
                CalcSupportSpacing();
            }
            else if (rdbSupportSpacingInput.IsChecked.Value)
            {
                CaclSupportNumber();
            }
            StartChecks(false);
        }

        private void btnAddFrame_Click(object sender, RoutedEventArgs e)
        {
            // The dialog opens modally on the current zone's frame. A null selectedFrame after it
            // closes means nothing was chosen, and then only StartChecks runs.
            winFrame = new Frame(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame, this);
            winFrame.ShowDialog();
            if (winFrame.selectedFrame != null)
            {
                // A change of type resets the frame inputs before the combo is rebuilt. The name
                // is compared only after the combo has been re-selected.
                if (winFrame.selectedFrame.type != projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.type)
                {
                    //type changed
                    ResetFrameInput();
                }
                InitFrameCombo();
                // The grid index is shifted by one because combo entry 0 is the default entry,
                // which cmbFrame_SelectionChanged turns into a fresh default Frame.
                cmbFrame.SelectedIndex = winFrame.grdFrame.SelectedIndex + 1; //just selected index doesn't matter if text is the same
                if (winFrame.selectedFrame.name != projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.name)
                {
                    //name changed
                    ResetFrameInput();
                }
                SelectFrameInput();
                ApplyForAllButtonsAbilitation();
                UpdateGUIOutputs();
            }
            StartChecks(false);
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnAddPanel_Click(object sender, RoutedEventArgs e)
        {
            winPanel = new Panel( this);
            winPanel.ShowDialog();
            if (winPanel.selectedPanel != null)
            {
                InitPanelCombo();
                // The same +1 offset as for frames, because the first panel combo entry is not a
                // panel from the dialog grid.
                cmbPanel.SelectedIndex = winPanel.grdPanel.SelectedIndex + 1;
                ApplyForAllButtonsAbilitation();
                UpdateGUIOutputs();
            }
            StartChecks(false);
        }

        public void btnCalculate_Click(object sender, RoutedEventArgs e)
        {
            // The button is disabled for the whole calculation so it cannot be started again while
            // running, and it is re-enabled at the end on every path.
            btnCalculate.IsEnabled = false;
            UpdateProjectData();
            // Units are converted with CmToM before the calculation and must be converted back
            // with MToCm exactly once afterwards. The catch block converts back itself and sets
            // calcError so that the later MToCm call is skipped.
            CmToM(true);
            bool OK = false;
            bool calcError = false;
            try
            {
                // The paint handler is detached so the control does not draw the project while its
                // values are in converted units.
                glControl.Paint -= glControl_Paint;
                OK = DoCalc.DoCalculation(projectData, SqliteData, progressBar, isDebug);
            }
            catch (Exception ex)
            {
                if (isDebug)
                {
                    // In debug mode DoCalc.tw is closed before the exception is shown. Both
                    // branches restore units and repaint in the same way.
                    DoCalc.tw.Close();
                    MToCm(true);
                    glControl.Invalidate();
                    calcError = true;
					System.Windows.MessageBox.Show(ex.ToString());
                }
                else
                {
                    MToCm(true);
                    glControl.Invalidate();
                    calcError = true;
                    System.Windows.MessageBox.Show("Calculation error");
                }                
            }
            // Reattached after the catch, so the drawing resumes on the error path too.
            glControl.Paint += glControl_Paint;
            // The results window opens non-modally and only when DoCalculation returned true. A
            // false result with no exception opens nothing, but the units are still converted back
            // below.
            if (OK)
            {
                resultData = DoCalc.resDataView;
                winOutput = new OutputGrid(resultData, projectData, SqliteData, programSettings, DoCalc.E020calculateList,DoCalc.E001calculateList, glControl.Width, glControl.Height);               
                winOutput.Show();
            }
            if (!calcError)
            {
                MToCm(true);
            }
			
            btnCalculate.IsEnabled = true;
            // The progress bar is cleared and the control repainted on every path, after the paint
            // handler has been reattached.
            progressBar.Value = 0;
            glControl.Invalidate();
        }

        private void btnApplyLoadsForAll_Click(object sender, RoutedEventArgs e)
        {
            if (System.Windows.MessageBox.Show(Helper.Helper.getWords("884") + "?", Helper.Helper.getWords("776"), MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
            {
                for (int i = 0; i < projectData.projectArea.columnList.Count; i++)
                {
                    for (int j = 0; j < projectData.projectArea.columnList[i].zoneList.Count; j++)
                    {
                        // Null zones are skipped. Every other zone, including the selected one,
                        // gets its own copy of the selected zone's panel through the Project.Panel
                        // copy constructor. windPressure is assigned directly.
                        if (!projectData.projectArea.columnList[i].zoneList[j].isNull)
                        {
                            projectData.projectArea.columnList[i].zoneList[j].panel = new Project.Panel(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].panel);
                            projectData.projectArea.columnList[i].zoneList[j].windPressure = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].windPressure;
                        }
                    }
                }
                // The GUI is refreshed only when the user confirms, but StartChecks runs either
                // way.
                UpdateGUIInputs();
            }
            StartChecks(false);
        }

        private void btnApplyFrameForAll_Click(object sender, RoutedEventArgs e)
        {
            if (System.Windows.MessageBox.Show(Helper.Helper.getWords("885") + "?", Helper.Helper.getWords("776"), MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
            {
                for (int i = 0; i < projectData.projectArea.columnList.Count; i++)
                {
                    for (int j = 0; j < projectData.projectArea.columnList[i].zoneList.Count; j++)
                    {
                        if (!projectData.projectArea.columnList[i].zoneList[j].isNull)
                        {
                            // Each non-null zone receives a new Project.Frame built from the
                            // selected zone's frame, so later edits to one zone's frame do not
                            // touch the others.
                            projectData.projectArea.columnList[i].zoneList[j].frame = new Project.Frame(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame);
                        }
                    }
                }
                UpdateGUIInputs();
            }
            StartChecks(false);
        }

        private void chkElasticDeflection_Checked(object sender, RoutedEventArgs e)
        {
            // Checking the box opens a modal dialog seeded with the current frameCondition and
            // stores whatever frameCond the dialog holds when it closes. Unchecking only clears
            // the flag and keeps the stored condition.
            if (chkElasticDeflection.IsChecked == true)
            {
                projectData.frameElasticDeflectionVerification = true;
                winFrameCondition = new FrameVerificationCondition( projectData.frameCondition);
                winFrameCondition.ShowDialog();
                projectData.frameCondition = winFrameCondition.frameCond;
            }
            else
            {
                projectData.frameElasticDeflectionVerification = false;
            }
        }

        private void chkBendingResistance_Checked(object sender, RoutedEventArgs e)
        {
            // The projectData null checks let these handlers ignore events that fire before a
            // project exists.
            if (projectData != null)
            {
                projectData.frameBendingResistanceVerification = chkBendingResistance.IsChecked.Value;
            }
        }

        private void chkSupportLeverArm_Checked(object sender, RoutedEventArgs e)
        {
            if (projectData != null)
            {
                projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support.hasLeverArm = chkSupportLeverArm.IsChecked.Value;
                LeverArmAbilitation();
            }
        }

        private void LeverArmAbilitation()
        {
            // The mortar and fixture thickness boxes are editable only while the selected zone's
            // support has a lever arm. The inputs are then refreshed so they match.
            if (!projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support.hasLeverArm)
            {
                txtSupportDmortar.IsEnabled = false;
                txtSupportTfix.IsEnabled = false;
            }
            else
            {
                txtSupportDmortar.IsEnabled = true;
                txtSupportTfix.IsEnabled = true;
            }
            UpdateGUIInputs();
        }

        private void cmbMaterial_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both item lists are cleared on every change, so neither keeps classes from a
            // previously selected material.
            bulkStrenghts.Clear();
            prestressedSlabs.Clear();
            if (cmbMaterial.SelectedItem != null)
            {
                BaseMaterialView sel = (BaseMaterialView)cmbMaterial.SelectedItem;
                // The material ID is stored first. The category test below reads
                // projectData.material, not the selected view item.
                projectData.material.ID = sel.ID;
                //gets the classes from the database                
                if (projectData.material.category != Category.A)
                {
                    for (int j = 0; j < SqliteData.bulkStrenghts.Count; j++)
                    {
                        if (SqliteData.bulkStrenghts[j].BaseMaterialID == sel.ID)
                        {
                            bulkStrenghts.Add(new Bulk_StrenghtView(SqliteData.bulkStrenghts[j].ID, SqliteData.bulkStrenghts[j].CompStrFb.ToString()));
                        }
                    }
                    string noStrengthClass = Helper.Helper.getWords("1261");
                    // A placeholder with ID -1 is inserted at index 0 and selected, so a fresh
                    // material starts with no strength class chosen.
                    Bulk_StrenghtView zeroItem = new Bulk_StrenghtView(-1, noStrengthClass);
                    bulkStrenghts.Insert(0, zeroItem);
                    cmbStrengthClass.ItemsSource = bulkStrenghts;
                    // Items.Refresh is needed because the same list instance may be assigned
                    // again, and WPF would not otherwise show its new contents.
                    cmbStrengthClass.Items.Refresh();
                    cmbStrengthClass.SelectedIndex = 0;
                }
                else
                {
                    for (int j = 0; j < SqliteData.bulkStrenghts.Count; j++)
                    {
                        if (SqliteData.bulkStrenghts[j].BaseMaterialID == sel.ID)
                        {
                            prestressedSlabs.Add(new PrestressedSlabsView(SqliteData.bulkStrenghts[j].ID, SqliteData.bulkStrenghts[j].StrenghtClass));
                        }
                    }
                    string noStrengthClass = Helper.Helper.getWords("1261");
                    PrestressedSlabsView zeroItem = new PrestressedSlabsView(-1, noStrengthClass);
                    prestressedSlabs.Insert(0, zeroItem);
                    cmbStrengthClass.ItemsSource = prestressedSlabs;
                    cmbStrengthClass.Items.Refresh();
                    cmbStrengthClass.SelectedIndex = 0;
                }
                
            }
            // Entry 0 of the material combo clears the strength-class source and resets the
            // material ID, class name and class ID to -1, "" and -1. This overrides any list built
            // above for that entry.
            if (cmbMaterial.SelectedIndex == 0)
            {
                cmbStrengthClass.ItemsSource = null;
                projectData.material.ID = -1;
                projectData.material.concreteClass = "";
                projectData.material.classID = -1;
            }
            StartChecks(false);
        }

        private void cmbFrame_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Project.Frame DefFrame = new Project.Frame();
            if (cmbFrame.SelectedItem == null) return;
            FrameView sel = (FrameView)cmbFrame.SelectedItem;
            // Computed before the zone's frame is overwritten. It is true when the chosen entry
            // has the same name as the frame already stored, so choosing the same frame again does
            // not reset the frame or support inputs.
            bool checkZero = sel.frameName == projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.name;
            // Index 0 replaces the zone's frame with a new default Frame. Any other entry copies
            // the view's name, type, weights, eccentricity and section properties into the
            // existing frame object.
            if (cmbFrame.SelectedIndex == 0)
            {
                projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame = DefFrame;
            }
            else
            {
                projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.name = sel.frameName;
                projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.type = sel.frameType;
                projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.gpm1 = sel.frameWeight;
                projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.gpm2 = sel.frameWeight2;
                projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.ef = sel.frameEccentricity;
                projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.advancedInput = sel.advancedInput;
                projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.elasticModulus = sel.frameElasticModulus;
                projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.elasticSectionModulus = sel.frameElasticSection;
                projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.inertiaMomentum = sel.frameInertiaMom;
                projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.stress = sel.frameYielding;
            }

            // During loading, and when the frame name is unchanged, the frame inputs are kept and
            // the supports are not cleared, so values read from a saved project are not lost.
            if (!loading && !checkZero)
            {
                ResetFrameInput();
            }
            SelectFrameInput();
            if (!loading && !checkZero)
            {
                // The supports are cleared using the new frame type, which is why this step comes
                // after the frame fields have been updated.
                ClearSupportInputs(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support, projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.type);
            }

            ApplyForAllButtonsAbilitation();
            UpdateGUIOutputs();
            // glControl may still be null if this handler fires while the window is being built.
            // In that case the repaint is skipped.
            if (glControl != null)
            {
                glControl.Invalidate();
            }
            // Checks are skipped while loading. Other code is left to run them once the whole
            // project is in place.
            if (!loading)
            {
                StartChecks(false);
            }
        }
    }
}
