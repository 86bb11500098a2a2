using System.Windows.Controls;

namespace ZALNERIA
{
    /// <summary>
    /// Combo box whose drop-down scrolls by pixels rather than by whole items, so long items with
    /// pictures (the base materials) scroll smoothly.
    /// </summary>
    public class SmoothScrollComboBox : ComboBox
    {
        public SmoothScrollComboBox()
        {
            ScrollViewer.SetCanContentScroll(this, false);
        }
    }
}
