/*
 * Builds the anchor sizes of one family from the AnchorSize table. Each anchor also gets its
 * assortments, base materials, bulk strengths and language entries, each loaded by a further query
 * on the same connection. The two optional concrete-class strength records are not read from
 * Anchor_BulkStrength: they are built from suffixed columns of the anchor's own row, and only when
 * their flags are set. Name_Size and Text resolve the display strings on each read, preferring the
 * selected language and falling back to language 1, so anchorSize_infos must be loaded before
 * either is read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ETICS.Data
{
    public class AnchorSize
    {
        public int ID { get; set; }
        public int FamilyID { get; set; }
        public int DatafileID { get; set; }
        public int Sort { get; set; }
        public string Use { get; set; }
        public int imageID { get; set; }
        public int installationID { get; set; }
        public bool C1215 { get; set; }
        public bool C1620 { get; set; }
        public bool CategoryA { get; set; }
        public bool CategoryB { get; set; }
        public bool CategoryC { get; set; }
        public bool CategoryD { get; set; }
        public bool CategoryE { get; set; }
        public decimal d0 { get; set; }
        public decimal h1 { get; set; }
        public decimal hef { get; set; }

        /// <summary>
        /// These lists and records are set only by GetAll; a bare new AnchorSize() leaves them
        /// null, and Name_Size and Text need anchorSize_infos to be set.
        /// </summary>
        public List<Assortment> assortments;
        public List<Anchor_BaseMaterial> anchor_baseMatarials;
        public List<Anchor_BulkStrength> anchor_bulkStrengths;
        /// <summary>
        /// Null unless C1215 is true; when set it has ID and Bulk_StrengthID 0, unlike entries of
        /// anchor_bulkStrengths, which carry the IDs stored in their table.
        /// </summary>
        public Anchor_BulkStrength anchor_bulkStrength_C1215;
        public Anchor_BulkStrength anchor_bulkStrength_C1620;
        public List<AnchorSizeInfo> anchorSize_infos;

        /// <summary>
        /// Both are computed on every read rather than stored, so a change of the selected language
        /// shows at the next read.
        /// </summary>
        public string Name_Size { get { return GetNameSize(); } }
        public string Text { get { return GetText(); } }

        /// <summary>
        /// get all anchor sizes of a family
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        internal static List<AnchorSize> GetAll(int connection, int id)
        {
            List<AnchorSize> items = new List<AnchorSize>();

            // One query per family, then further queries per anchor below; a family with no rows
            // yields an empty list, not null.
            string query = "SELECT * FROM AnchorSize WHERE FamilyID = " + id.ToString();
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                AnchorSize anchor = new AnchorSize();

                #region SQL import
                anchor.ID = row.GetInt("ID", true);
                anchor.FamilyID = row.GetInt("FamilyID", true);
                anchor.DatafileID = row.GetInt("DatafileID", true);
                anchor.Sort = row.GetInt("Sort", true);
                // The column is use_, not Use.
                anchor.Use = row.GetString("use_", true);
                anchor.imageID = row.GetInt("imageID", true);
                anchor.installationID = row.GetInt("installationID", true);
                anchor.C1215 = row.GetBool("C1215", false);
                anchor.C1620 = row.GetBool("C1620", false);
                anchor.CategoryA = row.GetBool("useCategoryA", false);
                anchor.CategoryB = row.GetBool("useCategoryB", false);
                anchor.CategoryC = row.GetBool("useCategoryC", false);
                anchor.CategoryD = row.GetBool("useCategoryD", false);
                anchor.CategoryE = row.GetBool("useCategoryE", false);
                anchor.d0 = row.GetDecimal("d0", false);
                anchor.h1 = row.GetDecimal("h1", false);
                anchor.hef = row.GetDecimal("hef", false);
                #endregion

                // The child lists are keyed by this anchor's ID, so ID must be read before these
                // calls.
                anchor.assortments = Assortment.GetAll(connection, anchor.ID);
                anchor.anchor_baseMatarials = Anchor_BaseMaterial.GetAll(connection, anchor.ID);
                anchor.anchor_bulkStrengths = Anchor_BulkStrength.GetAll(connection, anchor.ID);

                // The C1215 strength values live in the anchor's own row as columns ending in
                // _C1215; they are read only when the flag is set, otherwise the field stays null.
                if (anchor.C1215)
                {
                    anchor.anchor_bulkStrength_C1215 = new Anchor_BulkStrength();
                    anchor.anchor_bulkStrength_C1215.AnchorID = anchor.ID;
                    anchor.anchor_bulkStrength_C1215.Bulk_StrengthID = 0;
                    anchor.anchor_bulkStrength_C1215.DatafileID = anchor.DatafileID;
                    anchor.anchor_bulkStrength_C1215.h = row.GetDecimal("h_C1215", false);
                    anchor.anchor_bulkStrength_C1215.DrillMode = row.GetString("DrillMode_C1215", true);
                    anchor.anchor_bulkStrength_C1215.Smin = row.GetDecimal("Smin_C1215", false);
                    anchor.anchor_bulkStrength_C1215.Cmin = row.GetDecimal("Cmin_C1215", false);
                    anchor.anchor_bulkStrength_C1215.Nrk = row.GetDecimal("Nrk_C1215", false);
                    anchor.anchor_bulkStrength_C1215.GammaM = row.GetDecimal("GammaM_C1215", false);
                    anchor.anchor_bulkStrength_C1215.ApprovedSpecialThinSkin = row.GetBool("ApprovedSpecial_C1215", false);
                    anchor.anchor_bulkStrength_C1215.HminTS = row.GetDecimal("HminTS_C1215", false);
                    anchor.anchor_bulkStrength_C1215.NrkTS = row.GetDecimal("NrkTS_C1215", false);
                    anchor.anchor_bulkStrength_C1215.HefMin = row.GetDecimal("HefMin_C1215", false);
                }

                // Same as above for the C1620 columns, independent of C1215, so an anchor can have
                // both records, one or neither.
                if (anchor.C1620)
                {
                    anchor.anchor_bulkStrength_C1620 = new Anchor_BulkStrength();
                    anchor.anchor_bulkStrength_C1620.AnchorID = anchor.ID;
                    anchor.anchor_bulkStrength_C1620.Bulk_StrengthID = 0;
                    anchor.anchor_bulkStrength_C1620.DatafileID = anchor.DatafileID;
                    anchor.anchor_bulkStrength_C1620.h = row.GetDecimal("h_C1620", false);
                    anchor.anchor_bulkStrength_C1620.DrillMode = row.GetString("DrillMode_C1620", true);
                    anchor.anchor_bulkStrength_C1620.Smin = row.GetDecimal("Smin_C1620", false);
                    anchor.anchor_bulkStrength_C1620.Cmin = row.GetDecimal("Cmin_C1620", false);
                    anchor.anchor_bulkStrength_C1620.Nrk = row.GetDecimal("Nrk_C1620", false);
                    anchor.anchor_bulkStrength_C1620.GammaM = row.GetDecimal("GammaM_C1620", false);
                    anchor.anchor_bulkStrength_C1620.ApprovedSpecialThinSkin = row.GetBool("ApprovedSpecial_C1620", false);
                    anchor.anchor_bulkStrength_C1620.HminTS = row.GetDecimal("HminTS_C1620", false);
                    anchor.anchor_bulkStrength_C1620.NrkTS = row.GetDecimal("NrkTS_C1620", false);
                    anchor.anchor_bulkStrength_C1620.HefMin = row.GetDecimal("HefMin_C1620", false);
                }
                anchor.anchorSize_infos = AnchorSizeInfo.GetAll(connection, anchor.ID);

                items.Add(anchor);
            }

            return items;
        }

        public string GetNameSize()
        {
            // Language 1 is the fallback and must have an entry, since its name is taken without a
            // null check. Example: entries 1 = "M8" and 2 = "" with language 2 selected give "M8";
            // if entry 2 held "M8 x" it would be returned instead.
            string txt = anchorSize_infos.FirstOrDefault(x => x.languageID == 1).nameSize;
            int langID = Helper.Helper.ETICSselectedLanguage.ID;
            AnchorSizeInfo info = anchorSize_infos.FirstOrDefault(x => x.languageID == langID);
            // An absent entry or an empty name for the selected language keeps the language-1
            // text.
            if (info != null && info.nameSize.Length != 0)
            {
                txt = info.nameSize;
            }

            return txt;
        }
        public string GetText()
        {
            // Works like GetNameSize on the text field: the selected language's text wins only if
            // that entry exists and its text is non-empty.
            string txt = anchorSize_infos.FirstOrDefault(x => x.languageID == 1).text;
            int langID = Helper.Helper.ETICSselectedLanguage.ID;
            AnchorSizeInfo info = anchorSize_infos.FirstOrDefault(x => x.languageID == langID);
            if (info != null && info.text.Length != 0)
            {
                txt = info.text;
            }

            return txt;
        }
    }
}
