using System.Collections.Generic;

namespace MU.Data
{
    /// <summary>
    /// A temperature range of a family: the long- and short-term limits in °C and the key 1-5 of
    /// the T1-T5 resistance columns that apply within them.
    /// </summary>
    public class Temperature
    {
        public int ID { get; set; }
        public int FamilyID { get; set; }
        public int TempKey { get; set; }
        public double LongTerm { get; set; }
        public double ShortTerm { get; set; }

        internal static List<Temperature> GetAll(int connection)
        {
            List<Temperature> items = new List<Temperature>();

            string query = "SELECT * FROM Temperature ORDER BY ID";
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                Temperature item = new Temperature();

                item.ID = row.GetInt("ID", true);
                item.FamilyID = row.GetInt("FamilyID", true);
                item.TempKey = row.GetInt("TempKey", true);
                item.LongTerm = (double)row.GetDecimal("LongTerm", true);
                item.ShortTerm = (double)row.GetDecimal("ShortTerm", true);

                items.Add(item);
            }

            return items;
        }
    }
}
