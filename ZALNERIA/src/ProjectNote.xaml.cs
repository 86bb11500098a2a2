/*
 * A dialog that edits a project note. The constructor translates the labels and copies each field
 * of the given note into its text box. Only a close that goes through OK writes the boxes back
 * onto that note, field by field, as the window closes. Closing any other way leaves the note as
 * it was, because the save flag stays false. While the mouse is over a text box, the cursor is the
 * text cursor.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Project = ZALNERIA.Project;

namespace ZALNERIA
{
    /// <summary>
    /// Interaction logic for ProjectNote.xaml
    /// </summary>
    public partial class ProjectNote : Window
    {
        /// <summary>
        /// Set only by btnOK_Click and read in Window_Closing; while it is false, the edits in the
        /// boxes are dropped when the window closes.
        /// </summary>
        private bool save;
        /// <summary>
        /// The note the dialog shows and, after OK, writes to; it must be set before LoadData runs,
        /// because UpdateGuiInputs reads it.
        /// </summary>
        public Project.ProjectNote projectNote;
        private MainWindow parent;

        public ProjectNote(Project.ProjectNote project, MainWindow mw)
        {
            InitializeComponent();
            TextBoxHandlers();

            projectNote = project;
            parent = mw;
            // Runs after projectNote is assigned, so the boxes are filled from the note given to
            // the constructor.
            LoadData();
        }

        private void TextBoxHandlers()
        {
            // Entering and leaving both go to txt_MouseEnter, which picks the cursor from
            // IsMouseOver, so one handler both sets and resets it.
            txtCostructionOffice.MouseEnter += txt_MouseEnter;
            txtDesignOffice.MouseEnter += txt_MouseEnter;
            txtNote.MouseEnter += txt_MouseEnter;
            txtPersonConstruction.MouseEnter += txt_MouseEnter;
            txtPersonDesign.MouseEnter += txt_MouseEnter;
            txtProjectName.MouseEnter += txt_MouseEnter;
            txtReferenceCode.MouseEnter += txt_MouseEnter;
            txtCostructionOffice.MouseLeave += txt_MouseEnter;
            txtDesignOffice.MouseLeave += txt_MouseEnter;
            txtNote.MouseLeave += txt_MouseEnter;
            txtPersonConstruction.MouseLeave += txt_MouseEnter;
            txtPersonDesign.MouseLeave += txt_MouseEnter;
            txtProjectName.MouseLeave += txt_MouseEnter;
            txtReferenceCode.MouseLeave += txt_MouseEnter;
        }

        private void txt_MouseEnter(object sender, MouseEventArgs e)
        {
            // On MouseLeave the box no longer has the mouse over it, so this branch is false and
            // the arrow comes back.
            if (((TextBox)sender).IsMouseOver)
            {
                Mouse.OverrideCursor = Cursors.IBeam;
            }
            else
            {
                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }

        private void LoadData()
        {
            TranslateForm();
            UpdateGuiInputs();
        }

        private void TranslateForm()
        {
            Title = Helper.Helper.getWords("0799");
            btnOK.Content = Helper.Helper.getWords("0034");
            lblProjectName.Content = Helper.Helper.getWords("0037");
            lblReferenceCode.Content = Helper.Helper.getWords("0038");
            lblDesignOffice.Content = Helper.Helper.getWords("0039");
            lblPersonDesign.Content = Helper.Helper.getWords("0040");
            lblCostructionOffice.Content = Helper.Helper.getWords("0041");
            // Both "person in charge" labels use word 0040; only the office labels (0039, 0041)
            // differ.
            lblPersonConstruction.Content = Helper.Helper.getWords("0040");
            lblNote.Content = Helper.Helper.getWords("0601");
        }

        private void UpdateGuiInputs()
        {
            txtProjectName.Text = projectNote.projectName;
            txtReferenceCode.Text = projectNote.referenceCode;
            txtDesignOffice.Text = projectNote.designOffice;
            txtPersonDesign.Text = projectNote.designPersonInCharge;
            txtCostructionOffice.Text = projectNote.constructionOffice;
            txtPersonConstruction.Text = projectNote.constructionPersonInCharge;
            txtNote.Text = projectNote.projectNoteText;
        }

        /// <summary>
        /// The reverse of UpdateGuiInputs, pairing the same boxes with the same fields, so a
        /// maintainer adding a field must change both.
        /// </summary>
        private void UpdateProjectNote()
        {
            projectNote.projectName = txtProjectName.Text;
            projectNote.referenceCode = txtReferenceCode.Text;
            projectNote.designOffice = txtDesignOffice.Text;
            projectNote.designPersonInCharge = txtPersonDesign.Text;
            projectNote.constructionOffice = txtCostructionOffice.Text;
            projectNote.constructionPersonInCharge = txtPersonConstruction.Text;
            projectNote.projectNoteText = txtNote.Text;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before Close, because Window_Closing reads it while the window
            // closes.
            save = true;
            this.Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (save)
            {
                // Only the OK path gets here; the title-bar close leaves save false and the note
                // unchanged.
                UpdateProjectNote();
            }
        }
    }
}
