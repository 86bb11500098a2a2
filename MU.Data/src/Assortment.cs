/*
 * Maps the Assortment table into one object per article, in ID order, over a connection the caller
 * has opened. DoCalc then makes one result row for each assortment of each anchor.
 */
using System.Collections.Generic;

namespace MU.Data
{
    /// <summary>
    /// One article of an anchor: article number, name and fixture thickness tfix (min-max) in mm.
    /// </summary>
    public class Assortment
    {
        public int ID { get; set; }
        public int AnchorID { get; set; }
        public string Artnr { get; set; }
        public string Realname { get; set; }
        public decimal Tfix { get; set; }
        public double Tfixmin { get; set; }
        public double Tfixmax { get; set; }

        internal static List<Assortment> GetAll(int connection)
        {
            List<Assortment> items = new List<Assortment>();

            string query = "SELECT * FROM Assortment ORDER BY ID";
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                Assortment item = new Assortment();

                item.ID = row.GetInt("ID", true);
                item.AnchorID = row.GetInt("AnchorID", true);
                item.Artnr = row.GetString("Artnr", false);
                item.Realname = row.GetString("Realname", false);
                item.Tfix = row.GetDecimal("Tfix", false);
                // Tfixmin and Tfixmax are read as decimal and cast to double, while Tfix stays
                // decimal. The calculation converts all three to double when it uses them.
                item.Tfixmin = (double)row.GetDecimal("Tfixmin", false);
                item.Tfixmax = (double)row.GetDecimal("Tfixmax", false);

                items.Add(item);
            }

            return items;
        }
    }
}
