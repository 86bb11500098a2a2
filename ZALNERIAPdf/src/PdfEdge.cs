/*
 * Keeps an edge's border and type as text, each taken from the value's ToString.
 */
namespace ZALNERIA.Pdf
{
    public class PdfEdge
    {
        public string border { get; set; }
        public string type { get; set; }

        public PdfEdge(ZALNERIA.Project.Edge edge)
        {
            this.border = edge.border.ToString();
            this.type = edge.type.ToString();
        }
    }
}
