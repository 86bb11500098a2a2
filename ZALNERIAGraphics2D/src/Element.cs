/*
 * Abstract base holding drawing state that the shape classes share: primary, secondary and quote
 * colours as alpha and RGB integers, texture handles and names, identifiers, a quote distance, and
 * a Geometry helper through which all drawing goes. The constructor starts every colour opaque
 * with black channels and no texture, and subclasses override only what they need.
 */
using CommonData;

namespace ZALNERIA.Graphics2D
{
    abstract class Element
    {
        protected internal int alpha;
        protected internal int r;
        protected internal int g;
        protected internal int b;
        protected internal int secondAlpha;
        protected internal int secondR;
        protected internal int secondG;
        protected internal int secondB;
        protected int quoteAlpha;
        protected int quoteR;
        protected int quoteG;
        protected int quoteB;
        protected uint Texture;
        protected uint Texture2;

        protected internal int id { get; set; }
        protected internal int id2 { get; set; }
        protected internal string textureName { get; set; }
        protected internal string secondTextureName { get; set; }
        protected internal float quoteDistance { get; set; }

        protected Geometry generalGeom = new Geometry();
        protected int nSample = 50;
        /// <summary>
        /// Thickness used by Ruler for its thin bars and tick marks.
        /// </summary>
        protected internal readonly float epsilon = 0.002f;
        /// <summary>
        /// OpenGL reserves texture name 0 for "no texture", so both handles start unbound.
        /// </summary>
        protected internal readonly float shiftM = 0.3f;

        #region CONSTRUCTOR
        protected Element()
        {
            this.Texture = this.Texture2 = 0;
            this.alpha = 255;
            this.r = 0;
            this.g = 0;
            this.b = 0;
            this.secondAlpha = 255;
            this.secondR = 0;
            this.secondG = 0;
            this.secondB = 0;
            this.quoteAlpha = 255;
            this.quoteR = 0;
            this.quoteG = 0;
            this.quoteB = 0;
        }
        #endregion
    }
}
