/*
 * Turns the project's design data into report values: a translated design-case label, the
 * anchorage point count as text, and the spacings, edge distances, H and weight copied as numbers.
 */
using ZALDETIX.Project;

namespace ZALDETIX.Pdf
{
	public class PdfDesign
	{
		public string designCase { get; set; }
		public string anchoragePoints { get; set; }
		public double s1 { get; set; }
		public double s2 { get; set; }
		public double edgeXn { get; set; }
		public double edgeXp { get; set; }
		public double edgeYn { get; set; }
		public double edgeYp { get; set; }
		public double H { get; set; }
		public double weight { get; set; }

		public PdfDesign(DesignData designData)
		{
			// CEILING and RIB_CEILING get their own labels; every other design case takes the label of
			// key 833.
			if (designData.designCase == DesignCase.CEILING)
				this.designCase = Helper.Helper.getWords("830");
			else if (designData.designCase == DesignCase.RIB_CEILING)
				this.designCase = Helper.Helper.getWords("831");
			else
				this.designCase = Helper.Helper.getWords("833");
			// Converted to text here so the report prints it as a string, while the spacing and
			// edge values stay numeric.
			this.anchoragePoints = designData.anchoragePoints.ToString();
			this.s1 = designData.s1;
			this.s2 = designData.s2;
			this.edgeXn = designData.edgeXn;
			this.edgeXp = designData.edgeXp;
			this.edgeYn = designData.edgeYn;
			this.edgeYp = designData.edgeYp;
			this.H = designData.H;
			this.weight = designData.weight;
		}
	}
}
