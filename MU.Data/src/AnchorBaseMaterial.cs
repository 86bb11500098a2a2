/*
 * Holds two catalogue tables keyed by anchor and base material: spacing and edge limits, and
 * characteristic resistances with five temperature columns. Each class has an internal GetAll that
 * runs a SELECT * ordered by ID on a connection id the caller has already opened, and maps every
 * row into a new object. The lists come back unfiltered. Rows are matched to an anchor by AnchorID
 * and to a material by MaterialID or BaseMaterialID only where the lists are used, as in DoCalc's
 * FirstOrDefault lookups.
 */
using System.Collections.Generic;

namespace MU.Data
{
    /// <summary>
    /// Spacing and edge limits in mm of an anchor in one catalogued base material.
    /// </summary>
    public class AnchorBaseMaterial
    {
        public int ID { get; set; }
        public int AnchorID { get; set; }
        public int MaterialID { get; set; }
        public decimal Hmin { get; set; }
        public decimal Cmin { get; set; }
        public decimal Smin { get; set; }
        public decimal SminAg { get; set; }
        public decimal Smin1ag { get; set; }
        public decimal Smin2ag { get; set; }
        public decimal Smin1fe { get; set; }
        public decimal Smin2fe { get; set; }
        public decimal PssScr { get; set; }
        public decimal PssCcr { get; set; }

        /// <summary>
        /// Returns one object per table row in ID order. An empty table gives an empty list, not
        /// null.
        /// </summary>
        internal static List<AnchorBaseMaterial> GetAll(int connection)
        {
            List<AnchorBaseMaterial> items = new List<AnchorBaseMaterial>();

            string query = "SELECT * FROM AnchorBaseMaterial ORDER BY ID";
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                AnchorBaseMaterial item = new AnchorBaseMaterial();

                item.ID = row.GetInt("ID", true);
                item.AnchorID = row.GetInt("AnchorID", true);
                item.MaterialID = row.GetInt("MaterialID", true);
                // The limits stay decimal here. The calculation casts them to double when it
                // copies them into its own data.
                item.Hmin = row.GetDecimal("Hmin", false);
                item.Cmin = row.GetDecimal("Cmin", false);
                item.Smin = row.GetDecimal("Smin", false);
                item.SminAg = row.GetDecimal("SminAg", false);
                item.Smin1ag = row.GetDecimal("Smin1ag", false);
                item.Smin2ag = row.GetDecimal("Smin2ag", false);
                item.Smin1fe = row.GetDecimal("Smin1fe", false);
                item.Smin2fe = row.GetDecimal("Smin2fe", false);
                item.PssScr = row.GetDecimal("PssScr", false);
                item.PssCcr = row.GetDecimal("PssCcr", false);
                items.Add(item);
            }

            return items;
        }
    }

    /// <summary>
    /// Characteristic resistance of an anchor in one catalogued base material (F0Rk, FrkT1-T5 by temperature key, kN).
    /// </summary>
    public class AnchorBulk_Strenght
    {
        public int ID { get; set; }
        public int AnchorID { get; set; }
        public int BaseMaterialID { get; set; }
        public string StrenghtClass { get; set; }
        public decimal F0Rk { get; set; }
        public decimal GammaMc { get; set; }
        public decimal FrkT1 { get; set; }
        public decimal FrkT2 { get; set; }
        public decimal FrkT3 { get; set; }
        public decimal FrkT4 { get; set; }
        public decimal FrkT5 { get; set; }

        /// <summary>
        /// Same mapping as above, for the resistance table, again in ID order and unfiltered.
        /// </summary>
        internal static List<AnchorBulk_Strenght> GetAll(int connection)
        {
            List<AnchorBulk_Strenght> items = new List<AnchorBulk_Strenght>();

            string query = "SELECT * FROM AnchorBulk_Strenght ORDER BY ID";
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                AnchorBulk_Strenght item = new AnchorBulk_Strenght();

                item.ID = row.GetInt("ID", true);
                item.AnchorID = row.GetInt("AnchorID", true);
                item.BaseMaterialID = row.GetInt("BaseMaterialID", true);
                // Kept as text. For mechanical anchors DoCalc reads characters 1-2 and 4-5 of it
                // as fck and fckcube, so "C20/25" gives 20 and 25.
                item.StrenghtClass = row.GetString("StrenghtClass", false);
                item.F0Rk = row.GetDecimal("F0Rk", false);
                item.GammaMc = row.GetDecimal("GammaMc", false);
                // DoCalc picks one of FrkT1 to FrkT5 by the TempKey of the family's matching
                // temperature range: key 1 takes FrkT1 and key 5 takes FrkT5.
                item.FrkT1 = row.GetDecimal("FrkT1", false);
                item.FrkT2 = row.GetDecimal("FrkT2", false);
                item.FrkT3 = row.GetDecimal("FrkT3", false);
                item.FrkT4 = row.GetDecimal("FrkT4", false);
                item.FrkT5 = row.GetDecimal("FrkT5", false);
                items.Add(item);
            }

            return items;
        }
    }
}
