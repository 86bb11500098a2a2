/*
 * Loads the per-language rows of one family, each carrying the anchor name, description text and
 * two PDF IDs for one language. Family.GetAll stores the list in family_infos, and Family's
 * getters choose among the entries by LanguageID.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ETICS.Data
{
    public class FamilyInformation
    {
        public int ID { get; set; }
        public int FamilyID { get; set; }
        public int LanguageID { get; set; }
        public int DatafileID { get; set; }
        public string Anchor { get; set; }
        public string Text { get; set; }
        public int PdfID { get; set; }
        public int PdfApprovalID { get; set; }

        internal static List<FamilyInformation> GetAll(int connection, int familyID)
        {
            List<FamilyInformation> items = new List<FamilyInformation>();

            // A family with no rows gets an empty list, but Family's getters need it to contain a
            // languageID 1 entry.
            string query = "select * from familyinformation WHERE familyID = " + familyID.ToString();
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                FamilyInformation trans = new FamilyInformation();

                #region SQL import
                trans.ID = row.GetInt("ID", true);
                trans.FamilyID = row.GetInt("familyID", true);
                trans.LanguageID = row.GetInt("languageID", true);
                trans.DatafileID = row.GetInt("datafileID", true);
                trans.Anchor = row.GetString("anchor", true);
                trans.Text = row.GetString("text", true);
                // A value of 0 is read by Family.GetPdfID and GetPdfApprovalID as no PDF for this
                // language.
                trans.PdfID = row.GetInt("PdfID", true);
                trans.PdfApprovalID = row.GetInt("PdfApprovalID", true);
                #endregion

                items.Add(trans);
            }

            return items;
        }
    }
}
