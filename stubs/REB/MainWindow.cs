// Stand-in for the REB module's window (another product, not part of this suite): a plain window
// with the constructor the launcher calls, so the launcher finds REB.dll and can open it.
using System.Windows;
using System.Windows.Controls;
using CommonData;

namespace REB
{
    public class MainWindow : Window
    {
        public MainWindow(string unpackDirectory, ProgramData programSettings, bool automaticStart)
        {
            Title = programSettings != null ? programSettings.Name : "REB";
            Width = 400;
            Height = 200;
            Content = new TextBlock { Text = "REB (stand-in)\n" + unpackDirectory, Margin = new Thickness(20) };
            // Started alone by the launcher (its window never shown), closing this ends the program.
            if (automaticStart)
                Closed += (s, e) => Application.Current.Shutdown();
        }
    }
}
