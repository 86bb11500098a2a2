/*
 * Loads the families of a datafile, each with its anchor sizes and its per-language information
 * rows, and resolves the family's display texts and PDF IDs from those rows. Every getter prefers
 * the entry for the selected language and falls back to language 1, so family_infos must hold a
 * language-1 entry before any of the four computed properties is read. Strings fall back when
 * empty, IDs when 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ETICS.Data
{
    public class Family
    {
        public int ID { get; set; }
        public int DatafileID { get; set; }
        public int Sort { get; set; }
        public string AssessmentNum { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// Computed on each read from family_infos, so they follow the language selected at that
        /// moment.
        /// </summary>
        public int PdfID { get { return GetPdfID(); } }
        public int AssessmentPdfID { get { return GetPdfApprovalID(); } }
        public string Anchor { get { return GetAnchor(); } }
        public string Description { get { return GetText(); } }

        public List<AnchorSize> anchors;
        public List<FamilyInformation> family_infos;

        /// <summary>
        /// get all families of a datafile
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        internal static List<Family> GetAll(int connection, int id)
        {
            List<Family> items = new List<Family>();

            // Each family found triggers further queries for its anchor sizes and information
            // rows, so one call here loads the whole subtree.
            string query = "SELECT * FROM Family WHERE DatafileID = " + id.ToString();
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                Family family = new Family();

                #region SQL import
                family.ID = row.GetInt("ID", true);
                family.DatafileID = row.GetInt("DatafileID", true);
                family.Sort = row.GetInt("Sort", true);
                family.AssessmentNum = row.GetString("AssessmentNum", true);
                family.Type = row.GetString("Type", true);
                #endregion

                family.anchors = AnchorSize.GetAll(connection, family.ID);
                family.family_infos = FamilyInformation.GetAll(connection, family.ID);

                items.Add(family);
            }

            return items;
        }

        public string GetAnchor()
        {
            // The language-1 entry is read without a null check and must exist. Example: entry 1
            // with Anchor "A", entry 3 with Anchor "" and language 3 selected gives "A".
            string txt = family_infos.FirstOrDefault(x => x.LanguageID == 1).Anchor;
            int langID = Helper.Helper.ETICSselectedLanguage.ID;
            FamilyInformation info = family_infos.FirstOrDefault(x => x.LanguageID == langID);
            if (info != null && info.Anchor.Length != 0)
            {
                txt = info.Anchor;
            }

            return txt;
        }
        public string GetText()
        {
            string txt = family_infos.FirstOrDefault(x => x.LanguageID == 1).Text;
            int langID = Helper.Helper.ETICSselectedLanguage.ID;
            FamilyInformation info = family_infos.FirstOrDefault(x => x.LanguageID == langID);
            if (info != null && info.Text.Length != 0)
            {
                txt = info.Text;
            }

            return txt;
        }
        public int GetPdfID()
        {
            int pdf = family_infos.FirstOrDefault(x => x.LanguageID == 1).PdfID;
            // The language comes from getSelectedLanguage here, while GetAnchor and GetText read
            // ETICSselectedLanguage.ID.
            int langID = Helper.Helper.getSelectedLanguage();
            FamilyInformation info = family_infos.FirstOrDefault(x => x.LanguageID == langID);
            // A PdfID of 0 counts as none: entries 1 = 12 and 2 = 0 with language 2 selected give
            // 12.
            if (info != null && info.PdfID != 0)
            {
                pdf = info.PdfID;
            }

            return pdf;
        }
        public int GetPdfApprovalID()
        {
            // Same fallback as GetPdfID, applied to PdfApprovalID.
            int pdfApproval = family_infos.FirstOrDefault(x => x.LanguageID == 1).PdfApprovalID;
            int langID = Helper.Helper.getSelectedLanguage();
            FamilyInformation info = family_infos.FirstOrDefault(x => x.LanguageID == langID);
            if (info != null && info.PdfApprovalID != 0)
            {
                pdfApproval = info.PdfApprovalID;
            }

            return pdfApproval;
        }
    }
}
