/*
 * Holds the project's free-text header fields: name, reference code, design and construction
 * offices with the person in charge of each, and a note text. The default constructor sets all
 * seven to empty strings rather than null. The copy constructor copies each string, and Base uses
 * it both when cloning a project and when loading one.
 */
namespace ZALNERIA.Project
{
    public class ProjectNote
    {
        public string projectName { get; set; }
        public string referenceCode { get; set; }
        public string designOffice { get; set; }
        public string designPersonInCharge { get; set; }
        public string constructionOffice { get; set; }
        public string constructionPersonInCharge { get; set; }
        public string projectNoteText { get; set; }

        public ProjectNote()
        {
            this.projectName = "";
            this.referenceCode = "";
            this.designOffice = "";
            this.designPersonInCharge = "";
            this.constructionOffice = "";
            this.constructionPersonInCharge = "";
            this.projectNoteText = "";
        }

        public ProjectNote(ProjectNote sourceData)
        {
            this.projectName = sourceData.projectName;
            this.referenceCode = sourceData.referenceCode;
            this.designOffice = sourceData.designOffice;
            this.designPersonInCharge = sourceData.designPersonInCharge;
            this.constructionOffice = sourceData.constructionOffice;
            this.constructionPersonInCharge = sourceData.constructionPersonInCharge;
            this.projectNoteText = sourceData.projectNoteText;
        }
    }

}
