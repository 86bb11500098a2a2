/*
 * Copies the project's fire settings for the report: enabled flag, duration and number of exposed
 * sides.
 */
using ZALDETIX.Project;

namespace ZALDETIX.Pdf
{
	public class PdfFire
	{
		public bool enabled { get; set; }
		public double duration { get; set; }
		public int nSideExposed { get; set; }

		public PdfFire(Fire fire)
		{
			this.enabled = fire.enabled;
			this.duration = fire.duration;
			this.nSideExposed = fire.nSideExposed;
		}
	}
}
