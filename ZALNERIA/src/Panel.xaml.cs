/*
 * Shows a window for keeping a list of named wall panels (weight, eccentricity, description) and
 * picking one of them. At construction the list is read from a text file in the unpack directory's
 * saved_config folder, with one JSON object per line, and bound to grdPanel. Selecting a row
 * copies its values into the edit boxes. Select writes the boxes back into the row, fills
 * selectedPanel and saves the file. Creating a panel goes through btnNew (isNew = true) and then
 * Save(), which builds a new PanelView from the boxes. The saved flag decides whether closing the
 * window asks before writing the list back to disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using Newtonsoft.Json;
using Helper;
using Microsoft.Win32;

namespace ZALNERIA
{
    /// <summary>
    /// Interaction logic for Panel.xaml
    /// </summary>
    public partial class Panel : Window
    {
        private MainWindow _parent;
        /// <summary>
        /// Backing list for grdPanel; row indexes in the grid are used directly as indexes into
        /// this list, so the two must stay in the same order.
        /// </summary>
        private List<ZALNERIA.PanelView> panelList = new List<ZALNERIA.PanelView>();
        public int ID;
        /// <summary>
        /// Set to false after New or after a failed Save. While false, closing asks before writing
        /// the file.
        /// </summary>
        public bool saved = true;
        public string configFile = "panel.config";
        public bool isNew;
        /// <summary>
        /// Folder for configFile: the helper's unpack directory plus a saved_config subfolder.
        /// SavePanels creates it when missing, and LoadPanels returns false without reading if it
        /// does not exist.
        /// </summary>
        public string directoryPath = Helper.Helper.MUunpackDirectory + "\\saved_config\\";
        public PanelView selectedPanelView;
        /// <summary>
        /// Stays null until Select succeeds; it is then filled from the selected row.
        /// </summary>
        public ZALNERIA.Project.Panel selectedPanel;

        //Constructor
        public Panel(MainWindow main)
        {
            this._parent = main;
            InitializeComponent();
            this.TextBoxHandlers();
            this.InitialState(); //gives the element states on start

            // InitialState has already set this same picture, so the window shows the same image
            // either way.
            this.imgPanel.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.ep_panel_eccentricity_for_bending);
            // The icon is extracted into the unpack directory only once; later windows reuse the
            // file already on disk.
            if (!System.IO.File.Exists(Helper.Helper.MUunpackDirectory + "icon.ico"))
                Helper.Helper.ExtractIcon("ZALNERIA", Helper.Helper.MUunpackDirectory, 2);
            this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(Helper.Helper.MUunpackDirectory + "icon.ico", UriKind.Absolute));
        }

        /// <summary>
        /// Both enter and leave go to the same handler, which checks IsMouseOver to tell them
        /// apart.
        /// </summary>
        private void TextBoxHandlers()
        {
            txtEccentricity.MouseEnter += new MouseEventHandler(txt_MouseEnter);
            txtPanelDescription.MouseEnter += new MouseEventHandler(txt_MouseEnter);
            txtName.MouseEnter += new MouseEventHandler(txt_MouseEnter);
            txtWeight.MouseEnter += new MouseEventHandler(txt_MouseEnter);

            txtEccentricity.MouseLeave += new MouseEventHandler(txt_MouseEnter);
            txtPanelDescription.MouseLeave += new MouseEventHandler(txt_MouseEnter);
            txtName.MouseLeave += new MouseEventHandler(txt_MouseEnter);
            txtWeight.MouseLeave += new MouseEventHandler(txt_MouseEnter);
        }

        /// <summary>
        /// Sets a global cursor override: IBeam while over one of the four text boxes, and back to
        /// Arrow when the mouse leaves.
        /// </summary>
        private void txt_MouseEnter(object sender, MouseEventArgs e)
        {
            if (((TextBox)sender).IsMouseOver)
            {
                Mouse.OverrideCursor = Cursors.IBeam;
            }
            else
            {
                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }

        private void InitialState()
        {
            // Fills panelList from disk before it is bound. If the folder or file is missing, the
            // list stays empty.
            LoadPanels(configFile);

            grdPanel.ItemsSource = panelList;
            if (grdPanel.Items.Count > 0)
            {
                this.grdPanel.SelectedIndex = 0;
                grdPanel.Focus();
            }

            btnNew.IsEnabled = true;
            btnClose.IsEnabled = true;
            // Remove is allowed only for rows from index 2 onward, so the first two panels in the
            // list cannot be deleted from this window.
            if (grdPanel.SelectedIndex > 1)
            {
                btnRemove.IsEnabled = true;
            }
            else
            {
                btnRemove.IsEnabled = false;
            }
            btnSelect.IsEnabled = true;
            isNew = false;

            imgPanel.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.ep_panel_eccentricity_for_bending);
            grdPanelInput.IsEnabled = true;

            TranslateForm();
            SetElementsOpacity(grdPanelForm);
        }

        private void TranslateForm()
        {
            btnNew.Content = Helper.Helper.getWords("737");
            btnClose.Content = Helper.Helper.getWords("33");
            btnRemove.Content = Helper.Helper.getWords("810");
            btnSelect.Content = Helper.Helper.getWords("34");

            gvcName.Header = Helper.Helper.getWords("448");
            gvcWeight.Header = Helper.Helper.getWords("811");
            gvcEccentricity.Header = Helper.Helper.getWords("545");

            lblName.Content = Helper.Helper.getWords("448");
            lblWeightperArea.Content = WrapLabel(Helper.Helper.getWords("687"));
            lblEccentricity.Content = WrapLabel(Helper.Helper.getWords("813"));
            lblPanelDescription.Content = Helper.Helper.getWords("814");
        }

        /// <summary>
        /// Wraps long label text by giving the label an AccessText with WrapWithOverflow instead of
        /// a plain string.
        /// </summary>
        private AccessText WrapLabel(string text)
        {
            return new AccessText
            {
                Text = text,
                TextWrapping = TextWrapping.WrapWithOverflow
            };
        }
        public void TextBoxReset()
        {
            txtName.Text = "";
            txtWeight.Text = "";
            txtEccentricity.Text = "";
            txtPanelDescription.Text = "";
        }

        /// <summary>
        /// Copies the selected row into the edit boxes. Numbers are shown with ToString in the
        /// current culture, and btnSelect_Click parses them back the same way.
        /// </summary>
        private void LoadData()
        {
            if (grdPanel.SelectedIndex >= 0)
            {
                txtName.Text = panelList[grdPanel.SelectedIndex].panelName;
                txtWeight.Text = panelList[grdPanel.SelectedIndex].panelWeight.ToString();
                txtEccentricity.Text = panelList[grdPanel.SelectedIndex].panelEccentricity.ToString();
                txtPanelDescription.Text = panelList[grdPanel.SelectedIndex].panelDescription;
                SetElementsOpacity(grdPanelForm);
            }
        }
        #region EventHandlers

        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            // Marks the form as holding a new panel: Select will then go through Save() and add a
            // row, and until then closing the window will prompt. Remove is disabled because the
            // boxes no longer show a list row.
            isNew = true;
            saved = false;
            grdPanelInput.IsEnabled = true;
            TextBoxReset();
            btnRemove.IsEnabled = false;
            SetElementsOpacity(grdPanelForm);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void grdPanel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            btnSelect.IsEnabled = true;
            if (grdPanel.SelectedIndex >= 0)
            {
                LoadData();
            }
            // Same rule as in InitialState: only rows at index 2 or higher can be removed.
            if (grdPanel.SelectedIndex > 1)
            {
                btnRemove.IsEnabled = true;
            }
            else
            {
                btnRemove.IsEnabled = false;
            }
            SetElementsOpacity(grdPanelForm);
        }

        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            // New panel path: Save() either returns a filled PanelView, which is appended and
            // selected so the code below edits it, or returns null. On null, SelectedIndex is set
            // to -1, which skips the rest and keeps the window open.
            if (isNew)
            {
                PanelView pv = Save();
                if (pv != null)
                {
                    panelList.Add(pv);
                    grdPanel.ItemsSource = panelList;
                    grdPanel.Items.Refresh();
                    grdPanel.SelectedItem = pv;
                    saved = true;
                }
                else
                {
                    saved = false;
                    grdPanel.SelectedIndex = -1;
                }
            }

            if (grdPanel.SelectedIndex >= 0)
            {
                selectedPanelView = ((PanelView)grdPanel.SelectedItem);
                // The text boxes are written back into the selected row, so edits to an existing
                // panel also get saved. Values are parsed with the current culture; empty or
                // invalid text shows the message and keeps the window open.
                double weight, eccentricity;
                if (!double.TryParse(txtWeight.Text, out weight) || !double.TryParse(txtEccentricity.Text, out eccentricity))
                {
                    MessageBox.Show(Helper.Helper.getWords("875"));
                    return;
                }
                selectedPanelView.panelWeight = weight;
                selectedPanelView.panelEccentricity = eccentricity;
                selectedPanelView.panelDescription = txtPanelDescription.Text;
                selectedPanelView.panelName = txtName.Text;

                // Builds a separate Project.Panel from the edited row; this is the value the
                // window hands out through selectedPanel.
                selectedPanel = new Project.Panel();
                selectedPanel.weight = selectedPanelView.panelWeight;
                selectedPanel.eccentricity = selectedPanelView.panelEccentricity;
                selectedPanel.description = selectedPanelView.panelDescription;
                selectedPanel.name = selectedPanelView.panelName;

                // Writes the file here before Close. The Closing handler then saves again, or asks
                // first if saved is false.
                SavePanels(configFile);
                this.Close();
            }
        }

        /// <summary>
        /// Overwrites the file with one JSON line per panel in list order, so two panels give a
        /// two-line file and an empty list gives an empty file. The folder is created first when
        /// missing. Both branches return true, and write errors surface as exceptions.
        /// </summary>
        public bool SavePanels(string filename)
        {
            if (System.IO.Directory.Exists(directoryPath))
            {
                StreamWriter configWriter = new StreamWriter(directoryPath + filename);

                for (int i = 0; i < panelList.Count; i++)
                {
                    string json = JsonConvert.SerializeObject(panelList[i]);
                    configWriter.WriteLine(json);
                }
                configWriter.Close();

                return true;
            }
            else 
            {
                System.IO.Directory.CreateDirectory(directoryPath);
                StreamWriter configWriter = new StreamWriter(directoryPath + filename);

                for (int i = 0; i < panelList.Count; i++)
                {
                    string json = JsonConvert.SerializeObject(panelList[i]);
                    configWriter.WriteLine(json);
                }
                configWriter.Close();

            }
            return true;
        }

        /// <summary>
        /// Clears the list, then reads the file line by line and deserializes each line into a
        /// PanelView. Lines that fail to parse are logged to the console and skipped, and the rest
        /// are still loaded. A missing file or other read error is caught and returns false,
        /// leaving whatever was read before the error. The reader is closed in finally on every
        /// path.
        /// </summary>
        public bool LoadPanels(string filename)
        {
            panelList.Clear();
            bool result = false;
            StreamReader configReader = null;
            if(System.IO.Directory.Exists(directoryPath))
            {
                try
                {
                    configReader = new StreamReader(directoryPath + filename);

                    while (!configReader.EndOfStream)
                    {
                        string json = configReader.ReadLine();
                        try
                        {
                            PanelView panel = JsonConvert.DeserializeObject<PanelView>(json);
                            panelList.Add(panel);
                        }
                        catch (JsonException ex)
                        {
                            Console.WriteLine(ex.Message);
                        }
                    }
                    result = true;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    result = false;
                }
                finally
                {
                    if (configReader != null)
                        configReader.Close();
                }

            }
            else
            {
                return false;
            }
            return result;
        }


        /// <summary>
        /// After a confirmed Yes, removes the list entry at the grid's selected index, clears the
        /// boxes and refreshes the grid. It then selects the first row, or disables Select when the
        /// list is now empty.
        /// </summary>
        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Helper.Helper.getWords("873"),
                Helper.Helper.getWords("645"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                panelList.RemoveAt(this.grdPanel.SelectedIndex);
                TextBoxReset();
                grdPanel.Items.Refresh();
                if (grdPanel.Items.Count > 0)
                {
                    grdPanel.SelectedIndex = 0;

                }
                else
                {
                    btnSelect.IsEnabled = false;
                }
            }
            SetElementsOpacity(grdPanelForm);
        }

        /// <summary>
        /// Closing while saved is false asks the user. Yes writes the list and closes; No cancels
        /// the close and keeps the window open. When saved is true, the list is written without
        /// asking.
        /// </summary>
        private void winPanel_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (saved == false)
            {
                if (MessageBox.Show(Helper.Helper.getWords("874"),
                Helper.Helper.getWords("645"), MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    SavePanels(configFile);
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                SavePanels(configFile);
            }
        }

        #endregion

        /// <summary>
        /// Builds a PanelView from the text boxes. A new panel gets id = current list count, so
        /// with three panels the new id is 3; otherwise the selected row's id is reused. The
        /// PanelView is returned only when all four boxes are non-empty; otherwise the message is
        /// shown and null comes back.
        /// </summary>
        private PanelView Save()
        {
            PanelView pv = new PanelView();

            if (isNew)
            {
                pv.id = panelList.Count;
            }
            else
            {
               pv.id = panelList[grdPanel.SelectedIndex].id;

            }
            // Empty boxes leave the property at its default (null or 0). Such a result is rejected
            // below anyway.
            if (txtName.Text != "")
            {
                pv.panelName = txtName.Text;
            }
            if (txtWeight.Text != "")
            {
                pv.panelWeight = double.Parse(txtWeight.Text);
            }
            if (txtEccentricity.Text != "")
            {
                pv.panelEccentricity = double.Parse(txtEccentricity.Text);
            }
            if (txtPanelDescription.Text != "")
            {
                pv.panelDescription = txtPanelDescription.Text;
            }

            grdPanel.Items.Refresh();
            if (txtName.Text != ""
                && txtWeight.Text != ""
                && txtEccentricity.Text != ""
                && txtPanelDescription.Text != ""
                )
            {
                saved = true;
                btnSelect.IsEnabled = true;
                return pv;
            }
            else
            {
                MessageBox.Show(Helper.Helper.getWords("875"));
            }
            return null;
        }

        #region Text Changes
        //Supress key events if user gets beyond the maximum number of chars
        //Surpresses not allowed keys, and selects the current text if any the focus is on it
        private void txtDecimal_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox t = (TextBox)sender;
                Helper.Helper.IsNumber(e);
                int caretIndex = t.CaretIndex;
                t.Text = Helper.Helper.CheckCommas(e, t.Text, caretIndex);
                if (e.Key == Key.OemComma || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
                {
                    // Assigning Text above moves the caret, so it is put back one position past
                    // where the separator key was pressed.
                    t.CaretIndex = (caretIndex + 1);
                }
                if (t.SelectedText.Length <= 0) //if there is a selected text we should ignore the effect of this function
                {
                    Helper.Helper.CheckStringLength(e, t.Text, 5);
                }
            }
        }

        private void txtName_KeyDown(object sender, KeyEventArgs e)
        {
            // The check runs before the key's character is added, so typing stops once the name
            // already holds more than 14 characters, giving at most 15.
            if (txtName.Text.Length > 14)
            {
                e.Handled = true;
            }
        }

        private void txtPanelDescription_KeyDown(object sender, KeyEventArgs e)
        {
            // Typing stops once the description holds 100 characters.
            if (txtPanelDescription.Text.Length >= 100)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Selects the whole content only for the weight and eccentricity boxes, so typing a number
        /// replaces the old one; the name and description keep the caret.
        /// </summary>
        private void txt_GotFocus(object sender, RoutedEventArgs e)
        {
            if (txtWeight.IsFocused)
                txtWeight.SelectAll();

            if (txtEccentricity.IsFocused)
                txtEccentricity.SelectAll();

        }
        #endregion

        #region Element states changes
        /// <summary>
        /// Walks the grid and every nested Grid recursively. TextBoxes and Buttons are dimmed to
        /// 0.2 opacity when disabled and set to 1 when enabled; other element types are left as
        /// they are.
        /// </summary>
        private void SetElementsOpacity(Grid grd)
        {
            foreach (var child in grd.Children)
            {
                if (child is TextBox)
                {
                    TextBox txt = (TextBox)child;
                    if (!txt.IsEnabled)
                    {
                        txt.Opacity = 0.2;
                    }
                    else
                    {
                        txt.Opacity = 1;
                    }
                }
                else if (child is Grid)
                {
                    Grid grid = (Grid)child;
                    SetElementsOpacity(grid);
                }
                else if (child is Button)
                {
                    Button btn = (Button)child;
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
    }


    /// <summary>
    /// One row of the panel list and one line of the config file, serialized by Json.NET with these
    /// property names.
    /// </summary>
    public class PanelView
    {
        public int id { get; set; }
        public string panelName { get; set; }
        public double panelWeight { get; set; }
        public double panelEccentricity { get; set; }
        public string panelDescription { get; set; }

        /// <summary>
        /// Copies all five properties from another row into a separate PanelView instance.
        /// </summary>
        public PanelView(PanelView p)
        {
            this.id = p.id;
            this.panelName = p.panelName;
            this.panelWeight = p.panelWeight;
            this.panelEccentricity = p.panelEccentricity;
            this.panelDescription = p.panelDescription;
        }

        /// <summary>
        /// Lets Json.NET construct rows in LoadPanels, which then fills the properties from the
        /// JSON.
        /// </summary>
        public PanelView() { }
    }
}
