/*
 * Loads the articles offered for one anchor size, reading ID, article code and the two decimal
 * values La and Lnp from each Assortment row whose AnchorSizeID matches. AnchorSize.GetAll calls
 * it once per anchor and stores the list in assortments.
 */
using System.Collections.Generic;
using System.Text;

namespace ETICS.Data
{
    public class Assortment
    {
        public int ID { get; set; }
        public int AnchorSizeID { get; set; }
        public int DatafileID { get; set; }
        public string ArticleCode { get; set; }
        public decimal La { get; set; }
        public decimal Lnp { get; set; }

        internal static List<Assortment> GetAll(int connection, int id)
        {
            List<Assortment> items = new List<Assortment>();

            // The parameter is an AnchorSize ID and is matched against AnchorSizeID; an anchor
            // with no articles gets an empty list.
            string query = "SELECT * FROM Assortment WHERE AnchorSizeID = " + id.ToString();
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                Assortment assortment = new Assortment();

                #region SQL import
                assortment.ID = row.GetInt("ID", true);
                assortment.AnchorSizeID = row.GetInt("AnchorSizeID", true);
                assortment.DatafileID = row.GetInt("DatafileID", true);
                assortment.ArticleCode = row.GetString("ArticleCode", true);
                assortment.La = row.GetDecimal("La", false);
                assortment.Lnp = row.GetDecimal("Lnp", false);
                #endregion

                items.Add(assortment);
            }

            return items;
        }
    }
}
