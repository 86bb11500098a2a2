/*
 * Holds a material's ID, name and an image loaded from a path built from an image number.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ZALNERIA
{
    public class BaseMaterialView
    {
        public int ID { get; set; }
        public string name { get; set; }
        public BitmapImage image { get; set; }

        public BaseMaterialView(int i, string s, int imgID)
        {
            ID = i;
            name = s;
            try
            {
                // The number is appended to the directory string as is, so imgID 7 gives that
                // directory followed by 7.
                image = new BitmapImage(new Uri(Helper.Helper.MUunpackDirectory + imgID.ToString()));
            }
            catch (Exception)
            {
                // Any failure leaves image null instead of stopping construction.
                image = null;
            }
        }
    }
}
