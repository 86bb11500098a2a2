/*
 * Loads the base materials of a datafile, and for each material its Bulk_Strength rows, fetched by
 * a second query keyed on the material's ID. Datafile.Load calls it once and keeps the list in
 * materials.
 */
using System.Collections.Generic;
using System.Text;

namespace ETICS.Data
{
    public class BaseMaterial
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public int ImageID { get; set; }

        public List<Bulk_Strength> bulk_strengthList;

        internal static List<BaseMaterial> GetAll(int connection, int id)
        {
            List<BaseMaterial> items = new List<BaseMaterial>();

            // The query has no WHERE clause, so every row of the BaseMaterial table is loaded.
            string query = "SELECT * FROM BaseMaterial";
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                BaseMaterial baseMaterial = new BaseMaterial();

                #region SQL import
                baseMaterial.ID = row.GetInt("ID", true);
                baseMaterial.Name = row.GetString("Name", true);
                baseMaterial.Category = row.GetString("Category", true);
                baseMaterial.ImageID = row.GetInt("ImageID", true);
                #endregion

                // Set after ID is read, since the lookup is keyed on it.
                baseMaterial.bulk_strengthList = Bulk_Strength.GetAll(connection, baseMaterial.ID);

                items.Add(baseMaterial);
            }

            return items;
        }
    }
}
