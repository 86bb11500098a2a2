/*
 * Plain data records for an anchor calculation: base-material limits, a bulk-strength value, and a
 * main anchor record that holds one of each plus an assortment record and many numeric parameters.
 * Each class's constructor calls its own ResetVars, which sets the fields back to defaults.
 * ResetVars on the main record does not touch the three nested records. They stay null until a
 * caller assigns them.
 */
using System.Collections.Generic;
using MU.Data;

namespace ZALNERIA.Calculate
{
    public class AnchorBaseMaterialData
    {
        public double gsmin1;
        public double gsmin2;
        public double smin1;
        public double smin2;
        public double hmin;
        public int materialID;
        public int anchorID;
        public double cmin;
        public double scr;
        public double ccr;

        /// <summary>
        /// Construction goes through ResetVars, so a new record and a reset one start with the same
        /// zeroed limits.
        /// </summary>
        public AnchorBaseMaterialData()
        {
            ResetVars();
        }

        public void ResetVars()
        {
            gsmin1 = gsmin2 = 0;
            hmin = 0;
            anchorID = materialID = 0;
            cmin = 0;
            scr = ccr = 0;
        }        
    }

    public class AnchorBulk_StrenghtData
    {
        public double frk;

        public AnchorBulk_StrenghtData(AnchorBulk_Strenght anc)
        {
            ResetVars();
        }

        public void ResetVars()
        {
            frk = 0;
        }
    }


    public class AnchorData
    {
        public AssortmentData assortment;
        public AnchorBaseMaterialData anchorBaseMaterial;
        public AnchorBulk_StrenghtData anchorBulk_Strenght;

        public int familyId;
        public string assessment;

        public double tensGammaMs;
        public double tensGammaMc;
        public double shearGammaMs;
        public double shearGammaMc;
        public double gammaMc;
        public double nrks;
        public double nrkp;
        public double vrks;
        public double ccrn;
        public double scrn1;
        public double scrn2;
        public double fck;
        public double fckcube;
        public double smin;
        public double gsmin1;
        public double gsmin2;
        public double cmin;
        public double tfix;
        public double tfixmin;
        public double tfixmax;
        public double mrks;            
        public double gammaMs;
        public double gammamaterial;
        public double D;
        public double dv;
        public double dnom;
        public double hnom;
        public double hmin;         

        public bool C1215;
        public bool C1620;
        public bool C2025;
        public List<Temperature> temps;

        public AnchorData()
        {
            ResetVars();
        }

        /// <summary>
        /// Only scalar fields and the temperature list are reset here; assortment,
        /// anchorBaseMaterial and anchorBulk_Strenght keep whatever object they referred to.
        /// </summary>
        public void ResetVars()
        {
            assessment = "";
            familyId = 0;
            tensGammaMs = tensGammaMc = shearGammaMs = shearGammaMc = 0;
            nrks = nrkp = vrks = 0;                
            ccrn = scrn1 = scrn2 = 0;
            fckcube = 0;
            smin = 0;
            gsmin1 = gsmin2 = 0;
            cmin = 0;
            tfixmax = tfixmin = 0;
            mrks = 0;
            gammaMs = 0;
            // This default is 2.5, where the other fields reset here go to zero, false or an empty
            // string.
            gammamaterial = 2.5;
            D = 0;
            dnom = hnom = 0;
            hmin = 0;
            dv = 0;
            C1215 = false;
            C1620 = false;
            C2025 = false;
            // A new list replaces the old one instead of clearing it, so code still holding the
            // previous list keeps its Temperature entries.
            temps = new List<Temperature>();            
        }
    }
}
