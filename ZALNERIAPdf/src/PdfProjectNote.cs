/*
 * Copies the seven text fields of a project note one to one, with no formatting. These are the
 * project name, reference code, the design and construction offices with their persons in charge,
 * and the free note text.
 */
using ZALNERIA.Project;

namespace ZALNERIA.Pdf
{
    public class PdfProjectNote
    {
        public string projectName { get; set; }
        public string referenceCode { get; set; }
        public string designOffice { get; set; }
        public string designPersonInCharge { get; set; }
        public string constructionOffice { get; set; }
        public string constructionPersonInCharge { get; set; }
        public string projectNoteText { get; set; }

        public PdfProjectNote(ProjectNote projectNote)
        {
            this.projectName = projectNote.projectName;
            this.referenceCode = projectNote.referenceCode;
            this.designOffice = projectNote.designOffice;
            this.designPersonInCharge = projectNote.designPersonInCharge;
            this.constructionOffice = projectNote.constructionOffice;
            this.constructionPersonInCharge = projectNote.constructionPersonInCharge;
            this.projectNoteText = projectNote.projectNoteText;
        }
    }
}
