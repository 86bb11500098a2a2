/*
 * Builds the report's project section by wrapping each part of the input project (material,
 * design, support, safety factors, note and fire) in its report counterpart during construction.
 */
using ZALDETIX.Project;

namespace ZALDETIX.Pdf
{
	public class PdfProjectData
	{
		public PdfBaseMaterial material;
		public PdfDesign design;
		public PdfSupport support;
		public PdfSafetyFactors safetyFactors;
		public PdfProjectNote projectNote;
		public PdfFire fire;
		
		public PdfProjectData(Base inputProject)
		{
			this.material = new PdfBaseMaterial(inputProject.material);
			this.design = new PdfDesign(inputProject.designData);
			this.support = new PdfSupport(inputProject.support);
			this.safetyFactors = new PdfSafetyFactors(inputProject.safetyFactors);
			this.projectNote = new PdfProjectNote(inputProject.projectNote);
			this.fire = new PdfFire(inputProject.Fire);
		}
	}
}
