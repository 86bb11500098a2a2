/*
 * Builds a PDF-side copy of a project Zone by copying its flags and wind pressure and by wrapping
 * its rectangle, frame, panel, support and each edge in the matching Pdf types.
 */
using System.Collections.Generic;
using ZALNERIA.Project;

namespace ZALNERIA.Pdf
{
	public class PdfZone
	{
		public bool isNull { get; set; }
		public PdfRectangle zoneRect { get; set; }
		public List<PdfEdge> edgeList { get; set; }

		public PdfFrame frame { get; set; }
		public PdfPanel panel { get; set; }
		public PdfSupport support { get; set; }
		
		public double windPressure { get; set; }
		
		public bool isSelected { get; set; }

		public PdfZone(Zone zone)
		{
			this.isNull = zone.isNull;
			this.zoneRect = new PdfRectangle(zone.zoneRect);
			this.windPressure = zone.windPressure;
			this.isSelected = zone.isSelected;
			this.frame = new PdfFrame(zone.frame);
			this.panel = new PdfPanel(zone.panel);
			this.support = new PdfSupport(zone.support);

			// A new list gets one PdfEdge per source edge, in the same order, so indexes match
			// zone.edgeList.
			this.edgeList = new List<PdfEdge>();
			for (int e = 0; e < zone.edgeList.Count; e++)
			{
				this.edgeList.Add(new PdfEdge(zone.edgeList[e]));
			}
		}
	}
}
