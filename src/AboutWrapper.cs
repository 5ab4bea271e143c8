namespace TelroVel.Photoshop.UI
{
    /// <summary>
    /// Opens the about dialog modally for a plugin, and inherits error display from ErrorWrapper.
    /// </summary>
    public class AboutWrapper : ErrorWrapper, ITinyWindow
    {
        public void Show(Plugin plugin)
        {
            var aboutWindow = new AboutWindow(plugin);
            aboutWindow.ShowDialog();
        }
    }
}
