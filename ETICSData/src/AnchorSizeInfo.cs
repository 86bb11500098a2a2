using System.Collections.Generic;

namespace ETICS.Data
{
    /// <summary>
    /// Name and text of an anchor size in one language; one row per language is expected, since
    /// lookups take the first match.
    /// </summary>
    public class AnchorSizeInfo
    {
        public int languageID { get; set; }
        public string nameSize { get; set; }
        public string text { get; set; }

        /// <summary>
        /// The id is the AnchorSize ID, matched against the anchorSizeID column.
        /// </summary>
        internal static List<AnchorSizeInfo> GetAll(int connection, int anchorSizeId)
        {
            List<AnchorSizeInfo> items = new List<AnchorSizeInfo>();

            string query = "select * from anchorsizeinformation WHERE anchorSizeID = $p0";
            var selResult = Helper.HelperSQLite.getSelection(connection, query, anchorSizeId);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                AnchorSizeInfo trans = new AnchorSizeInfo();

                #region SQL import
                trans.languageID = row.GetInt("languageID", true);
                trans.nameSize = row.GetString("nameSize", true);
                trans.text = row.GetString("text", true);
                #endregion

                items.Add(trans);
            }

            return items;
        }
    }
}
