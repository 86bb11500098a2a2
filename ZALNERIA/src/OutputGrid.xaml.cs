/*
 * Sorts a list of calculation results into three grids (approved, rejected and unsuitable) and
 * turns a click in certain columns into opening a PDF. When the window loads, each result is
 * placed in one list, each list is ordered by its family's sort value, and the column headers are
 * filled with translated words. A selection in any grid marks that row with an arrow. The handler
 * then passes the clicked column's header text to SelectPdf. SelectPdf either builds a short or
 * long report through an external PdfEngine.exe, or copies a stored approval or picture PDF to the
 * temp folder and opens it. Report building first calls setAnchorFam, which fills the selected
 * anchor, family and assortment fields that the static report data is read from.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.IO;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using Helper;

namespace ZALNERIA
{
    public partial class OutputGrid : Window
    {
       /// <summary>
       /// Every result passed in by the caller. LoadData puts each one into exactly one of the
       /// three lists below, and the grids show those lists, not this one.
       /// </summary>
       public List<ResultDataView> resultData;
        public List<ResultDataView> approvedAnchors;
        public List<ResultDataView> rejectedAnchors;
        public List<ResultDataView> unsuitableAnchors;
        public ZALNERIA.Project.Base projectData;
        public ZALNERIA.Calculate.Calculate calculate;
        public MU.Data.Datafile datafile;
        public ZALNERIAData mdbData;
        public CommonData.ProgramData sqliteData;
        /// <summary>
        /// The constructor replaces both initialized lists with the caller's. BuildPdf searches
        /// them by the clicked row's assortment id.
        /// </summary>
        public List<ZALNERIA.Calculate.Calculate> E020calculates = new List<ZALNERIA.Calculate.Calculate>();
        public List<ZALNERIA.ACP.Calculate.Calculate> E001calculates = new List<ZALNERIA.ACP.Calculate.Calculate>();

        /// <summary>
        /// Filled by setAnchorFam just before BuildPdf reads them. Each keeps its last value when a
        /// later lookup finds no match.
        /// </summary>
        public MU.Data.Anchor selectedAnchor;
        public MU.Data.Assortment selectedAssortment;
        public MU.Data.Family selectedFamily;

        /// <summary>
        /// Size passed to the GL screen capture in BuildPdfStaticImages.
        /// </summary>
        public int glcontrolWidth;
        public int glcontrolHeight;

        /// <summary>
        /// The lists and data objects are stored by reference, so BuildPdf's verdict and polishData
        /// changes reach the caller's objects. The three category lists start empty for LoadData to
        /// fill.
        /// </summary>
        public OutputGrid(List<ResultDataView> result, ZALNERIA.Project.Base project, ZALNERIAData dbData, CommonData.ProgramData programSettings, List<ZALNERIA.Calculate.Calculate> E020calculates, List<ZALNERIA.ACP.Calculate.Calculate> E001calculates, int glWidth, int glHeight)
        {
            InitializeComponent();

            resultData = result;
            projectData = project;
            mdbData = dbData;
            sqliteData = programSettings;
            this.E020calculates = E020calculates;
            this.E001calculates = E001calculates;
            glcontrolWidth = glWidth;
            glcontrolHeight = glHeight;
            approvedAnchors = new List<ResultDataView>();
            unsuitableAnchors = new List<ResultDataView>();
            rejectedAnchors = new List<ResultDataView>();

            this.gridApproved.SelectionChanged += new SelectionChangedEventHandler(gridApproved_SelectionChanged);
            this.gridRejected.SelectionChanged += new SelectionChangedEventHandler(gridRejected_SelectionChanged);
            this.gridUnsuitable.SelectionChanged += new SelectionChangedEventHandler(gridUnsuitable_SelectionChanged);

            //set icon
            if (!File.Exists(Helper.Helper.MUunpackDirectory + "icon.ico"))
            {
                // The icon is extracted only when the file is missing, so later windows reuse the
                // file already in the unpack directory.
                Helper.Helper.ExtractIcon("ZALNERIA", Helper.Helper.MUunpackDirectory, 2);
            }
            this.Icon = BitmapFrame.Create(new Uri(Helper.Helper.MUunpackDirectory + "icon.ico", UriKind.Absolute));
        }

        /// <summary>
        /// Keeps the tab control and grids at fixed margins from the window size. For example, an
        /// 800×600 window gives a 755×550 tab control and 730×530 grids.
        /// </summary>
        private void winOutputGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.tctAnchors.Width = this.ActualWidth - 45;
            this.tctAnchors.Height = this.ActualHeight - 50;
            this.gridApproved.Height = this.ActualHeight - 70;
            this.gridRejected.Height = this.ActualHeight - 70;
            this.gridUnsuitable.Height = this.ActualHeight - 70;

            this.gridApproved.Width = this.ActualWidth - 70;
            this.gridRejected.Width = this.ActualWidth - 70;
            this.gridUnsuitable.Width = this.ActualWidth - 70;
        }

        private void winOutputGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // LoadData fills the grids and TranslateForm sets the headers. SelectPdf later matches
            // clicks against those headers.
            LoadData();
            TranslateForm();
        }

        private void LoadData()
        {
            // The unsuitable check comes first, so a result with any unsuitable reason goes to
            // that tab even when its verdict is 1. Otherwise only a verdict of exactly 1 counts as
            // approved, and any other value (0, 2, -1) goes to rejected.
            foreach(ResultDataView res in resultData)
            {
                if (res.unsuitableReasons.Length > 0)
                {
                    unsuitableAnchors.Add(res);
                }
                else
                {
                    if (res.verdict == 1)
                    {
                        approvedAnchors.Add(res);
                    }
                    else
                    {
                        rejectedAnchors.Add(res);
                    }
                }
            }

            // The grids receive OrderBy sequences, not the lists themselves. The rows are still
            // the same objects, so the selector changes made in the selection handlers show after
            // a Refresh. OrderBy is stable, so results with equal Sort values keep their input
            // order.
            gridApproved.ItemsSource = approvedAnchors.OrderBy(x => x.family.Sort);
            gridApproved.Items.Refresh();
            gridRejected.ItemsSource = rejectedAnchors.OrderBy(x => x.family.Sort);
            gridRejected.Items.Refresh();
            gridUnsuitable.ItemsSource = unsuitableAnchors.OrderBy(x => x.family.Sort);
            gridUnsuitable.Items.Refresh();
        }

        /// <summary>
        /// Each header is a translated word looked up by id. SelectPdf compares clicked headers
        /// against words 655, 631 and 310, so changing an id here changes which click opens which
        /// document.
        /// </summary>
        private void TranslateForm()
        {
            this.Title = Helper.Helper.getWords("125");
            tabValidated.Header = Helper.Helper.getWords("139");
            tabRejected.Header = Helper.Helper.getWords("229");
            tabNonCompatibles.Header = Helper.Helper.getWords("580");

            this.approvedAPicture.Header = Helper.Helper.getWords("310");
            this.approvedApproval.Header = Helper.Helper.getWords("631");
            this.approvedType.Header = Helper.Helper.getWords("235");
            this.approvedAssessment.Header = Helper.Helper.getWords("886");
            this.approvedAName.Header = Helper.Helper.getWords("854");
            this.approvedLongPDF.Header = Helper.Helper.getWords("655");
            this.approvedADiam.Header = Helper.Helper.getWords("142");
            this.approvedUtil.Header = Helper.Helper.getWords("144");
            this.rejectedAPicture.Header = Helper.Helper.getWords("310");
            this.rejectedApproval.Header = Helper.Helper.getWords("631");
            this.rejectedType.Header = Helper.Helper.getWords("235");
            this.rejectedAssessment.Header = Helper.Helper.getWords("886");
            this.rejectedAName.Header = Helper.Helper.getWords("854");
            this.rejectedLongPDF.Header = Helper.Helper.getWords("655");
            this.rejectedADiam.Header = Helper.Helper.getWords("142");
            this.rejectedUtil.Header = Helper.Helper.getWords("144");

            this.nonCompatiblesAPicture.Header = Helper.Helper.getWords("310");
            this.nonCompatiblesType.Header = Helper.Helper.getWords("235");
            this.nonCompatiblesAName.Header = Helper.Helper.getWords("854");
            this.nonCompatiblesAssessment.Header = Helper.Helper.getWords("886");
            this.nonCompatiblesReasons.Header = Helper.Helper.getWords("581");
            this.nonCompatiblesADiam.Header = Helper.Helper.getWords("142");
        }

        /// <summary>
        /// Serves both enter and leave because it reads IsMouseOver rather than the event type. The
        /// override applies to the whole application until it is reset.
        /// </summary>
        private void img_MouseEnterLeave(object sender, MouseEventArgs e)
        {
            if(sender is Image)
            {
                if(((Image)sender).IsMouseOver)
                {
                    Mouse.OverrideCursor = Cursors.Hand;
                }
                else
                {
                    Mouse.OverrideCursor = Cursors.Arrow;
                }
            }
        }

        private void BuildPdf(ResultDataView res, string type)
        {
            //set hour glass cursor
            Mouse.OverrideCursor = Cursors.Wait;

            //for when preview pdf versin is implemented
            bool previewMode = false;

            ZALNERIA.Pdf.Pdf pdfMaker;

            // An assessment containing "ETAG 020" picks the E020 calculation, and anything else
            // the E001 one. The grid row's verdict is copied onto that calculation so the report
            // shows it.
            if (res.assessment.Contains("ETAG 020"))
            {
                ZALNERIA.Calculate.Calculate tmp = E020calculates.Find(x => x.anchorData.assortment.id == res.assId);
                tmp.resultData.Verdict = res.verdict;

                // polishData is handed to the report and then set to false, so only the first
                // report built for this row gets the row's original value.
                pdfMaker = new ZALNERIA.Pdf.Pdf(projectData, tmp, previewMode, res.polishData);
                res.polishData = false;
            }
            else
            {
                ZALNERIA.ACP.Calculate.Calculate tmp = E001calculates.Find(x => x.assortmentID == res.assId);
                tmp.finalData.Verdict = res.verdict;

                pdfMaker = new ZALNERIA.Pdf.Pdf(projectData, tmp, previewMode, res.polishData);
                res.polishData = false;
            }

            //set current anchor family
            setAnchorFam(res);

            //populate pdf with anchor static data not from calculation data
            if (res.assessment.Contains("ETAG 020"))
            {
                // The ETAG 020 path passes the whole anchor, and the other path passes only its D0
                // value. Both read the fields that setAnchorFam set just above.
                pdfMaker.anchorData.PopulateAnchorStaticData(selectedFamily, selectedAnchor, selectedAssortment);
            }
            else
            {
                pdfMaker.anchorData.PopulateAnchorStaticData(selectedFamily, selectedAssortment, selectedAnchor.D0);
            }
            //build images that the pdf will use
            BuildPdfStaticImages(res.family.InstallationID, pdfMaker.pdfInfo.resourcesPath);

            //Set words in pdf
            pdfMaker.SetTranslationsInPdf();

            // A 14-digit year-to-second timestamp, so two reports built within the same second get
            // the same name.
            pdfMaker.pdfInfo.fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf";
            pdfMaker.pdfInfo.companyName = sqliteData.Name;
            pdfMaker.pdfInfo.programVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // Drops the "engine " prefix so only the rest of the data file version string goes in
            // the report.
            pdfMaker.pdfInfo.datafileVersion = mdbData.datafileversion.Replace("engine ", "");
            pdfMaker.pdfInfo.reportType = type;

            // The whole Pdf object is written as JSON to one fixed file, and each build overwrites
            // it. The engine receives this path as its first argument.
            File.WriteAllText(Helper.Helper.MUunpackDirectory + "\\newpdfoutput.json", Newtonsoft.Json.JsonConvert.SerializeObject(pdfMaker));

            int exitCode = -1;

            ProcessStartInfo info = new ProcessStartInfo();
            // The engine is expected in the application's base directory, and its second argument
            // is the word "zalneria".
            info.FileName = AppDomain.CurrentDomain.BaseDirectory + "\\PdfEngine.exe";
            // The path is quoted, so a MUunpackDirectory path that contains spaces stays one
            // argument.
            info.Arguments = " \"" + Helper.Helper.MUunpackDirectory + "\\newpdfoutput.json\" zalneria";
            info.WindowStyle = ProcessWindowStyle.Hidden;
            info.CreateNoWindow = true;

            Process p = new Process();
            try
            {
                p = Process.Start(info);
                // Reading ExitCode while the engine is still running throws
                // InvalidOperationException. That lands in the catch and leaves exitCode at -1.
                p.WaitForExit(10000);
                exitCode = p.ExitCode;
                if (!p.HasExited)
                {
                    p.Kill();
                }
            }
            catch (Exception exp) { System.Windows.MessageBox.Show(exp.Message); }

            // An exitCode of -1 means the start failed, the 10-second wait ran out, or the engine
            // itself returned -1; any other negative code also counts as a failure. The engine
            // has exited by then, so a report it did not write is a failure too.
            if (exitCode >= 0 && File.Exists(pdfMaker.pdfInfo.resourcesPath + "\\" + pdfMaker.pdfInfo.fileName))
            {
                // Shell execute opens the finished report in the default handler for .pdf files.
                Process.Start(new ProcessStartInfo(pdfMaker.pdfInfo.resourcesPath + "\\" + pdfMaker.pdfInfo.fileName) { UseShellExecute = true });
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Failed to create PDF", "Error",
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            //restore cursor
            Mouse.OverrideCursor = Cursors.Arrow;

        }

        /// <summary>
        /// An id below 1 means no document exists and shows message 257. Otherwise the file named
        /// by the bare id (no extension) in the unpack directory is copied to the temp folder under
        /// a new GUID name with ".pdf" and opened. A fresh GUID each time keeps a copy that is
        /// already open in a viewer from blocking the next one. Only IOException is caught.
        /// </summary>
        private void showPDF(int pdfid)
        {
            if (pdfid < 1)
            {
                System.Windows.MessageBox.Show(Helper.Helper.getWords("257"));
            }
            else
            {
                try
                {
                    string fileLocation = System.IO.Path.GetTempPath();
                    Guid guid = Guid.NewGuid();
                    //write to temp file
                    File.Copy(Helper.Helper.MUunpackDirectory + "\\" + pdfid.ToString(), fileLocation + guid.ToString() + ".pdf");
                    Process.Start(new ProcessStartInfo(fileLocation + guid.ToString() + ".pdf") { UseShellExecute = true });
                }
                catch (IOException ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                }
            }
        }

        private void BuildPdfStaticImages(int installationID, string resourcesPath)
        {
            //company logo
            BitmapImage compLogo = Helper.Helper.byteToBitmapImage(sqliteData.PrintLogo);
            // The stored logo bytes are re-encoded as JPEG into company.jpeg in the unpack
            // directory.
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(compLogo));
            using (FileStream filestream = new FileStream(Helper.Helper.MUunpackDirectory + "\\company.jpeg", FileMode.Create))
                encoder.Save(filestream);

            //calculations installation picture
            Helper.HelperGL.TakeScreen(glcontrolWidth, glcontrolHeight, true, Helper.Helper.MUunpackDirectory, "MUFstruct");
            System.Drawing.Image img;
            // The installation picture is read from a file named only by the installation id. It
            // is copied into a new Bitmap inside the using, because a GDI+ Bitmap loaded from a
            // file keeps that file locked until it is disposed.
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(Helper.Helper.MUunpackDirectory + "\\" + installationID.ToString()))
            {
                img = new System.Drawing.Bitmap(bmp);
            }
            img.Save(resourcesPath + "installation.jpeg", System.Drawing.Imaging.ImageFormat.Jpeg);
        }

        /// <summary>
        /// Linear scans over the data file lists. With duplicate IDs the last match wins, and with
        /// no match the field keeps its earlier value.
        /// </summary>
        private void setAnchorFam(ResultDataView res)
        {
            //get anchor, family and assortment
            foreach (MU.Data.Anchor an in mdbData.anchors)
            {
                if (an.ID == res.aId) { selectedAnchor = an; }
            }
            foreach (MU.Data.Family fam in mdbData.families)
            {
                if (fam.ID == res.famId) { selectedFamily = fam; }
            }
            foreach (MU.Data.Assortment ass in mdbData.assortments)
            {
                if (ass.ID == res.assId) { selectedAssortment = ass; }
            }
        }

        #region
        //selections
        private void gridApproved_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedIndex to -1 at the end raises SelectionChanged again. This guard
            // ends that second call without doing anything.
            if (gridApproved.SelectedIndex >= 0)
            {
                // Clears the first marked row and stops. This handler marks one row at a time, so
                // that one is normally the only marked row.
                foreach(ResultDataView item in approvedAnchors)
                {
                    if (item.selector != null)
                    {
                        item.selector = null;
                        break;
                    }
                }

                ((ResultDataView)gridApproved.SelectedItem).selector = Helper.Helper.bitmapToBitmapImage(
                    Helper.Helper.ImageBackgroundPolish(Properties.Resources._1419175657_arrow_right_01_24));

                // Refresh re-reads the rows so the moved arrow shows.
                gridApproved.Items.Refresh();

                // CurrentCell gives the clicked column, whose header text decides which PDF action
                // runs.
                SelectPdf((ResultDataView)gridApproved.CurrentCell.Item, gridApproved.CurrentCell.Column.Header.ToString());

                gridApproved.SelectedIndex = -1;//reset selection
            }
        }

        /// <summary>
        /// Same flow as the approved grid, using the rejected list and grid.
        /// </summary>
        private void gridRejected_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (gridRejected.SelectedIndex >= 0)
            {
                foreach (ResultDataView item in rejectedAnchors)
                {
                    if (item.selector != null)
                    {
                        item.selector = null;
                        break;
                    }
                }

                ((ResultDataView)gridRejected.SelectedItem).selector = Helper.Helper.bitmapToBitmapImage(
                    Helper.Helper.ImageBackgroundPolish(Properties.Resources._1419175657_arrow_right_01_24));

                gridRejected.Items.Refresh();

                SelectPdf((ResultDataView)gridRejected.CurrentCell.Item, gridRejected.CurrentCell.Column.Header.ToString());

                gridRejected.SelectedIndex = -1;//reset selection
            }
        }

        /// <summary>
        /// Same flow as the approved grid, using the unsuitable list and grid.
        /// </summary>
        private void gridUnsuitable_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (gridUnsuitable.SelectedIndex >= 0)
            {
                foreach (ResultDataView item in unsuitableAnchors)
                {
                    if (item.selector != null)
                    {
                        item.selector = null;
                        break;
                    }
                }

                ((ResultDataView)gridUnsuitable.SelectedItem).selector = Helper.Helper.bitmapToBitmapImage(
                    Helper.Helper.ImageBackgroundPolish(Properties.Resources._1419175657_arrow_right_01_24));

                gridUnsuitable.Items.Refresh();

                SelectPdf((ResultDataView)gridUnsuitable.CurrentCell.Item, gridUnsuitable.CurrentCell.Column.Header.ToString());

                gridUnsuitable.SelectedIndex = -1;//reset selection
            }
        }

        /// <summary>
        /// Checks the header text against word 656 (short report), then 655 (long report), then 631
        /// (approval), then 310 (picture). The first match wins, and a column matching none does
        /// nothing.
        /// </summary>
        private void SelectPdf(ResultDataView result, string column)
        {
            if (column.Contains(Helper.Helper.getWords("656")))
            {
                BuildPdf(result, "short");
            }
            else if (column.Contains(Helper.Helper.getWords("655")))
            {
                BuildPdf(result, "long");
            }
            else if (column.Contains(Helper.Helper.getWords("631")))
            {
                // Families flagged YesNo open their approval PDF by id. Others show message 257,
                // the same message showPDF gives for an id below 1.
                if (result.family.YesNo)
                {
                    int d = result.family.PdfApprovalID;

                    showPDF(d);
                }
                else
                {
                    System.Windows.MessageBox.Show(Helper.Helper.getWords("257"));
                }
            }
            else if (column.Contains(Helper.Helper.getWords("310")))
            {
                // The picture column opens the family's own document through the same temp-copy
                // path as approvals.
                int d = result.family.PdfID;

                showPDF(d);
            }
        }
        #endregion
    }
}
