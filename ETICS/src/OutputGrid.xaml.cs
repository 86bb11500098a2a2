/*
 * Shows calculation results for anchor products in three tabbed grids and opens documents for the
 * row and column the user clicks. The constructor keeps the project data, logo, GL control,
 * graphics and data-file version. It then sorts the results into approved, rejected and unsuitable
 * lists, which serve both as grid sources and as the rows the selection handlers search. A click
 * first moves the arrow marker to the clicked row, then acts on the clicked column's header: it
 * opens a stored document or builds a report. Building a report writes images and a JSON
 * description into the unpack directory, runs PdfEngine.exe on it and opens the resulting file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using ETICS.Calculate;
using ETICS.Data;
using ETICS.Graphics2D;
using ETICS.Pdf;
using ETICS.Project;
using Newtonsoft.Json;

namespace ETICS
{
    /// <summary>
    /// Interaction logic for OutputGrid.xaml
    /// </summary>
    public partial class OutputGrid : Window
    {
        /// <summary>
        /// Used only for its width and height when the structure screenshot is taken for the
        /// report.
        /// </summary>
        private CustomGLControl glControl;
        /// <summary>
        /// The three lists are filled by PopulateGridsSource and stay bound to their grids; the
        /// selection handlers search them to clear the previous arrow marker.
        /// </summary>
        private List<ResultDataView> approvedAnchors;
        private List<ResultDataView> rejectedAnchors;
        private List<ResultDataView> unsuitableAnchors;
        private Base projectData;
        private BaseGraphics graphics;
        /// <summary>
        /// Raw image bytes written out as logo.jpg each time a report is built.
        /// </summary>
        private byte[] companyLogo;
        /// <summary>
        /// Copied into the report data as its data-file version.
        /// </summary>
        private string datafileversion;

        public OutputGrid(List<ResultDataView> results, Base data, byte[] cl, CustomGLControl glc, BaseGraphics grp, string dfv)
        {
            projectData = data;
            companyLogo = cl;
            glControl = glc;
            graphics = grp;
            datafileversion = dfv;

            // Must run before PopulateGridsSource and TranslateForm, since the grids and columns
            // they set exist only once the XAML has been loaded.
            InitializeComponent();
            PopulateGridsSource(results);
            TranslateForm();
        }

        private void PopulateGridsSource(List<ResultDataView> results)
        {
            approvedAnchors = new List<ResultDataView>();
            rejectedAnchors = new List<ResultDataView>();
            unsuitableAnchors = new List<ResultDataView>();

            // A row with any error text is unsuitable whatever its verdict. Otherwise verdict 1
            // means approved, and every other value, including the -1 of error rows, means
            // rejected. So an error row built from an empty list has an empty error string and
            // lands in the rejected list.
            foreach (ResultDataView result in results)
            {
                if (result.errors.Length > 0)
                {
                    unsuitableAnchors.Add(result);
                }
                else if (result.verdict == 1)
                {
                    approvedAnchors.Add(result);
                }
                else
                {
                    rejectedAnchors.Add(result);
                }
            }
            // WPF refuses to set ItemsSource while the Items collection still holds entries, so
            // the grids are emptied first.
            dataGridVerified.Items.Clear();
            dataGridRejected.Items.Clear();
            dataGridUsuitable.Items.Clear();

            dataGridVerified.ItemsSource = approvedAnchors;
            dataGridRejected.ItemsSource = rejectedAnchors;
            dataGridUsuitable.ItemsSource = unsuitableAnchors;
        }

        private void TranslateForm()
        {
            // Headers come from the word table at run time, which is why the click handlers
            // compare headers against the same lookups rather than fixed text.
            Title = Helper.Helper.getWords("0125");
            tabVerified.Header = Helper.Helper.getWords("0139");
            tabRejected.Header = Helper.Helper.getWords("0229");
            tabUnsuitable.Header = Helper.Helper.getWords("0580");
            //approved
            verifiedImage.Header = Helper.Helper.getWords("0310");
            verifiedApproval.Header = Helper.Helper.getWords("0631");
            verifiedName.Header = Helper.Helper.getWords("0854");
            // The percent suffix is appended after the looked-up word; the unsuitable tab has a
            // reasons column in place of this one.
            verifiedUtil.Header = Helper.Helper.getWords("1118") + " (%)";
            verifiedArticleCode.Header = Helper.Helper.getWords("0161");
            //rejected
            rejectedImage.Header = Helper.Helper.getWords("0310");
            rejectedApproval.Header = Helper.Helper.getWords("0631");
            rejectedName.Header = Helper.Helper.getWords("0854");
            rejectedUtil.Header = Helper.Helper.getWords("1118") + " (%)";
            rejectedArticleCode.Header = Helper.Helper.getWords("0161");
            //unsuitable
            unsuitableImage.Header = Helper.Helper.getWords("0310");
            unsuitableApproval.Header = Helper.Helper.getWords("0631");
            unsuitableName.Header = Helper.Helper.getWords("0854");
            usuitableReasons.Header = Helper.Helper.getWords("0581");
            usuitableArticleCode.Header = Helper.Helper.getWords("0161");
        }

        /// <summary>
        /// Unlike the other two handlers, this one can only open the assessment document; it builds
        /// no report and opens no anchor document.
        /// </summary>
        private void dataGridUsuitable_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Resetting SelectedIndex to -1 at the end raises this event again, and this check
            // makes that second call do nothing; the reset also lets the same row be clicked
            // again.
            if (dataGridUsuitable.SelectedIndex >= 0)
            {
                // At most one row per list carries the marker, so the search stops at the first
                // one found and clears it.
                foreach (var dw in unsuitableAnchors)
                {
                    if (dw.selector != null)
                    {
                        dw.selector = null;
                        break;
                    }
                }
                ((ResultDataView)dataGridUsuitable.SelectedItem).selector = Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(ETICS.Properties.Resources._1419175657_arrow_right_01_24));
                // Refresh makes the grid re-read its rows, since ResultDataView raises no change
                // notifications when selector is set.
                dataGridUsuitable.Items.Refresh();
                // CurrentCell gives the clicked column, whose header text decides which action, if
                // any, runs.
                SelectApproval((ResultDataView)dataGridUsuitable.CurrentCell.Item, dataGridUsuitable.CurrentCell.Column.Header.ToString());
                dataGridUsuitable.SelectedIndex = -1;
            }
        }

        private void dataGridRejected_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dataGridRejected.SelectedIndex >= 0)
            {
                foreach (var dw in rejectedAnchors)
                {
                    if (dw.selector != null)
                    {
                        dw.selector = null;
                        break;
                    }
                }
                ((ResultDataView)dataGridRejected.SelectedItem).selector = Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(ETICS.Properties.Resources._1419175657_arrow_right_01_24));
                dataGridRejected.Items.Refresh();
                // A rejected row can produce a report or open its assessment document, but not the
                // anchor document.
                SelectPdf((ResultDataView)dataGridRejected.CurrentCell.Item, dataGridRejected.CurrentCell.Column.Header.ToString());
                SelectApproval((ResultDataView)dataGridRejected.CurrentCell.Item, dataGridRejected.CurrentCell.Column.Header.ToString());
                dataGridRejected.SelectedIndex = -1;
            }
        }

        private void dataGridVerified_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dataGridVerified.SelectedIndex >= 0)
            {
                foreach (var dw in approvedAnchors)
                {
                    if (dw.selector != null)
                    {
                        dw.selector = null;
                        break;
                    }
                }
                ((ResultDataView)dataGridVerified.SelectedItem).selector = Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(ETICS.Properties.Resources._1419175657_arrow_right_01_24));
                dataGridVerified.Items.Refresh();
                // Each helper tests the header itself and does nothing when it does not match, so
                // a click on a column none of them recognises only moves the marker.
                SelectPdf((ResultDataView)dataGridVerified.CurrentCell.Item, dataGridVerified.CurrentCell.Column.Header.ToString());
                SelectAnchorPDF((ResultDataView)dataGridVerified.CurrentCell.Item, dataGridVerified.CurrentCell.Column.Header.ToString());
                SelectApproval((ResultDataView)dataGridVerified.CurrentCell.Item, dataGridVerified.CurrentCell.Column.Header.ToString());               
                dataGridVerified.SelectedIndex = -1;
            }
        }

        private void SelectApproval(ResultDataView result, string column)
        {
            // The header is matched with Contains against the translated approval word. An ID of
            // zero or less means no document is stored, and the user gets a message instead.
            if (column.Contains(Helper.Helper.getWords("0631")))
            {
                if (result.assessmentPdfID > 0)
                {
                    showPDF(result.assessmentPdfID);
                }
                else
                {
                    MessageBox.Show(Helper.Helper.getWords("0257"));
                }
            }
        }

        private void SelectAnchorPDF(ResultDataView result, string column)
        {
            // Clicking the image column opens the anchor's own document by pdfID, with the same
            // missing-document message as the approval column.
            if (column.Contains(Helper.Helper.getWords("0310")))
            {
                if (result.pdfID > 0)
                {
                    showPDF(result.pdfID);
                }
                else
                {
                    MessageBox.Show(Helper.Helper.getWords("0257"));
                }
            }
        }

        private void showPDF(int pdfid)
        {
            try
            {
                // The stored document is copied under a fresh GUID name with a .pdf extension. The
                // shell can then open it with the associated viewer, and a copy still open from an
                // earlier click is not overwritten.
                string tempDir = System.IO.Path.GetTempPath();
                Guid g = Guid.NewGuid();
                System.IO.File.Copy(Helper.Helper.ETICSunpackDirectory + @"\" + pdfid.ToString(), tempDir + g.ToString() + ".pdf");

                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(tempDir + g.ToString() + ".pdf") { UseShellExecute = true });
            }
            catch (IOException e)
            {
                MessageBox.Show(e.Message);
            }
        }

        private void SelectPdf(ResultDataView result, string column)
        {
            // Matches any header containing the literal text PDF, which is not looked up in the
            // word table.
            if (column.Contains("PDF"))
            {
                BuildPdf(result, "long");
            }
        }

        private void BuildPdf(ResultDataView result, string p)
        {
            // The wait cursor covers image writing, serialisation and the engine run, which can
            // block for up to ten seconds.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            Pdf.Pdf pdf = new Pdf.Pdf(projectData, result.result, result.product, result.evalData);
            // A fourteen-digit timestamp name down to the second; StartProcess later looks for the
            // finished report at resourcesPath plus this name.
            pdf.pdfInfo.fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf";
            pdf.pdfInfo.companyName = "Etics";
            pdf.pdfInfo.programVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            pdf.pdfInfo.datafileVersion = datafileversion;
            // The logo and structure screenshot are written into the unpack directory before the
            // JSON is written and the engine is started.
            BuildPdfStaticImages();
            // The whole Pdf object is serialised with Json.NET to a fixed file name, so each build
            // overwrites the previous description.
            System.IO.File.WriteAllText(Helper.Helper.ETICSunpackDirectory + @"\" + "newpdfoutput.json", JsonConvert.SerializeObject(pdf));
            StartProcess(pdf);

            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }

        private void StartProcess(Pdf.Pdf pdf)
        {
            // Stays -1 unless ExitCode is read successfully, and -1 sends control to the error
            // message below.
            int exitCode = -1;
            System.Diagnostics.ProcessStartInfo processInfo = new System.Diagnostics.ProcessStartInfo();
            processInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + @"\" + "PdfEngine.exe";
            // The path is quoted, so an unpack directory containing spaces stays one argument.
            processInfo.Arguments = " \"" + Helper.Helper.ETICSunpackDirectory + @"\" + "newpdfoutput.json" + "\" " + "etics";
            processInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            processInfo.CreateNoWindow = true;
            System.Diagnostics.Process process = new System.Diagnostics.Process();

            try
            {
                process = System.Diagnostics.Process.Start(processInfo);
                // Waits at most 10000 ms, that is ten seconds, for the engine.
                process.WaitForExit(10000);
                exitCode = process.ExitCode;
                if (!process.HasExited)
                {
                    process.Kill();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }

            // An exit code can only be read once the engine has exited, so the report either
            // exists now or was never written.
            if (exitCode >= 0 && System.IO.File.Exists(pdf.pdfInfo.resourcesPath + pdf.pdfInfo.fileName))
            {
                // The finished report is opened with the shell's default handler for its
                // extension.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(pdf.pdfInfo.resourcesPath + pdf.pdfInfo.fileName) { UseShellExecute = true });
            }
            else
                MessageBox.Show(Helper.Helper.getWords("1040"), Helper.Helper.getWords("0644"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }

        private void BuildPdfStaticImages()
        {
            // CreateDirectory also creates any missing parent folders of this path.
            string path = Helper.Helper.ETICSunpackDirectory + "pdfreport\\ETICS\\img\\";

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            
            // FileMode.Create in WriteFile replaces a logo left by an earlier build.
            WriteFile(path, "logo.jpg", companyLogo);

            // Renders the project structure through the graphics object, passing 2200 and 1800
            // along with the control's current size. It saves the image in the same folder under
            // the name eticsStruct.
            graphics.TakeScreen(2200, 1800, glControl.Width, glControl.Height, true, path, "eticsStruct", projectData);
        }

        private void WriteFile(string path, string filename, byte[] fileToSave)
        {
            // The full byte array is written in one call; a null array makes the MemoryStream
            // constructor throw ArgumentNullException before any file is created.
            MemoryStream memory = new MemoryStream(fileToSave);
            FileStream fileToWrite = new FileStream(path + filename, FileMode.Create, FileAccess.ReadWrite);
            fileToWrite.Write(fileToSave, 0, fileToSave.Length);
            memory.Dispose();
            fileToWrite.Dispose();
        }
    }
}
