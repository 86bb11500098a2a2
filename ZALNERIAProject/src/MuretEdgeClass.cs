/*
 * Describes a zone edge by the side it lies on and whether it is a border or a null-zone edge.
 */
namespace ZALNERIA.Project
{
    public enum BorderSide
    {
        LEFT, RIGHT, TOP, BOTTOM
    }

    public enum BorderType
    {
        BORDER, NULLZONE
    }

    public class Edge
    {
        public BorderSide border { get; set; }
        public BorderType type { get; set; }

        public Edge() { }

        public Edge(Edge sourceEdge)
        {
            this.border = sourceEdge.border;
            this.type = sourceEdge.type;
        }

        public Edge(BorderSide bs, BorderType bt)
        {
            this.border = bs;
            this.type = bt;
        }

        /// <summary>
        /// Two edges are equal when both side and type match; null or non-Edge arguments give
        /// false, while a subclass instance passes the as cast and can compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            Edge item = obj as Edge;
            if (item == null)
                return false;
            if (item.border == this.border && item.type == this.type)
                return true;
            else
                return false;
        }
    }
}
