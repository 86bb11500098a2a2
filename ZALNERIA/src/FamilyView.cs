/*
 * Holds a family's check flag, tag, name, type and image, set through either constructor or the
 * public setters.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ZALNERIA
{
   public class FamilyView
    {
       public bool chkFam { get; set; }
       public  string tag { get; set; }
       public string name { get; set; }
       public string type { get; set; }
       public BitmapImage image { get; set; }

       public FamilyView()
       { }
       public FamilyView(string n, string t, BitmapImage img, bool chk, string tag)
       {
           chkFam = chk;
           this.tag = tag;
           name = n;
           type = t;
           image = new BitmapImage();
           // This replaces the image created just above, so image ends up as img, even when img is
           // null.
           image = img;
       }
    }
}
