/*
 * Loads the compressive strength and bulk density pairs of one base material from the
 * Bulk_Strength table. BaseMaterial.GetAll calls it once per material and keeps the result in
 * bulk_strengthList.
 */
using System.Collections.Generic;

namespace ETICS.Data
{
    public class Bulk_Strength
    {
        public int ID { get; set; }
        public int BaseMaterialID { get; set; }
        public decimal CompStrFb { get; set; }
        public decimal BulkDensity { get; set; }

        internal static List<Bulk_Strength> GetAll(int connection, int id)
        {
            List<Bulk_Strength> items = new List<Bulk_Strength>();

            // Matches rows on BaseMaterialID; a material with no rows gets an empty list, and the
            // order is whatever the query returns.
            string query = "SELECT * FROM Bulk_Strength WHERE BaseMaterialID = " + id.ToString();
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                Bulk_Strength bulk_Strength = new Bulk_Strength();

                #region SQL import
                bulk_Strength.ID = row.GetInt("ID", true);
                bulk_Strength.BaseMaterialID = row.GetInt("BaseMaterialID", true);
                bulk_Strength.CompStrFb = row.GetDecimal("CompStrFb", false);
                bulk_Strength.BulkDensity = row.GetDecimal("BulkDensity", false);
                #endregion

                items.Add(bulk_Strength);
            }

            return items;
        }
    }
}
