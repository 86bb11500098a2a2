using System.Globalization;
using System.IO;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Helper
{
    /// <summary>
    /// Image helpers and the text-box key filters (WPF and GDI+ types; used by the windows only).
    /// </summary>
    public static partial class Helper
    {
        public static BitmapImage bitmapToBitmapImage(System.Drawing.Bitmap bmp)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return byteToBitmapImage(ms.ToArray());
            }
        }

        /// <summary>
        /// Image from blob bytes; an empty blob gives a blank 1×1 image.
        /// </summary>
        public static BitmapImage byteToBitmapImage(byte[] data)
        {
            if (data == null || data.Length == 0)
                return bitmapToBitmapImage(new System.Drawing.Bitmap(1, 1));
            BitmapImage image = new BitmapImage();
            using (MemoryStream ms = new MemoryStream(data))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = ms;
                image.EndInit();
            }
            image.Freeze();
            return image;
        }

        /// <summary>
        /// Copy of an icon with its background colour (the top-left pixel) made transparent.
        /// </summary>
        public static System.Drawing.Bitmap ImageBackgroundPolish(System.Drawing.Bitmap bmp)
        {
            System.Drawing.Bitmap polished = new System.Drawing.Bitmap(bmp);
            polished.MakeTransparent(polished.GetPixel(0, 0));
            return polished;
        }

        /// <summary>
        /// Background colour for the panel of a logo: the colour of the image's top-left pixel.
        /// </summary>
        public static System.Drawing.Color GetLogoColor(byte[] image)
        {
            return CornerColor(image);
        }

        /// <summary>
        /// Background colour for the panel of the intro image: the colour of its top-left pixel.
        /// </summary>
        public static System.Drawing.Color GetIntroColor(byte[] image)
        {
            return CornerColor(image);
        }

        private static System.Drawing.Color CornerColor(byte[] image)
        {
            using (MemoryStream ms = new MemoryStream(image))
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(ms))
                return bmp.GetPixel(0, 0);
        }

        private static bool IsSeparatorKey(Key key)
        {
            return key == Key.OemComma || key == Key.OemPeriod || key == Key.Decimal;
        }

        private static bool IsEditingKey(Key key)
        {
            return key == Key.Back || key == Key.Delete || key == Key.Tab || key == Key.Enter || key == Key.Left || key == Key.Right
                || key == Key.Up || key == Key.Down || key == Key.Home || key == Key.End;
        }

        /// <summary>
        /// KeyDown filter of number boxes: suppresses every key but digits, decimal separators and
        /// the editing/navigation keys.
        /// </summary>
        public static void IsNumber(KeyEventArgs e)
        {
            bool digit = (e.Key >= Key.D0 && e.Key <= Key.D9 && (Keyboard.Modifiers & ModifierKeys.Shift) == 0) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9);
            if (!digit && !IsSeparatorKey(e.Key) && !IsEditingKey(e.Key))
                e.Handled = true;
        }

        /// <summary>
        /// Suppresses the decimal separator keys (integer boxes).
        /// </summary>
        public static void IsComma(KeyEventArgs e)
        {
            if (IsSeparatorKey(e.Key))
                e.Handled = true;
        }

        /// <summary>
        /// On a separator key the key is suppressed and the culture's decimal separator is
        /// inserted at the caret, unless the text already has one. Any other key leaves the text
        /// as it is.
        /// </summary>
        public static string CheckCommas(KeyEventArgs e, string text, int caretIndex)
        {
            if (e.Handled || !IsSeparatorKey(e.Key))
                return text;
            e.Handled = true;
            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (text.Contains(separator))
                return text;
            return text.Insert(System.Math.Min(caretIndex, text.Length), separator);
        }

        /// <summary>
        /// Suppresses keys that would add a character once the text has maxLength characters.
        /// </summary>
        public static void CheckStringLength(KeyEventArgs e, string text, int maxLength)
        {
            if (text.Length >= maxLength && !IsEditingKey(e.Key))
                e.Handled = true;
        }
    }
}
