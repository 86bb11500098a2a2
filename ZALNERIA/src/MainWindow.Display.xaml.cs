/*
 * Refreshes the main window's display. It puts looked-up text on menus, groups, labels and
 * buttons, and it turns the support inputs of the selected zone on or off. It also dims disabled
 * controls, writes default support values, and updates the help text, status bar and help image.
 * Four of the methods read
 * projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone], so selectedColumn and
 * selectedZone must point at an existing column and zone before they run. UpdateGUIOutputs is the
 * broad refresh: it writes the column and zone labels, then calls UpdateHelpTxt, UpdateStatusBar
 * and UpdateImages. SupportInputAbilitation and ClearSupportInputs both end by calling
 * UpdateGUIInputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.IO;
using System.Windows.Threading;

using System.Windows.Interop;

using ZALNERIA.Calculate;
using ZALNERIA.Graphics2D;
using CommonData;
using Helper;
using ZALNERIA.Project;
using ZALNERIA.Properties;

using System.Xaml;

using Newtonsoft.Json;
using System.Windows.Media.Media3D;


namespace ZALNERIA
{
    public partial class MainWindow : Window
    {
        #region Private Method

        /// <summary>
        /// Sets the captions from Helper.Helper.getWords, each keyed by a numeric string, and can
        /// be called again because each call overwrites the same properties. After the captions it
        /// runs StartChecks and UpdateHelpTxt. It then rebuilds or re-selects the combos, saving
        /// each selected index first and putting it back afterwards. A combo with no items is
        /// skipped entirely, so before the first population only the captions change.
        /// </summary>
        private void TranslateForm()
        {
            // Every caption comes from the same lookup, so a missing or changed key shows up only
            // at run time and not when building.
            mnuFile.Header = Helper.Helper.getWords("3");                      // File
            mnuNew.Header = Helper.Helper.getWords("737");                     // Nuova Commessa
            mnuSave.Header = Helper.Helper.getWords("113");                    // Save
            mnuOpen.Header = Helper.Helper.getWords("114");                    // Open
            mnuSettings.Header = Helper.Helper.getWords("116");                // Settings    
            mnuExit.Header = Helper.Helper.getWords("156");                    // Exit


            btnSupport.Content = Helper.Helper.getWords("689");                // Aiuto
            mnuAnchorsFilter.Header = Helper.Helper.getWords("124");           // Filtro Ancoranti
            mnuProjectData.Header = Helper.Helper.getWords("6");               // Dati di commessa
            mnuOptions.Header = Helper.Helper.getWords("734");                 // Opzioni
            mnuSafetyFactors.Header = Helper.Helper.getWords("741");           // Coefficienti di sicurezza
            mnuHelp.Header = Helper.Helper.getWords("5");                      // Help   
            mnuLanguages.Header = Helper.Helper.getWords("4");                 // Lingue
            mnuInfo.Header = Helper.Helper.getWords("736");                    // Info

            //label del grafico in geometria
            grpGraphics.Header = "2D MODEL";
            // These two headers are fixed text, not looked up, so they keep the same wording in
            // every language.
            grpImageHelp.Header = "Image";

            //pagina geometria
            grpSupportGeometry.Header = Helper.Helper.getWords("906");
            grpSupportDefinition.Header = Helper.Helper.getWords("913");
            grpSupportLeverArm.Header = Helper.Helper.getWords("914");
            //Opzioni di calcolo
            grpSupportType.Header = Helper.Helper.getWords("690");
            NumberOfSupportPerBeams.Content = Helper.Helper.getWords("778");
            // The letter suffixes are appended after the looked-up text and are not translated, so
            // they read the same in every language.
            lblSpacingBetweenSupport.Content = Helper.Helper.getWords("779") + " - i";
            lblSpacingBetweenAnchors.Content = Helper.Helper.getWords("692") + " Sx";
            lblSpacingBetweenAnchors2.Content = Helper.Helper.getWords("692") + " Sy";
            lblGeometryOfTheBasePlate.Content = Helper.Helper.getWords("704") + " - b";
            lblGeometryOfTheBasePlate2.Content = Helper.Helper.getWords("705") + " - a";

            chkSupportLeverArm.Content = Helper.Helper.getWords("784");
            rdbSupportFreeInput.Content = Helper.Helper.getWords("907");
            rdbSupportNumberInput.Content = Helper.Helper.getWords("908");
            rdbSupportSpacingInput.Content = Helper.Helper.getWords("912");
            lblLoadPerUnitArea.Content = Helper.Helper.getWords("684");
            btnWind.Content = Helper.Helper.getWords("122");
            lblBMThickness.Content = Helper.Helper.getWords("590");
            rdbConcreteClass.Content = Helper.Helper.getWords("764");
            rdbPrestressedSlabs.Content = Helper.Helper.getWords("765");
            lblMaterial.Content = Helper.Helper.getWords("791");


            //pagina facciata
            grpFacedeDefinition.Header = Helper.Helper.getWords("909");
            //pagina colonna
            grpColumnDefinition.Header = Helper.Helper.getWords("910");
            //pagina zona
            grpZoneDefinition.Header = Helper.Helper.getWords("911");
            //mensola
            btnGeometry.Content = Helper.Helper.getWords("748");
            lblMacroHeight.Content = Helper.Helper.getWords("756");
            lblMacroWidth.Content = Helper.Helper.getWords("755");
            lblMacroColumnNumber.Content = Helper.Helper.getWords("507");
            lblColumn.Content = Helper.Helper.getWords("758") + ":";
            lblColumnHeightText.Content = Helper.Helper.getWords("705");
            lblColumnWidthText.Content = Helper.Helper.getWords("704");
            btnSplitGeometryColumn.Content = Helper.Helper.getWords("759");
            lblGZone.Content = Helper.Helper.getWords("760") + ":";
            lblZoneHeightText.Content = Helper.Helper.getWords("705");
            lblZoneWidthText.Content = Helper.Helper.getWords("704");
            btnSplitGeometryZone.Content = Helper.Helper.getWords("761");
            btnSetNull.Content = Helper.Helper.getWords("762");
            grpConcrete.Header = Helper.Helper.getWords("764");

            //materiale di base
            btnBaseMaterial.Content = Helper.Helper.getWords("609");
            lblBMThickness.Content = Helper.Helper.getWords("590");
            lblBMShortTemp.Content = Helper.Helper.getWords("303");
            lblBMLongTemp.Content = Helper.Helper.getWords("304");
            lblConcrete.Content = Helper.Helper.getWords("11");
            btnBaseMaterial.Content = Helper.Helper.getWords("609");
            lblMaterial.Content = Helper.Helper.getWords("791");
            lblStrengthClass.Content = Helper.Helper.getWords("594");

            //Giunti
            lblJointsFill.Content = Helper.Helper.getWords("839");
            lblJointsVisibility.Content = Helper.Helper.getWords("840");  
            
            grpMatialInformations.Header = Helper.Helper.getWords("1236");
            grpJoints.Header = Helper.Helper.getWords("1134");

            //telaio
            btnFrame.Content = Helper.Helper.getWords("674");
            grpAdditionalFramesVerification.Header = Helper.Helper.getWords("901");
            grpFrameSpacing.Header = Helper.Helper.getWords("900");
            lblNumberOfBeams.Content = Helper.Helper.getWords("773");
            lblSpacingOfTheBeams.Content = Helper.Helper.getWords("774") + " Sx";
            lblSpacingOfTheBeams2.Content = Helper.Helper.getWords("774") + " Sy";
            btnAddFrame.Content = Helper.Helper.getWords("775");
            btnApplyFrameForAll.Content = Helper.Helper.getWords("776");
            rdbFreeInput.Content = Helper.Helper.getWords("770");
            rdbNumberInput.Content = Helper.Helper.getWords("771");
            rdbSpacingInput.Content = Helper.Helper.getWords("772");
            chkElasticDeflection.Content = Helper.Helper.getWords("797");
            chkBendingResistance.Content = Helper.Helper.getWords("798");
            grpSelectFrame.Header = Helper.Helper.getWords("1237");


            //pagina sollecitazioni/carichi
            grpWind.Header = Helper.Helper.getWords("749");
            grpPanel.Header = Helper.Helper.getWords("685");
            lblPanelEccentricitytext.Content = Helper.Helper.getWords("545") + ":";
            btnAddPanel.Content = Helper.Helper.getWords("777");
            lblPanelWeighttext.Content = Helper.Helper.getWords("1239") + ":";
            btnApplyLoadsForAll.Content = Helper.Helper.getWords("776");

            //calcola
            btnCalculate.Content = Helper.Helper.getWords("8");
            // The three calculate buttons share one key and therefore always show the same
            // caption.
            btnCalcNBeams.Content = Helper.Helper.getWords("8");
            btnCalcSupport.Content = Helper.Helper.getWords("8");
            grpCalculation.Header = Helper.Helper.getWords("195");

            //Gruppo materiale di base
            grpMaterialCategory.Header = Helper.Helper.getWords("664");
            rdbCategoryA.Content = Helper.Helper.getWords("763");
            rdbCategoryB.Content = Helper.Helper.getWords("766");
            rdbCategoryC.Content = Helper.Helper.getWords("767");
            rdbCategoryD.Content = Helper.Helper.getWords("768");

            //finestra help
            grpTextHelp.Header = Helper.Helper.getWords("1235");

            //finestra warning
            grpWarning.Header = Helper.Helper.getWords("645");

            //finestra info
            lblBarCol.Content = Helper.Helper.getWords("670") + ":";
            lblBarZone.Content = Helper.Helper.getWords("753") + ":";

            // The status bar captions end with a colon; the values beside them are written by
            // UpdateStatusBar.
            lblBarFrameTypeText.Content = Helper.Helper.getWords("675") + ":";
            lblBarFrameSpacingText.Content = Helper.Helper.getWords("751") + ":";
            lblBarSupportTypeText.Content = Helper.Helper.getWords("690") + ":";


            //Checks & Help UpdateInputImages
            StartChecks(false);
            UpdateHelpTxt();

            //Combos 
            int selectedStrengthClass = 0;
            int selectedConcrete = 0;
            List<BaseMaterialView> bmc = new List<BaseMaterialView>();
            if (cmbMaterial.Items.Count > 0)
            {
                // AddRange copies references to the same item objects, so renaming bmc[0] also
                // renames the first item of the old list. The first entry gets its own looked-up
                // caption in place of its previous name.
                bmc.AddRange(((List<BaseMaterialView>)(cmbMaterial.ItemsSource)));    //--> ruotine che trasformano i deplogenTable a materialCategoryTable - < queste ultime mi fornisce hte dati per le combo della view
                bmc[0].name = Helper.Helper.getWords("1261");

                // The indexes are read before ItemsSource is reset, because clearing the source
                // empties the items and drops the selection.
                int i = cmbMaterial.SelectedIndex;
                selectedStrengthClass = cmbStrengthClass.SelectedIndex;
                selectedConcrete = cmbConcrete.SelectedIndex;

                // Setting ItemsSource to null before assigning the new list forces the combo to
                // drop its items and read the list again, so the renamed first entry is shown.
                cmbMaterial.ItemsSource = null;
                cmbMaterial.ItemsSource = bmc;

                // The concrete selection is cleared before the material index is put back. The
                // saved concrete index is restored only in the next block, after PopulateConcrete.
                cmbConcrete.SelectedIndex = -1;
                cmbMaterial.SelectedIndex = i;
                cmbMaterial.Items.Refresh();
            }

            // PopulateConcrete refills the list. The index is then set to -1, refreshed, set to
            // the saved value and refreshed again, so the combo shows the selected item with its
            // new text.
            if (cmbConcrete.Items.Count > 0)
            {
                PopulateConcrete();
                cmbConcrete.SelectedIndex = -1;
                cmbConcrete.Items.Refresh();
                cmbConcrete.SelectedIndex = selectedConcrete;
                cmbConcrete.Items.Refresh();
            }

            // carica Resistenza caratteristica
            if (cmbStrengthClass.Items.Count > 0)
            {
                cmbStrengthClass.SelectedIndex = -1;
                cmbStrengthClass.Items.Refresh();
                cmbStrengthClass.SelectedIndex = selectedStrengthClass;
                cmbStrengthClass.Items.Refresh();
            }

            if (cmbFrame.Items.Count > 0)
            {

                // Same steps as for materials: the list is copied, its first entry is renamed, and
                // the source is swapped through null with the index kept.
                List<FrameView> fvList = new List<FrameView>();
                fvList.AddRange(((List<FrameView>)(cmbFrame.ItemsSource)));
                fvList[0].frameName = Helper.Helper.getWords("1261");

                int i = cmbFrame.SelectedIndex;
                cmbFrame.ItemsSource = null;
                cmbFrame.ItemsSource = fvList;

                cmbFrame.SelectedIndex = i;
                cmbFrame.Items.Refresh();
            }

            // SetSupportComboList rebuilds the support type items; the index is read before the
            // rebuild and reapplied after it.
            if (cmbSupportType.Items.Count > 0)
            {
                int i = cmbSupportType.SelectedIndex;
                SetSupportComboList();
                cmbSupportType.SelectedIndex = -1;
                cmbSupportType.Items.Refresh();
                cmbSupportType.SelectedIndex = i;
                cmbSupportType.Items.Refresh();
            }

            if (cmbPanel.Items.Count > 0)
            {
                // InitPanelCombo rebuilds the panel items between saving and restoring the
                // selected index.
                int selectedPanel = cmbPanel.SelectedIndex;
                InitPanelCombo();
                cmbPanel.SelectedIndex = -1;
                cmbPanel.Items.Refresh();
                cmbPanel.SelectedIndex = selectedPanel;
                cmbPanel.Items.Refresh();
            }


            if (cmbJointsFill.Items.Count > 0)
            {
                // PopulateJoints rebuilds the fill options; the selected index is kept across the
                // rebuild.
                int i = cmbJointsFill.SelectedIndex;
                PopulateJoints();
                cmbJointsFill.SelectedIndex = -1;
                cmbJointsFill.Items.Refresh();
                cmbJointsFill.SelectedIndex = i;
                cmbJointsFill.Items.Refresh();
            }

            if (cmbJointsVisibility.Items.Count > 0)
            {
                // The visibility combo is not rebuilt; its selection is only cleared and restored
                // so the display refreshes.
                int i = cmbJointsVisibility.SelectedIndex;
                cmbJointsVisibility.SelectedIndex = -1;
                cmbJointsVisibility.Items.Refresh();
                cmbJointsVisibility.SelectedIndex = i;
                cmbJointsVisibility.Items.Refresh();
            }
        }

        #endregion Private Method

        #region Authorization

        /// <summary>
        /// Enables or disables the support inputs of the selected zone. It first checks the support
        /// type combo, then the zone's isNull flag and input mode, and then a table chosen by frame
        /// type and support type. It ends by running UpdateGUIInputs and the opacity pass on
        /// MUFgrid.
        /// </summary>
        private void SupportInputAbilitation()
        {
            // A null SelectedValue skips this test and goes on to the per-input rules. A value
            // that is not integer text makes int.Parse throw a FormatException.
            if ((cmbSupportType.SelectedValue != null))
            {
                // A negative value such as -1 disables the three support groups and returns at
                // once, so neither UpdateGUIInputs nor the opacity pass runs on that path.
                if (int.Parse(cmbSupportType.SelectedValue.ToString()) < 0)
                {
                    grpSupportGeometry.IsEnabled = false;
                    grpSupportLeverArm.IsEnabled = false;
                    grpSupportDefinition.IsEnabled = false;
                    return;
                }
                else
                {
                    // A value of zero or more re-enables the three groups before the per-input
                    // rules below run.
                    grpSupportGeometry.IsEnabled = true;
                    grpSupportLeverArm.IsEnabled = true;
                    grpSupportDefinition.IsEnabled = true;
                }
            }

            // For a null zone all eight inputs are disabled. The three groups keep the state given
            // by the combo test above.
            if (projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].isNull)
            {
                txtSupportNumbers.IsEnabled = false;
                txtSupportSpacingBeams.IsEnabled = false;
                txtSupportGeometryW.IsEnabled = false;
                txtSupportGeometryH.IsEnabled = false;
                txtSupportSpacingAnchors.IsEnabled = false;
                txtSupportSpacingAnchors2.IsEnabled = false;
                txtSupportTorsionEccentricity.IsEnabled = false;
                chkSupportLeverArm.IsEnabled = false;
            }
            else
            {
                //nel caso la zona non sia nulla
                chkSupportLeverArm.IsEnabled = true;

                // The radio buttons decide which of count and spacing can be edited: free input
                // enables both, number input only the count, spacing input only the spacing. If
                // none is checked, both boxes keep their previous state.
                if (rdbSupportFreeInput.IsChecked == true)
                {
                    txtSupportNumbers.IsEnabled = true;
                    txtSupportSpacingBeams.IsEnabled = true;
                }
                else if (rdbSupportNumberInput.IsChecked == true)
                {
                    txtSupportNumbers.IsEnabled = true;
                    txtSupportSpacingBeams.IsEnabled = false;
                }
                else if (rdbSupportSpacingInput.IsChecked == true)
                {
                    txtSupportNumbers.IsEnabled = false;
                    txtSupportSpacingBeams.IsEnabled = true;
                }

                // V1 and V2 frames use this table and every other frame type uses the one below.
                // In both tables width and height are always enabled, and torsion eccentricity
                // only for the two NSYM types. The tables differ only in which anchor spacing box
                // is open.
                if ((projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.type == FrameType.V1) || (projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.type == FrameType.V2))
                {
                    // A support type outside these four cases leaves the geometry inputs exactly
                    // as they were before this call.
                    switch (projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support.type)
                    {
                        case SupportType.SYM_M:
                            txtSupportGeometryW.IsEnabled = true;
                            txtSupportGeometryH.IsEnabled = true;
                            txtSupportSpacingAnchors.IsEnabled = true;
                            txtSupportSpacingAnchors2.IsEnabled = true;
                            txtSupportTorsionEccentricity.IsEnabled = false;
                            break;
                        case SupportType.SYM_S:
                            txtSupportGeometryW.IsEnabled = true;
                            txtSupportGeometryH.IsEnabled = true;
                            txtSupportSpacingAnchors.IsEnabled = true;
                            txtSupportSpacingAnchors2.IsEnabled = false;
                            txtSupportTorsionEccentricity.IsEnabled = false;
                            break;
                        case SupportType.NSYM_M:
                            txtSupportGeometryW.IsEnabled = true;
                            txtSupportGeometryH.IsEnabled = true;
                            txtSupportSpacingAnchors.IsEnabled = false;
                            txtSupportSpacingAnchors2.IsEnabled = true;
                            txtSupportTorsionEccentricity.IsEnabled = true;
                            break;
                        case SupportType.NSYM_S:
                            txtSupportGeometryW.IsEnabled = true;
                            txtSupportGeometryH.IsEnabled = true;
                            txtSupportSpacingAnchors.IsEnabled = false;
                            txtSupportSpacingAnchors2.IsEnabled = false;
                            txtSupportTorsionEccentricity.IsEnabled = true;
                            break;
                    }
                }
                else
                {
                    // Compared with the table above, SYM_S and NSYM_M swap which anchor spacing
                    // box is enabled. For example, SYM_S opens txtSupportSpacingAnchors under V1
                    // but txtSupportSpacingAnchors2 under H1. SYM_M and NSYM_S match in both
                    // tables.
                    switch (projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support.type)
                    {
                        case SupportType.SYM_M:
                            txtSupportGeometryW.IsEnabled = true;
                            txtSupportGeometryH.IsEnabled = true;
                            txtSupportSpacingAnchors.IsEnabled = true;
                            txtSupportSpacingAnchors2.IsEnabled = true;
                            txtSupportTorsionEccentricity.IsEnabled = false;
                            break;
                        case SupportType.SYM_S:
                            txtSupportGeometryW.IsEnabled = true;
                            txtSupportGeometryH.IsEnabled = true;
                            txtSupportSpacingAnchors.IsEnabled = false;
                            txtSupportSpacingAnchors2.IsEnabled = true;
                            txtSupportTorsionEccentricity.IsEnabled = false;
                            break;
                        case SupportType.NSYM_M:
                            txtSupportGeometryW.IsEnabled = true;
                            txtSupportGeometryH.IsEnabled = true;
                            txtSupportSpacingAnchors.IsEnabled = true;
                            txtSupportSpacingAnchors2.IsEnabled = false;
                            txtSupportTorsionEccentricity.IsEnabled = true;
                            break;
                        case SupportType.NSYM_S:
                            txtSupportGeometryW.IsEnabled = true;
                            txtSupportGeometryH.IsEnabled = true;
                            txtSupportSpacingAnchors.IsEnabled = false;
                            txtSupportSpacingAnchors2.IsEnabled = false;
                            txtSupportTorsionEccentricity.IsEnabled = true;
                            break;
                    }
                }
            }
            // Runs after every enabled state is final, so the opacity pass reads the new states.
            UpdateGUIInputs();
            SetElementsOpacity(MUFgrid);
        }

        /// <summary>
        /// Fades controls by their enabled state, walking grids recursively. Disabled text boxes
        /// drop to 0.2 and disabled buttons to 0.2, while enabled ones go back to 1. Labels, radio
        /// buttons, combos and check boxes are not changed.
        /// </summary>
        private void SetElementsOpacity(Grid grd)
        {
            // Only direct children of a Grid are visited. Controls inside other panel types are
            // reached only through the grid fields named in the GroupBox case.
            foreach (UIElement uiElem in grd.Children)
            {
                if (uiElem is TextBox)
                {
                    TextBox tb = (TextBox)uiElem;
                    if (!tb.IsEnabled)
                    {
                        tb.Opacity = 0.2;
                        // These four frame beam boxes and the two support boxes below stay at 0.8
                        // when disabled, so they read darker than other disabled boxes at 0.2.
                        if (tb.Name.Equals("txtFrameBeamsNumber") || tb.Name.Equals("txtFrameBeamsNumber2") ||
                            tb.Name.Equals("txtFrameBeamsSpacing") || tb.Name.Equals("txtFrameBeamsSpacing2"))
                        {
                            tb.Opacity = 0.8;
                        }

                        if (tb.Name.Equals("txtSupportSpacingBeams") || tb.Name.Equals("txtSupportNumbers"))
                        {
                            tb.Opacity = 0.8;
                        }
                    }
                    else
                    {
                        // Enabled boxes always return to full opacity, which undoes dimming from
                        // an earlier pass.
                        tb.Opacity = 1;
                    }
                }
                else if (uiElem is Grid)
                {
                    Grid g = (Grid)uiElem;
                    SetElementsOpacity(g);
                }
                else if (uiElem is GroupBox)
                {
                    // A GroupBox's own content is not walked. Only these five names are mapped to
                    // their grid fields, and any other GroupBox is skipped.
                    switch (((GroupBox)uiElem).Name)
                    {
                        case "grpZone":
                            SetElementsOpacity(grdZone);
                            break;
                        case "grpFrame":
                            SetElementsOpacity(grdFrame);
                            break;
                        case "grpSupport":
                            SetElementsOpacity(grdSupport);
                            break;
                        case "grpWind":
                            SetElementsOpacity(grdWind);
                            break;
                        case "grpPanel":
                            SetElementsOpacity(grdPanel);
                            break;
                    }
                }
                else if (uiElem is Button)
                {
                    Button btn = (Button)uiElem;
                    // Buttons follow the same 1 or 0.2 rule as text boxes, with no exceptions by
                    // name.
                    if (btn.IsEnabled)
                    {
                        btn.Opacity = 1;
                    }
                    else
                    {
                        btn.Opacity = 0.2;
                    }
                }
            }
        }

        #endregion

        #region ViewOnly: Calculations and Reset

        /// <summary>
        /// Writes default values to the support for its type, choosing the orientation from the
        /// frame type. H1 and H2 count as horizontal and every other frame type as the other
        /// orientation. It then refreshes the input controls.
        /// </summary>
        private void ClearSupportInputs(Support support, FrameType frameType)
        {
            // Count and spacing are zeroed for every support type. A type outside the four cases
            // below gets no other change.
            support.n_support = 0;
            support.ss = 0;

            switch (support.type)
            {
                // SYM_S uses a 100 by 100 plate and no eccentricity. H1 or H2 gives s1 = 0 and s2
                // = 150; any other frame type swaps them to s1 = 150 and s2 = 0.
                case SupportType.SYM_S:
                    support.plateWidth = 100;
                    support.plateHeight = 100;
                    support.et = 0;

                    if (frameType == FrameType.H1 || frameType == FrameType.H2)
                    {
                        support.s1 = 0;
                        support.s2 = 150;
                    }
                    else
                    {
                        support.s1 = 150;
                        support.s2 = 0;
                    }
                    break;

                // For H1 or H2 the plate is 200 wide and 100 high, with s1 = 100 and s2 = 150.
                // Other frame types mirror this to 100 by 200, with s1 = 150 and s2 = 100.
                case SupportType.SYM_M:
                    support.et = 0;
                    if (frameType == FrameType.H1 || frameType == FrameType.H2)
                    {
                        support.plateWidth = 200;
                        support.plateHeight = 100;
                        support.s1 = 100;
                        support.s2 = 150;
                    }
                    else
                    {
                        support.plateWidth = 100;
                        support.plateHeight = 200;
                        support.s1 = 150;
                        support.s2 = 100;
                    }
                    break;

                // NSYM_S ignores the frame type: both spacings are 0 and only et is set, to 100.
                case SupportType.NSYM_S:
                    support.s1 = 0;
                    support.s2 = 0;
                    support.plateWidth = 100;
                    support.plateHeight = 100;
                    support.et = 100;
                    break;

                // NSYM_M keeps one anchor spacing of 100 along the long plate side. H1 or H2 gives
                // 200 by 100 with s1 = 100; other types give 100 by 200 with s2 = 100. Both set et
                // = 100.
                case SupportType.NSYM_M:
                    if (frameType == FrameType.H1 || frameType == FrameType.H2)
                    {
                        support.plateWidth = 200;
                        support.plateHeight = 100;
                        support.et = 100;
                        support.s1 = 100;
                        support.s2 = 0;
                    }
                    else
                    {
                        support.plateWidth = 100;
                        support.plateHeight = 200;
                        support.et = 100;
                        support.s1 = 0;
                        support.s2 = 100;
                    }
                    break;
            }

            // Runs after the defaults are written, so the inputs show the new values.
            UpdateGUIInputs();
        }

        /// <summary>
        /// Refreshes the output labels, help text, status bar, null button and help image for the
        /// selected zone. It works between a CmToM and an MToCm call.
        /// </summary>
        private void UpdateGUIOutputs()
        {

            #region Sync Number <-> Unit
            // CmToM(false) runs first and MToCm(false) runs last, so every write in between sits
            // between the two calls. New steps should keep that bracket.
            CmToM(false);

            #endregion

            // The indexes are zero-based, so the labels add 1: column index 0 shows as 1.
            lblSelectedColumn.Content = (selectedColumn + 1);
            lblZoneIndexG.Content = (selectedZone + 1);

            // Panel weight and eccentricity are shown as stored, with no unit or rounding added
            // here.
            lblPanelWeight.Content = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].panel.weight;
            lblPanelEccentricity.Content = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].panel.eccentricity;

            UpdateHelpTxt();
            UpdateStatusBar();

            // set imbasa null button
            if (projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].isNull)
                btnSetNull.Content = Helper.Helper.getWords("1262");
            else
                btnSetNull.Content = Helper.Helper.getWords("762");

            MToCm(false);
            // Called with no argument, so UpdateImages picks the picture from the visible page
            // rather than a focused support area.
            UpdateImages();

        }

        /// <summary>
        /// Clears the help box and writes the text for the first visible page, checked in this
        /// order: geometry, base material, frame, support, loads. Each branch returns, so at most
        /// one text is added. If none of the five groups is visible, the box stays empty.
        /// </summary>
        private void UpdateHelpTxt()
        {
            txtHelp.Document.Blocks.Clear();
            // Alignment is set on the document after clearing, so text appended below is
            // justified.
            txtHelp.Document.TextAlignment = TextAlignment.Justify;
            
            if (grpGeometry.Visibility == Visibility.Visible)
            {
                txtHelp.AppendText(Helper.Helper.getWords("1123"));
                return;
            }

            if (grpBaseMaterial.Visibility == Visibility.Visible)
            {
                txtHelp.AppendText(Helper.Helper.getWords("1124"));
                return;
            }

            if (grpFrame.Visibility == Visibility.Visible)
            {
                txtHelp.AppendText(Helper.Helper.getWords("1125"));
                return;
            }

            if (grpSupport.Visibility == Visibility.Visible)
            {
                txtHelp.AppendText(Helper.Helper.getWords("1126"));
                return;
            }

            if (grpLoads.Visibility == Visibility.Visible)
            {
                txtHelp.AppendText(Helper.Helper.getWords("1127"));
                return;
            }            
        }

        /// <summary>
        /// Updates the filter indicator and the status bar fields for the selected zone. It is
        /// public and reads the same zone indexes as the other refresh methods.
        /// </summary>
        public void UpdateStatusBar()
        {
            Zone zone = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone];

            // When the filter is active, its label and a green LED are shown; otherwise both are
            // hidden and the label text is left as it was.
            if (projectData.Filter.Active)
            {
                lblFilterStatus.Visibility = Visibility.Visible;
                ledFilterStatus.Visibility = Visibility.Visible;
                lblFilterStatus.Content = Helper.Helper.getWords("124") + ": " + Helper.Helper.getWords("474");
                ledFilterStatus.Fill = new SolidColorBrush(Colors.Green);
            }
            else
            {
                lblFilterStatus.Visibility = Visibility.Hidden;
                ledFilterStatus.Visibility = Visibility.Hidden;
            }

            // The filter indicator above is updated even for an unselected zone; in that case the
            // five bar labels are blanked and the method stops.
            if (!zone.isSelected)
            {
                lblBarSupportType.Content = string.Empty;
                lblBarFrameType.Content = string.Empty;
                lblBarFrameSpacing.Content = string.Empty;
                lblBarColIndex.Content = string.Empty;
                lblBarZoneIndex.Content = string.Empty;
                return;
            }

            lblBarColIndex.Content = selectedColumn + 1;
            lblBarZoneIndex.Content = selectedZone + 1;

            // A negative frame type leaves the frame name blank; zero or more shows the frame's
            // name.
            if ((int)zone.frame.type >= 0)
            {
                lblBarFrameType.Content = zone.frame.name.ToString();
            }
            else
            {
                lblBarFrameType.Content = "";
            }

            // H1 shows only s2 and V1 only s1, while V2 and H2 show both. For example, V2 with s1
            // = 50 and s2 = 60 shows 50 - 60 cm. Any other type blanks the field.
            switch(zone.frame.type)                
            {
                case FrameType.H1:
                    lblBarFrameSpacing.Content = zone.frame.s2 + " cm";//Horizontal_beams;
                    break;
                case FrameType.V1:
                    lblBarFrameSpacing.Content = zone.frame.s1 + " cm";//Vertical_collar;

                    break;
                case FrameType.V2:
                    lblBarFrameSpacing.Content = zone.frame.s1 + " - " + zone.frame.s2 + " cm";//Vertical_beams;
                    break;
                case FrameType.H2:
                    lblBarFrameSpacing.Content = zone.frame.s1 + " - " + zone.frame.s2+ " cm";//Horizontal_collar;
                    break;
                default:
                    lblBarFrameSpacing.Content = "";
                    break;
            }

            // The type is compared as an int, so any value outside the four members, including
            // negatives, falls to default and blanks the label.
            switch ((int)zone.support.type)
            {

                case (int)SupportType.SYM_M:
                    lblBarSupportType.Content = Helper.Helper.getWords("905");
                    break;
                case (int)SupportType.SYM_S:
                    lblBarSupportType.Content = Helper.Helper.getWords("904");
                    break;
                case (int)SupportType.NSYM_M:
                    lblBarSupportType.Content = Helper.Helper.getWords("903");
                    break;
                case (int)SupportType.NSYM_S:
                    lblBarSupportType.Content = Helper.Helper.getWords("902");
                    break;
                default:
                    lblBarSupportType.Content = "";
                    break;
            }
        }

        /// <summary>
        /// Sets the help image from the zone's frame and support types. With no argument the
        /// visible page decides the image; with a focused area, the text of that argument decides
        /// it.
        /// </summary>
        private void UpdateImages(string focusedSupportArea = "")
        {
            Zone zone = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone];
            // The image group is made visible first, and only the geometry page hides it again.
            grpImageHelp.Visibility = Visibility.Visible;

            // On the frame page the picture follows the frame type. On other pages, or for a frame
            // type outside H1, H2, V1 and V2, the previous image stays.
            if (focusedSupportArea.Length == 0)
            {
                if (grpGeometry.Visibility == Visibility.Visible)
                {
                    grpImageHelp.Visibility = Visibility.Hidden;
                    return;
                }

                if (grpFrame.Visibility == Visibility.Visible)
                {
                    switch (zone.frame.type)
                    {
                        case FrameType.H1:
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Frame_H1);
                            break;
                        case FrameType.H2:
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Frame_H2);
                            break;
                        case FrameType.V1:
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Frame_V1);
                            break;
                        case FrameType.V2:
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Frame_V2);
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                // The focused area is matched as a case-sensitive substring. Text containing
                // Definition gets a spacing image, other text without LeverArm gets a support
                // image, and text containing LeverArm leaves the current image.
                if (focusedSupportArea.Contains("Definition"))
                {

                    // H1 and H2 use the H images; every other frame type, including an unset one,
                    // uses the V images. A support type outside the four checked leaves the image
                    // unchanged.
                    if (zone.frame.type == FrameType.H1 || zone.frame.type == FrameType.H2)
                    {
                        if (zone.support.type == SupportType.SYM_S)
                        {
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Support_spacing_H_1_1);
                        }
                        else if (zone.support.type == SupportType.SYM_M)
                        {
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Support_spacing_H_2_2);
                        }
                        else if (zone.support.type == SupportType.NSYM_S)
                        {
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Support_spacing_H_1);
                        }
                        else if (zone.support.type == SupportType.NSYM_M)
                        {
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Support_spacing_H_2);
                        }
                    }
                    else 
                    {
                        if (zone.support.type == SupportType.SYM_S)
                        {
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Support_spacing_V_1_1);
                        }
                        else if (zone.support.type == SupportType.SYM_M)
                        {
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Support_spacing_V_2_2);
                        }
                        else if (zone.support.type == SupportType.NSYM_S)
                        {
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Support_spacing_V_1);
                        }
                        else if (zone.support.type == SupportType.NSYM_M)
                        {
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Support_spacing_V_2);
                        }
                    }
                }
                else if(!focusedSupportArea.Contains("LeverArm"))
                {
                    // Same H or V split and the same four support types as the spacing images
                    // above, but it picks the support pictures instead.
                    if (zone.frame.type == FrameType.H1 || zone.frame.type == FrameType.H2)
                    {
                        if (zone.support.type == SupportType.SYM_S)
                        {
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Support_H_1_1);
                        }
                        else if (zone.support.type == SupportType.SYM_M)
                        {
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Support_H_2_2);
                        }
                        else if (zone.support.type == SupportType.NSYM_S)
                        {
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Support_H_1);
                        }
                        else if (zone.support.type == SupportType.NSYM_M)
                        {
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Support_H_2);
                        }
                    }
                    else
                    {
                        if (zone.support.type == SupportType.SYM_S)
                        {
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Support_V_1_1);
                        }
                        else if (zone.support.type == SupportType.SYM_M)
                        {
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Support_V_2_2);
                        }
                        else if (zone.support.type == SupportType.NSYM_S)
                        {
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Support_V_1);
                        }
                        else if (zone.support.type == SupportType.NSYM_M)
                        {
                            imgHelp.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.Support_V_2);
                        }
                    }
                }
            }

        }
        #endregion
    }
}
