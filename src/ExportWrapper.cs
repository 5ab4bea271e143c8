namespace TelroVel.Photoshop.UI
{
    /// <summary>
    /// Opens the export dialog modally for a plugin, and inherits error display from ErrorWrapper.
    /// </summary>
    public class ExportWrapper : ErrorWrapper, ITinyWindow
    {
        public void Show(Plugin plugin)
        {
            var exportWindow = new ExportWindow(plugin);
            exportWindow.ShowDialog();
        }
    }
}
