/*
 * Loads the base materials and gives each one its strength classes. GetAll reads the whole
 * Bulk_Strenght table once. For each BaseMaterial row, in ID order, it then keeps the classes
 * whose BaseMaterialID equals that row's ID. A material with no classes gets an empty list, not
 * null. Neither reader opens or closes the connection.
 */
using System.Collections.Generic;

namespace MU.Data
{
    /// <summary>
    /// A base material (category "a" concrete, "b"-"d" masonry) with its strength classes.
    /// </summary>
    public class BaseMaterial
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public int ImageID { get; set; }

        /// <summary>
        /// Set only by GetAll. An object created directly leaves it null.
        /// </summary>
        public List<Bulk_Strenght> bulkstrenghts;

        internal static List<BaseMaterial> GetAll(int connection)
        {
            List<BaseMaterial> items = new List<BaseMaterial>();
            // A single query reads all classes, and each material then filters this list in
            // memory, rather than querying once per material.
            List<Bulk_Strenght> allStrenghts = Bulk_Strenght.GetAll(connection);

            string query = "SELECT * FROM BaseMaterial ORDER BY ID";
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                BaseMaterial baseMaterial = new BaseMaterial();

                #region SQL import
                baseMaterial.ID = row.GetInt("ID", true);
                baseMaterial.Name = row.GetString("Name", true);
                baseMaterial.Category = row.GetString("Category", true);
                baseMaterial.ImageID = row.GetInt("ImageID", false);
                #endregion

                baseMaterial.bulkstrenghts = allStrenghts.FindAll(x => x.BaseMaterialID == baseMaterial.ID);

                items.Add(baseMaterial);
            }

            return items;
        }
    }

    /// <summary>
    /// A strength class of a base material: compressive strength fb and the class name.
    /// </summary>
    public class Bulk_Strenght
    {
        public int ID { get; set; }
        public int BaseMaterialID { get; set; }
        public decimal CompStrFb { get; set; }
        public string StrenghtClass { get; set; }

        /// <summary>
        /// Reads all strength classes in ID order without grouping them. BaseMaterial.GetAll
        /// assigns them to their materials.
        /// </summary>
        internal static List<Bulk_Strenght> GetAll(int connection)
        {
            List<Bulk_Strenght> items = new List<Bulk_Strenght>();

            string query = "SELECT * FROM Bulk_Strenght ORDER BY ID";
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                Bulk_Strenght item = new Bulk_Strenght();

                item.ID = row.GetInt("ID", true);
                item.BaseMaterialID = row.GetInt("BaseMaterialID", true);
                item.CompStrFb = row.GetDecimal("CompStrFb", false);
                item.StrenghtClass = row.GetString("StrenghtClass", false);

                items.Add(item);
            }

            return items;
        }
    }
}
