/*
 * Handles the facade geometry, the base-material inputs and the OpenTK drawing surface of the main
 * window. The facade is projectData.projectArea.columnList, where each column holds a zoneList;
 * selectedColumn and selectedZone index into these lists and are shared by most methods. Splits
 * halve a rectangle in place, append the other half, and re-sort the list by coordinate, so
 * indices stay ordered by position. In PHASE_1, MouseDown snapshots the project and starts a drag,
 * MouseMove feeds Drag step by step, and MouseUp runs checks and restores the snapshot if the
 * result is rejected. Every Paint rebuilds the scene from projectData, so any model change shows
 * after glControl.Invalidate.
 */
using Helper;
using Microsoft.Win32;
using ZALNERIA.Project;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using OpenTK;
using OpenTK.Graphics;
using ZALNERIA.Graphics2D;
using ZALNERIA.Pdf;
using MU.Data;

namespace ZALNERIA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Walks every zone of every column and replaces a zone's frame or panel with a new default
        /// object when its name matches no entry in frameList or panelList; zones whose names are
        /// found are left as they are.
        /// </summary>
        private void CheckIfLoadedDataExist()
        {
            foreach (Column col in projectData.projectArea.columnList)
            {
                foreach (Zone zone in col.zoneList)
                {

                    // FindIndex returns -1 only when no entry has this name; when several entries
                    // share it, only existence matters here.
                    if (frameList.FindIndex(x => x.frameName == zone.frame.name) == -1)
                    {
                        zone.frame = new Project.Frame();
                    }
                    if (panelList.FindIndex(x => x.panelName == zone.panel.name) == -1)
                    {
                        zone.panel = new Project.Panel();
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the stored material back into the controls: category A sets only its radio button
        /// and the concrete class, while B, C and D also set the joint and material combos.
        /// </summary>
        private void UpdateBaseMaterialInputs()
        {
            switch (projectData.material.category)
            {//0=A,1=B,2=C,3=D
                case Category.A:
                    rdbCategoryA.IsChecked = true;
                    // A concrete class not found in concreteList gives -1, which leaves the combo
                    // with no selection.
                    cmbConcrete.SelectedIndex = concreteList.FindIndex(x => x.Equals(projectData.material.concreteClass));
                    break;
                case Category.B:
                    rdbCategoryB.IsChecked = true;
                    break;
                case Category.C:
                    rdbCategoryC.IsChecked = true;
                    break;
                case Category.D:
                    rdbCategoryD.IsChecked = true;
                    break;
            }

            if (projectData.material.category != Category.A)
            {
                // Index 0 stands for a true jointsVisibility and index 1 for false, the same
                // mapping BaseMaterial_Check uses.
                cmbJointsVisibility.SelectedIndex = (projectData.material.jointsVisibility) ? 0 : 1;
                // Maps each joint type to its combo position; the GLUED position 3 exists only
                // when PopulateJoints filled the list for category D.
                switch (projectData.material.joints_type)
                {
                    case Joints.FILLED:
                        cmbJointsFill.SelectedIndex = 0;
                        break;
                    case Joints.NOT_FILLED:
                        cmbJointsFill.SelectedIndex = 1;
                        break;
                    case Joints.INTERLOCKING:
                        cmbJointsFill.SelectedIndex = 2;
                        break;
                    case Joints.GLUED:
                        cmbJointsFill.SelectedIndex = 3;
                        break;
                }
                // Both combos are matched by ID, so an ID missing from the bound list gives index
                // -1 and no selection.
                cmbMaterial.SelectedIndex = baseMaterials.FindIndex(x => x.ID == projectData.material.ID);
                cmbStrengthClass.SelectedIndex = bulkStrenghts.FindIndex(x => x.ID == projectData.material.classID);
            }
        }
        /// <summary>
        /// Halves the selected column's width in place and appends a new column of the same width
        /// just to its right. For example, a column at X 0 with width 600 becomes X 0, width 300,
        /// and the new column starts at X 300 with width 300.
        /// </summary>
        private void SplitColumn()
        {
            // aux is built from the column rectangle before it is resized, and the halved width
            // and the new column's Y are read from it.
            Project.Rectangle aux = new Project.Rectangle(projectData.projectArea.columnList[selectedColumn].columnRect);
            projectData.projectArea.columnList[selectedColumn].columnRect.UpdateRectangle(aux.GetStartingPoint(), aux.GetWidth() / 2, aux.GetHeight());
            // The new column starts at the shrunken column's start X plus its new width, which is
            // the right edge of the left half.
            projectData.projectArea.columnList.Add(new Column(new Project.Rectangle(new Project.Point(projectData.projectArea.columnList[selectedColumn].columnRect.GetStartingPoint().X + projectData.projectArea.columnList[selectedColumn].columnRect.GetWidth(), aux.GetStartingPoint().Y), projectData.projectArea.columnList[selectedColumn].columnRect.GetWidth(), projectData.projectArea.columnList[selectedColumn].columnRect.GetHeight())));
            // Once geometry is defined, every zone of the split column loses its panel, frame,
            // support and wind pressure. This runs before ColumnOrder, so selectedColumn still
            // points at the split column.
            if (geometryDefined)
            {
                for (int i = 0; i < projectData.projectArea.columnList[selectedColumn].zoneList.Count; i++)
                {
                    ZoneReset(selectedColumn, i);
                }
            }
            // Each zone of the split column is given the column's starting point and new width,
            // and keeps its own height.
            for (int i = 0; i < projectData.projectArea.columnList[selectedColumn].zoneList.Count; i++)
            {
                projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.UpdateRectangle(projectData.projectArea.columnList[selectedColumn].columnRect.GetStartingPoint(), projectData.projectArea.columnList[selectedColumn].columnRect.GetWidth(), projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.GetHeight());
            }
            // The new column was appended at the end. If the list was already sorted by X, it
            // bubbles to just after the split column, which keeps its index.
            ColumnOrder();
            UpdateGUIInputs();
            // zoneChange is true only while this UpdateSelectedZone call runs and is cleared right
            // after.
            zoneChange = true;
            UpdateSelectedZone(selectedColumn, selectedZone);
            zoneChange = false;
            // Marks the geometry as changed by the user after any split.
            personalGeom = true;
        }
        /// <summary>
        /// Bubble sort of the columns by starting X, ascending, repeated until a pass makes no
        /// swap. Equal X values are never swapped, and an empty or one-column list exits after one
        /// pass. Example: X 300, 0, 600 becomes 0, 300, 600 after the first pass, and the second
        /// pass confirms it.
        /// </summary>
        private void ColumnOrder()
        {
            bool swap = true;
            while (swap)
            {
                swap = false;
                for (int i = 0; i < projectData.projectArea.columnList.Count - 1; i++)
                {
                    if (projectData.projectArea.columnList[i].columnRect.GetStartingPoint().X > projectData.projectArea.columnList[i + 1].columnRect.GetStartingPoint().X)
                    {
                        Column aux = projectData.projectArea.columnList[i];
                        projectData.projectArea.columnList[i] = projectData.projectArea.columnList[i + 1];
                        projectData.projectArea.columnList[i + 1] = aux;
                        swap = true;
                    }
                }
            }
        }
        /// <summary>
        /// Clears the assignments of zone z in column c: new default panel, frame and support, and
        /// wind pressure 0. The rectangle and isNull are untouched.
        /// </summary>
        private void ZoneReset(int c, int z)
        {
            // An index at or past the end of either list makes the call do nothing.
            if (c < projectData.projectArea.columnList.Count && z < projectData.projectArea.columnList[c].zoneList.Count)
            {
                projectData.projectArea.columnList[c].zoneList[z].panel = new Project.Panel();
                projectData.projectArea.columnList[c].zoneList[z].frame = new Project.Frame();
                projectData.projectArea.columnList[c].zoneList[z].support = new Project.Support();
                projectData.projectArea.columnList[c].zoneList[z].windPressure = 0;
            }
        }
        /// <summary>
        /// Halves the selected zone's height and appends the other half as a new zone. Example: Y 0
        /// with height 400 becomes Y 200 with height 200, and the new zone gets Y 0 with height
        /// 200.
        /// </summary>
        private void SplitZone()
        {
            // Only the selected zone is reset here, before its height changes.
            if (geometryDefined)
            {
                ZoneReset(selectedColumn, selectedZone);
            }
            Project.Rectangle aux = new Project.Rectangle(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].zoneRect);
            // The selected zone keeps the half at the higher Y: its start moves up by half the old
            // height.
            projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].zoneRect.UpdateRectangle(new Project.Point(aux.GetStartingPoint().X, aux.GetStartingPoint().Y + aux.GetHeight() / 2), aux.GetWidth(), aux.GetHeight() / 2);
            // The new zone starts one new height below the shrunken zone's start, which is the
            // original start Y, and it has the same width.
            projectData.projectArea.columnList[selectedColumn].zoneList.Add(new Zone(new Project.Rectangle(new Project.Point(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].zoneRect.GetStartingPoint().X, projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].zoneRect.GetStartingPoint().Y - projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].zoneRect.GetHeight()), projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].zoneRect.GetWidth(), projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].zoneRect.GetHeight())));
            // The new zone has the lower Y, so in a list already sorted by Y it lands at
            // selectedZone. The zone selected next is therefore the new lower half, and the old
            // zone moves to selectedZone + 1.
            ZoneOrder();
            UpdateGUIInputs();
            UpdateSelectedZone(selectedColumn, selectedZone);
            personalGeom = true;
        }
        /// <summary>
        /// Same bubble sort as ColumnOrder, ascending by starting Y, applied only to the zones of
        /// selectedColumn.
        /// </summary>
        private void ZoneOrder()
        {
            bool swap = true;
            while (swap)
            {
                swap = false;
                for (int i = 0; i < projectData.projectArea.columnList[selectedColumn].zoneList.Count - 1; i++)
                {
                    if (projectData.projectArea.columnList[selectedColumn].zoneList[i].zoneRect.GetStartingPoint().Y > projectData.projectArea.columnList[selectedColumn].zoneList[i + 1].zoneRect.GetStartingPoint().Y)
                    {
                        Zone aux = projectData.projectArea.columnList[selectedColumn].zoneList[i];
                        projectData.projectArea.columnList[selectedColumn].zoneList[i] = projectData.projectArea.columnList[selectedColumn].zoneList[i + 1];
                        projectData.projectArea.columnList[selectedColumn].zoneList[i + 1] = aux;
                        swap = true;
                    }
                }
            }
        }
        /// <summary>
        /// Reads the facade size from the text boxes, stored ×100 (for example, "12.5" becomes
        /// 1250). Text that is not a number makes double.Parse throw.
        /// </summary>
        private void SetMacro()
        {

            // The range warning is shown only when both sizes are filled and the height or width
            // differs from the current macro rectangle.
            if (txtMacroWidth.Text != "" && txtMacroHeight.Text != "" &&
                ((double.Parse(txtMacroHeight.Text) * 100 != projectData.projectArea.macroRect.GetHeight()) ||
                (double.Parse(txtMacroWidth.Text) * 100 != projectData.projectArea.macroRect.GetWidth())))
            {
                CheckMacro(double.Parse(txtMacroHeight.Text) * 100);
            }

            // Unlike the warning, the rebuild runs whenever all three fields are filled, even if
            // the values match the current facade.
            if (txtMacroWidth.Text != "" && txtMacroHeight.Text != "" && txtMacroColumnsNumber.Text != "")
            {
                // This replaces the whole facade, so every column, zone and assignment is
                // discarded and rebuilt from the column count and the scaled sizes; the material,
                // safety factors, checks, filter and notes the window still shows are kept.
                projectData.projectArea = new Project.Base(int.Parse(txtMacroColumnsNumber.Text), double.Parse(txtMacroWidth.Text) * 100, double.Parse(txtMacroHeight.Text) * 100, 0).projectArea;
                // The frame and panel combos are rebuilt after the facade is replaced, then the
                // view is redrawn and the selection refreshed.
                InitFrameCombo();
                InitPanelCombo();
                glControl.Invalidate();
                UpdateSelectedZone(selectedColumn, selectedZone);
            }
        }
        private void CheckMacro(double height)
        {
            // The warning accepts heights from 100 to 4000, which is 1 m to 40 m at the
            // ×100 scale. It only shows a message and blocks nothing.
            if (height < 100 || height > 4000)
            {
                MessageBox.Show("Applicability of static equivalence for wind forces: Out of range - Not Ordinary building.");
            }
        }
        /// <summary>
        /// Applies ZoneReset to every zone of every column; no rectangle changes.
        /// </summary>
        private void resetAllZone()
        {
            for (int c = 0; c < projectData.projectArea.columnList.Count; c++)
            {
                for (int z = 0; z < projectData.projectArea.columnList[c].zoneList.Count; z++)
                {
                    ZoneReset(c, z);
                }
            }
        }
        /// <summary>
        /// When CheckFrame allows it, makes zone z of column c the selection: clears all isSelected
        /// flags, sets this one, and loads its frame, lever arm and enabled sections into the
        /// inputs. When CheckFrame refuses, selectedColumn and selectedZone keep their old values,
        /// and the lines after the if use that old selection.
        /// </summary>
        private void UpdateSelectedZone(int c, int z)
        {
            if (CheckFrame(c, z))
            {
                selectedColumn = c;
                selectedZone = z;
                DeselectAll();
                projectData.projectArea.columnList[c].zoneList[z].isSelected = true;
                SetSupportComboList();
                //Frame
                cmbFrame.SelectedItem = null;
                // Non-FrameView items are skipped. The loop has no break, so when several items
                // share the zone's frame name, the last one stays selected.
                foreach (object item in cmbFrame.Items)
                {
                    if (item is FrameView)
                    {
                        FrameView f = (FrameView)item;
                        if (f.frameName.Equals(projectData.projectArea.columnList[c].zoneList[z].frame.name))
                        {
                            cmbFrame.SelectedItem = f;
                        }
                    }
                }
                // When no item matches, the first entry is selected.
                if (cmbFrame.SelectedItem == null)
                {
                    cmbFrame.SelectedIndex = 0;
                }
                chkSupportLeverArm.IsChecked = projectData.projectArea.columnList[c].zoneList[z].support.hasLeverArm;
                SelectFrameInput();
                InputSectionAbilitationManagement();
            }
            // Enables or disables the frame, wind and support inputs from the isNull flag of
            // whichever zone is selected now.
            InputsAbilitation(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].isNull);
            UpdateGUIInputs();
        }
        /// <summary>
        /// Check if the selected zone has a frame defined
        /// </summary>
        private bool CheckFrame(int c, int z)
        {
            // Refuses the selection only when all of these hold: the project has more than one
            // zone, the support group is visible, the geometry group is hidden, and zone (c, z)
            // has an empty frame name. In that case the message is shown and false is returned.
            if (projectData.ZoneCount() > 1 && grpSupport.Visibility == Visibility.Visible && grpGeometry.Visibility == Visibility.Hidden && (projectData.projectArea.columnList[c].zoneList[z].frame.name == ""))
            {
                MessageBox.Show(Helper.Helper.getWords("887"));
                return false;
            }
            return true;
        }
        /// <summary>
        /// A null zone gets its beam number, spacing and wind load boxes disabled. Otherwise they
        /// are enabled and SelectFrameInput refreshes the frame inputs; support inputs are
        /// refreshed in both cases.
        /// </summary>
        private void InputsAbilitation(bool isNull)
        {
            if (isNull)
            {
                txtFrameBeamsNumber.IsEnabled = false;
                txtFrameBeamsNumber2.IsEnabled = false;
                txtFrameBeamsSpacing.IsEnabled = false;
                txtFrameBeamsSpacing2.IsEnabled = false;
                SupportInputAbilitation();
                txtWindLoad.IsEnabled = false;
            }
            else
            {
                txtFrameBeamsNumber.IsEnabled = true;
                txtFrameBeamsNumber2.IsEnabled = true;
                txtFrameBeamsSpacing.IsEnabled = true;
                txtFrameBeamsSpacing2.IsEnabled = true;
                SupportInputAbilitation();
                SelectFrameInput();
                txtWindLoad.IsEnabled = true;
            }
        }
        /// <summary>
        /// Clears isSelected on every zone of every column, then refreshes the inputs.
        /// </summary>
        private void DeselectAll()
        {
            for (int c = 0; c < projectData.projectArea.columnList.Count; c++)
            {
                for (int z = 0; z < projectData.projectArea.columnList[c].zoneList.Count; z++)
                {
                    projectData.projectArea.columnList[c].zoneList[z].isSelected = false;

                }
            }
            UpdateGUIInputs();
        }
        /// <summary>
        /// A column edge can be dragged only while the column is wider than 100 units, which is 1 m
        /// at the ×100 scale SetMacro uses. A width of exactly 100 disables it.
        /// </summary>
        private void CheckColumnResizeAbilitation(int col1, int col2)
        {
            if (projectData.projectArea.columnList[col1].columnRect.GetWidth() > 100)
            {
                draggableLeft = true;
            }
            else
            {
                draggableLeft = false;
            }
            if (projectData.projectArea.columnList[col2].columnRect.GetWidth() > 100)
            {
                draggableRight = true;
            }
            else
            {
                draggableRight = false;
            }
        }
        /// <summary>
        /// Same rule as for columns, applied to the heights of two zones in selectedColumn.
        /// </summary>
        private void CheckZoneResizeAbilitation(int zone1, int zone2)
        {
            if (projectData.projectArea.columnList[selectedColumn].zoneList[zone1].zoneRect.GetHeight() > 100)
            {
                draggableUp = true;
            }
            else
            {
                draggableUp = false;
            }
            if (projectData.projectArea.columnList[selectedColumn].zoneList[zone2].zoneRect.GetHeight() > 100)
            {
                draggableDown = true;
            }
            else
            {
                draggableDown = false;
            }
        }
        /// <summary>
        /// Category radio handler. It first discards the material choice (thickness 0, both IDs -1,
        /// empty class and name), then rebuilds the lists for the checked category.
        /// </summary>
        private void BaseMaterial_Check(object sender, RoutedEventArgs e)
        {
            baseMaterials.Clear();
            cmbMaterial.ItemsSource = null;
            cmbJointsVisibility.ItemsSource = null;
            cmbJointsFill.ItemsSource = null;
            txtBMThickness.IsEnabled = false;
            projectData.material.thickness = 0;
            projectData.material.ID = -1;
            projectData.material.classID = -1;
            projectData.material.concreteClass = "";
            projectData.material.name = "";
            if (rdbCategoryA.IsChecked == true)
            {
                projectData.material.category = Category.A;

                // A sender whose Tag is "1" forces the concrete-class option within category A.
                if (((RadioButton)sender).Tag.ToString() == "1")
                {
                    rdbConcreteClass.IsChecked = true;
                }

                if (rdbConcreteClass.IsChecked == true)
                {
                    txtBMThickness.IsEnabled = true;
                    // The concrete-class path is the only one that enables thickness, with a
                    // starting value of 250.
                    projectData.material.thickness = 250;
                    PopulateConcrete();
                    cmbConcrete.SelectedIndex = 0;
                }
                else if (rdbPrestressedSlabs.IsChecked == true)
                {
                    PopulatePrestressed();
                }
                SetMaterialComboVisibility();
            }
            else if (rdbCategoryB.IsChecked == true)
            {
                // Categories B, C and D clear both category-A options and filter base materials by
                // their lowercase category letter.
                rdbConcreteClass.IsChecked = false;
                rdbPrestressedSlabs.IsChecked = false;
                projectData.material.category = Category.B;
                SetMaterialComboVisibility();
                PopulateJoints();
                PopulateBaseMaterial("b");
            }
            else if (rdbCategoryC.IsChecked == true)
            {
                rdbConcreteClass.IsChecked = false;
                rdbPrestressedSlabs.IsChecked = false;
                projectData.material.category = Category.C;
                SetMaterialComboVisibility();
                PopulateJoints();
                PopulateBaseMaterial("c");
            }
            else if (rdbCategoryD.IsChecked == true)
            {
                rdbConcreteClass.IsChecked = false;
                rdbPrestressedSlabs.IsChecked = false;
                projectData.material.category = Category.D;
                SetMaterialComboVisibility();
                PopulateJoints();
                PopulateBaseMaterial("d");
            }
            string SelectString = Helper.Helper.getWords("1261");
            // The placeholder uses ID -1, matching the material ID reset above, so index 0 means
            // nothing is chosen yet.
            BaseMaterialView unselected = new BaseMaterialView(-1, SelectString, -1);
            baseMaterials.Insert(0, unselected);
            cmbMaterial.ItemsSource = baseMaterials;
            cmbMaterial.SelectedIndex = 0;
            // Thickness is enabled only on the concrete-class path, so every other path binds the
            // joint combos here.
            if (!txtBMThickness.IsEnabled)
            {
                cmbJointsVisibility.ItemsSource = jointsVisibility;
                cmbJointsVisibility.SelectedIndex = (projectData.material.jointsVisibility) ? 0 : 1;
                cmbJointsFill.ItemsSource = jointsFill;
                // The enum's numeric value is used directly as the list position, whereas
                // UpdateBaseMaterialInputs maps each named value explicitly.
                cmbJointsFill.SelectedIndex = (int)projectData.material.joints_type;
            }
            // The strength-class combo is emptied on every category change.
            cmbStrengthClass.ItemsSource = null;
            UpdateGUIInputs();
        }
        /// <summary>
        /// The first pass collects the distinct IDs of the rows in the given category, in
        /// first-seen order. The second pass adds a view for each row carrying one of those IDs,
        /// ordered by ID and then by row.
        /// </summary>
        private void PopulateBaseMaterial(String category)
        {
            List<int> BMIDs = new List<int>();
            for (int i = 0; i < SqliteData.baseMaterials.Count; i++)
            {
                if (SqliteData.baseMaterials[i].Category.Equals(category))
                {
                    if (!BMIDs.Contains(SqliteData.baseMaterials[i].ID))
                    {
                        BMIDs.Add(SqliteData.baseMaterials[i].ID);
                    }
                }
            }
            baseMaterials.Clear();
            for (int j = 0; j < BMIDs.Count; j++)
            {
                for (int k = 0; k < SqliteData.baseMaterials.Count; k++)
                {
                    if (BMIDs[j] == SqliteData.baseMaterials[k].ID)
                    {
                        baseMaterials.Add(new BaseMaterialView(SqliteData.baseMaterials[k].ID, SqliteData.baseMaterials[k].Name, SqliteData.baseMaterials[k].ImageID));
                    }
                }
            }
        }
        /// <summary>
        /// Collects the distinct material IDs linked through familyBaseMaterials to any family
        /// flagged PrestressedSlabs, then builds views from the base-material rows with those IDs.
        /// </summary>
        private void PopulatePrestressed()
        {
            List<int> BMIDs = new List<int>();
            for (int i = 0; i < SqliteData.families.Count; i++)
            {
                if (SqliteData.families[i].PrestressedSlabs)
                {
                    for (int j = 0; j < SqliteData.familyBaseMaterials.Count; j++)
                    {
                        if (SqliteData.families[i].ID == SqliteData.familyBaseMaterials[j].FamilyID)
                        {
                            if (!BMIDs.Contains(SqliteData.familyBaseMaterials[j].MaterialID))
                            {
                                BMIDs.Add(SqliteData.familyBaseMaterials[j].MaterialID);
                            }
                        }
                    }
                }
            }
            baseMaterials.Clear();
            for (int i = 0; i < BMIDs.Count; i++)
            {
                for (int j = 0; j < SqliteData.baseMaterials.Count; j++)
                {
                    if (BMIDs[i] == SqliteData.baseMaterials[j].ID)
                    {
                        baseMaterials.Add(new BaseMaterialView(SqliteData.baseMaterials[j].ID, SqliteData.baseMaterials[j].Name, SqliteData.baseMaterials[j].ImageID));
                    }
                }
            }
        }
        /// <summary>
        /// The visibility list always gets two entries, and the fill list three plus a fourth only
        /// when category D is checked.
        /// </summary>
        private void PopulateJoints()
        {
            jointsVisibility.Clear();
            jointsVisibility.Add(Helper.Helper.getWords("845"));
            jointsVisibility.Add(Helper.Helper.getWords("846"));
            jointsFill.Clear();
            jointsFill.Add(Helper.Helper.getWords("841"));
            jointsFill.Add(Helper.Helper.getWords("842"));
            jointsFill.Add(Helper.Helper.getWords("843"));
            if (rdbCategoryD.IsChecked == true)
            {
                jointsFill.Add(Helper.Helper.getWords("844"));
            }
        }
        /// <summary>
        /// Category A enables the concrete-type grid and hides joints, then shows either the
        /// concrete group or the generic material group. Categories B to D show joints and the
        /// generic group and disable the concrete-type grid.
        /// </summary>
        private void SetMaterialComboVisibility()
        {
            if (rdbCategoryA.IsChecked == true)
            {
                grdConcreteType.IsEnabled = true;
                grpJoints.Visibility = Visibility.Collapsed;
                if (rdbConcreteClass.IsChecked == true)
                {
                    grpConcrete.Visibility = Visibility.Visible;
                    grpOtherCategory.Visibility = Visibility.Collapsed;
                }
                else
                {
                    grpConcrete.Visibility = Visibility.Collapsed;
                    grpOtherCategory.Visibility = Visibility.Visible;
                    lblMaterial.Content = (Helper.Helper.getWords("765"));
                }
            }
            else
            {
                grpJoints.Visibility = Visibility.Visible;
                grpConcrete.Visibility = Visibility.Collapsed;
                grpOtherCategory.Visibility = Visibility.Visible;
                lblMaterial.Content = (Helper.Helper.getWords("791"));
                grdConcreteType.IsEnabled = false;
            }
            // Forces a layout pass so the visibility changes apply at once.
            stkMaterial.UpdateLayout();
        }
        /// <summary>
        /// Builds the concrete class list: the placeholder first, then C12/15 and C16/20 only when
        /// at least one family carries the matching flag, then seven fixed classes. The list holds
        /// 8 to 10 entries.
        /// </summary>
        private void PopulateConcrete()
        {
            concreteList.Clear();
            string SelectString = Helper.Helper.getWords("1261");
            concreteList.Add(SelectString);
            // The break stops at the first flagged family, so each optional class is added at most
            // once.
            for (int i = 0; i < SqliteData.families.Count; i++)
            {
                if (SqliteData.families[i].C1215)
                {
                    concreteList.Add("C12/15");
                    break;
                }
            }
            for (int i = 0; i < SqliteData.families.Count; i++)
            {
                if (SqliteData.families[i].C1620)
                {
                    concreteList.Add("C16/20");
                    break;
                }
            }
            concreteList.Add("C20/25");
            concreteList.Add("C25/30");
            concreteList.Add("C30/37");
            concreteList.Add("C35/45");
            concreteList.Add("C40/50");
            concreteList.Add("C45/55");
            concreteList.Add("C50/60");
            cmbConcrete.ItemsSource = concreteList;
            cmbConcrete.SelectedIndex = 0;
        }
        /// <summary>
        /// Leaves the other input groups for the zone view: swaps the intro image for the GL host
        /// the first time, shows the zone group, marks the geometry as defined and hides the other
        /// groups.
        /// </summary>
        private void ResetVisibility()
        {
            InputSectionAbilitationManagement();
            if (imgIntro.Visibility == Visibility.Visible)
            {
                imgIntro.Visibility = Visibility.Hidden;
                winFormHost.Visibility = Visibility.Visible;
            }
            grpZone.Visibility = Visibility.Visible;
            geometryDefined = true;
            StepsManagement();
            grpGeometry.Visibility = Visibility.Hidden;
            grpFrame.Visibility = Visibility.Hidden;
            grpSupport.Visibility = Visibility.Hidden;
            grpLoads.Visibility = Visibility.Hidden;
            grpBaseMaterial.Visibility = Visibility.Hidden;
            SelectButton();
        }
        /// <summary>
        /// Disables the frame, support and loads groups while the selected zone is null, and
        /// enables them otherwise.
        /// </summary>
        private void InputSectionAbilitationManagement()
        {
            if (projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].isNull)
            {
                grpFrame.IsEnabled = false;
                grpSupport.IsEnabled = false;
                grpLoads.IsEnabled = false;
            }
            else
            {
                grpFrame.IsEnabled = true;
                grpSupport.IsEnabled = true;
                grpLoads.IsEnabled = true;
            }
        }
        /// <summary>
        /// The handlers are attached before the control is placed in the host, so the Load handler
        /// is in place when the control first loads.
        /// </summary>
        private void Graphics2DInit()
        {
            glControl = new CustomGLControl();
            HandlersManager();
            winFormHost.Child = glControl;
        }
        private void HandlersManager()
        {
            // Each handler is removed before it is added, so repeated calls never attach it twice.
            glControl.Load -= new EventHandler(this.glControl_Load);
            glControl.Paint -= new System.Windows.Forms.PaintEventHandler(this.glControl_Paint);
            glControl.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.glControl_MouseMove);
            glControl.Resize -= new System.EventHandler(this.glControl_Resize);
            glControl.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.glControl_MouseDown);
            glControl.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.glControl_MouseUp);
            glControl.Load += new EventHandler(this.glControl_Load);
            glControl.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl_Paint);
            glControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.glControl_MouseMove);
            glControl.Resize += new System.EventHandler(this.glControl_Resize);
            // In PHASE_0 the click handlers stay detached, so clicks on the drawing do nothing;
            // the removal here repeats the one above and changes nothing.
            if (graphics.scene.GetStatus() == Status.PHASE_0)
            {
                glControl.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.glControl_MouseDown);
                glControl.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.glControl_MouseUp);
            }
            else
            {
                glControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.glControl_MouseDown);
                glControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.glControl_MouseUp);
            }
        }
        /// <summary>
        /// Makes the GL context current, loads the graphics, and copies the control's position and
        /// size into the scene before setting up the viewport.
        /// </summary>
        private void glControl_Load(object sender, EventArgs e)
        {
            glControl.MakeCurrent();
            graphics.load();
            graphics.scene.glCornerX = glControl.Location.X;
            graphics.scene.glCornerY = glControl.Location.Y;
            graphics.scene.glHeight = glControl.Height;
            graphics.scene.glWidth = glControl.Width;
            graphics.SetupViewport(glControl.Width, glControl.Height, glControl.AspectRatio);
            glControl.Invalidate();
            glControl.Visible = false;
        }
        /// <summary>
        /// Each paint rebuilds the scene from projectData. The camera is passed by ref, so
        /// Updatescene can change it before drawing, and the frame is shown by swapping buffers.
        /// </summary>
        private void glControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            glControl.MakeCurrent();
            graphics.clear();
            graphics.scene.Updatescene(projectData, ref graphics.camera);
            graphics.paint();
            glControl.SwapBuffers();
        }
        /// <summary>
        /// Stores the new position, size and aspect ratio in the scene, resets the viewport and
        /// redraws.
        /// </summary>
        private void glControl_Resize(object sender, EventArgs e)
        {
            glControl.MakeCurrent();
            graphics.scene.glCornerX = glControl.Location.X;
            graphics.scene.glCornerY = glControl.Location.Y;
            graphics.scene.glHeight = glControl.Height;
            graphics.scene.glWidth = glControl.Width;
            graphics.scene.aspectRatio = glControl.AspectRatio;
            graphics.SetupViewport(glControl.Width, glControl.Height, glControl.AspectRatio);
            glControl.Invalidate();
        }
        /// <summary>
        /// Ends a click or a drag. In PHASE_2, a zone is selected only when a left-button press set
        /// singleClick. In PHASE_1, a drag is finished or, off any edge, a zone is selected.
        /// </summary>
        private void glControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            double[] worldCoord = graphics.scene.screenToWorld((double)e.X, (double)e.Y);
            if (graphics.scene.GetStatus() == Status.PHASE_2)
            {
                if (singleClick)
                {
                    SelectZone(e);
                }
            }
            else if (graphics.scene.GetStatus() == Status.PHASE_1)
            {
                if (dragging)
                {
                    // dragging is cleared first, so this Drag call skips the resize and only sets
                    // dragFinished back to true.
                    dragging = false;
                    Drag();
                    // After the layout data is cleaned and the checks run, a rejected result
                    // replaces projectData with the snapshot taken on MouseDown.
                    CleanLayoutData();
                    StartChecks(true);
                    if (!CheckDragResult())
                    {
                        projectData = TempResetProject;
                    }
                    glControl.Invalidate();
                }
                else if (graphics.scene.IsDraggable(worldCoord[0], worldCoord[1], projectData) == Draggable.NO)
                {
                    SelectZone(e);
                }
            }
        }
        /// <summary>
        /// Starts a click or a drag. In PHASE_2, only the left button counts as a click. In
        /// PHASE_1, pressing on a draggable edge starts a drag, and pressing anywhere else marks a
        /// click with any button.
        /// </summary>
        private void glControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            double[] worldCoord = graphics.scene.screenToWorld((double)e.X, (double)e.Y);
            if (graphics.scene.GetStatus() == Status.PHASE_2)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    singleClick = true;
                }
            }
            else if (graphics.scene.GetStatus() == Status.PHASE_1)
            {
                if (graphics.scene.IsDraggable(worldCoord[0], worldCoord[1], projectData) != Draggable.NO)
                {
                    dragging = true;
                    // The edge under the pointer sets both the drag direction and the resize
                    // cursor, and the press point becomes the start of the first drag step.
                    DragDirection = graphics.scene.IsDraggable(worldCoord[0], worldCoord[1], projectData);
                    SetIcon(DragDirection);
                    startingPoint = new Project.Point(worldCoord[0], worldCoord[1]);
                    // A full copy is taken when the drag starts so that a rejected result can
                    // restore the project from before the drag. It goes through JSON, as a saved
                    // file does, because the copy constructor drops the safety factors, the
                    // tension limits, the frame checks, the filter and the zone flags and edges.
                    TempResetProject = Newtonsoft.Json.JsonConvert.DeserializeObject<Project.Base>(Newtonsoft.Json.JsonConvert.SerializeObject(projectData));
                }
                else if (graphics.scene.IsDraggable(worldCoord[0], worldCoord[1], projectData) == Draggable.NO)
                {
                    singleClick = true;
                }
            }
        }
        /// <summary>
        /// Applies one drag step. dragFinished is false while the step runs, so MouseMove starts no
        /// other step until it ends. Column edges go through RecalcCol and zone edges through
        /// RecalcZone, each followed by a size correction.
        /// </summary>
        private void Drag()
        {
            if (dragging)
            {
                dragFinished = false;
                switch (DragDirection)
                {
                    case Draggable.HOR_SX:
                        RecalcCol(Draggable.HOR_SX);
                        SetCorrectColDimension();
                        break;
                    case Draggable.HOR_DX:
                        RecalcCol(Draggable.HOR_DX);
                        SetCorrectColDimension();
                        break;
                    case Draggable.VER_TOP:
                        RecalcZone(Draggable.VER_TOP);
                        SetCorrectZoneDimension();
                        break;
                    case Draggable.VER_DOWN:
                        RecalcZone(Draggable.VER_DOWN);
                        SetCorrectZoneDimension();
                        break;
                }
                // startingPoint moves to endPoint, so the next step starts from where this one
                // ended; this happens even when the direction matches no case.
                startingPoint.X = endPoint.X;
                startingPoint.Y = endPoint.Y;
            }
            dragFinished = true;
        }
        /// <summary>
        /// Records the pointer as endPoint on every move and runs a drag step when the previous one
        /// has finished; Drag itself does nothing unless a drag is active.
        /// </summary>
        private void glControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            double[] worldCoord = graphics.scene.screenToWorld((double)e.X, (double)e.Y);
            endPoint = new Project.Point(worldCoord[0], worldCoord[1]);
            dragCount++;
            if (dragFinished)
            {
                Drag();
            }
            // While dragging, the inputs and drawing are refreshed on each move; otherwise only
            // the cursor follows the edge under the pointer.
            if (dragging)
            {
                UpdateGUIInputs();
                glControl.Invalidate();
            }
            if (!dragging)
            {
                SetIcon(graphics.scene.IsDraggable(worldCoord[0], worldCoord[1], projectData));
            }
        }
        /// <summary>
        /// Selects the zone under the pointer, or clears every project selection when CheckPosition
        /// returns a negative index.
        /// </summary>
        private void SelectZone(System.Windows.Forms.MouseEventArgs e)
        {
            graphics.scene.DeselectAll();
            double[] worldCoord = graphics.scene.screenToWorld((double)e.X, (double)e.Y);
            int i = graphics.scene.CheckPosition(worldCoord[0], worldCoord[1]);
            if (i >= 0)
            {
                zoneChange = true;
                graphics.scene.SelectZone(i);
                // The scene's index counts drawn zones, so GraphicToProjectZone converts it to the
                // zone index within the scene's selected column.
                UpdateSelectedZone(graphics.scene.GetSelectedColumn(), graphics.scene.GraphicToProjectZone(i, projectData));
                zoneChange = false;
            }
            else
            {
                DeselectAll();
            }
            // singleClick is cleared in both cases, so each press selects at most once.
            singleClick = false;
        }
        /// <summary>
        /// Mouse.OverrideCursor applies to the whole application: a west-east arrow for column
        /// edges, a north-south arrow for zone edges, and the normal arrow elsewhere.
        /// </summary>
        private void SetIcon(Draggable drag)
        {
            if (drag == Draggable.HOR_SX || drag == Draggable.HOR_DX)
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeWE;
            }
            else if (drag == Draggable.VER_TOP || drag == Draggable.VER_DOWN)
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeNS;
            }
            else
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            }
        }
    }
}
