/*
 * Dialog that lets the user pick one of three FrameCondition values with radio buttons. The
 * constructor stores the incoming value and checks the matching button, rdb_Checked writes each
 * new choice back to the public frameCond field, and the caller reads that field once OK closes
 * the window. The window icon is extracted into the unpack directory on first use and loaded from
 * that file afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;
using ZALNERIA.Project;

namespace ZALNERIA
{
    /// <summary>
    /// Interaction logic for FrameVerificationCondition.xaml
    /// </summary>
    public partial class FrameVerificationCondition : Window
    {
        public FrameCondition frameCond;

        public FrameVerificationCondition(FrameCondition cond)
        {
            InitializeComponent();
            frameCond = cond;
            // Runs after InitializeComponent because the radio buttons exist only then; a value
            // outside the three cases leaves every button unchecked.
            SetRdbCheck();
            // The icon is extracted only when the file is missing, so later windows reuse it; the
            // directory string is joined directly to the file name and so must end with a path
            // separator.
            if (!System.IO.File.Exists(Helper.Helper.MUunpackDirectory + "icon.ico"))
            {
                Helper.Helper.ExtractIcon("ZALNERIA", Helper.Helper.MUunpackDirectory, 2);
            }
            Icon = BitmapFrame.Create(new Uri(Helper.Helper.MUunpackDirectory + "icon.ico", UriKind.Absolute));
        }

        private void SetRdbCheck()
        {
            switch (frameCond)
            {
                case FrameCondition.HH:
                    rdbHH.IsChecked = true;
                    break;

                case FrameCondition.CH:
                    rdbCH.IsChecked = true;
                    break;

                case FrameCondition.CC:
                    rdbCC.IsChecked = true;
                    break;
            }
        }

        private void winFrameVerificationCondition_Loaded(object sender, RoutedEventArgs e)
        {
            imgHH.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.hinge_hinge);
            imgCH.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.clamp__hinge);
            imgCC.Source = Helper.Helper.bitmapToBitmapImage(ZALNERIA.Properties.Resources.clamp__clamp);
        }

        private void winFrameVerificationCondition_Closing(object sender, CancelEventArgs e)
        {
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Buttons are tested in HH, CH, CC order; if none is checked, frameCond keeps its previous
        /// value.
        /// </summary>
        private void rdb_Checked(object sender, RoutedEventArgs e)
        {
            if (rdbHH.IsChecked == true)
            {
                frameCond = FrameCondition.HH;
            }
            else if (rdbCH.IsChecked == true)
            {
                frameCond = FrameCondition.CH;
            }
            else if (rdbCC.IsChecked == true)
            {
                frameCond = FrameCondition.CC;
            }
        }
    }
}
