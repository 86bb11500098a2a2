using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MU.Data;

namespace ZALNERIA
{
    /// <summary>
    /// One row in the output grids. The view binds these property names directly, so renaming one
    /// breaks its column. The row copies what it shows at construction, because DoCalc hands the
    /// same Family object to every assortment and overwrites its Anchor on the next one.
    /// </summary>
    public class ResultDataView
    {
        public int aId { get; set; }
        public int assId { get; set; }
        public int famId { get; set; }
        public Family family { get; set; }
        public string assessment { get; set; }
        public string aName { get; set; }
        public string type { get; set; }
        public string aDiam { get; set; }
        public string util { get; set; }
        public string muUtil { get; set; }
        public int verdict { get; set; }
        public string unsuitableReasons { get; set; }
        public bool polishData { get; set; }
        public ImageSource selector { get; set; }
        public ImageSource picture { get; set; }
        // The module ships no pictures for the approval and report columns; their cells stay
        // empty and a click on them still selects the row and its column.
        public ImageSource approval { get; set; }
        public ImageSource pdf { get; set; }

        /// <summary>
        /// Builds a row for an anchor that was not calculated. Its reasons put it in the
        /// unsuitable tab; with no reasons it is a rejected row (verdict -1). It builds no report.
        /// </summary>
        public ResultDataView(Family fam, ZALNERIA.Calculate.Calculate calc)
        {
            SetAnchor(fam, calc.resultData.unsuitableReasonList);
        }

        public ResultDataView(Family fam, ZALNERIA.ACP.Calculate.Calculate calc)
        {
            SetAnchor(fam, calc.finalData.unsuitableReasonList);
        }

        /// <summary>
        /// Builds a row for a calculated ETAG 020 anchor. verdict is StartCalc's result (1 passes,
        /// 0 fails). beta is a ratio, shown as a whole percentage: 0.876 is shown as "88".
        /// </summary>
        public ResultDataView(ZALNERIA.Project.Base project, Family fam, ZALNERIA.Calculate.Calculate calc, int externalTest, string datafilePath)
        {
            SetAnchor(fam, new List<string>());
            verdict = externalTest;
            util = ((int)Math.Round(calc.resultData.maxTotalBeta * 100)).ToString();
            muUtil = ((int)Math.Round(calc.resultData.maxTotalBetaMultipleUse * 100)).ToString();
            // The report rescales the calculation's values once, on the first report of the row.
            polishData = true;
        }

        /// <summary>
        /// Builds a row for a calculated ETAG 001 anchor (verdict 1 passes, 0 fails, -1 failed the
        /// capacity design). The governing fixing point's combined utilisation is already x100.
        /// </summary>
        public ResultDataView(ZALNERIA.Project.Base project, Family fam, ZALNERIA.ACP.Calculate.Calculate calc, int externalTest, string datafilePath)
        {
            SetAnchor(fam, new List<string>());
            verdict = externalTest;
            if (calc.winningFinalDataIndex < calc.finalDataList.Count)
            {
                util = ((int)Math.Round(calc.finalDataList[calc.winningFinalDataIndex].totalCombined.betaCombinedMaxPDF)).ToString();
            }
            muUtil = ((int)Math.Round(calc.finalData.maxTotaBetalMultipleUse * 100)).ToString();
            polishData = true;
        }

        private void SetAnchor(Family fam, List<string> reasons)
        {
            family = fam;
            famId = fam.ID;
            aId = fam.Anchor.ID;
            assId = fam.Anchor.Assortment.ID;
            assessment = fam.Assessment;
            type = fam.Type;
            aName = fam.Anchor.Assortment.Realname;
            aDiam = ((double)fam.Anchor.Df).ToString("0");
            verdict = -1;
            unsuitableReasons = string.Join("\n", reasons).Trim();
            // ImgID names an image file in the unpack directory; a missing file leaves the row
            // without a picture.
            try
            {
                picture = new BitmapImage(new Uri(Helper.Helper.MUunpackDirectory + "\\" + fam.ImgID.ToString()));
            }
            catch (Exception)
            {
                picture = null;
            }
        }
    }
}
