/*
 * Loads the link rows that tie one anchor size to the base materials it may be used in, reading
 * the four ID columns of each Anchor_BaseMaterial row whose AnchorID matches. AnchorSize.GetAll
 * calls it once per anchor and keeps the result in anchor_baseMatarials.
 */
using System.Collections.Generic;

namespace ETICS.Data
{
    public class Anchor_BaseMaterial
    {
        public int ID { get; set; }
        public int AnchorID { get; set; }
        public int BaseMaterialID { get; set; }
        public int DatafileID { get; set; }

        internal static List<Anchor_BaseMaterial> GetAll(int connection, int id)
        {
            List<Anchor_BaseMaterial> items = new List<Anchor_BaseMaterial>();

            // Matches on AnchorID, the ID of an AnchorSize row; no match gives an empty list.
            string query = "SELECT * FROM Anchor_BaseMaterial WHERE AnchorID = " + id.ToString();
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                Anchor_BaseMaterial anchor_BaseMaterial = new Anchor_BaseMaterial();

                #region SQL import
                anchor_BaseMaterial.ID = row.GetInt("ID", true);
                anchor_BaseMaterial.AnchorID = row.GetInt("AnchorID", true);
                anchor_BaseMaterial.BaseMaterialID = row.GetInt("BaseMaterialID", true);
                anchor_BaseMaterial.DatafileID = row.GetInt("DatafileID", true);
                #endregion

                items.Add(anchor_BaseMaterial);
            }

            return items;
        }
    }
}
