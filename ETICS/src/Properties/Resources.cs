using System.Drawing;

namespace ETICS.Properties
{
    /// <summary>
    /// The images of the module's Resources.resx are not in the repository. Each name gives a
    /// blank 1x1 placeholder bitmap.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap _1419175657_arrow_right_01_24 { get { return new Bitmap(1, 1); } }
        internal static Bitmap eta { get { return new Bitmap(1, 1); } }
        internal static Bitmap pdf { get { return new Bitmap(1, 1); } }
    }
}
