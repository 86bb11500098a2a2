using System.Drawing;

namespace Launcher.Properties
{
    /// <summary>
    /// The launcher's images. The pictures themselves are not part of the suite: each is a blank
    /// 1x1 placeholder.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap no_image
        {
            get { return new Bitmap(1, 1); }
        }

        internal static Bitmap update1
        {
            get { return new Bitmap(1, 1); }
        }
    }
}
