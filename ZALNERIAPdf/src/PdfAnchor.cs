/*
 * Gathers anchor values for the report from either calculation engine, each through its own
 * constructor, and takes catalogue data through one of two PopulateAnchorStaticData overloads. The
 * ZALNERIA.Calculate constructor copies partial safety factors and most limits from
 * inputCalc.anchorData. The ACP constructor copies fewer values directly from the calculation
 * object, so the properties it skips keep their default of 0 or null.
 */
using MU.Data;

namespace ZALNERIA.Pdf
{
    public class PdfAnchor
    {
        public string name { get; set; }
        public string approval { get; set; }
        public string size { get; set; }
        public string reference { get; set; }
        public double dnom { get; set; }
        public double d0 { get; set; }
        public double h1 { get; set; }
        public double hnom { get; set; }
        public double hef { get; set; }
        public double df { get; set; }
        public double tfix { get; set; }
        public double SW { get; set; }
        public double tinst { get; set; }
        public double useCategory { get; set; }
        public double minStudL { get; set; }
        public string assessment { get; set; }
        public double tensGammaMs { get; set; }
        public double tensGammaMc { get; set; }
        public double shearGammaMs { get; set; }
        public double shearGammaMc { get; set; }
        public double nrks { get; set; }
        public double nrkp { get; set; }
        public double vrks { get; set; }
        public double ccrn { get; set; }
        public double fckcube { get; set; }
        public double smin { get; set; }
        public double smin1 { get; set; }
        public double smin2 { get; set; }
        public double gsmin1 { get; set; }
        public double gsmin2 { get; set; }
        public double cmin { get; set; }
        public double tfixmin { get; set; }
        public double tfixmax { get; set; }
        public double mrks { get; set; }
        public double gammaMs { get; set; }
        public double gammamaterial { get; set; }
        public double D { get; set; }
        public double Dv { get; set; }
        public double frk { get; set; }


        /// <summary>
        /// Copies the anchor values from the ZALNERIA.Calculate path. h1 and D are not set here and
        /// stay 0.
        /// </summary>
        public PdfAnchor(ZALNERIA.Calculate.Calculate inputCalc)
        {
            assessment = inputCalc.anchorData.assessment;
            tensGammaMs = inputCalc.anchorData.tensGammaMs;
            tensGammaMc = inputCalc.anchorData.tensGammaMc;
            shearGammaMs = inputCalc.anchorData.shearGammaMs;
            shearGammaMc = inputCalc.anchorData.shearGammaMc;
            nrks = inputCalc.anchorData.nrks;
            nrkp = inputCalc.anchorData.nrkp;
            vrks = inputCalc.anchorData.vrks;
            ccrn = inputCalc.anchorData.ccrn;
            fckcube = inputCalc.anchorData.fckcube;
            smin = inputCalc.anchorData.smin;
            // smin1 and smin2 come from the base material's gsmin1 and gsmin2 only when a base
            // material is present; otherwise they keep 0. The separate gsmin1 and gsmin2 below are
            // copied from anchorData itself.
            if (inputCalc.anchorData.anchorBaseMaterial != null)
            {
                smin1 = inputCalc.anchorData.anchorBaseMaterial.gsmin1;
                smin2 = inputCalc.anchorData.anchorBaseMaterial.gsmin2;
            }
            gsmin1 = inputCalc.anchorData.gsmin1;
            gsmin2 = inputCalc.anchorData.gsmin2;
            cmin = inputCalc.anchorData.cmin;
            tfixmin = inputCalc.anchorData.tfixmin;
            tfixmax = inputCalc.anchorData.tfixmax;
            mrks = inputCalc.anchorData.mrks;
            gammaMs = inputCalc.anchorData.gammaMs;
            gammamaterial = inputCalc.anchorData.gammamaterial;

            Dv = inputCalc.anchorData.dv;
            // A negative materialID gives frk 0.0 without reading anchorBulk_Strenght; a
            // materialID of 0 or above reads frk from it. For example, materialID -1 gives 0.0.
            if(inputCalc.projectData.material.materialID >= 0)
                frk = inputCalc.anchorData.anchorBulk_Strenght.frk;
            else
                frk = 0.0;
        }

        /// <summary>
        /// On the ACP path, assessment comes from anchorType and h1 is set here, unlike in the
        /// other constructor. The four tension and shear gamma values, gsmin1, gsmin2, mrks,
        /// gammaMs, gammamaterial, Dv and D are not assigned and stay 0.
        /// </summary>
        public PdfAnchor(ZALNERIA.ACP.Calculate.Calculate inputCalc)
        {
            assessment = inputCalc.anchorType;
            h1 = inputCalc.h1;
            nrks = inputCalc.nrks;
            nrkp = inputCalc.nrkp;
            vrks = inputCalc.vrks;
            ccrn = inputCalc.ccrn;
            fckcube = inputCalc.fckcube;
            smin = inputCalc.smin;
            if (inputCalc.anchorBaseMaterial != null)
            {
                smin1 = inputCalc.anchorBaseMaterial.gsmin1;
                smin2 = inputCalc.anchorBaseMaterial.gsmin2;
            }
            cmin = inputCalc.cmin;
            tfixmin = inputCalc.tfixmin;
            tfixmax = inputCalc.tfixmax;
            // Same rule as the other constructor: frk is read only when materialID is 0 or more.
            if (inputCalc.projectData.material.materialID >= 0)
                frk = inputCalc.anchorBulk_Strenght.frk;
            else
                frk = 0.0;
        }

        /// <summary>
        /// hef is filled from Hef, the effective embedment depth, and hnom from Hnom.
        /// </summary>
        public void PopulateAnchorStaticData(Family family, Anchor anchor, Assortment assortment)
        {
            name = family.Anchorname;
            approval = family.Approval;
            size = assortment.Realname;
            reference = assortment.Artnr;
            dnom = (double)anchor.Dnom;
            d0 = (double)anchor.D0;
            hnom = (double)anchor.Hnom;
            hef = (double)anchor.Hef;
            df = (double)anchor.Df;
            tfix = (double)assortment.Tfix;
        }
        /// <summary>
        /// Shorter overload for callers that supply d0 themselves. It sets only name, approval,
        /// size, reference and d0, and leaves dnom, hnom, hef, df and tfix as they were.
        /// </summary>
        public void PopulateAnchorStaticData(Family family, Assortment assortment, double d0)
        {
            name = family.Anchorname;
            approval = family.Approval;
            size = assortment.Realname;
            reference = assortment.Artnr;
            this.d0 = d0;
        }

    }
}
