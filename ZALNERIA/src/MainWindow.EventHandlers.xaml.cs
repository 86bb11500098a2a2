/*
 * Connects the main window's controls to projectData. Combo-box handlers copy a selection into the
 * material, panel or support of the selected column and zone, then call StartChecks(false).
 * Text-box handlers filter keystrokes through Helper and commit values on Enter or lost focus.
 * Drag handling works in two steps: SetDirectionX/SetDirectionY read startingPoint and endPoint
 * into the shared increment flag, then the Resize* methods move the edge shared by the selected
 * column or zone and its neighbour by the screen delta times scalingFactorX or scalingFactorY. The
 * personalGeom flag links these parts: after a drag or a file load, edits to the facade size
 * rescale it through UpdateMacroData instead of rebuilding it through SetMacro.
 */
using ZALNERIA.Graphics2D;
using ZALNERIA.Project;
using Helper;
using Settings;
using CommonData;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using MU.Data;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace ZALNERIA
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Copies the chosen PanelView's weight, eccentricity, description and name into the
        /// selected zone's panel. When nothing is selected, the copy is skipped but outputs, images
        /// and checks are still refreshed.
        /// </summary>
        private void cmbPanel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbPanel.SelectedItem != null)
            {
                // selectedColumn and selectedZone must index an existing zone, or this lookup
                // throws.
                Project.Panel panel = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].panel;
                PanelView panelView = (PanelView)cmbPanel.SelectedItem;
                panel.weight = panelView.panelWeight;
                panel.eccentricity = panelView.panelEccentricity;
                panel.description = panelView.panelDescription;
                panel.name = panelView.panelName;
            }
            UpdateGUIOutputs();
            UpdateImages(String.Empty);
            StartChecks(false);
        }

        /// <summary>
        /// Builds a new BaseMaterial only when both combos have a selection and the thickness box
        /// is not empty; otherwise only the checks run. Each call replaces projectData.material, so
        /// values set on the previous object by the joints and concrete combos are not carried over
        /// by this handler.
        /// </summary>
        private void cmbStrengthClass_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbMaterial.SelectedItem != null && cmbStrengthClass.SelectedItem != null && txtBMThickness.Text != "")
            {
                BaseMaterialView bmView = (BaseMaterialView)cmbMaterial.SelectedItem;
                // The cast depends on the category radio. Category A expects PrestressedSlabsView
                // items, and B, C and D expect Bulk_StrenghtView items, so the strength combo must
                // already hold the list for the checked category.
                if (rdbCategoryA.IsChecked == true)
                {
                    PrestressedSlabsView slabsView = (PrestressedSlabsView)cmbStrengthClass.SelectedItem;
                    // double.Parse uses the current culture and throws on text it cannot read.
                    // Only category A also copies the strength class into concreteClass.
                    projectData.material = new Project.BaseMaterial(Category.A, bmView.ID, bmView.name, slabsView.ID, double.Parse(txtBMThickness.Text), 24, 40, true);
                    projectData.material.concreteClass = slabsView.strengthClass;
                }
                else if (rdbCategoryB.IsChecked == true)
                {
                    Bulk_StrenghtView bulkView = (Bulk_StrenghtView)cmbStrengthClass.SelectedItem;
                    projectData.material = new Project.BaseMaterial(Category.B, bmView.ID, bmView.name, bulkView.ID, double.Parse(txtBMThickness.Text), 24, 40, true);

                }
                else  if (rdbCategoryC.IsChecked == true)
                {
                    Bulk_StrenghtView bulkView = (Bulk_StrenghtView)cmbStrengthClass.SelectedItem;
                    projectData.material = new Project.BaseMaterial(Category.C, bmView.ID, bmView.name, bulkView.ID, double.Parse(txtBMThickness.Text), 24, 40, true);
                }
                else if (rdbCategoryD.IsChecked == true)
                {
                    Bulk_StrenghtView bulkView = (Bulk_StrenghtView)cmbStrengthClass.SelectedItem;
                    projectData.material = new Project.BaseMaterial(Category.D, bmView.ID, bmView.name, bulkView.ID, double.Parse(txtBMThickness.Text), 24, 40, true);
                }
            }

            StartChecks(false);
        }

        private void cmbJointsFill_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The combo's item order must match this mapping: 0 FILLED, 1 NOT_FILLED, 2
            // INTERLOCKING, 3 GLUED. Any other index, such as -1 when the selection is cleared,
            // leaves joints_type unchanged but still runs the checks.
            switch (cmbJointsFill.SelectedIndex)
            {
                case 0:
                    projectData.material.joints_type = Joints.FILLED;
                    break;

                case 1:
                    projectData.material.joints_type = Joints.NOT_FILLED;
                    break;

                case 2:
                    projectData.material.joints_type = Joints.INTERLOCKING;
                    break;

                case 3:
                    projectData.material.joints_type = Joints.GLUED;
                    break;
            }

            StartChecks(false);
        }

        private void cmbJointsVisibility_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 marks the joints visible and index 1 hidden. Other indexes change nothing.
            switch (cmbJointsVisibility.SelectedIndex)
            {
                case 0:
                    projectData.material.jointsVisibility = true;
                    break;
                case 1:
                    projectData.material.jointsVisibility = false;
                    break;
            }

            StartChecks(false);
        }

        private void cmbConcrete_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 is the empty entry, which clears classID and concreteClass. Indexes 1 and up
            // store the item's text and set ID to -1. Index -1 writes nothing.
            if (cmbConcrete.SelectedIndex >= 1)
            {
                projectData.material.concreteClass = cmbConcrete.SelectedItem.ToString();
                projectData.material.ID = -1;
            }
            else if (cmbConcrete.SelectedIndex == 0)
            {
                projectData.material.classID = -1;
                projectData.material.concreteClass = "";
            }


            StartChecks(false);
        }

        private void cmbSupportType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only selections made with the drop-down open are written back. Selection changes
            // made from code, such as during loading or a zone switch, return here, so StartChecks
            // is also skipped for them.
            if (!cmbSupportType.IsDropDownOpen)
                return;

            if (projectData != null)
            {
                // SelectedValue must be an integer string, which is then cast to SupportType.
                projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support.type = (SupportType)(int.Parse(cmbSupportType.SelectedValue.ToString()));
                SupportInputAbilitation();
                
                // Support inputs are cleared only for a change made by the user, not while
                // switching zone or input area or while loading a file.
                if (!zoneChange && !inputAreaChange && !loading)
                {
                    ClearSupportInputs(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support, projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.type);
                }
            }
            txtSupportGeometryW.Focus();
            UpdateImages(String.Empty);
            StartChecks(false);
        }
   
        /// <summary>
        /// Moves a vertical boundary between two columns. HOR_DX drags the selected column's right
        /// edge and needs a column to its right. HOR_SX drags its left edge and needs a column to
        /// its left. Every zone of the selected column is resized first, starting with the selected
        /// zone, then every zone of the neighbour on the opposite side. personalGeom is set even
        /// when there was no neighbour and nothing moved.
        /// </summary>
        public void RecalcCol(Graphics2D.Draggable direction)
        {
            SetDirectionX();

            switch (direction)
            {
                case Draggable.HOR_DX:
                    if (projectData.projectArea.columnList.Count > selectedColumn + 1)
                    {
                        CheckColumnResizeAbilitation(selectedColumn, selectedColumn + 1);
                        ResizeRightSide(selectedColumn, selectedZone);
                        for (int i = 0; i < projectData.projectArea.columnList[selectedColumn].zoneList.Count; i++)
                        {
                            if (i != selectedZone)
                                ResizeRightSide(selectedColumn, i);
                        }
                        for (int i = 0; i < projectData.projectArea.columnList[selectedColumn + 1].zoneList.Count; i++)
                        {
                            // The resize flag is true only for the neighbour's first zone, so its
                            // columnRect is shifted once and not once per zone. The selected
                            // column's own rect moves only on the selectedZone call.
                            if (i == 0)
                                resize = true;
                            ResizeLeftSide(selectedColumn + 1, i);
                            resize = false;
                        }
                    }
                    break;

                case Draggable.HOR_SX:
                    if (selectedColumn - 1 >= 0)
                    {
                        CheckColumnResizeAbilitation(selectedColumn - 1, selectedColumn);
                        ResizeLeftSide(selectedColumn, selectedZone);
                        for (int i = 0; i < projectData.projectArea.columnList[selectedColumn].zoneList.Count; i++)
                        {
                            if (i != selectedZone)
                                ResizeLeftSide(selectedColumn, i);
                        }
                        for (int i = 0; i < projectData.projectArea.columnList[selectedColumn - 1].zoneList.Count; i++)
                        {
                            if (i == 0)
                                resize = true;
                            ResizeRightSide(selectedColumn - 1, i);
                            resize = false;
                        }
                    }
                    break;
            }

            personalGeom = true;
        }
   
        /// <summary>
        /// Snaps the selected column's width to a multiple of 0.5 and commits it through the text
        /// box. Example: a width of 123.44 rounds to 123.4, steps up to 123.5, and the box gets
        /// 1.235. Since the value is an exact decimal with one digit after the point, the loop
        /// stops within four steps.
        /// </summary>
        private void SetCorrectColDimension()
        {
            decimal actualWidth = (decimal)Math.Round(projectData.projectArea.columnList[selectedColumn].columnRect.GetWidth(), 1);
            while (actualWidth % 0.5M != 0.0M)
                actualWidth += 0.1M; // Min a pixel of approximation
            // The text is written with the current culture's decimal separator, and
            // UpdateGeometricProjectData reads it back from this box.
            txtColumnWidth.Text = (actualWidth / 100).ToString();

            UpdateGeometricProjectData();
        }

        /// <summary>
        /// Same snapping for the zone height, using steps of 0.01 up to a multiple of 0.05.
        /// Example: 87.62 becomes 87.65, and the box gets 0.8765.
        /// </summary>
        private void SetCorrectZoneDimension()
        {
            decimal actualHeight = (decimal)Math.Round(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].zoneRect.GetHeight(), 2);
            while (actualHeight % 0.05M != 0.00M)
                actualHeight += 0.01M; // Min a pixel of approximation
            txtZoneHeight.Text = (actualHeight / 100).ToString();
           
            UpdateGeometricProjectData();
        }
        
        /// <summary>
        /// Returns false as soon as any column is narrower than 50 or any zone is lower than 50, in
        /// rectangle units. An empty column list passes.
        /// </summary>
        private bool CheckDragResult()
        {
            for (int i = 0; i < projectData.projectArea.columnList.Count; i++)
            {
                if (projectData.projectArea.columnList[i].columnRect.GetWidth() < 50)
                    return false;
                for (int j = 0; j < projectData.projectArea.columnList[i].zoneList.Count; j++)
                {
                    if (projectData.projectArea.columnList[i].zoneList[j].zoneRect.GetHeight() < 50)
                        return false;
                }
            }
            return true;
        }
  
        private void SetDirectionX()
        {
            // increment is true when the drag ends to the right of where it started. Equal X
            // counts as not increasing.
            if (endPoint.X > startingPoint.X)
                increment = true;
            else
                increment = false;
        }

        private void SetDirectionY()
        {
            // The Y sense is the reverse of SetDirectionX: increment is true when endPoint.Y is
            // not greater than startingPoint.Y, and equal Y counts as increasing.
            if (endPoint.Y > startingPoint.Y)
                increment = false;
            else
                increment = true;
        }

        /// <summary>
        /// Moves a horizontal boundary inside the selected column only; column rectangles are
        /// untouched. VER_TOP grows or shrinks the selected zone's far edge and needs zone
        /// selectedZone+1. VER_DOWN moves the selected zone's start edge and needs zone
        /// selectedZone-1. In both cases the neighbour's start edge moves by the same amount D, so
        /// the column's total height is kept.
        /// </summary>
        public void RecalcZone(Graphics2D.Draggable side)
        {
            SetDirectionY();

            switch (side)
            {
                case Draggable.VER_TOP:
                    if (selectedZone + 1 < projectData.projectArea.columnList[selectedColumn].zoneList.Count)
                    {
                        CheckZoneResizeAbilitation(selectedZone, selectedZone + 1);
                        ResizeTopSide(selectedZone);
                        ResizeDownSide(selectedZone + 1);
                    }
                    break;

                case Draggable.VER_DOWN:
                    if (selectedZone - 1 >= 0)
                    {
                        CheckZoneResizeAbilitation(selectedZone - 1, selectedZone);
                        ResizeDownSide(selectedZone);
                        if (selectedZone - 1 >= 0)
                            ResizeTopSide(selectedZone - 1);
                    }
                    break;

            }
            personalGeom = true;
        }

        /// <summary>
        /// Moves the start-X edge of zone i in column c while its other edge stays put. Both
        /// branches reduce to X += (end.X - start.X)·scalingFactorX and width -= the same amount.
        /// Example: a 10-pixel drag to the right with a factor of 2 gives X +20 and width -20. If
        /// the draggable flag for the drag's direction is false, nothing changes.
        /// </summary>
        private void ResizeLeftSide(int c, int i)
        {
            // Both drag points are converted with worldToScreen on every call, so the delta is
            // measured in screen coordinates and only then scaled back.
            Project.Point startPoint = graphics.scene.worldToScreen(startingPoint.X, startingPoint.Y);
            Project.Point endPnt = graphics.scene.worldToScreen(endPoint.X, endPoint.Y);


            if (increment)
            {
                if (draggableRight)
                {
                    projectData.projectArea.columnList[c].zoneList[i].zoneRect.UpdateRectangle(new Project.Point(projectData.projectArea.columnList[c].zoneList[i].zoneRect.GetStartingPoint().X + (endPnt.X - startPoint.X) * scalingFactorX, projectData.projectArea.columnList[c].zoneList[i].zoneRect.GetStartingPoint().Y), projectData.projectArea.columnList[c].zoneList[i].zoneRect.GetWidth() - (endPnt.X - startPoint.X) * scalingFactorX, projectData.projectArea.columnList[c].zoneList[i].zoneRect.GetHeight());
                    // The column rectangle follows only on the selected zone's call, or for the
                    // one neighbour call flagged by resize, so the column is not shifted once per
                    // zone.
                    if (i == selectedZone && c == selectedColumn || resize)
                        projectData.projectArea.columnList[c].columnRect.UpdateRectangle(new Project.Point(projectData.projectArea.columnList[c].columnRect.GetStartingPoint().X + (endPnt.X - startPoint.X) * scalingFactorX, projectData.projectArea.columnList[c].columnRect.GetStartingPoint().Y), projectData.projectArea.columnList[c].columnRect.GetWidth() - (endPnt.X - startPoint.X) * scalingFactorX, projectData.projectArea.columnList[c].columnRect.GetHeight());
                    
                }
            }
            else
            {
                if (draggableLeft)
                {
                    projectData.projectArea.columnList[c].zoneList[i].zoneRect.UpdateRectangle(new Project.Point(projectData.projectArea.columnList[c].zoneList[i].zoneRect.GetStartingPoint().X - (startPoint.X - endPnt.X) * scalingFactorX, projectData.projectArea.columnList[c].zoneList[i].zoneRect.GetStartingPoint().Y), projectData.projectArea.columnList[c].zoneList[i].zoneRect.GetWidth() + (startPoint.X - endPnt.X) * scalingFactorX, projectData.projectArea.columnList[c].zoneList[i].zoneRect.GetHeight());
                    if (i == selectedZone && c == selectedColumn || resize)
                        projectData.projectArea.columnList[c].columnRect.UpdateRectangle(new Project.Point(projectData.projectArea.columnList[c].columnRect.GetStartingPoint().X - (startPoint.X - endPnt.X) * scalingFactorX, projectData.projectArea.columnList[c].columnRect.GetStartingPoint().Y), projectData.projectArea.columnList[c].columnRect.GetWidth() + (startPoint.X - endPnt.X) * scalingFactorX, projectData.projectArea.columnList[c].columnRect.GetHeight());
                   
                }
            }
        }
        /// <summary>
        /// Keeps the start point and changes only the width by (end.X - start.X)·scalingFactorX,
        /// which moves the far edge. The shift has the same size as in ResizeLeftSide, so two
        /// adjacent columns stay joined.
        /// </summary>
        private void ResizeRightSide(int c, int i)
        {
            Project.Point startPoint = graphics.scene.worldToScreen(startingPoint.X, startingPoint.Y);
            Project.Point endPnt = graphics.scene.worldToScreen(endPoint.X, endPoint.Y);

            if (increment)
            {
                if (draggableRight)
                {
                    projectData.projectArea.columnList[c].zoneList[i].zoneRect.UpdateRectangle(projectData.projectArea.columnList[c].zoneList[i].zoneRect.GetStartingPoint(), projectData.projectArea.columnList[c].zoneList[i].zoneRect.GetWidth() + (endPnt.X - startPoint.X) * scalingFactorX, projectData.projectArea.columnList[c].zoneList[i].zoneRect.GetHeight());
                    if (i == selectedZone && c == selectedColumn || resize)
                        projectData.projectArea.columnList[c].columnRect.UpdateRectangle(projectData.projectArea.columnList[c].columnRect.GetStartingPoint(), projectData.projectArea.columnList[c].columnRect.GetWidth() + (endPnt.X - startPoint.X) * scalingFactorX, projectData.projectArea.columnList[c].columnRect.GetHeight());
                }
            }
            else
            {
                if (draggableLeft)
                {
                    projectData.projectArea.columnList[c].zoneList[i].zoneRect.UpdateRectangle(projectData.projectArea.columnList[c].zoneList[i].zoneRect.GetStartingPoint(), projectData.projectArea.columnList[c].zoneList[i].zoneRect.GetWidth() - (startPoint.X - endPnt.X) * scalingFactorX, projectData.projectArea.columnList[c].zoneList[i].zoneRect.GetHeight());
                    if (i == selectedZone && c == selectedColumn || resize)
                        projectData.projectArea.columnList[c].columnRect.UpdateRectangle(projectData.projectArea.columnList[c].columnRect.GetStartingPoint(), projectData.projectArea.columnList[c].columnRect.GetWidth() - (startPoint.X - endPnt.X) * scalingFactorX, projectData.projectArea.columnList[c].columnRect.GetHeight());
                }
            }
        }
        /// <summary>
        /// Works on zone i of selectedColumn. Both branches reduce to Y += (start.Y -
        /// end.Y)·scalingFactorY and height -= the same amount, moving the edge at the starting
        /// point while the opposite edge stays. draggableUp guards the increasing direction and
        /// draggableDown the other.
        /// </summary>
        private void ResizeDownSide(int i) 
        {
            Project.Point startPoint = graphics.scene.worldToScreen(startingPoint.X, startingPoint.Y);
            Project.Point endPnt = graphics.scene.worldToScreen(endPoint.X, endPoint.Y);

            if (increment)
            {
                if (draggableUp)
                {
                    projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.UpdateRectangle(new Project.Point(projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.GetStartingPoint().X, projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.GetStartingPoint().Y + (startPoint.Y - endPnt.Y) * scalingFactorY), projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.GetWidth(), projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.GetHeight() - (startPoint.Y - endPnt.Y) * scalingFactorY);
                }
            }
            else
            {
                if (draggableDown)
                {
                    projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.UpdateRectangle(new Project.Point(projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.GetStartingPoint().X, projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.GetStartingPoint().Y - (endPnt.Y - startPoint.Y) * scalingFactorY), projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.GetWidth(), projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.GetHeight() + (endPnt.Y - startPoint.Y) * scalingFactorY);
                }
            }
        }
        
        /// <summary>
        /// Keeps the starting point and adds (start.Y - end.Y)·scalingFactorY to the height, moving
        /// the edge opposite the start. Example: a 5-pixel drag in the increasing direction with a
        /// factor of 2 makes the zone 10 higher, while ResizeDownSide makes its neighbour 10 lower.
        /// </summary>
        private void ResizeTopSide(int i)
        {
            Project.Point startPoint = graphics.scene.worldToScreen(startingPoint.X, startingPoint.Y);
            Project.Point endPnt = graphics.scene.worldToScreen(endPoint.X, endPoint.Y);

            if (increment)
            {
                if (draggableUp)
                {
                    projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.UpdateRectangle(projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.GetStartingPoint(), projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.GetWidth(), projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.GetHeight() + (startPoint.Y - endPnt.Y) * scalingFactorY);
                }
            }
            else
            {
                if (draggableDown)
                {
                    projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.UpdateRectangle(projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.GetStartingPoint(), projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.GetWidth(), projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.GetHeight() - (endPnt.Y - startPoint.Y) * scalingFactorY);
                }
            }
        }
        #region Event Handlers

        #region Menu Handlers

        private void mnuSettings_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is modal. Its savePath is read back and saved after it closes, whichever
            // way it was closed.
            Settings.SettingsWindow settingsWindow = new Settings.SettingsWindow(userSettings.savePath, Helper.Helper.MUunpackDirectory);
            ((Window)settingsWindow).ShowDialog();
            userSettings.savePath = settingsWindow.savePath;
            SaveSettings();
        }

        private void mnuSave_Click(object sender, RoutedEventArgs e)
        {
            // The DialogResult from SaveProject is not used here.
            SaveProject();
        }

        /// <summary>
        /// Asks for a .fac file name and saves the project there. When the project already has a
        /// path, the dialog starts on that file with its own overwrite prompt off. For a new
        /// project the dialog does the overwrite prompt itself.
        /// </summary>
        private DialogResult SaveProject()
        {
            // Commits any pending text-box values into projectData before the file is written.
            UpdateProjectData();
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.InitialDirectory = userSettings.savePath;
            saveDialog.Filter = "FAC project files (*.fac)|*fac";
            saveDialog.Title = Helper.Helper.getWords("747");
            if (ProjectFilePath != String.Empty)
            {
                saveDialog.InitialDirectory = Path.GetDirectoryName(ProjectFilePath);
                saveDialog.FileName = Path.GetFileName(ProjectFilePath);
                saveDialog.OverwritePrompt = false;
            }
            else
                saveDialog.OverwritePrompt = true;
            
            DialogResult result = saveDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // The chosen folder becomes the default save path even if the save is then
                // cancelled below.
                userSettings.savePath = Path.GetDirectoryName(saveDialog.FileName);
                SaveSettings();

                string fileName = saveDialog.FileName;
                if (!fileName.EndsWith(".fac")) fileName += ".fac";
                // The program's own confirmation appears only when the final name differs from the
                // current project file and already exists. That happens either when the dialog's
                // prompt was off because a path existed, or when ".fac" was appended, so the
                // dialog checked a different name. Example: "plan" becomes "plan.fac", which
                // exists, so the user is asked.
                if (fileName != ProjectFilePath && File.Exists(fileName) && (ProjectFilePath != String.Empty || fileName != saveDialog.FileName))
                    if (System.Windows.Forms.MessageBox.Show(Helper.Helper.getWords("0364"), Helper.Helper.getWords("0365"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Cancel)
                        return result;
                
                ProjectFilePath = fileName;
                projectData.Save(ProjectFilePath);
            }
            saveDialog.Dispose();
            return result;
        }

        /// <summary>
        /// Loads a .fac project after InitialState resets the window. The loading flag stays true
        /// until the geometry step at the end has run, so handlers such as cmbSupportType skip
        /// clearing user inputs meanwhile.
        /// </summary>
        private void mnuOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.InitialDirectory = userSettings.savePath;
            openDialog.Filter = "FAC project files (*.fac)|*fac";
            openDialog.Title = Helper.Helper.getWords("847");
            if (openDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                loading = true;
                InitialState();
                ProjectFilePath = openDialog.FileName;
                if (!ProjectFilePath.EndsWith(".fac")) ProjectFilePath += ".fac";

                ++contDefault;
                projectData.Load(ProjectFilePath);
                // The loaded facade is the user's own, so facade edits resize it as after a drag
                // instead of rebuilding it (which would drop its columns and zones).
                personalGeom = true;
                // Selects the first zone of the first column, so the loaded project must have at
                // least one of each.
                selectedColumn = 0; selectedZone = 0; projectData.projectArea.columnList[0].zoneList[0].isSelected = true;

                CheckIfLoadedDataExist();

                UpdateInputs();
                UpdateGUIInputs();

                glControl.Invalidate();
                rdbFreeInput.IsChecked = true;
                rdbSupportFreeInput.IsChecked = true;

                imgIntro.Visibility = Visibility.Hidden;
                winFormHost.Visibility = Visibility.Visible;
            }
            // The title update and the geometry step below run whether or not a file was chosen.
            Title = programSettings.Name + " - " + Path.GetFileName(openDialog.FileName);

            //automatically recall geometry grid
            btnGeometry_Click(btnGeometry, new RoutedEventArgs());

            loading = false;
        }

        /// <summary>
        /// Modal dialog. gammaG, gammaQ and both tension limits are copied back after it closes,
        /// however it was closed.
        /// </summary>
        private void mnuSafetyFactors_Click(object sender, RoutedEventArgs e)
        {
            winPartialSafetyFactors = new PartialSafetyFactors(projectData.safetyFactors, projectData.maxDesignTensionValue, this);

            winPartialSafetyFactors.ShowDialog();

            projectData.safetyFactors.gammaG = winPartialSafetyFactors.safetyFactors.gammaG; 
            projectData.safetyFactors.gammaQ = winPartialSafetyFactors.safetyFactors.gammaQ;

            projectData.maxDesignTensionValue.n3_3 = winPartialSafetyFactors.tensionValue.n3_3;
            projectData.maxDesignTensionValue.n3_over = winPartialSafetyFactors.tensionValue.n3_over;

        }

        private void mnuNew_Click(object sender, RoutedEventArgs e)
        {
            // Yes resets the window through InitialState. No only marks the event handled.
            if (System.Windows.MessageBox.Show(Helper.Helper.getWords("1038"), Helper.Helper.getWords("1128"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                InitialState();
            else
                e.Handled = true;
        }

        #endregion

        /// <summary>
        /// Modal dialog. Afterwards the project's Filter is replaced with the one held by the
        /// dialog's project data.
        /// </summary>
        private void mnuAnchorsFilter_Click(object sender, RoutedEventArgs e)
        {
            anchorsFilter = new AnchorsFilter(MUFdata, this, projectData);

            anchorsFilter.ShowDialog();
            projectData.Filter = anchorsFilter.projectdata.Filter;
        }

        /// <summary>
        /// The note is rebuilt as a new Project.ProjectNote from the dialog's note after the modal
        /// dialog closes.
        /// </summary>
        private void mnuProjectData_Click(object sender, RoutedEventArgs e)
        {
            winProjectNote = new ProjectNote(projectData.projectNote, this);

            winProjectNote.ShowDialog();

            projectData.projectNote = new Project.ProjectNote(winProjectNote.projectNote);
        }


        #region Text boxes

        /// <summary>
        /// An empty box is set to "0" before committing, so UpdateProjectData never sees an empty
        /// box from this handler.
        /// </summary>
        private void txt_LostFocus(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.TextBox txt = (System.Windows.Controls.TextBox)sender;

            if (txt.Text == "")
                txt.Text = "0";

            UpdateProjectData();
        }
        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                UpdateProjectData();
        }

        /// <summary>
        /// Enter rebuilds the facade with the typed number of columns, but only if it is a valid
        /// integer that differs from the current count. If the geometry is user-made
        /// (personalGeom), the user is asked first, and No puts the current count back into the
        /// box. Any other key is filtered: digits only, no separator, and at most 5 characters
        /// unless text is selected and will be replaced.
        /// </summary>
        private void txtMacroColumnsNumber_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Nothing happens if the box is empty or does not hold a number.
                int columnsNumber;
                if (int.TryParse(txtMacroColumnsNumber.Text, out columnsNumber) && projectData.projectArea.columnList.Count != columnsNumber)
                {
                    if (personalGeom == true)
                    {
                        if (System.Windows.MessageBox.Show("Changing the number of columns will cause project reset. Continue?", "Warning", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            // The selection is reset before SetMacro so it points at the first
                            // column and zone of the rebuilt list. Afterwards personalGeom is
                            // cleared, so later size edits rebuild instead of rescaling.
                            macroDefined = true;
                            graphics.scene.UpdateStatus(macroDefined, geometryDefined);
                            HandlersManager();
                            StepsManagement();
                            selectedColumn = 0;
                            selectedZone = 0;
                            SetMacro();

                            personalGeom = false;
                        }
                        else
                            txtMacroColumnsNumber.Text = projectData.projectArea.columnList.Count.ToString();
                    }
                    else
                    {
                        macroDefined = true;
                        graphics.scene.UpdateStatus(macroDefined, geometryDefined);
                        HandlersManager();
                        StepsManagement();
                        selectedColumn = 0;
                        selectedZone = 0;
                        SetMacro();

                        personalGeom = false;
                    }

                }
            }
            else
            {
                Helper.Helper.IsNumber(e);
                Helper.Helper.IsComma(e);

                if (txtMacroColumnsNumber.SelectedText.Length <= 0)
                    Helper.Helper.CheckStringLength(e, txtMacroColumnsNumber.Text, 5);
            }
        }

        /// <summary>
        /// Same rebuild when focus leaves the box, but int.Parse throws on empty or non-numeric
        /// text. Declining the prompt here leaves the typed value in the box.
        /// </summary>
        private void txtMacroColumnsNumber_LostFocus(object sender, RoutedEventArgs e)
        {
            if (projectData.projectArea.columnList.Count != int.Parse(txtMacroColumnsNumber.Text))
            {
                if (personalGeom == true)
                {
                    if (System.Windows.MessageBox.Show("Changing the number of columns will cause project reset. Continue?", "Warning", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        macroDefined = true;
                        graphics.scene.UpdateStatus(macroDefined, geometryDefined);
                        HandlersManager();
                        StepsManagement();
                        selectedColumn = 0;
                        selectedZone = 0;
                        SetMacro();
                        personalGeom = false;
                    }
                }
                else
                {
                    // As on the Enter path, the selection goes back to the first column and
                    // zone, which exist whatever the new count.
                    macroDefined = true;
                    graphics.scene.UpdateStatus(macroDefined, geometryDefined);
                    HandlersManager();
                    StepsManagement();
                    selectedColumn = 0;
                    selectedZone = 0;
                    SetMacro();
                }
            }
        }
        /// <summary>
        /// On Enter, a user-made geometry is rescaled through UpdateMacroData, otherwise the facade
        /// is rebuilt through SetMacro without resetting the selection.
        /// </summary>
        private void txtMacroWidth_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (personalGeom == true)
                    UpdateMacroData();
                else
                {
                    macroDefined = true;
                    graphics.scene.UpdateStatus(macroDefined, geometryDefined);
                    HandlersManager();
                    StepsManagement();
                    SetMacro();
                }
            }
            else
            {
                Helper.Helper.IsNumber(e);
                int index = txtMacroWidth.CaretIndex;
                // CheckCommas returns the rewritten text for the pressed key. After a comma,
                // period or keypad decimal key, the caret is placed just past the separator.
                txtMacroWidth.Text = Helper.Helper.CheckCommas(e, txtMacroWidth.Text, index);
                if (e.Key == Key.OemComma || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
                    txtMacroWidth.CaretIndex = index + 1;

                if (txtMacroWidth.SelectedText.Length <= 0)
                    Helper.Helper.CheckStringLength(e, txtMacroWidth.Text, 5);
            }
        }

        /// <summary>
        /// Same as txtMacroWidth_KeyDown, for the facade height.
        /// </summary>
        private void txtMacroHeight_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (personalGeom == true)
                    UpdateMacroData();
                else
                {
                    macroDefined = true;
                    graphics.scene.UpdateStatus(macroDefined, geometryDefined);
                    HandlersManager();
                    StepsManagement();
                    SetMacro();
                }
            }
            else
            {
                Helper.Helper.IsNumber(e);
                int index = txtMacroHeight.CaretIndex;
                txtMacroHeight.Text = Helper.Helper.CheckCommas(e, txtMacroHeight.Text, index);
                if (e.Key == Key.OemComma || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
                    txtMacroHeight.CaretIndex = index + 1;

                if (txtMacroHeight.SelectedText.Length <= 0)
                    Helper.Helper.CheckStringLength(e, txtMacroHeight.Text, 5);
            }
        }

        /// <summary>
        /// Focus-loss version of the Enter branch in txtMacroHeight_KeyDown.
        /// </summary>
        private void txtMacroHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            if (personalGeom == true)
                UpdateMacroData();
            else
            {
                macroDefined = true;
                graphics.scene.UpdateStatus(macroDefined, geometryDefined);
                HandlersManager();
                StepsManagement();
                SetMacro();
            }
        }
        /// <summary>
        /// Focus-loss version of the Enter branch in txtMacroWidth_KeyDown.
        /// </summary>
        private void txtMacroWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            if (personalGeom == true)
                UpdateMacroData();
            else
            {
                macroDefined = true;
                graphics.scene.UpdateStatus(macroDefined, geometryDefined);
                HandlersManager();
                StepsManagement();
                SetMacro();
            }
        }

        /// <summary>
        /// Enter commits the column width through UpdateGeometricProjectData. Other keys use the
        /// same decimal filtering as the facade size boxes.
        /// </summary>
        private void txtColumnWidth_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                UpdateGeometricProjectData();
            }
            else
            {
                Helper.Helper.IsNumber(e);
                int index = txtColumnWidth.CaretIndex;
                txtColumnWidth.Text = Helper.Helper.CheckCommas(e, txtColumnWidth.Text, index);
                if (e.Key == Key.OemComma || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
                    txtColumnWidth.CaretIndex = index + 1;

                if (txtColumnWidth.SelectedText.Length <= 0)
                    Helper.Helper.CheckStringLength(e, txtColumnWidth.Text, 5);
            }
        }
        /// <summary>
        /// Leaving the box commits the column width as well.
        /// </summary>
        private void txtColumnWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateGeometricProjectData();
        }

        /// <summary>
        /// Same as txtColumnWidth_KeyDown, for the selected zone's height.
        /// </summary>
        private void txtZoneHeight_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                UpdateGeometricProjectData();
            }
            else
            {
                Helper.Helper.IsNumber(e);
                int index = txtZoneHeight.CaretIndex;
                txtZoneHeight.Text = Helper.Helper.CheckCommas(e, txtZoneHeight.Text, index);
                if (e.Key == Key.OemComma || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
                    txtZoneHeight.CaretIndex = index + 1;

                if (txtZoneHeight.SelectedText.Length <= 0)
                    Helper.Helper.CheckStringLength(e, txtZoneHeight.Text, 5);
            }
        }
        private void txtZoneHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateGeometricProjectData();
        }

        /// <summary>
        /// Shared handler for integer boxes. Enter commits. Tab passes through unfiltered so focus
        /// can move. Other keys are limited to digits without a separator and at most 5 characters.
        /// </summary>
        private void txtInteger_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                UpdateProjectData();

            else if (e.Key != Key.Tab)
            {
                System.Windows.Controls.TextBox txt = (System.Windows.Controls.TextBox)sender;
                Helper.Helper.IsNumber(e);
                Helper.Helper.IsComma(e);

                if (txt.SelectedText.Length <= 0)
                    Helper.Helper.CheckStringLength(e, txt.Text, 5);
            }
        }
        /// <summary>
        /// Shared handler for decimal boxes. The minus key skips filtering only in boxes whose name
        /// contains "Wind", and only while txtWindLoad has no minus yet. The check reads
        /// txtWindLoad whichever Wind box has focus.
        /// </summary>
        private void txtDecimal_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                UpdateProjectData();

            else if (e.Key != Key.Tab && !(e.Key == Key.Subtract && ((System.Windows.Controls.TextBox)sender).Name.Contains("Wind") && !txtWindLoad.Text.Contains("-")))
            {
                if (sender is System.Windows.Controls.TextBox)
                {
                    System.Windows.Controls.TextBox txt = (System.Windows.Controls.TextBox)sender;

                    Helper.Helper.IsNumber(e);
                    int index = txt.CaretIndex;
                    txt.Text = Helper.Helper.CheckCommas(e, txt.Text, index);
                    if (e.Key == Key.OemComma || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
                        txt.CaretIndex = index + 1;

                    if (txt.SelectedText.Length <= 0)
                        Helper.Helper.CheckStringLength(e, txt.Text, 5);
                }
            }
        }

        /// <summary>
        /// On the first focus, the intro image is swapped for the graphics host. All text is
        /// selected so that typing replaces it.
        /// </summary>
        private void txt_GotFocus(object sender, RoutedEventArgs e)
        {
            if (imgIntro.Visibility == Visibility.Visible)
            {
                imgIntro.Visibility = Visibility.Hidden;
                winFormHost.Visibility = Visibility.Visible;
            }

            if (sender is System.Windows.Controls.TextBox)
            {
                System.Windows.Controls.TextBox txt = (System.Windows.Controls.TextBox)sender;
                if (txt.IsFocused)
                    txt.SelectAll();

                // While the support group is shown, the box's parent must be a Grid, or the cast
                // throws. The Grid's name tells UpdateImages which picture to show.
                if (grpSupport.IsVisible)
                {
                    System.Windows.Controls.Grid gridTemp = (System.Windows.Controls.Grid)txt.Parent;
                    UpdateImages(gridTemp.Name);
                }

            }
        }
        #endregion

        #endregion
    }

}
