using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace HelperClass
{
    /// <summary>
    /// Borderless window showing the launcher's splash image while it starts.
    /// </summary>
    public class Splash : Window
    {
        public Splash(byte[] image)
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Topmost = true;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            SizeToContent = SizeToContent.WidthAndHeight;
            BitmapImage bitmap = Helper.Helper.byteToBitmapImage(image);
            Content = new Image { Source = bitmap, Width = bitmap.PixelWidth, Height = bitmap.PixelHeight };
        }
    }
}

namespace ACP.Splashscreen
{
    /// <summary>
    /// Splash window of the MU modules, hidden and closed when their main window is ready.
    /// </summary>
    public class Splash : Window
    {
        public Splash()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Width = 400;
            Height = 250;
        }
    }
}
