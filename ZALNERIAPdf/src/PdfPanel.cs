/*
 * Copies a panel's name, description, weight and eccentricity unchanged; unlike the frame and
 * rectangle classes, no unit conversion is applied here.
 */
namespace ZALNERIA.Pdf
{
    public class PdfPanel
    {
        public string name { get; set; }
        public string description { get; set; }
        public double weight { get; set; }
        public double eccentricity { get; set; }

        public PdfPanel(ZALNERIA.Project.Panel panel)
        {
            this.name = panel.name;
            this.description = panel.description;
            this.weight = panel.weight;
            this.eccentricity = panel.eccentricity;
        }
    }
}
