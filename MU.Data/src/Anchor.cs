/*
 * Loads every row of the Anchor table into Anchor objects, each holding one size's dimensions and
 * design values together with its assortments, base materials and bulk strengths. GetAll first
 * reads the full Assortment, AnchorBaseMaterial and AnchorBulk_Strenght sets once, then walks the
 * anchor rows in ascending ID. It copies each column into the property of the same name and hands
 * each anchor the child rows whose AnchorID equals its ID. GetAll keeps nothing between calls, so
 * each call reads all four sets afresh through the same connection value.
 */
using System.Collections.Generic;

namespace MU.Data
{
    /// <summary>
    /// One anchor size of a family: dimensions in mm, the ETAG 020 values (masonry and the
    /// C12/15, C16/20 concrete columns, T1-T5 by temperature key), the ETAG 001 method A values
    /// (A*) and the method B/C values (CB_*, BC*).
    /// </summary>
    public class Anchor
    {
        /// <summary>
        /// Primary key of the row. GetAll matches it against the AnchorID of assortments, base
        /// materials and bulk strengths, so two rows sharing an ID would both receive the same
        /// child objects.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Like ID, this is read with the flag set to true, while every later column is read with
        /// false; keep that split when adding columns.
        /// </summary>
        public int FamilyID { get; set; }
        public int Sort { get; set; }
        /// <summary>
        /// The only double among the values. GetAll reads the column as decimal and casts it, so
        /// code that mixes D0 with the decimal properties needs an explicit conversion.
        /// </summary>
        public double D0 { get; set; }
        public decimal Dnom { get; set; }
        public decimal Df { get; set; }
        public decimal D { get; set; }
        public decimal Dv { get; set; }
        public decimal Hnom { get; set; }
        public decimal Hef { get; set; }
        public decimal H0 { get; set; }
        public decimal Hmin { get; set; }
        public decimal Cmin { get; set; }
        public decimal NutHeight { get; set; }
        /// <summary>
        /// From here on every value is a decimal copied one-to-one from the column of the same
        /// name. The class enforces no rule between them, so any range or plausibility check
        /// belongs to the calculation code that reads them.
        /// </summary>
        public decimal MRks { get; set; }
        public decimal GammaMs { get; set; }
        public decimal GammaMc { get; set; }
        public decimal ShearGammaMs { get; set; }
        public decimal ShearVrks { get; set; }
        public decimal TensGammaMs { get; set; }
        public decimal TensNrks { get; set; }
        public decimal C1215GammaMc { get; set; }
        public decimal C1620GammaMc { get; set; }
        public decimal CcrN_C1215 { get; set; }
        public decimal CcrN_C1620 { get; set; }
        public decimal SminC1215 { get; set; }
        public decimal SminC1620 { get; set; }
        public decimal HminC1215 { get; set; }
        public decimal HminC1620 { get; set; }
        /// <summary>
        /// T1 to T5 are separate properties for each concrete column rather than an array. Code
        /// that chooses a temperature key must pick the property itself, and the same holds for the
        /// BC_..._F0RkT1 to T5 groups below.
        /// </summary>
        public decimal C1215T1 { get; set; }
        public decimal C1215T2 { get; set; }
        public decimal C1215T3 { get; set; }
        public decimal C1215T4 { get; set; }
        public decimal C1215T5 { get; set; }
        public decimal C1620T1 { get; set; }
        public decimal C1620T2 { get; set; }
        public decimal C1620T3 { get; set; }
        public decimal C1620T4 { get; set; }
        public decimal C1620T5 { get; set; }
        public decimal AGammanrks { get; set; }
        public decimal AGammanrkp { get; set; }
        public decimal AGammanrkc { get; set; }
        public decimal AGammavrks { get; set; }
        public decimal AGammavrkc { get; set; }
        public decimal AGammavrkcp { get; set; }
        public decimal AGammacrsp { get; set; }
        public decimal ANrks { get; set; }
        public decimal ANrkp { get; set; }
        public decimal AK { get; set; }
        public decimal AScrn { get; set; }
        public decimal ACcrn { get; set; }
        public decimal AScrsp { get; set; }
        public decimal ACcrsp { get; set; }
        public decimal Alf { get; set; }
        public decimal AC3037 { get; set; }
        public decimal AC4050 { get; set; }
        public decimal AC5060 { get; set; }
        public decimal N0rksp { get; set; }
        public decimal ACmag { get; set; }
        public decimal ASmag { get; set; }
        public decimal ASmin { get; set; }
        public decimal ACmin { get; set; }
        public decimal AVrks { get; set; }
        public decimal CB_Ccr { get; set; }
        public decimal CB_Scr { get; set; }
        public decimal CB_Cmag { get; set; }
        public decimal CB_Smag { get; set; }
        public decimal BCSmin { get; set; }
        public decimal BCCmin { get; set; }
        public decimal BCHmin { get; set; }
        public decimal BC_GammaMc { get; set; }
        public decimal BC_F0Rk_C1215 { get; set; }
        public decimal BC_C1215_F0RkT1 { get; set; }
        public decimal BC_C1215_F0RkT2 { get; set; }
        public decimal BC_C1215_F0RkT3 { get; set; }
        public decimal BC_C1215_F0RkT4 { get; set; }
        public decimal BC_C1215_F0RkT5 { get; set; }
        public decimal BC_C1620_Smin { get; set; }
        public decimal BC_C1620_Cmin { get; set; }
        public decimal BC_C1620_Hmin { get; set; }
        public decimal BC_C1620_GammaMc { get; set; }
        public decimal BC_F0Rk_C1620 { get; set; }
        public decimal BC_C1620_F0RkT1 { get; set; }
        public decimal BC_C1620_F0RkT2 { get; set; }
        public decimal BC_C1620_F0RkT3 { get; set; }
        public decimal BC_C1620_F0RkT4 { get; set; }
        public decimal BC_C1620_F0RkT5 { get; set; }

        /// <summary>
        /// Filled by GetAll with the Assortment rows whose AnchorID equals ID. FindAll gives each
        /// anchor its own list, which is empty rather than null when nothing matches. An Anchor
        /// created with new outside GetAll leaves all three lists null.
        /// </summary>
        public List<Assortment> assortments;
        /// <summary>
        /// Matched the same way as assortments, over AnchorBaseMaterial rows, keeping the order in
        /// which AnchorBaseMaterial.GetAll returned them.
        /// </summary>
        public List<AnchorBaseMaterial> basematerials;
        /// <summary>
        /// Matched the same way over AnchorBulk_Strenght rows; the list's type name is spelled as
        /// the class declares it.
        /// </summary>
        public List<AnchorBulk_Strenght> bulkstrengths;

        /// <summary>
        /// The assortment under calculation; set by the caller, not read from the file.
        /// </summary>
        public Assortment Assortment { get; set; }

        /// <summary>
        /// Returns an empty list when the Anchor table has no rows, although the three child sets
        /// have still been loaded by then.
        /// </summary>
        internal static List<Anchor> GetAll(int connection)
        {
            // Loading the three child sets in full before the anchor query lets the loop filter in
            // memory. With 40 anchors and 400 assortments, that is one assortment query plus 40
            // passes of 400 comparisons, instead of 40 separate queries.
            List<Anchor> items = new List<Anchor>();
            // Inside Anchor, the name Assortment refers both to the property and to its type. C#
            // lets this static call reach the type because the property has the same name and
            // type.
            List<Assortment> allAssortments = Assortment.GetAll(connection);
            List<AnchorBaseMaterial> allMaterials = AnchorBaseMaterial.GetAll(connection);
            List<AnchorBulk_Strenght> allStrenghts = AnchorBulk_Strenght.GetAll(connection);

            // ORDER BY ID fixes the order of the returned list, so callers get anchors in
            // ascending ID rather than in Sort order. Sort is only loaded here, never applied.
            string query = "SELECT * FROM Anchor ORDER BY ID";
            var selResult = Helper.HelperSQLite.getSelection(connection, query);
            foreach (Helper.GenericSQLiteRow row in selResult.rows)
            {
                Anchor anchor = new Anchor();

                #region SQL import
                // Each column name below must match the table exactly, because the string given to
                // GetInt or GetDecimal is the only link between a property and its column.
                anchor.ID = row.GetInt("ID", true);
                anchor.FamilyID = row.GetInt("FamilyID", true);
                anchor.Sort = row.GetInt("Sort", false);
                // The decimal from GetDecimal is converted to double here, so values with many
                // decimal places may round slightly.
                anchor.D0 = (double)row.GetDecimal("D0", false);
                anchor.Dnom = row.GetDecimal("Dnom", false);
                anchor.Df = row.GetDecimal("Df", false);
                anchor.D = row.GetDecimal("D", false);
                anchor.Dv = row.GetDecimal("Dv", false);
                anchor.Hnom = row.GetDecimal("Hnom", false);
                anchor.Hef = row.GetDecimal("Hef", false);
                anchor.H0 = row.GetDecimal("H0", false);
                anchor.Hmin = row.GetDecimal("Hmin", false);
                anchor.Cmin = row.GetDecimal("Cmin", false);
                anchor.NutHeight = row.GetDecimal("NutHeight", false);
                anchor.MRks = row.GetDecimal("MRks", false);
                anchor.GammaMs = row.GetDecimal("GammaMs", false);
                anchor.GammaMc = row.GetDecimal("GammaMc", false);
                anchor.ShearGammaMs = row.GetDecimal("ShearGammaMs", false);
                anchor.ShearVrks = row.GetDecimal("ShearVrks", false);
                anchor.TensGammaMs = row.GetDecimal("TensGammaMs", false);
                anchor.TensNrks = row.GetDecimal("TensNrks", false);
                anchor.C1215GammaMc = row.GetDecimal("C1215GammaMc", false);
                anchor.C1620GammaMc = row.GetDecimal("C1620GammaMc", false);
                anchor.CcrN_C1215 = row.GetDecimal("CcrN_C1215", false);
                anchor.CcrN_C1620 = row.GetDecimal("CcrN_C1620", false);
                anchor.SminC1215 = row.GetDecimal("SminC1215", false);
                anchor.SminC1620 = row.GetDecimal("SminC1620", false);
                anchor.HminC1215 = row.GetDecimal("HminC1215", false);
                anchor.HminC1620 = row.GetDecimal("HminC1620", false);
                anchor.C1215T1 = row.GetDecimal("C1215T1", false);
                anchor.C1215T2 = row.GetDecimal("C1215T2", false);
                anchor.C1215T3 = row.GetDecimal("C1215T3", false);
                anchor.C1215T4 = row.GetDecimal("C1215T4", false);
                anchor.C1215T5 = row.GetDecimal("C1215T5", false);
                anchor.C1620T1 = row.GetDecimal("C1620T1", false);
                anchor.C1620T2 = row.GetDecimal("C1620T2", false);
                anchor.C1620T3 = row.GetDecimal("C1620T3", false);
                anchor.C1620T4 = row.GetDecimal("C1620T4", false);
                anchor.C1620T5 = row.GetDecimal("C1620T5", false);
                anchor.AGammanrks = row.GetDecimal("AGammanrks", false);
                anchor.AGammanrkp = row.GetDecimal("AGammanrkp", false);
                anchor.AGammanrkc = row.GetDecimal("AGammanrkc", false);
                anchor.AGammavrks = row.GetDecimal("AGammavrks", false);
                anchor.AGammavrkc = row.GetDecimal("AGammavrkc", false);
                anchor.AGammavrkcp = row.GetDecimal("AGammavrkcp", false);
                anchor.AGammacrsp = row.GetDecimal("AGammacrsp", false);
                anchor.ANrks = row.GetDecimal("ANrks", false);
                anchor.ANrkp = row.GetDecimal("ANrkp", false);
                anchor.AK = row.GetDecimal("AK", false);
                anchor.AScrn = row.GetDecimal("AScrn", false);
                anchor.ACcrn = row.GetDecimal("ACcrn", false);
                anchor.AScrsp = row.GetDecimal("AScrsp", false);
                anchor.ACcrsp = row.GetDecimal("ACcrsp", false);
                anchor.Alf = row.GetDecimal("Alf", false);
                anchor.AC3037 = row.GetDecimal("AC3037", false);
                anchor.AC4050 = row.GetDecimal("AC4050", false);
                anchor.AC5060 = row.GetDecimal("AC5060", false);
                anchor.N0rksp = row.GetDecimal("N0rksp", false);
                anchor.ACmag = row.GetDecimal("ACmag", false);
                anchor.ASmag = row.GetDecimal("ASmag", false);
                anchor.ASmin = row.GetDecimal("ASmin", false);
                anchor.ACmin = row.GetDecimal("ACmin", false);
                anchor.AVrks = row.GetDecimal("AVrks", false);
                anchor.CB_Ccr = row.GetDecimal("CB_Ccr", false);
                anchor.CB_Scr = row.GetDecimal("CB_Scr", false);
                anchor.CB_Cmag = row.GetDecimal("CB_Cmag", false);
                anchor.CB_Smag = row.GetDecimal("CB_Smag", false);
                anchor.BCSmin = row.GetDecimal("BCSmin", false);
                anchor.BCCmin = row.GetDecimal("BCCmin", false);
                anchor.BCHmin = row.GetDecimal("BCHmin", false);
                anchor.BC_GammaMc = row.GetDecimal("BC_GammaMc", false);
                anchor.BC_F0Rk_C1215 = row.GetDecimal("BC_F0Rk_C1215", false);
                anchor.BC_C1215_F0RkT1 = row.GetDecimal("BC_C1215_F0RkT1", false);
                anchor.BC_C1215_F0RkT2 = row.GetDecimal("BC_C1215_F0RkT2", false);
                anchor.BC_C1215_F0RkT3 = row.GetDecimal("BC_C1215_F0RkT3", false);
                anchor.BC_C1215_F0RkT4 = row.GetDecimal("BC_C1215_F0RkT4", false);
                anchor.BC_C1215_F0RkT5 = row.GetDecimal("BC_C1215_F0RkT5", false);
                anchor.BC_C1620_Smin = row.GetDecimal("BC_C1620_Smin", false);
                anchor.BC_C1620_Cmin = row.GetDecimal("BC_C1620_Cmin", false);
                anchor.BC_C1620_Hmin = row.GetDecimal("BC_C1620_Hmin", false);
                anchor.BC_C1620_GammaMc = row.GetDecimal("BC_C1620_GammaMc", false);
                anchor.BC_F0Rk_C1620 = row.GetDecimal("BC_F0Rk_C1620", false);
                anchor.BC_C1620_F0RkT1 = row.GetDecimal("BC_C1620_F0RkT1", false);
                anchor.BC_C1620_F0RkT2 = row.GetDecimal("BC_C1620_F0RkT2", false);
                anchor.BC_C1620_F0RkT3 = row.GetDecimal("BC_C1620_F0RkT3", false);
                anchor.BC_C1620_F0RkT4 = row.GetDecimal("BC_C1620_F0RkT4", false);
                anchor.BC_C1620_F0RkT5 = row.GetDecimal("BC_C1620_F0RkT5", false);
                #endregion

                // These FindAll calls run after the import region so that anchor.ID is already
                // set. Moved above the ID read, they would match every child against ID 0.
                anchor.assortments = allAssortments.FindAll(x => x.AnchorID == anchor.ID);
                anchor.basematerials = allMaterials.FindAll(x => x.AnchorID == anchor.ID);
                anchor.bulkstrengths = allStrenghts.FindAll(x => x.AnchorID == anchor.ID);

                // The Assortment property is not set here, so it is null on every returned anchor
                // until a caller assigns it.
                items.Add(anchor);
            }

            // The list holds one Anchor per table row, and each anchor's child lists are already
            // filled.
            return items;
        }
    }
}
