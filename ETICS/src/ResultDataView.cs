/*
 * Row model for the result grids, built in one of two ways. One takes a product with an error
 * list, for products that could not be evaluated; the other takes a product with its calculation
 * result and evaluation data. Both load the anchor image from the unpack directory by its ID and
 * keep the document IDs used to open stored files.
 */
using System.Drawing;
using ETICS.Data;
using Helper;
using ImageHelper = System.Windows.Media.Imaging.BitmapImage;
using ETICS.Calculate;
using System;
using System.Collections.Generic;

namespace ETICS
{
    public class ResultDataView
    {
        public int ID { get; set; }
        public string name { get; set; }
        public ImageHelper image { get; set; }
        public int pdfID { get; set; }
        public int assessmentPdfID { get; set; }
        public string articleCode { get; set; }
        public decimal la { get; set; }
        public decimal lnp { get; set; }
        public int verdict { get; set; }
        public string util { get; set; }
        public string errors { get; set; }
        /// <summary>
        /// Holds the arrow marker image for the clicked row and is null on every other row; the
        /// grid window sets and clears it.
        /// </summary>
        public ImageHelper selector { get; set; }
        public ImageHelper pdf { get; set; }
        public ImageHelper eta { get; set; }
        public Product product{ get; set; }
        public ResultData result { get; set; }
        public EvalData evalData { get; set; }

        /// <summary>
        /// Error rows get verdict -1, no utilisation, no report icon and no result, product or
        /// evaluation data.
        /// </summary>
        public ResultDataView(Product prod, Assortment ass, System.Collections.Generic.List<string> errorList)
        {
            name = prod.anchor.Name_Size;
            articleCode = ass.ArticleCode;
            la = ass.La;
            lnp = ass.Lnp;
            eta = Helper.Helper.bitmapToBitmapImage(ETICS.Properties.Resources.eta);
            assessmentPdfID = prod.family.AssessmentPdfID;
            pdfID = prod.family.PdfID;

            int imageID = prod.anchor.imageID;
            if (imageID > 0)
            {
                string tmpPath = Helper.Helper.ETICSunpackDirectory + @"\" + imageID.ToString();
                if (System.IO.File.Exists(tmpPath))
                {
                    // The file's bitmap is copied into a new Bitmap before conversion, and the one
                    // opened from the file is disposed by the using block.
                    using (Bitmap tmpBitmap = new Bitmap(tmpPath))
                    {
                        image = Helper.Helper.bitmapToBitmapImage(new Bitmap(tmpBitmap));
                    }
                }
            }
            else
            {
                image = null;
            }
            verdict = -1;
            errors = "";
            // Each message is followed by a newline, so two messages give two lines, each ending
            // in a newline, and an empty list leaves an empty string.
            foreach (string error in errorList)
            {
                errors += error + "\n";
            }
        }

        public ResultDataView(Product prod, ResultData res, EvalData eval)
        {
            name = prod.anchor.Name_Size;
            articleCode = prod.winningAssortment.ArticleCode;
            la = prod.winningAssortment.La;
            lnp = prod.winningAssortment.Lnp;

            assessmentPdfID = prod.family.AssessmentPdfID;
            pdfID = prod.family.PdfID;

            // Beta is rounded to the nearest integer with Math.Round's default rounding of halves
            // to even, so 72.5 shows as 72 and 73.5 as 74.
            util = ((int)Math.Round(res.beta)).ToString();
            verdict = res.verdict;

            pdf = Helper.Helper.bitmapToBitmapImage(ETICS.Properties.Resources.pdf);
            eta = Helper.Helper.bitmapToBitmapImage(ETICS.Properties.Resources.eta);

            assessmentPdfID = prod.family.AssessmentPdfID;

            product = prod;
            result = res;
            evalData = eval;

            int imageID = prod.anchor.imageID;
            if(imageID > 0)
            {
                string tmpPath = Helper.Helper.ETICSunpackDirectory + @"\" + imageID.ToString();
                if (System.IO.File.Exists(tmpPath))
                {
                    using (Bitmap tmpBitmap = new Bitmap(tmpPath))
                    {
                        image = Helper.Helper.bitmapToBitmapImage(new Bitmap(tmpBitmap));
                    }
                }
            }
            else
            {
                image = null;
            }
            // Set to empty so the grid window sorts this row by verdict alone.
            errors = "";
        }
    }
}
