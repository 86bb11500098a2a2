/*
 * Copies the project's base material into a report-side object. It turns category and joints_type
 * into text with ToString and passes thickness, the two temperatures, ID, classID, name, concrete
 * class and joint visibility through unchanged.
 */
namespace ZALNERIA.Pdf
{
    public class PdfBaseMaterial
    {
        public string category { get; set; }
        public string concreteClass { get; set; }
        public string joints_type { get; set; }
        public bool jointsVisibility { get; set; }
        public int ID { get; set; }
        public string name { get; set; }
        public int classID { get; set; }
        public double thickness { get; set; }
        public double longTermTemp { get; set; }
        public double shortTermTemp { get; set; }

        public PdfBaseMaterial(ZALNERIA.Project.BaseMaterial baseMaterial)
        {
            this.category = baseMaterial.category.ToString();
            this.concreteClass = baseMaterial.concreteClass;
            this.longTermTemp = baseMaterial.longTermTemp;
            this.shortTermTemp = baseMaterial.shortTermTemp;
            this.joints_type = baseMaterial.joints_type.ToString();
            this.jointsVisibility = baseMaterial.jointsVisibility;
            this.ID = baseMaterial.ID;
            this.name = baseMaterial.name;
            this.classID = baseMaterial.classID;
            this.thickness = baseMaterial.thickness;
        }
    }
}
