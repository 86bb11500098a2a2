using System.Collections.Generic;

namespace MU.Data
{
    /// <summary>
    /// the MU datafile (mudatafile.sqlite), shared by ZALNERIA and ZALDETIX
    /// </summary>
    public class Datafile
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The datafile's version text, e.g. "engine 1.0"; the report shows it without "engine ".
        /// </summary>
        public string Version { get; set; }

        public List<Family> families;
        public List<BaseMaterial> basematerials;
        public List<HelpItems> helpItems;

        public string filepath = "";

        /// <summary>
        /// Nothing is read here; the lists stay null until Load is called.
        /// </summary>
        public Datafile(string path)
        {
            filepath = path;
        }

        /// <summary>
        /// load the datafile with its families, base materials and help items
        /// </summary>
        public void Load()
        {
            string query = "SELECT * FROM datafile";

            int con = Helper.HelperSQLite.getConnectionID(filepath);
            try
            {
                var selResult = Helper.HelperSQLite.getSelection(con, query);
                var row = selResult.rows[0];
                this.ID = row.GetInt("ID", true);
                this.UserID = row.GetInt("UserID", true);
                this.Name = row.GetString("Name", true);
                this.Version = row.GetString("Version", false);

                families = Family.GetAll(con, this.ID);
                basematerials = BaseMaterial.GetAll(con);
                helpItems = HelpItems.GetAll(con);
            }
            finally
            {
                Helper.HelperSQLite.closeConnection(con);
            }
        }
    }
}
