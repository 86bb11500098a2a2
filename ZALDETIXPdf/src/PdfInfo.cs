/*
 * Holds report metadata; the constructor sets the strings to empty rather than null and takes only
 * the debug flag from the caller.
 */
namespace ZALDETIX.Pdf
{
	public class PdfInfo
	{
		public string programVersion { get; set; }
		public string datafileVersion { get; set; }
		public bool debug { get; set; }
		public string fileName { get; set; }
		public string reportType { get; set; }
		public string reportPath { get; set; }
		public string resourcesPath { get; set; }
		public string companyName { get; set; }

		public PdfInfo(bool isDebug)
		{
			this.programVersion = string.Empty;
			this.datafileVersion = string.Empty;
			this.companyName = string.Empty;

			this.debug = isDebug;
			this.reportType = string.Empty;
			this.fileName = string.Empty;
			// Both paths end in a backslash, so a file name can be appended directly.
			this.reportPath = Helper.Helper.MUunpackDirectory + @"\";
			this.resourcesPath = Helper.Helper.MUunpackDirectory + @"\";
		}
	}
}
