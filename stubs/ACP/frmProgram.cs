// Stand-in for the ACP module's main form (another product, not part of this suite): a plain
// WinForms form with the constructor the launcher calls, so the launcher finds ACP.dll and can open it.
using System.Windows.Forms;
using CommonData;

namespace WindowsFormsApplication1
{
    public class frmProgram : Form
    {
        public frmProgram(string unpackDirectory, ProgramData programSettings, bool automaticStart)
        {
            Text = programSettings != null ? programSettings.Name : "ACP";
            Width = 400;
            Height = 200;
            Controls.Add(new Label { Text = "ACP (stand-in)\n" + unpackDirectory, Dock = DockStyle.Fill });
            // Started alone by the launcher (its window never shown), closing this ends the program.
            if (automaticStart)
                FormClosed += (s, e) => System.Windows.Application.Current.Shutdown();
        }
    }
}
