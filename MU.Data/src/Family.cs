/*
 * Loads the anchor families of one datafile and attaches their child lists. GetAll first reads the
 * Anchor, FamilyBaseMaterial and Temperature tables in full. It then walks the Family rows in ID
 * order, drops those whose DatafileID differs from the given id, and gives each kept family the
 * children whose FamilyID matches its ID. Every loaded family therefore has non-null anchor,
 * base-material and temperature lists, which may be empty. The Anchor property is left unset here;
 * the calculation assigns it before it builds each result.
 */
using System.Collections.Generic;

namespace MU.Data
{
    /// <summary>
    /// An anchor family with its anchors, the base materials it is assessed on and its temperature
    /// ranges.
    /// </summary>
    public class Family
    {
        public int ID { get; set; }
        public int DatafileID { get; set; }
        /// <summary>
        /// DoCalc orders families by Sort, and orders the anchors inside each family by their own
        /// Sort.
        /// </summary>
        public int Sort { get; set; }
        public string Anchorname { get; set; }
        public string Type { get; set; }
        public string AnchorType { get; set; }
        /// <summary>
        /// "ETAG 020" selects the masonry engine, "ETAG 001" the concrete one.
        /// </summary>
        public string Assessment { get; set; }
        public string Approval { get; set; }
        public string DesignMethods { get; set; }
        public string Steel { get; set; }
        public bool YesNo { get; set; }
        public bool PrestressedSlabs { get; set; }
        /// <summary>
        /// These three flags are copied into the calculation and passed to its concrete class check
        /// when the project names a concrete class instead of a catalogued material.
        /// </summary>
        public bool C1215 { get; set; }
        public bool C1620 { get; set; }
        public bool C2025 { get; set; }
        public int ImgID { get; set; }
        public int InstallationID { get; set; }
        public int PdfID { get; set; }
        public int PdfApprovalID { get; set; }

        public List<Anchor> anchors;
        public List<FamilyBaseMaterial> basematerials;
        public List<Temperature> temperatures;

        /// <summary>
        /// The anchor under calculation; set by the caller, not read from the file.
        /// </summary>
        public Anchor Anchor { get; set; }

        /// <summary>
        /// get all families of a datafile
        /// </summary>
        internal static List<Family> GetAll(int connection, int id)
        {
            List<Family> items = new List<Family>();
            // All three child tables are read whole before the loop. Each family's lists then come
            // from in-memory filters instead of extra queries.
            List<Anchor> allAnchors = Anchor.GetAll(connection);
            List<FamilyBaseMaterial> allMaterials = FamilyBaseMaterial.GetAll(connection);
            List<Temperature> allTemperatures = Temperature.GetAll(connection);

            string query = "SELECT * FROM Family ORDER BY ID";
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                Family family = new Family();

                #region SQL import
                // Every column is read before the DatafileID test, so rows of other datafiles are
                // fully mapped and then thrown away.
                family.ID = row.GetInt("ID", true);
                family.DatafileID = row.GetInt("DatafileID", true);
                family.Sort = row.GetInt("Sort", true);
                family.Anchorname = row.GetString("Anchorname", true);
                family.Type = row.GetString("Type", false);
                family.AnchorType = row.GetString("AnchorType", false);
                family.Assessment = row.GetString("Assessment", true);
                family.Approval = row.GetString("Approval", false);
                family.DesignMethods = row.GetString("DesignMethods", false);
                family.Steel = row.GetString("Steel", false);
                family.YesNo = row.GetBool("YesNo", false);
                family.PrestressedSlabs = row.GetBool("PrestressedSlabs", false);
                family.C1215 = row.GetBool("C1215", false);
                family.C1620 = row.GetBool("C1620", false);
                family.C2025 = row.GetBool("C2025", false);
                family.ImgID = row.GetInt("ImgID", false);
                family.InstallationID = row.GetInt("InstallationID", false);
                family.PdfID = row.GetInt("PdfID", false);
                family.PdfApprovalID = row.GetInt("PdfApprovalID", false);
                #endregion

                // Only the families of this datafile are kept.
                if (family.DatafileID != id)
                {
                    continue;
                }

                // A child whose FamilyID matches no kept family ends up in no list. A family with
                // no matching children gets empty lists.
                family.anchors = allAnchors.FindAll(x => x.FamilyID == family.ID);
                family.basematerials = allMaterials.FindAll(x => x.FamilyID == family.ID);
                family.temperatures = allTemperatures.FindAll(x => x.FamilyID == family.ID);

                items.Add(family);
            }

            return items;
        }
    }
}
