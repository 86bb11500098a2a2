/*
 * Copies the project's base material into flat properties that the report reads, taking every
 * value once in the constructor.
 */
using ZALDETIX.Project;

namespace ZALDETIX.Pdf
{
	public class PdfBaseMaterial
	{
		// Base Material Data
		public bool isConcrete { get; set; }
		public string category { get; set; }
		public string concreteClass { get; set; }
		public Project.Joints joints_type { get; set; }
		public bool jointsVisibility { get; set; }
		public int ID { get; set; }
		public string name { get; set; }
		public int classID { get; set; }
		public double bulkStrength { get; set; }
		public double longTermTemp { get; set; }
		public double shortTermTemp { get; set; }

		public PdfBaseMaterial(BaseMaterial baseMaterial)
		{
			// isConcrete holds only for Category.A (concrete); category keeps the enum name as text.
			this.isConcrete = baseMaterial.category == Category.A;
			this.category = baseMaterial.category.ToString();
			this.concreteClass = baseMaterial.concreteClass;
			this.longTermTemp = baseMaterial.longTermTemp;
			this.shortTermTemp = baseMaterial.shortTermTemp;
			// joints_type and jointsVisibility drive the joint labels chosen in
			// Pdf.SetTranslationsInPdf, and ID decides there whether the material-specific
			// verification line gets text.
			this.joints_type = baseMaterial.joints_type;
			this.jointsVisibility = baseMaterial.jointsVisibility;
			this.ID = baseMaterial.ID;
			this.name = baseMaterial.name;
			this.classID = baseMaterial.classID;
			this.bulkStrength = baseMaterial.bulkStrength;
		}
	}
}
