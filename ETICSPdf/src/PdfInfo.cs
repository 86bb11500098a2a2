using System;

namespace ETICS.Pdf
{
    /// <summary>
    /// Classe che definisce i campi relativi alle informazioni di programma.
    /// </summary>
    public class PdfInfo
    {
        /// <summary>
        /// Versione del programma
        /// </summary>
        public string programVersion;
        /// <summary>
        /// Versione del datafile
        /// </summary>
        public string datafileVersion;
        /// <summary>
        /// Modalità di debug
        /// </summary>
        public bool debug;
        /// <summary>
        /// Nome del file di salvataggio
        /// </summary>
        public string fileName;
        /// <summary>
        /// Percorso della cartella del report
        /// </summary>
        public string reportPath;
        /// <summary>
        /// Percorso alle risorse di caricamento (template, immagini, xml ecc..)
        /// </summary>
        public string resourcesPath;

        /// <summary>
        /// The name of the company
        /// </summary>
        public string companyName;

        /// <summary>
        /// Costruttore della classe 
        /// </summary>
        public PdfInfo(Boolean isDebug)
        {
            // Text fields start empty rather than null, so they can be joined into report text
            // before they are filled in.
            this.programVersion     = "";
            this.datafileVersion    = "";
            this.fileName           = "";
            this.companyName        = "";

            this.debug              = isDebug;

            // Both paths are built by plain joining, so ETICSunpackDirectory must already end with
            // a backslash.
            this.reportPath         = Helper.Helper.ETICSunpackDirectory + "etics\\";
            // Images and templates are loaded from this folder, which lies under the same unpack
            // directory as the report output.
            this.resourcesPath      = Helper.Helper.ETICSunpackDirectory + "pdfreport\\ETICS\\img\\";
        }
    }
}
