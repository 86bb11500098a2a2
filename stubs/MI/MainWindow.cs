// Stand-in for the MI module's window (another product, not part of this suite): a plain window
// with the constructor the launcher calls, so the launcher finds MI.dll and can open it.
using System.Windows;
using System.Windows.Controls;
using CommonData;

namespace MI
{
    public class MainWindow : Window
    {
        public MainWindow(string unpackDirectory, ProgramData programSettings, bool automaticStart)
        {
            Title = programSettings != null ? programSettings.Name : "MI";
            Width = 400;
            Height = 200;
            Content = new TextBlock { Text = "MI (stand-in)\n" + unpackDirectory, Margin = new Thickness(20) };
            // Started alone by the launcher (its window never shown), closing this ends the program.
            if (automaticStart)
                Closed += (s, e) => Application.Current.Shutdown();
        }
    }
}
