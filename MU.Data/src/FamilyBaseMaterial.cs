/*
 * Reads the FamilyBaseMaterial link table in ID order over an already open connection.
 * Family.GetAll then hands each family the links whose FamilyID equals its ID.
 */
using System.Collections.Generic;

namespace MU.Data
{
    /// <summary>
    /// Links a family to a base material it is assessed on.
    /// </summary>
    public class FamilyBaseMaterial
    {
        public int ID { get; set; }
        public int FamilyID { get; set; }
        public int MaterialID { get; set; }

        /// <summary>
        /// The IDs are not checked here, so duplicate links stay as separate entries.
        /// </summary>
        internal static List<FamilyBaseMaterial> GetAll(int connection)
        {
            List<FamilyBaseMaterial> items = new List<FamilyBaseMaterial>();

            string query = "SELECT * FROM FamilyBaseMaterial ORDER BY ID";
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                FamilyBaseMaterial item = new FamilyBaseMaterial();

                item.ID = row.GetInt("ID", true);
                item.FamilyID = row.GetInt("FamilyID", true);
                item.MaterialID = row.GetInt("MaterialID", true);

                items.Add(item);
            }

            return items;
        }
    }
}
