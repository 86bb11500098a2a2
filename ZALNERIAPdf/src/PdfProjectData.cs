/*
 * Collects the report copies of the project area, base material, safety factors, maximum design
 * tension values and project note, each built by its own Pdf* constructor from the matching part
 * of the project.
 */
using ZALNERIA.Project;

namespace ZALNERIA.Pdf
{
    public class PdfProjectData
    {
        public PdfBaseMaterial material;
        public PdfMacroRectangle projectArea;
        public PdfSafetyFactors safetyFactors;
        public PdfMaxDesignTensionValue maxDesignTensionValue;
        public PdfProjectNote projectNote;
        public bool seismicEnabled;
        public bool fireEnabled;
        public PdfProjectData(Base inputProject)
        {
            this.projectArea = new PdfMacroRectangle(inputProject.projectArea);
            this.material = new PdfBaseMaterial(inputProject.material);
            this.safetyFactors = new PdfSafetyFactors(inputProject.safetyFactors);
            this.maxDesignTensionValue = new PdfMaxDesignTensionValue(inputProject.maxDesignTensionValue);
            this.projectNote = new PdfProjectNote(inputProject.projectNote);
            // Seismic and fire are set to false here regardless of the input project.
            this.seismicEnabled = false;
            this.fireEnabled = false;
        }
    }
}
