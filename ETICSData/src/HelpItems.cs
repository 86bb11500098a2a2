/*
 * Loads every row of the helpfiles table as an ID and word ID pair, with no filter. Datafile.Load
 * calls it once on its open connection and stores the list in helpItems.
 */
using System.Collections.Generic;

namespace ETICS.Data
{
    public class HelpItems
    {
        public int ID;
        public int WordID;

        internal static List<HelpItems> GetAll(int connection)
        {
            List<HelpItems> items = new List<HelpItems>();

            string query = "SELECT * FROM helpfiles";

            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                HelpItems item = new HelpItems();

                item.ID = row.GetInt("ID", true);
                item.WordID = row.GetInt("wordID", true);

                items.Add(item);
            }
            return items;
        }
    }
}
