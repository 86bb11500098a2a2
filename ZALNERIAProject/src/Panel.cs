/*
 * Plain data for a zone's panel: name, description, weight and eccentricity, defaulting to empty
 * strings and zeros, with a copy constructor used when zones are cloned.
 */
namespace ZALNERIA.Project
{
    public class Panel
    {
        public string name { get; set; }
        public string description { get; set; }
        public double weight { get; set; }
        public double eccentricity { get; set; }

        public Panel()
        {
            this.name = "";
            this.description = "";
            this.weight = 0;
            this.eccentricity = 0;
        }

        public Panel(Panel SourcePanel)
        {
            this.name = SourcePanel.name;
            this.description = SourcePanel.description;
            this.weight = SourcePanel.weight;
            this.eccentricity = SourcePanel.eccentricity;
        }
    }
}
