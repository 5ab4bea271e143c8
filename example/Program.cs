// Stands in for Photoshop and the plug-in's native side: it hands a PNG file to the windows as
// the plug-in hands them the open document. Usage: Example.exe IMAGE.png NAME E-MAIL [--about]
namespace TelroVel.Photoshop.Example
{
    using System;
    using System.IO;
    using TelroVel.Photoshop.UI;

    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var wrapper = args.Length > 3 && args[3] == "--about" ? (ErrorWrapper)new AboutWrapper() : new ExportWrapper();
            Plugin plugin;
            try
            {
                var path = Path.GetFullPath(args[0]);
                plugin = new Plugin(File.ReadAllBytes(path), Path.GetFileName(path), new Uri(Path.GetDirectoryName(path)), args[1], args[2]);
            }
            catch (Exception ex)
            {
                wrapper.ShowError(ex.Message);
                return;
            }

            ((ITinyWindow)wrapper).Show(plugin);
        }
    }
}
