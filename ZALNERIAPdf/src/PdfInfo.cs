/*
 * Report settings built from a project and a debug flag. The version strings, company name, report
 * type and file name start empty. Both path properties point at Helper.Helper.MUunpackDirectory
 * with a trailing backslash, and the two frame verification switches are copied from the project.
 */
using ZALNERIA.Project;

namespace ZALNERIA.Pdf
{
    public class PdfInfo
    {
        public string programVersion { get; set; }
        public string datafileVersion { get; set; }
        public bool debug { get; set; }
        public string fileName { get; set; }
        public string reportType { get; set; }

        public string reportPath { get; set; }

        /// <summary>
        ///  To be able to access pictures and resources
        /// </summary>
        public string resourcesPath { get; set; }
        public string companyName { get; set; }
        public bool frameBendingResistanceVerification { get; set; }
        public bool frameElasticDeflectionVerification { get; set; }
        /*ETAG020 CODE*/
        public bool etag020 = false;

        public PdfInfo(Base project, bool isDebug)
        {
            this.programVersion = "";
            this.datafileVersion = "";
            this.companyName = "";
            this.debug = isDebug;
            this.reportType = "";
            this.fileName = "";
            // Both paths name the same directory; the appended backslash lets a file name be
            // concatenated directly onto them.
            this.reportPath = Helper.Helper.MUunpackDirectory +"\\";
            this.resourcesPath = Helper.Helper.MUunpackDirectory + "\\";
            this.frameBendingResistanceVerification = project.frameBendingResistanceVerification;
            this.frameElasticDeflectionVerification = project.frameElasticDeflectionVerification;
            // Overrides the field initializer, so every instance built by this constructor has
            // etag020 true.
            this.etag020 = true;
        }

    }
}
