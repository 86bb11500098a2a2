/*
 * Checks an anchor in bulk material by comparing a stored design load with its design resistance.
 * StartCalc divides the characteristic resistance by the partial factor, expresses the load as a
 * percentage of the result and sets a verdict. Inputs are kept in evalData and outputs in
 * resultData. evalData.ned must be set before StartCalc is called.
 */
using System.Collections.Generic;

namespace ETICS.Calculate
{
    public class Calculate
    {
        public EvalData evalData;
        public ResultData resultData;

        public Calculate()
        {
            evalData = new EvalData();
            resultData = new ResultData();
        }

        public ResultData StartCalc(Project.Base projectData, Data.Anchor_BulkStrength ancBM)
        {
            evalData.gammaM = (double)ancBM.GammaM;

            //resistance determination
            if (projectData.baseMaterial.specialCase)
            {
                // Special-case base materials use NrkTS instead of Nrk.
                resultData.nrd = (double)(ancBM.NrkTS / ancBM.GammaM);
                evalData.nrk = (double)ancBM.NrkTS;
            }
            else
            {
                resultData.nrd = (double)(ancBM.Nrk / ancBM.GammaM);
                evalData.nrk = (double)ancBM.Nrk;
            }

            // Utilisation in percent. For example, Nrk 12 and gammaM 1.5 give nrd 8, and ned 6
            // gives 75. If ned was never set it stays 0, giving 0.
            resultData.beta = (evalData.ned / resultData.nrd) * 100;

            // A utilisation of exactly 100 still passes with verdict 1.
            if (resultData.beta > 100)
            {
                resultData.verdict = 0;
            }
            else
            {
                resultData.verdict = 1;
            }

            return resultData;
        }
    }

    public class Product
    {
        public Data.Family family;
        public Data.AnchorSize anchor;

        public List<Data.Assortment> assortmentList;
        public Data.Assortment winningAssortment;
        public Data.Anchor_BulkStrength anchor_bulkStrength;
        /// <summary>
        /// winningAssortment and anchor_bulkStrength stay null until assigned.
        /// </summary>
        public Product(Data.Family f, Data.AnchorSize a, List<Data.Assortment> assList)
        {
            family = f;
            anchor = a;
            assortmentList = assList;
        }
        

    }

    public struct EvalData
    {
        public double tribarea;
        public double ned;//global forces
        public double nrk;//removal force
        public double gammaM;
    }

    public struct ResultData
    {
        public double beta;
        public int verdict;
        public double nrd;
    }
}
