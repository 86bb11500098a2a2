/*
 * Part of the main window: it sets up the window's look at start-up and drives the input panel for
 * the selected zone of the coverage area. Most methods share projectData and the
 * selectedColumn/selectedZone pair, which pick the Zone being edited. The radio-button handlers
 * first enable or disable text boxes by input mode and frame type, then zero the unused boxes and
 * push them into the project through UpdateProjectData. The beam and support calculators derive a
 * count from a spacing or a spacing from a count between CmToM(false) and MToCm(false), then
 * refresh the form with UpdateGUIInputs. UpdateMacroData applies an edited overall size to the
 * outer rectangle and to the last column or bottom zones, and the closing handler chooses what to
 * save before the window closes.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Drawing = System.Drawing;
using Microsoft.Win32;
using ZALNERIA.ACP;
using ZALNERIA.Project;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Input;
using System.Windows.Media.Imaging;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics.Contracts;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Settings;
using Newtonsoft.Json;
using System.Drawing.Drawing2D;
using System.Linq;



namespace ZALNERIA
{
    /// <summary>
    /// IlMainWindow contiene la barra dei menu che permette di 
    /// creare un nuovo progetto, aprirne uno (.zaldetix.db), salvare,
    /// scegliere se stampare il dettaglio di calcolo ed effettuare
    /// la verifica di tutte le zone in un'unica soluzione.
    /// Cliccando su uno dei punti che identificano le zone, presenti
    /// sul grafico della copertura ,si potrà decidere se verificare
    /// una zona (generando così il dettaglio di calcolo) oppure se 
    /// eliminarla o visualizzarne le specifiche.
    /// La barra dei menu è sempre presente.
    /// La finestra quadrata in alto mostra l’area da coprire e 
    /// per ogni zona viene riportata la percentuale di lavoro svolto.
    /// Nella tabella è possibile specificare:
    ///•	lo schema di calcolo da usare per le verifiche.
    /// Cliccando sul pulsante relativo generare il dettaglio di calcolo;
    ///•	la classe del materiale da utilizzare per le verifiche;
    ///•	verifiche da attivare in generale
    /// Nella tabella è presente anche il pulsante di verifica di tutte le zone in un’unica soluzione.
    /// Il pulsante successivo consente di accedere alla schermata di generazione dei report relativi
    /// ai calcoli effettuati dal programma, senza doverli effettuarli singolarmente.
    /// Altre opzioni da attivare sono la viscosità del pannello (leggere la sezione Funzioni e pulsanti)
    /// e se si vuol fare conto dell’appoggio nel calcolo delle tensioni.
    /// Infine ci sono le caselle relative alla risoluzione dell’immagine di copertura da generare e
    /// quella di averla in bianco e nero o a colori.
    /// In basso è possibile:
    /// Visualizzare un report riguardante tutte le zone cliccando il pulsante Riassunto costruzione.
    /// Il riassunto costruzione riporta tutti i dati relativi alla copertura.
    /// Generare uno screenshot dell’area da coprire con relativo dimensionamento cliccando sul
    /// pulsante Screenshot.
    /// Modificare i layout mediante click su Layout
    /// Vedere le proprietà del progetto nella finestra detta (Vedi § -vedi Verifica)
    /// Creare un capitolato necessario per provvedere ad una gara d’appalto mediante il pulsante Capitolato
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Builds the start-up look: menu and screenshot icons pass through ImageBackgroundPolish
        /// and then become WPF images. The logo and intro pictures and their background colours are
        /// set only when the stored bytes are non-empty. The window icon is extracted on first use.
        /// The method ends by showing the intro image, hiding the WinForms host, choosing the
        /// geometry or zone group and clearing the material identity.
        /// </summary>
        private void SetItem()
        {
            // Colore icone menu principali
            mnuNew.Icon = new System.Windows.Controls.Image { Source = Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(Properties.Resources._new)) };
            mnuSave.Icon = new System.Windows.Controls.Image { Source = Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(Properties.Resources.disk)) };
            mnuOpen.Icon = new System.Windows.Controls.Image { Source = Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(Properties.Resources.open)) };
            mnuSettings.Icon = new System.Windows.Controls.Image { Source = Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(Properties.Resources.setting)) };
            mnuExit.Icon = new System.Windows.Controls.Image { Source = Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(Properties.Resources.Exit)) };
            btnScreenshot.Background = new ImageBrush(Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(Properties.Resources.camera1)));
            // An empty logo array leaves the logo image and its grid background as they are; the
            // background colour is taken from the logo bytes by GetLogoColor.
            if (programSettings.Logo.Length > 0)
            {
                System.Windows.Media.Imaging.BitmapImage logoBitmap = Helper.Helper.byteToBitmapImage(programSettings.Logo);
                imgCompanyLogo.Source = logoBitmap;
                System.Drawing.Color bgColor = Helper.Helper.GetLogoColor(programSettings.Logo);
                grdCompanyLogo.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bgColor.A, bgColor.R, bgColor.G, bgColor.B));
            }
            // Same handling as the logo: an empty intro array leaves the intro image unset and its
            // grid background unchanged.
            if (programSettings.Intro.Length > 0)
            {
                System.Windows.Media.Imaging.BitmapImage introBitmap = Helper.Helper.byteToBitmapImage(programSettings.Intro);
                imgIntro.Source = introBitmap;
                System.Drawing.Color bgIntroColor = Helper.Helper.GetIntroColor(programSettings.Intro);
                grdIntroImage.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(bgIntroColor.A, bgIntroColor.R, bgIntroColor.G, bgIntroColor.B));
            }
            // Estrazione icona per finestra
            if (!System.IO.File.Exists(Helper.Helper.MUunpackDirectory + "icon.ico"))
            {
                // The icon is written only when the file is missing, so later starts reuse it; the
                // path is built by plain string concatenation, so MUunpackDirectory has to end
                // with a path separator for the file check and the Uri to find the same file.
                Helper.Helper.ExtractIcon("ZALNERIA", Helper.Helper.MUunpackDirectory, 2);
            }
            // The icon is loaded through an absolute Uri built from the unpack folder path.
            Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(Helper.Helper.MUunpackDirectory + "icon.ico", UriKind.Absolute));
            // Start-up state: the intro picture covers the drawing host until a project is shown;
            // the closing handler reads this visibility to decide whether to ask about saving.
            imgIntro.Visibility = Visibility.Visible;
            winFormHost.Visibility = Visibility.Hidden;
            setVisibility();
            // reset all datamaterial to default
            projectData.material.ID = -1;
            projectData.material.concreteClass = "";
        }

        /// <summary>
        /// Shows the geometry group while geometryDefined is false and the zone group once it is
        /// true, so exactly one of the two groups is visible after each call.
        /// </summary>
        private void setVisibility()
        {
            if (geometryDefined == false)
            {
                grpZone.Visibility = Visibility.Hidden;
                grpGeometry.Visibility = Visibility.Visible;
            }
            else
            {
                grpZone.Visibility = Visibility.Visible;
                grpGeometry.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Turns the two "apply for all" buttons on only when there is more than one zone to copy
        /// to, and only when the source data exists. The frame button needs a frame name on the
        /// selected zone and the panel button needs a panel chosen in cmbPanel. With a single zone
        /// both buttons are turned off.
        /// </summary>
        private void ApplyForAllButtonsAbilitation()
        {
            // More than one zone exists if there are several columns or the first column holds
            // several zones; with one column, columnList[0] is read, so at least one column is
            // expected. Example: two columns of one zone each passes the first test alone.
            if (projectData.projectArea.columnList.Count > 1 || projectData.projectArea.columnList[0].zoneList.Count > 1)
            {
                // An empty frame name counts as "no frame", so the frame button is disabled;
                // opacity is refreshed only when a button is enabled.
                if (projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.name.Length > 0)
                {
                    btnApplyFrameForAll.IsEnabled = true;
                    SetElementsOpacity(grdFrame);
                }
                else
                {
                    btnApplyFrameForAll.IsEnabled = false;
                }
                if (cmbPanel.SelectedIndex >= 0)
                {
                    btnApplyLoadsForAll.IsEnabled = true;
                    SetElementsOpacity(grdPanel);
                }
                else
                {
                    btnApplyLoadsForAll.IsEnabled = false;
                }
            }
            else
            {
                btnApplyLoadsForAll.IsEnabled = false;
                btnApplyFrameForAll.IsEnabled = false;
            }
        }

        /// <summary>
        /// Records the direction of an input change: inputIncrement is true only when a is strictly
        /// greater than b. For a = 5, b = 3 it is true; for equal values it is false.
        /// </summary>
        private void setInputDirection(double a, double b)
        {
            if (a > b)
            {
                inputIncrement = true;
            }
            else
            {
                inputIncrement = false;
            }
        }



        /// <summary>
        /// Applies the overall width or height typed in metres to the outer rectangle, whose stored
        /// size is 100 times larger. Width is checked first, and height is only looked at when the
        /// width is unchanged, so if both boxes change, one call applies only the width. A
        /// non-numeric text makes double.Parse throw. Whatever happens to the rectangles,
        /// CheckMacro, UpdateGUIInputs and StartChecks(false) run at the end.
        /// </summary>
        private void UpdateMacroData()
        {
            if (projectData.projectArea.macroRect.GetWidth() != double.Parse(txtMacroWidth.Text) * 100)
            {
                // Growing the width: the whole difference goes to the last column and to every
                // zone in it, so the columns to its left keep their width. Example: stored 1000
                // and a typed 12 gives 1200, so delta = 200 is added to the last column and to
                // each of its zones.
                if (double.Parse(txtMacroWidth.Text) * 100 > projectData.projectArea.macroRect.GetWidth())
                {
                    double delta = double.Parse(txtMacroWidth.Text) * 100 - projectData.projectArea.macroRect.GetWidth();
                    //Resize Macrorect
                    projectData.projectArea.macroRect.UpdateRectangle(projectData.projectArea.macroRect.GetStartingPoint(), double.Parse(txtMacroWidth.Text) * 100, projectData.projectArea.macroRect.GetHeight());

                    // resize columnRect of last column
                    projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].columnRect.UpdateRectangle(projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].columnRect.GetStartingPoint(), projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].columnRect.GetWidth() + delta, projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].columnRect.GetHeight());

                    // resize zoneRect on the right
                    for (int i = 0; i < projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].zoneList.Count; i++)
                    {
                        projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].zoneList[i].zoneRect.UpdateRectangle(projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].zoneList[i].zoneRect.GetStartingPoint(), projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].zoneList[i].zoneRect.GetWidth() + delta, projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].zoneList[i].zoneRect.GetHeight());

                    }
                }
                else
                {
                    // Shrinking the width takes the difference from the last column only.
                    double delta = projectData.projectArea.macroRect.GetWidth() - double.Parse(txtMacroWidth.Text) * 100;
                    // The shrink is applied only if the last column keeps more than 80. Example:
                    // stored width 1000, typed 9 gives delta 100; a last column of 150 would drop
                    // to 50, so nothing is changed and the width stays at 1000.
                    if (projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].columnRect.GetWidth() - delta > 80)
                    {
                        //Resize Macrorect
                        projectData.projectArea.macroRect.UpdateRectangle(projectData.projectArea.macroRect.GetStartingPoint(), double.Parse(txtMacroWidth.Text) * 100, projectData.projectArea.macroRect.GetHeight());

                        // resize columnRect of last column
                        projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].columnRect.UpdateRectangle(projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].columnRect.GetStartingPoint(), projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].columnRect.GetWidth() - delta, projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].columnRect.GetHeight());

                        // resize zoneRect on the right
                        for (int i = 0; i < projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].zoneList.Count; i++)
                        {
                            // Each zone of the last column loses the same delta as the column, so
                            // the zones stay as wide as their column.
                            projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].zoneList[i].zoneRect.UpdateRectangle(projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].zoneList[i].zoneRect.GetStartingPoint(), projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].zoneList[i].zoneRect.GetWidth() - delta, projectData.projectArea.columnList[projectData.projectArea.columnList.Count - 1].zoneList[i].zoneRect.GetHeight());
                        }
                    }
                }
            }
            else if (projectData.projectArea.macroRect.GetHeight() != double.Parse(txtMacroHeight.Text) * 100)
            {

                // Growing the height: every column gets taller, and in each column only the bottom
                // zone takes the extra height, so the zones above it keep their size.
                if (double.Parse(txtMacroHeight.Text) * 100 > projectData.projectArea.macroRect.GetHeight())
                {
                    double delta = double.Parse(txtMacroHeight.Text) * 100 - projectData.projectArea.macroRect.GetHeight();
                    //Resize Macrorect
                    projectData.projectArea.macroRect.UpdateRectangle(projectData.projectArea.macroRect.GetStartingPoint(), projectData.projectArea.macroRect.GetWidth(), double.Parse(txtMacroHeight.Text) * 100);

                    //trasla tutte le colonne
                    for (int j = 0; j < projectData.projectArea.columnList.Count; j++)
                    {
                        // resize columnRect of all columns
                        projectData.projectArea.columnList[j].columnRect.UpdateRectangle(projectData.projectArea.columnList[j].columnRect.GetStartingPoint(), projectData.projectArea.columnList[j].columnRect.GetWidth(), projectData.projectArea.columnList[j].columnRect.GetHeight() + delta);
                        // resize zoneRect on the bottom
                        projectData.projectArea.columnList[j].zoneList[projectData.projectArea.columnList[j].zoneList.Count - 1].zoneRect.UpdateRectangle(projectData.projectArea.columnList[j].zoneList[projectData.projectArea.columnList[j].zoneList.Count - 1].zoneRect.GetStartingPoint(), projectData.projectArea.columnList[j].zoneList[projectData.projectArea.columnList[j].zoneList.Count - 1].zoneRect.GetWidth(), projectData.projectArea.columnList[j].zoneList[projectData.projectArea.columnList[j].zoneList.Count - 1].zoneRect.GetHeight() + delta);
                    }
                }
                else if (projectData.projectArea.macroRect.GetHeight() > double.Parse(txtMacroHeight.Text) * 100)
                {
                    // Shrinking the height mirrors the growth case, taking delta from every column
                    // and from each column's bottom zone.
                    double delta = projectData.projectArea.macroRect.GetHeight() - double.Parse(txtMacroHeight.Text) * 100;
                    // A shrink is applied only if every column's bottom zone, which absorbs it,
                    // keeps more than 80 cm.
                    if (projectData.projectArea.columnList.TrueForAll(c => c.zoneList[c.zoneList.Count - 1].zoneRect.GetHeight() - delta > 80))
                    {
                        //Resize Macrorect
                        projectData.projectArea.macroRect.UpdateRectangle(projectData.projectArea.macroRect.GetStartingPoint(), projectData.projectArea.macroRect.GetWidth(), double.Parse(txtMacroHeight.Text) * 100);

                        //trasla tutte le colonne
                        for (int j = 0; j < projectData.projectArea.columnList.Count; j++)
                        {
                            // resize columnRect of all columns
                            projectData.projectArea.columnList[j].columnRect.UpdateRectangle(projectData.projectArea.columnList[j].columnRect.GetStartingPoint(), projectData.projectArea.columnList[j].columnRect.GetWidth(), projectData.projectArea.columnList[j].columnRect.GetHeight() - delta);
                            // resize zoneRect on the bottom
                            projectData.projectArea.columnList[j].zoneList[projectData.projectArea.columnList[j].zoneList.Count - 1].zoneRect.UpdateRectangle(projectData.projectArea.columnList[j].zoneList[projectData.projectArea.columnList[j].zoneList.Count - 1].zoneRect.GetStartingPoint(), projectData.projectArea.columnList[j].zoneList[projectData.projectArea.columnList[j].zoneList.Count - 1].zoneRect.GetWidth(), projectData.projectArea.columnList[j].zoneList[projectData.projectArea.columnList[j].zoneList.Count - 1].zoneRect.GetHeight() - delta);
                        }
                    }
                }
            }

            // Runs on every path, including when a shrink was refused and the stored size did not
            // change.
            CheckMacro(projectData.projectArea.macroRect.GetHeight());
            UpdateGUIInputs();
            StartChecks(false);
        }

        /// <summary>
        /// Handles the window closing. While the intro image is hidden, the user is asked whether
        /// to save: Yes saves the project and closes only if the save dialog returns OK, No closes
        /// without saving the project, and Cancel keeps the window open. With the intro still
        /// visible, only the settings are saved and the window layout is not recorded.
        /// </summary>
        private void ZALNERIAHome_Closing(object sender, CancelEventArgs e)
        {
            if (imgIntro.Visibility == Visibility.Hidden)
            {
                // The message and title come from the word table by key; the inline comments show
                // the Italian text.
                switch (System.Windows.MessageBox.Show(Helper.Helper.getWords("894")/*"Salvare il progetto prima di chiudere?"*/, Helper.Helper.getWords("156")/*"Salva"*/, MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation))
                {
                    case MessageBoxResult.Yes:
                        // A save that does not return OK, such as a cancelled dialog, also cancels
                        // the close, so the user does not lose the project by dismissing the save
                        // dialog.
                        if (SaveProject() == System.Windows.Forms.DialogResult.OK)
                        {
                            // The layout is copied into userSettings before SaveSettings runs, so
                            // the saved settings include the current size, position and state.
                            SaveWindowLayout();
                            SaveSettings();
                            // When the program was started automatically, the whole application is
                            // shut down; otherwise only the other suite windows are closed through
                            // CloseSuite.
                            if (!automaticStart) CloseSuite();
                            else System.Windows.Application.Current.Shutdown();
                        }
                        else e.Cancel = true;
                        break;
                    case MessageBoxResult.No:
                        // Same closing steps as the Yes branch, without saving the project.
                        SaveWindowLayout();
                        SaveSettings();
                        if (!automaticStart) CloseSuite();
                        else System.Windows.Application.Current.Shutdown();
                        break;
                    case MessageBoxResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
            else
            {
                // No project is on screen in this branch, so there is no save question and no
                // layout is recorded.
                SaveSettings();
                if (!automaticStart) CloseSuite();
                else System.Windows.Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Copies the window's size, position and state into userSettings; the double sizes are
        /// truncated to whole pixels by the int casts.
        /// </summary>
        private void SaveWindowLayout()
        {
            userSettings.FormSize = new System.Drawing.Size((int)Width, (int)Height);
            userSettings.FormLocation = new System.Drawing.Point((int)Left, (int)Top);
            userSettings.WindowState = WindowState;
        }

        /// <summary>
        /// Closes every window whose Name contains "ZALNERIA", except this one. This window is already
        /// closing through the normal event.
        /// </summary>
        private void CloseSuite()
        {
            foreach (System.Windows.Window window in System.Windows.Application.Current.Windows)
            {
                // The name test is case-sensitive, and this window is skipped by its exact name.
                if (window.Name.Contains("ZALNERIA") && !window.Name.Equals("ZALNERIAHome"))
                {
                    window.Close();
                }
            }
        }

        /// <summary>
        /// Puts the project material back to its defaults: category A, filled joints, thickness
        /// 300, and the same cleared ID and concrete class that SetItem sets. UpdateInputs uses
        /// category A with a negative ID as the case in which the concrete class is shown in
        /// cmbConcrete.
        /// </summary>
        private void SetDefaultBaseMaterial()
        {
            projectData.material.category = Category.A;
            projectData.material.joints_type = Joints.FILLED;
            projectData.material.thickness = 300;
            projectData.material.ID = -1;
            projectData.material.concreteClass = "";
        }

        /// <summary>
        /// Radio-button handler shared by the three support input modes; opacity is refreshed on
        /// MUFgrid after the boxes change state.
        /// </summary>
        private void rdbSupportInput(object sender, RoutedEventArgs e)
        {
            SelectSupportInput();
            SetElementsOpacity(MUFgrid);
        }

        /// <summary>
        /// Sets which support boxes can be typed in for the checked mode. Free input enables both
        /// boxes, number mode the count box, and spacing mode the spacing box. Number and spacing
        /// modes also enable the calculate button. For a null zone, nothing is enabled, but boxes
        /// already enabled in free mode are not turned off. After that, ResetSupportInputs zeroes
        /// every disabled box.
        /// </summary>
        private void SelectSupportInput()
        {
            // Free input disables the calculate button even for a null zone, because both values
            // are typed by hand.
            if (rdbSupportFreeInput.IsChecked.Value)
            {
                //Input tutti gli elementi necessari alla verifica dei carichi di esercizio
                //enabling all input items need to elaborate the data
                btnCalcSupport.IsEnabled = false;
                if (!projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].isNull)
                {
                    txtSupportSpacingBeams.IsEnabled = true;
                    txtSupportNumbers.IsEnabled = true;
                }
            }
            else if (rdbSupportNumberInput.IsChecked.Value)
            {
                //Input numero pilastrini
                if (!projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].isNull)
                {
                    btnCalcSupport.IsEnabled = true;
                    txtSupportNumbers.IsEnabled = true;
                }
                // The spacing box is disabled in number mode whatever the zone status, so the
                // reset that follows always zeroes it.
                txtSupportSpacingBeams.IsEnabled = false;
            }
            else if (rdbSupportSpacingInput.IsChecked.Value)
            {
                //Input interasse dei pilastrini
                if (!projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].isNull)
                {
                    btnCalcSupport.IsEnabled = true;
                }
                // The count box is disabled in spacing mode for every zone, so its value is reset
                // to 0 below.
                txtSupportNumbers.IsEnabled = false;
                if (!projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].isNull)
                {
                    txtSupportSpacingBeams.IsEnabled = true;
                }
            }
            // Must run after the enabled states are set, because the reset keys on IsEnabled.
            ResetSupportInputs();
        }

        /// <summary>
        /// Writes "0" into each disabled support box, leaves enabled boxes as typed, and then
        /// stores the form into the project through UpdateProjectData.
        /// </summary>
        private void ResetSupportInputs()
        {
            if (!txtSupportSpacingBeams.IsEnabled)
            {
                txtSupportSpacingBeams.Text = "0";
            }
            if (!txtSupportNumbers.IsEnabled)
            {
                txtSupportNumbers.Text = "0";
            }
            UpdateProjectData();
        }

        /// <summary>
        /// Derives the number of supports in the selected zone from their spacing. The spacing ss
        /// is divided by 100 while CmToM(false) is in effect and multiplied back afterwards, so the
        /// stored spacing keeps its scale. Only V1 and H1 frames are handled; for any other type
        /// n_support is left unchanged.
        /// </summary>
        private void CaclSupportNumber()
        {
            CmToM(false);
            projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support.ss = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support.ss / 100;
            if (projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.type == FrameType.V1)
            {
                // For V1 the reduced height is divided by the spacing and truncated, with no 1
                // added. Example: reduced height 6.0 and ss 0.8 give 7.5, so n_support = 7.
                projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support.n_support = (int)(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].calcReducedHeight(true) / projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support.ss);
            }
            else if (projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.type == FrameType.H1)
            {
                // For H1 the reduced base is used in the same way, for example 4.5 / 1.0 giving 4
                // supports.
                projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support.n_support = (int)(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].calcReducedBase(true) / projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support.ss);
            }
            // Undoes the scaling in reverse order, so ss returns to the value it had before the
            // call.
            MToCm(false);
            projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support.ss = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support.ss * 100;
            UpdateGUIInputs();
        }

        /// <summary>
        /// Inverse of CaclSupportNumber: the spacing is the reduced height (V1) or reduced base
        /// (H1) divided by n_support, rounded to two decimals before it is scaled back by 100.
        /// Example: 6.0 / 7 = 0.857, which is rounded to 0.86 and stored as 86. Other frame types
        /// leave ss as it was.
        /// </summary>
        private void CalcSupportSpacing()
        {
            // The zone is read once into oZoneData, and the edits below are made through it.
            Zone oZoneData = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone];
            CmToM(false);
            oZoneData.support.ss = oZoneData.support.ss / 100;
            if (oZoneData.frame.type == FrameType.V1)
            {
                oZoneData.support.ss = oZoneData.calcReducedHeight(true) / oZoneData.support.n_support;
                oZoneData.support.ss = Math.Round(oZoneData.support.ss, 2);
            }
            else if (oZoneData.frame.type == FrameType.H1)
            {
                oZoneData.support.ss = oZoneData.calcReducedBase(true) / oZoneData.support.n_support;
                oZoneData.support.ss = Math.Round(oZoneData.support.ss, 2);
            }
            MToCm(false);
            oZoneData.support.ss = oZoneData.support.ss * 100;
            UpdateGUIInputs();
        }

        /// <summary>
        /// Enables the frame beam boxes by input mode and frame type. The first pair of boxes
        /// (txtFrameBeamsNumber, txtFrameBeamsSpacing) is used for V1 and the second pair (the "2"
        /// boxes) for H1. Every other type uses both pairs. Free mode enables all boxes of the used
        /// pair, number mode only the count boxes, and spacing mode only the spacing boxes. The
        /// additional-verification group follows the frame's advancedInput flag in every case.
        /// </summary>
        private void SelectFrameInput()
        {
            Zone oZoneData = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone];

            // A null zone or a zone with no frame name gets every box and the calculate button
            // disabled, whatever mode is checked.
            if (oZoneData.isNull || oZoneData.frame.name == "")
            {
                txtFrameBeamsNumber.IsEnabled = false;
                txtFrameBeamsNumber2.IsEnabled = false;
                txtFrameBeamsSpacing.IsEnabled = false;
                txtFrameBeamsSpacing2.IsEnabled = false;
                btnCalcNBeams.IsEnabled = false;

            }
            else
            {
                // Free mode disables the calculate button, because count and spacing are both
                // typed.
                if (rdbFreeInput.IsChecked == true)
                {
                    //Input tutti gli elementi necessari alla verifica dei carichi di esercizio
                    //enabling all input items need to elaborate the data
                    btnCalcNBeams.IsEnabled = false;
                    if (oZoneData.frame.type == FrameType.H1) //le travi vanno in direzione x
                    {
                        txtFrameBeamsNumber.IsEnabled = false;
                        txtFrameBeamsSpacing.IsEnabled = false;
                        txtFrameBeamsNumber2.IsEnabled = true;
                        txtFrameBeamsSpacing2.IsEnabled = true;
                    }
                    else if (oZoneData.frame.type == FrameType.V1) //le travi vanno in direzione y
                    {
                        txtFrameBeamsNumber.IsEnabled = true;
                        txtFrameBeamsSpacing.IsEnabled = true;
                        txtFrameBeamsNumber2.IsEnabled = false;
                        txtFrameBeamsSpacing2.IsEnabled = false;
                    }
                    else //le travi vanno in tutte e due le direzioni
                    {
                        txtFrameBeamsNumber.IsEnabled = true;
                        txtFrameBeamsNumber2.IsEnabled = true;
                        txtFrameBeamsSpacing.IsEnabled = true;
                        txtFrameBeamsSpacing2.IsEnabled = true;
                    }
                }
                else if (rdbNumberInput.IsChecked == true)
                {
                    //Input numero travi da inserire nella verifica
                    //enabling items need to input beams numbers
                    btnCalcNBeams.IsEnabled = true;
                    // Number mode enables the calculate button and only the count boxes of the
                    // directions that the frame type uses.
                    if (oZoneData.frame.type == FrameType.H1) //le travi vanno in direzione x
                    {
                        txtFrameBeamsNumber.IsEnabled = false;
                        txtFrameBeamsSpacing.IsEnabled = false;
                        txtFrameBeamsNumber2.IsEnabled = true;
                        txtFrameBeamsSpacing2.IsEnabled = false;
                    }
                    else if (oZoneData.frame.type == FrameType.V1)
                    {
                        txtFrameBeamsNumber.IsEnabled = true;
                        txtFrameBeamsSpacing.IsEnabled = false;
                        txtFrameBeamsNumber2.IsEnabled = false;
                        txtFrameBeamsSpacing2.IsEnabled = false;
                    }
                    else
                    {
                        txtFrameBeamsNumber.IsEnabled = true;
                        txtFrameBeamsSpacing.IsEnabled = false;
                        txtFrameBeamsNumber2.IsEnabled = true;
                        txtFrameBeamsSpacing2.IsEnabled = false;
                    }
                }
                else if (rdbSpacingInput.IsChecked == true)
                {
                    //Input interasse travi da inserire nella verifica
                    //enabling items need to input beams spacing
                    btnCalcNBeams.IsEnabled = true;
                    // Spacing mode enables the calculate button and only the spacing boxes of the
                    // used directions.
                    if (oZoneData.frame.type == FrameType.H1) //le travi vanno in direzione x
                    {
                        txtFrameBeamsNumber.IsEnabled = false;
                        txtFrameBeamsSpacing.IsEnabled = false;
                        txtFrameBeamsNumber2.IsEnabled = false;
                        txtFrameBeamsSpacing2.IsEnabled = true;
                    }
                    else if (oZoneData.frame.type == FrameType.V1)
                    {
                        txtFrameBeamsNumber.IsEnabled = false;
                        txtFrameBeamsSpacing.IsEnabled = true;
                        txtFrameBeamsNumber2.IsEnabled = false;
                        txtFrameBeamsSpacing2.IsEnabled = false;
                    }
                    else
                    {
                        txtFrameBeamsNumber.IsEnabled = false;
                        txtFrameBeamsSpacing.IsEnabled = true;
                        txtFrameBeamsNumber2.IsEnabled = false;
                        txtFrameBeamsSpacing2.IsEnabled = true;
                    }
                }
            }
            // Checked outside the null/no-frame test, so the group can stay enabled for a zone
            // whose beam boxes are all disabled.
            if (oZoneData.frame.advancedInput)
            {
                grpAdditionalFramesVerification.IsEnabled = true;
            }
            else
            {
                grpAdditionalFramesVerification.IsEnabled = false;
            }
        }

        /// <summary>
        /// Unlike ResetSupportInputs, this zeroes all four frame boxes whether or not they are
        /// enabled, then stores them through UpdateProjectData.
        /// </summary>
        private void ResetFrameInput()
        {
            txtFrameBeamsNumber.Text = "0";
            txtFrameBeamsNumber2.Text = "0";
            txtFrameBeamsSpacing.Text = "0";
            txtFrameBeamsSpacing2.Text = "0";
            UpdateProjectData();
        }

        /// <summary>
        /// Enabled states are set first and the boxes zeroed second, so a newly chosen mode always
        /// starts from zero values.
        /// </summary>
        private void rdbFrameInput(object sender, RoutedEventArgs e)
        {
            SelectFrameInput();
            ResetFrameInput();
            SetElementsOpacity(MUFgrid);
        }

        /// <summary>
        /// Derives beam counts of the selected zone from the spacings s1 (x direction) and s2 (y
        /// direction). Both spacings are divided by 100 under CmToM(false) and restored afterwards,
        /// even for types that use only one of them. A zero spacing or an empty text box shows a
        /// message and leaves the counts unchanged.
        /// </summary>
        private void CalcBeamsN()
        {
            CmToM(false);
            projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s1 = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s1 / 100;
            projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s2 = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s2 / 100;
            switch (projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.type)
            {
                case FrameType.H1: //calcolo numero travi lungo y
                    // H1 count along y: 1 + truncated (reduced height / s2), counting a beam at
                    // each end. Example: 5.0 / 0.6 = 8.33, which gives n2 = 1 + 8 = 9.
                    if (projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s2 != 0)
                    {
                        if (txtFrameBeamsNumber.Text != "")
                            projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.n2 = 1 + (int)(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].calcReducedHeight(false) / projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s2);
                        else
                            System.Windows.MessageBox.Show("Compilare tutte le caselle");
                    }
                    else
                        System.Windows.MessageBox.Show("Inserire un numero valido");
                    break;
                case FrameType.H2: //calcolo numero travi lungo y e lungo x
                    if ((projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s1 != 0) && (projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s2 != 0))
                    {
                        if (txtFrameBeamsNumber.Text != "" && txtFrameBeamsNumber2.Text != "")
                        {
                            // H2 sets n2 the same way as H1.
                            projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.n2 = 1 + (int)(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].calcReducedHeight(false) / projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s2);
                            // n1 for H2 has no 1 added and divides the zone's full rectangle width
                            // instead of a reduced base. Example: width 6 and s1 1.5 give n1 = 4.
                            projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.n1 = (int)(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].zoneRect.GetWidth() / projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s1);
                        }

                        else
                            System.Windows.MessageBox.Show("Compilare tutte le caselle");
                    }
                    else
                        System.Windows.MessageBox.Show("Inserire un numero valido");

                    break;

                // V1 count along x: 1 + truncated (reduced base / s1), mirroring the H1 case on
                // the other axis.
                case FrameType.V1: //calcolo numero travi lungo x
                    if (projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s1 != 0)
                    {
                        if (txtFrameBeamsNumber.Text != "")
                            projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.n1 = 1 + (int)(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].calcReducedBase(false) / projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s1);
                        else
                            System.Windows.MessageBox.Show("Compilare tutte le caselle");
                    }
                    else
                        System.Windows.MessageBox.Show("Inserire un numero valido");
                    break;
                case FrameType.V2:
                    if ((projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s1 != 0) && (projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s2 != 0))
                    {
                        if (txtFrameBeamsNumber.Text != "" && txtFrameBeamsNumber2.Text != "")
                        {
                            projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.n1 = 1 + (int)(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].calcReducedBase(false) / projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s1);
                            // For V2, n2 uses the zone's full height with no 1 added, while n1
                            // follows the V1 formula.
                            projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.n2 = (int)(projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].zoneRect.GetHeight() / projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s2);
                        }

                        else
                            System.Windows.MessageBox.Show("Compilare tutte le caselle");
                    }
                    else
                        System.Windows.MessageBox.Show("Inserire un numero valido");
                    break;

                // Any other frame type changes no count; the spacings are still scaled and
                // restored below.
                default: //null
                    break;
            }
            // Restores s1 and s2 to their stored scale in the reverse order of the division at the
            // start.
            MToCm(false);
            projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s1 = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s1 * 100;
            projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s2 = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s2 * 100;
            UpdateGUIInputs();
        }

        /// <summary>
        /// Inverse of CalcBeamsN: each spacing is the span divided by (count - 1), rounded to two
        /// decimals, then scaled back by 100. Example: for H1, a reduced height of 5.0 with n2 = 11
        /// gives s2 = 0.5, stored as 50. A message is shown and nothing is changed if a needed
        /// count is not above 1 or a needed box is empty.
        /// </summary>
        private void CalcBeamsSpacing()
        {
            Zone oZoneData = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone];
            CmToM(false);
            oZoneData.frame.s1 = oZoneData.frame.s1 / 100;
            oZoneData.frame.s2 = oZoneData.frame.s2 / 100;

            switch (oZoneData.frame.type)
            {

                case FrameType.H1:  //calcolo interasse travi lungo y
                    // A count below two is rejected here, and the count is then divided by n - 1.
                    if (oZoneData.frame.n2 > 1)
                    {
                        if (txtFrameBeamsNumber2.Text != "")
                        {
                            // The n2 > 1 test above keeps this divisor at 1 or more.
                            oZoneData.frame.s2 = oZoneData.calcReducedHeight(false) / (oZoneData.frame.n2 - 1);
                            oZoneData.frame.s2 = Math.Round(oZoneData.frame.s2, 2);
                        }
                        else
                            System.Windows.MessageBox.Show("Compilare tutte le caselle");
                    }
                    else
                        System.Windows.MessageBox.Show("Inserire un numero valido");
                    break;
                case FrameType.H2:   //calcolo interasse travi lungo y e lungo x
                    if ((oZoneData.frame.n1 > 1) && (oZoneData.frame.n2 > 1))
                    {
                        if (txtFrameBeamsNumber.Text != "" && txtFrameBeamsNumber2.Text != "")
                        {
                            oZoneData.frame.s2 = oZoneData.calcReducedHeight(false) / (oZoneData.frame.n2 - 1);
                            oZoneData.frame.s2 = Math.Round(oZoneData.frame.s2, 2);
                            // For H2 the x spacing divides the zone's full width, not a reduced
                            // base, by n1 - 1.
                            oZoneData.frame.s1 = oZoneData.zoneRect.GetWidth() / (oZoneData.frame.n1 - 1);
                            oZoneData.frame.s1 = Math.Round(oZoneData.frame.s1, 2);
                        }
                        else
                            System.Windows.MessageBox.Show("Compilare tutte le caselle");
                    }
                    else
                        System.Windows.MessageBox.Show("Inserire un numero valido");
                    break;
                case FrameType.V1: //calcolo interasse travi lungo x
                    // V1 spacing along x: reduced base / (n1 - 1), for example 4.0 / (5 - 1) =
                    // 1.0.
                    if (oZoneData.frame.n1 > 1)
                    {
                        if (txtFrameBeamsNumber.Text != "")
                        {
                            oZoneData.frame.s1 = oZoneData.calcReducedBase(false) / (oZoneData.frame.n1 - 1);
                            oZoneData.frame.s1 = Math.Round(oZoneData.frame.s1, 2);
                        }
                        else
                            System.Windows.MessageBox.Show("Compilare tutte le caselle");
                    }
                    else
                        System.Windows.MessageBox.Show("Inserire un numero valido");
                    break;
                case FrameType.V2:
                    if ((oZoneData.frame.n1 > 1) && (oZoneData.frame.n2 > 1))
                    {
                        if (txtFrameBeamsNumber.Text != "" && txtFrameBeamsNumber2.Text != "")
                        {
                            oZoneData.frame.s1 = oZoneData.calcReducedBase(false) / (oZoneData.frame.n1 - 1);
                            oZoneData.frame.s1 = Math.Round(oZoneData.frame.s1, 2);
                            // For V2 the y spacing divides the zone's full height by n2 - 1, while
                            // s1 uses the reduced base.
                            oZoneData.frame.s2 = oZoneData.zoneRect.GetHeight() / (oZoneData.frame.n2 - 1);
                            oZoneData.frame.s2 = Math.Round(oZoneData.frame.s2, 2);
                        }
                        else
                            System.Windows.MessageBox.Show("Compilare tutte le caselle");
                    }
                    else
                        System.Windows.MessageBox.Show("Inserire un numero valido");
                    break;
                default: //null
                    break;
            }
            // Both spacings are multiplied back, including those the switch did not change, which
            // returns them to their stored scale.
            MToCm(false);
            oZoneData.frame.s1 = oZoneData.frame.s1 * 100;
            projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s2 = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].frame.s2 * 100;
            UpdateGUIInputs();
        }

        /// <summary>
        /// Toggles the null status of the zone at column c, zone z, and sets the caption of
        /// btnSetNull from the word table to match the new status.
        /// </summary>
        private void ChangeZoneStatus(int c, int z)
        {
            if (projectData.projectArea.columnList[c].zoneList[z].isNull == true)
            {
                projectData.projectArea.columnList[c].zoneList[z].isNull = false;
                btnSetNull.Content = Helper.Helper.getWords("762");
            }
            else
            {
                projectData.projectArea.columnList[c].zoneList[z].isNull = true;
                btnSetNull.Content = Helper.Helper.getWords("1262");
            }
        }

        /// <summary>
        /// Copies project values into the form controls. Material class, verification flags,
        /// support type, frame and panel are each selected in their own control. The lever-arm
        /// flag, frame and panel are read from the first zone of the first column, while the
        /// support type comes from the selected zone.
        /// </summary>
        private void UpdateInputs()
        {
            // The concrete class is selected only for category A with a negative ID, the state set
            // by SetDefaultBaseMaterial.
            if (projectData.material.category == Category.A && projectData.material.ID < 0)
            {
                cmbConcrete.SelectedItem = projectData.material.concreteClass;
            }

            chkElasticDeflection.IsChecked = projectData.frameElasticDeflectionVerification;
            chkBendingResistance.IsChecked = projectData.frameBendingResistanceVerification;
            chkSupportLeverArm.IsChecked = projectData.projectArea.columnList[0].zoneList[0].support.hasLeverArm;

            // Selects the support type item whose supportType, parsed from text as an integer and
            // cast to SupportType, equals the zone's type; if several match, the last one stays
            // selected.
            SupportType oSupportType = projectData.projectArea.columnList[selectedColumn].zoneList[selectedZone].support.type;
            foreach (var item in cmbSupportType.Items)
            {
                if (item is SupportView)
                {
                    SupportView tmp = (SupportView)item;
                    if ((SupportType)int.Parse(tmp.supportType.ToString()) == oSupportType)
                        cmbSupportType.SelectedItem = item;
                }
            }

            int index = -1;
            // FindIndex returns -1 when no frame in frameList has the first zone's frame name.
            index = frameList.FindIndex(x => x.frameName.Equals(projectData.projectArea.columnList[0].zoneList[0].frame.name));
            if (index != -1)
            {
                cmbFrame.SelectedIndex = index;
            }
            else
            {
                // An unknown frame name makes the first list entry selected and replaces the first
                // zone's frame with a new Frame, then zeroes the beam boxes through
                // ResetFrameInput.
                cmbFrame.SelectedIndex = 0;
                projectData.projectArea.columnList[0].zoneList[0].frame = new ZALNERIA.Project.Frame();
                ResetFrameInput();
            }
            // If the panel name is not in panelList, FindIndex gives -1 and the combo box is left
            // with no selection.
            cmbPanel.SelectedIndex = panelList.FindIndex(x => x.panelName.Equals(projectData.projectArea.columnList[0].zoneList[0].panel.name));
        }
    }
}
