/*
 * Opens a SQLite datafile by path and loads its header row. Through the GetAll methods of the
 * other classes it then loads the whole tree of families, materials and help items before closing
 * the connection.
 */
using System.Collections.Generic;
using System.Text;

namespace ETICS.Data
{
    /// <summary>
    /// the datafile
    /// </summary>
    public class Datafile
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public string Name { get; set; }

        public List<Family> families;
        public List<BaseMaterial> materials;
        public List<HelpItems> helpItems;

        public string filepath = "";
        /// <summary>
        /// Only stores the path; nothing is read until Load is called.
        /// </summary>
        public Datafile(string path)
        {
            filepath = path;
        }

        /// <summary>
        /// load the datafile with its families, materials and help items
        /// </summary>
        public void Load()
        {
            string query = "SELECT * FROM datafile";

            // One connection ID serves every nested query, so all GetAll calls must run inside
            // this try, before the finally closes the connection.
            int con = Helper.HelperSQLite.getConnectionID(filepath);
            try
            {
                var selResult = Helper.HelperSQLite.getSelection(con, query);
                // Only the first row of the datafile table is used.
                var row = selResult.rows[0];
                this.ID = row.GetInt("ID", true);
                this.UserID = row.GetInt("UserID", true);
                this.Name = row.GetString("Name", true);

                families = Family.GetAll(con, this.ID);
                materials = BaseMaterial.GetAll(con, this.ID);
                helpItems = HelpItems.GetAll(con);
            }
            finally
            {
                Helper.HelperSQLite.closeConnection(con);
            }
        }
    }
}
