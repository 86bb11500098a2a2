/*
 * Edits two load safety factors and two design tension values in a small dialog. The Loaded
 * handler copies the values from the safetyFactors and tensionValue objects given to the
 * constructor into four text boxes. OK only sets the save flag and closes. The Closing handler
 * then parses the boxes and writes the numbers back into those objects. Closing any other way
 * skips the write, so the objects keep their old values.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Helper;

namespace ZALNERIA
{
    /// <summary>
    /// Interaction logic for PartialSafetyFactors.xaml
    /// </summary>
    public partial class PartialSafetyFactors : Window
    {
        public ZALNERIA.Project.SafetyFactors safetyFactors;
        public ZALNERIA.Project.MaxDesignTensionValue tensionValue;
        /// <summary>
        /// Set only by OK, and read in Closing to decide whether the boxes are written back.
        /// </summary>
        private bool save;
        private MainWindow parent;

        public PartialSafetyFactors(ZALNERIA.Project.SafetyFactors sf,
            ZALNERIA.Project.MaxDesignTensionValue md, MainWindow mw)
        {
            InitializeComponent();
            
            this.TextBoxHandlers();
            
            this.safetyFactors = sf;
            this.tensionValue = md;
            this.parent = mw;

            TranslateForm();

            //ablak ikonjának meghatározása
            if (!File.Exists(Helper.Helper.MUunpackDirectory + "icon.ico"))
                Helper.Helper.ExtractIcon("ZALNERIA", Helper.Helper.MUunpackDirectory, 2);
            this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(Helper.Helper.MUunpackDirectory + "icon.ico", UriKind.Absolute));
        }

        private void TextBoxHandlers()
        {
            txtn3.MouseEnter += new MouseEventHandler(txt_MouseEnter);
            txtn3_over.MouseEnter += new MouseEventHandler(txt_MouseEnter);
            txtPermanentLoads.MouseEnter += new MouseEventHandler(txt_MouseEnter);
            txtVariableLoads.MouseEnter += new MouseEventHandler(txt_MouseEnter);

            // Leave goes to the same handler as enter; the handler uses IsMouseOver to choose
            // between the IBeam and Arrow cursors.
            txtn3.MouseLeave += new MouseEventHandler(txt_MouseEnter);
            txtn3_over.MouseLeave += new MouseEventHandler(txt_MouseEnter);
            txtPermanentLoads.MouseLeave += new MouseEventHandler(txt_MouseEnter);
            txtVariableLoads.MouseLeave += new MouseEventHandler(txt_MouseEnter);
        }

        private void txt_MouseEnter(object sender, MouseEventArgs e)
        {
            if (((TextBox)sender).IsMouseOver)
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.IBeam;
            }
            else
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            }
        }


        private void TranslateForm()
        {
            this.Title = Helper.Helper.getWords("742");
            this.lblPermanentLoads.Content = Helper.Helper.getWords("743") + " "; //ßG and ßQ
            this.lblVariableLoads.Content = Helper.Helper.getWords("744");
            this.lbln3.Content = Helper.Helper.getWords("745");
            this.lbln3_over.Content = Helper.Helper.getWords("746");
            this.btnOK.Content = Helper.Helper.getWords("34"); //Select --> ok
        }

        #region EventHandlers
        private void winPartialSafetyFactors_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Empty boxes are first turned into "0", so an empty field is stored as zero. If any
            // box still fails to parse, the close is cancelled and save is cleared, so a later
            // close without OK leaves the objects unchanged.
            if (save)
            {
                this.CheckTextBox();
                double gG, gQ, n3, n3o;
                if (!Double.TryParse(txtPermanentLoads.Text, out gG) || !Double.TryParse(txtVariableLoads.Text, out gQ)
                    || !Double.TryParse(txtn3.Text, out n3) || !Double.TryParse(txtn3_over.Text, out n3o))
                {
                    save = false;
                    e.Cancel = true;
                    return;
                }
                // Writes gammaG and gammaQ into safetyFactors and n3_3 and n3_over into
                // tensionValue, only after all four parses succeed.
                safetyFactors.gammaG = gG;
                safetyFactors.gammaQ = gQ;
                tensionValue.n3_3 = n3;
                tensionValue.n3_over = n3o;
            }
        }

        /// <summary>
        /// Looks only at TextBoxes that are direct children of grdSafetyFactors and replaces empty
        /// text with "0".
        /// </summary>
        private void CheckTextBox()
        {
            foreach (var child in this.grdSafetyFactors.Children)
            {
                if (child is TextBox)
                {
                    TextBox txt = (TextBox)child;
                    if (txt.Text.Equals(""))
                    {
                        txt.Text = "0";

                    }
                }
            }

        }

        private void winSafetyFactors_Loaded(object sender, RoutedEventArgs e)
        {
            // Shown with ToString in the current culture, so the same culture is needed when
            // Closing parses them back.
            txtPermanentLoads.Text = safetyFactors.gammaG.ToString();
            txtVariableLoads.Text = safetyFactors.gammaQ.ToString();
            txtn3.Text = tensionValue.n3_3.ToString();
            txtn3_over.Text = tensionValue.n3_over.ToString();
        }


        #endregion

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            save = true;
            this.Close();
        }

        private void btn_MouseEnterLeave(object sender, MouseEventArgs e)
        {
            if (sender is Button)
            {
                Button b = (Button)sender;
            }
        }

        #region Validations

        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox t = (TextBox)sender;
                Helper.Helper.IsNumber(e);
                int caretIndex = t.CaretIndex;
                // The text is replaced through CheckCommas using the caret position taken before
                // the change. After a comma, period or keypad decimal key, the caret is restored
                // one place further on.
                t.Text = Helper.Helper.CheckCommas(e, t.Text, caretIndex);
                if (e.Key == System.Windows.Input.Key.OemComma || e.Key == System.Windows.Input.Key.OemPeriod || e.Key == System.Windows.Input.Key.Decimal)
                {
                    t.CaretIndex = (caretIndex + 1);
                }
                // Unlike the panel window, the 5-character limit here is checked even when text is
                // selected.
                Helper.Helper.CheckStringLength(e, t.Text, 5);
            } 
        }

        /// <summary>
        /// Selects all text in whichever direct-child TextBox of grdSafetyFactors has focus, so
        /// typing replaces the old value.
        /// </summary>
        private void txt_GotFocus(object sender, RoutedEventArgs e)
        {
            foreach (var child in this.grdSafetyFactors.Children)
            {
                if (child is TextBox)
                {
                    TextBox txt = (TextBox)child;
                    if (txt.IsFocused)
                        txt.SelectAll();
                }
            }
        }
        #endregion
    }
}
