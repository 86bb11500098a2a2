/*
 * Holds strength values of an anchor size and loads them from the Anchor_BulkStrength table, one
 * object per row whose AnchorID matches. AnchorSize.GetAll stores this list in
 * anchor_bulkStrengths. It also builds two extra objects of this type by hand from its own row for
 * the C1215 and C1620 cases, filling the same fields from suffixed columns.
 */
using System.Collections.Generic;
using System.Text;

namespace ETICS.Data
{
    public class Anchor_BulkStrength
    {
        public int ID { get; set; }
        public int AnchorID { get; set; }
        /// <summary>
        /// For rows from this table it holds the stored Bulk_StrengthID; the hand-built records in
        /// AnchorSize set it to 0.
        /// </summary>
        public int Bulk_StrengthID { get; set; }
        public int DatafileID { get; set; }
        public decimal h { get; set; }
        public string DrillMode { get; set; }
        public decimal Smin { get; set; }
        public decimal Cmin { get; set; }
        public decimal Nrk { get; set; }
        public decimal GammaM { get; set; }
        public bool ApprovedSpecialThinSkin { get; set; }
        public decimal HminTS { get; set; }
        public decimal NrkTS { get; set; }
        public decimal HefMin { get; set; }

        internal static List<Anchor_BulkStrength> GetAll(int connection, int id)
        {
            List<Anchor_BulkStrength> items = new List<Anchor_BulkStrength>();

            // Filters on AnchorID, which holds an AnchorSize ID; results follow the order the
            // query returns them, since no ORDER BY is given.
            string query = "SELECT * FROM Anchor_BulkStrength WHERE AnchorID = " + id.ToString();
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                Anchor_BulkStrength anchor_bulkStrength = new Anchor_BulkStrength();

                #region SQL import
                anchor_bulkStrength.ID = row.GetInt("ID", true);
                anchor_bulkStrength.AnchorID = row.GetInt("AnchorID", true);
                anchor_bulkStrength.Bulk_StrengthID = row.GetInt("Bulk_StrengthID", true);
                anchor_bulkStrength.DatafileID = row.GetInt("DatafileID", true);
                anchor_bulkStrength.h = row.GetDecimal("h", false);
                anchor_bulkStrength.DrillMode = row.GetString("DrillMode", true);
                anchor_bulkStrength.Smin = row.GetDecimal("Smin", false);
                anchor_bulkStrength.Cmin = row.GetDecimal("Cmin", false);
                anchor_bulkStrength.Nrk = row.GetDecimal("Nrk", false);
                anchor_bulkStrength.GammaM = row.GetDecimal("GammaM", false);
                // The column is ApprovedSpecial; the C1215 and C1620 variants in AnchorSize read
                // ApprovedSpecial_C1215 and ApprovedSpecial_C1620 into this same property.
                anchor_bulkStrength.ApprovedSpecialThinSkin = row.GetBool("ApprovedSpecial", false);
                anchor_bulkStrength.HminTS = row.GetDecimal("HminTS", false);
                anchor_bulkStrength.NrkTS = row.GetDecimal("NrkTS", false);
                anchor_bulkStrength.HefMin = row.GetDecimal("HefMin", false);

                #endregion

                items.Add(anchor_bulkStrength);
            }

            return items;
        }
    }
}
