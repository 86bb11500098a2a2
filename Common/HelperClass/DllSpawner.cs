namespace HelperClass
{
    /// <summary>
    /// Shows a module's window in the launcher's process and UI thread without blocking the
    /// caller; the module runs until its window closes.
    /// </summary>
    public class DllSpawner
    {
        public DllSpawner(System.Windows.Window window)
        {
            window.Show();
        }

        public DllSpawner(System.Windows.Forms.Form form)
        {
            form.Show();
        }
    }
}
