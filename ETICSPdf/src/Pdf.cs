/*
 * Collects the project data, calculation results, evaluation data and chosen product for a PDF
 * report, together with program information and the set of label strings the report prints. The
 * constructor stores the four objects it receives, builds a PdfInfo with debug set to true and an
 * empty PdfWords, and then calls SetTranslations. SetTranslations fills each PdfWords field with
 * the string Helper.Helper.getWords returns for a fixed key. It picks three of those keys from the
 * data: the material category from the base material, the anchor type from the product family and
 * the drill type from the drill mode. Labels are read once, in the constructor, so later changes
 * to the data fields do not update them.
 */
using System;

using Helper;
using ETICS.Project;
using ETICS.Calculate;

namespace ETICS.Pdf
{
    /// <summary>
    /// Classe centrale per la gestione del report PDF, contiene tutti i dati e i metodi utilizzati al suo interno.
    /// </summary>
    public class Pdf
    {
        #region Variabili
        /// <summary>
        /// Informazioni di programma
        /// </summary>
        public PdfInfo pdfInfo;
        /// <summary>
        /// Dati di progetto
        /// </summary>
        public Base projectData;
        /// <summary>
        /// Risultati di progetto
        /// </summary>
        public ResultData result;
        /// <summary>
        /// Dati di valutazione
        /// </summary>
        public EvalData evalData;
        /// <summary>
        /// Prodotto selezionato
        /// </summary>
        public Product product;
        /// <summary>
        /// Raccolta dei dati per le parole del report
        /// </summary>
        public PdfWords pdfWords;
        #endregion

        #region Inizializzazione
        /// <summary>
        /// Costruttore della classe Pdf
        /// </summary>
        public Pdf(Base data, ResultData res, Product prod, EvalData eval)
        {
            // The four data fields must be assigned before SetTranslations runs, because it reads
            // projectData.baseMaterial.category and several product members.
            this.projectData = data;
            this.result = res;
            this.evalData = eval;
            this.product = prod;
            // Program information always starts in debug mode here, with empty version, file and
            // company strings and with paths built from Helper.Helper.ETICSunpackDirectory.
            this.pdfInfo = new PdfInfo(true);
            // PdfWords starts with every field null, and it has to exist before SetTranslations,
            // which writes into it.
            this.pdfWords = new PdfWords();

            SetTranslations(); //inizializza le distinte parole del report
        }
        #endregion
        #region Metodi
        /// <summary>
        /// Inizializza la raccolta delle parole con le rispettive traduzioni nella lingua
        /// impostata dall'utente.
        /// </summary>
        private void SetTranslations()
        {
            // INFORMATIONS PAGE WORDS
            this.pdfWords.projectName       = Helper.Helper.getWords("972"); //972
            this.pdfWords.designOffice      = Helper.Helper.getWords("0039");
            this.pdfWords.personInCharge    = Helper.Helper.getWords("0040");
            this.pdfWords.referenceCode     = Helper.Helper.getWords("0038");
            this.pdfWords.constructionOffice = Helper.Helper.getWords("0041");

            // INPUT PAGE WORDS
            this.pdfWords.inputData          = Helper.Helper.getWords("0007");
            // Assignments in this method are independent lookups and none reads another label, so
            // their order does not matter.
            this.pdfWords.caseEtics          = Helper.Helper.getWords("964");
            this.pdfWords.caseProfiles       = Helper.Helper.getWords("965");
            this.pdfWords.materialData       = Helper.Helper.getWords("1086");
            this.pdfWords.designCase         = Helper.Helper.getWords("0788");
            this.pdfWords.baseMaterialCategory = Helper.Helper.getWords("1087");
            this.pdfWords.concreteClass      = Helper.Helper.getWords("0764");
            this.pdfWords.materialName       = Helper.Helper.getWords("1088");
            this.pdfWords.compressiveStrength = Helper.Helper.getWords("1089");
            this.pdfWords.bulkDensity        = Helper.Helper.getWords("1090");
            this.pdfWords.materialThickness  = Helper.Helper.getWords("1091");

            // Only five category values are matched, and any other value leaves materialCategory
            // null. The tests run A, B, C, E, D, but each category still maps to its own key
            // whatever the order.
            if (projectData.baseMaterial.category == Project.Category.A)
                this.pdfWords.materialCategory   = Helper.Helper.getWords("0763");
            else if (projectData.baseMaterial.category == Project.Category.B)
                this.pdfWords.materialCategory   = Helper.Helper.getWords("0766");
            else if (projectData.baseMaterial.category == Project.Category.C)
                this.pdfWords.materialCategory   = Helper.Helper.getWords("0767");
            else if (projectData.baseMaterial.category == Project.Category.E)
                this.pdfWords.materialCategory   = Helper.Helper.getWords("971");
            else if (projectData.baseMaterial.category == Project.Category.D)
                this.pdfWords.materialCategory   = Helper.Helper.getWords("0768");

            this.pdfWords.eticsLayers        = Helper.Helper.getWords("967");
            this.pdfWords.thicknessOfEqualizingLayer = Helper.Helper.getWords("1092");
            this.pdfWords.thicknessOfInsulationMaterial = Helper.Helper.getWords("1093");
            this.pdfWords.thicknessOfProfile = Helper.Helper.getWords("1094");
            this.pdfWords.anchorSpacingAndEdgeDistance = Helper.Helper.getWords("1095");
            this.pdfWords.spacingDirection   = Helper.Helper.getWords("1096");
            this.pdfWords.minimumEdgeDistance = Helper.Helper.getWords("966");
            this.pdfWords.loads              = Helper.Helper.getWords("0122");
            this.pdfWords.characteristicWindSuctionLoad = Helper.Helper.getWords("1097");
            this.pdfWords.safetyFactorForVariableLoads = Helper.Helper.getWords("1098");
            this.pdfWords.anchorData         = Helper.Helper.getWords("0600");
            this.pdfWords.nameSize           = Helper.Helper.getWords("1099");
            this.pdfWords.articleCode        = Helper.Helper.getWords("0161");
            this.pdfWords.assessment         = Helper.Helper.getWords("0886");
            this.pdfWords.anchorType         = Helper.Helper.getWords("0235");
            this.pdfWords.description        = Helper.Helper.getWords("1100");
            this.pdfWords.installation       = Helper.Helper.getWords("0533");
            this.pdfWords.nominalDiameterDrillBit = Helper.Helper.getWords("1101");
            this.pdfWords.depthOfDrillHole   = Helper.Helper.getWords("1102");
            this.pdfWords.effectiveAnchorageDepth = Helper.Helper.getWords("1103");
            this.pdfWords.lengthPlasticSleevePlug = Helper.Helper.getWords("1104");
            this.pdfWords.lengthExpansionPin = Helper.Helper.getWords("1105");
            this.pdfWords.drillMode          = Helper.Helper.getWords("1106");
            
            // Labels for the verification section follow; like the input labels, they do not
            // depend on the project data.
            this.pdfWords.verification       = Helper.Helper.getWords("1107");
            this.pdfWords.loadActingOnAnchors = Helper.Helper.getWords("1108");
            this.pdfWords.tributaryArea      = Helper.Helper.getWords("1109");
            this.pdfWords.designWindSuctionLoadActingOnAnchors = Helper.Helper.getWords("1110");
            this.pdfWords.utilizationFactor  = Helper.Helper.getWords("1028");
            this.pdfWords.thinSkinSpecialCase = Helper.Helper.getWords("1111");
            this.pdfWords.minimumExpansionRequiredForSpecialCase = Helper.Helper.getWords("1112");
            this.pdfWords.effectiveAnchorLengthAfterInstallation = Helper.Helper.getWords("1113");
            this.pdfWords.thinSkinText = Helper.Helper.getWords("1114");
            this.pdfWords.characteristicResistanceToTensionLoad = Helper.Helper.getWords("1115");
            this.pdfWords.partialSafetyFactor = Helper.Helper.getWords("1116");
            this.pdfWords.designResistanceToTensionLoad = Helper.Helper.getWords("1117");
            this.pdfWords.utilization        = Helper.Helper.getWords("1118");

            this.pdfWords.result             = Helper.Helper.getWords("0398");
            this.pdfWords.note               = Helper.Helper.getWords("0601");
            // Both final warning strings are always loaded, and this method does not choose
            // between success and fail.
            this.pdfWords.finalWarningSuccess = Helper.Helper.getWords("1185");
            this.pdfWords.finalWarningFail    = Helper.Helper.getWords("1186");

            this.pdfWords.remarks            = Helper.Helper.getWords("0587");
            this.pdfWords.remarksText1       = Helper.Helper.getWords("1119");
            // The special-case remark text is loaded unconditionally, like the thin-skin labels,
            // whether or not that case applies to this project.
            this.pdfWords.remarksTextSpecialCase = Helper.Helper.getWords("1120");
            this.pdfWords.remarksText2       = Helper.Helper.getWords("1121");

            this.pdfWords.importantNotice    = Helper.Helper.getWords("0395");
            this.pdfWords.importantNoticeText = Helper.Helper.getWords("1033");

            // String.Equals is an exact, case-sensitive match here. A family type of exactly
            // "Screwed-in" gets key 1253, and any other value, including "screwed-in", gets key
            // 1254.
            this.pdfWords.anchorTypeValue = product.family.Type.Equals("Screwed-in") ? Helper.Helper.getWords("1253") : Helper.Helper.getWords("1254");

            // When the drill mode is null the switch is skipped, and drillType stays null.
            if (product.anchor_bulkStrength.DrillMode != null)
            {
                // Only the three exact strings below set drillType, and any other mode, such as a
                // different spelling, leaves it null. "Rotary+Hammer" is its own case and does not
                // fall back to either single mode.
                switch (product.anchor_bulkStrength.DrillMode)
                {
                    case "Rotary":
                        this.pdfWords.drillType = Helper.Helper.getWords("1255");
                        break;
                    case "Hammer":
                        this.pdfWords.drillType = Helper.Helper.getWords("1256");
                        break;
                    case "Rotary+Hammer":
                        this.pdfWords.drillType = Helper.Helper.getWords("1257");
                        break;
                }
            }
        }
        #endregion
    }
}
