/*
 * Pairs an ID with a strength class string; the constructor sets both, and both stay publicly
 * settable.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZALNERIA
{
    public class Bulk_StrenghtView
    {
        public int ID { get; set; }
        public string strengthClass { get; set; }

        public Bulk_StrenghtView(int i, string sc)
        {
            ID = i;
            strengthClass = sc;
        }
    }
}
