/*
 * Holds one public string per label printed in the PDF report, grouped by the part of the report
 * it belongs to. The constructor sets nothing, so each field is null until Pdf.SetTranslations
 * assigns it. materialCategory and drillType are assigned only when the project data match one of
 * the values Pdf handles, so they can remain null and readers must expect that.
 */
namespace ETICS.Pdf
{
    /// <summary>
    /// Class that define each word of pdf report
    /// </summary>
    public class PdfWords
    {
        /// <summary>
        /// Labels for the project information page, all five filled unconditionally.
        /// </summary>
        public string projectName;
        public string referenceCode;
        public string personInCharge;
        public string designOffice;
        public string constructionOffice;

        //input
        public string inputData;
        public string materialData;
        public string designCase;
        public string caseEtics;
        public string caseProfiles;
        public string baseMaterialCategory;
        public string concreteClass;
        public string materialName;
        public string compressiveStrength;
        public string bulkDensity;
        public string materialThickness;
        /// <summary>
        /// Text for the base material category itself, not its heading; it stays null when the
        /// category is not one of the five Pdf matches.
        /// </summary>
        public string materialCategory;
        public string eticsLayers;
        public string thicknessOfEqualizingLayer;
        public string thicknessOfInsulationMaterial;
        public string thicknessOfProfile;
        public string anchorSpacingAndEdgeDistance;
        public string spacingDirection;
        public string minimumEdgeDistance;
        public string loads;
        public string characteristicWindSuctionLoad;
        public string safetyFactorForVariableLoads;
        public string anchorData;
        public string nameSize;
        public string articleCode;
        public string assessment;
        public string anchorType;
        public string description;
        public string installation;
        public string nominalDiameterDrillBit;
        public string depthOfDrillHole;
        public string effectiveAnchorageDepth;
        public string lengthPlasticSleevePlug;
        public string lengthExpansionPin;
        public string drillMode;
        /// <summary>
        /// Text for the drill mode value; it stays null when the product's drill mode is null or
        /// not one of the three handled strings.
        /// </summary>
        public string drillType;
        /// <summary>
        /// Text for the anchor type value, chosen from two keys by whether the product family type
        /// is exactly "Screwed-in".
        /// </summary>
        public string anchorTypeValue;


        //output
        public string verification;
        public string loadActingOnAnchors;
        public string tributaryArea;
        public string designWindSuctionLoadActingOnAnchors;
        public string utilizationFactor;
        public string thinSkinSpecialCase;
        public string minimumExpansionRequiredForSpecialCase;
        public string effectiveAnchorLengthAfterInstallation;
        public string thinSkinText;
        public string characteristicResistanceToTensionLoad;
        public string partialSafetyFactor;
        public string designResistanceToTensionLoad;
        public string utilization;

        public string result;
        /// <summary>
        /// Both outcome warnings are stored, and nothing in this class records which one applies.
        /// </summary>
        public string finalWarningSuccess;
        public string finalWarningFail;
        public string note;

        public string remarks;
        public string remarksText1;
        public string remarksTextSpecialCase;
        public string remarksText2;

        public string importantNotice;
        public string importantNoticeText;

        #region Methods

        /// <summary>
        /// Constructor of the class
        /// </summary>
        public PdfWords()
        {

        }
        #endregion

    }
}
