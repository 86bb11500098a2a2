using System;

namespace Settings
{
    /// <summary>
    /// Per-user settings of the launcher and of each module, saved as JSON. savedLanguage 0 means
    /// no language chosen yet; defaultLanguage is the Languages ID used when nothing else fits.
    /// </summary>
    public class Settings
    {
        public int savedLanguage = 0;
        public int defaultLanguage = 1;
        public string settingsPath;
        public string savePath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        public System.Drawing.Size FormSize = new System.Drawing.Size(1280, 800);
        public System.Drawing.Point FormLocation = new System.Drawing.Point(0, 0);
        public System.Windows.WindowState WindowState = System.Windows.WindowState.Maximized;
    }
}
