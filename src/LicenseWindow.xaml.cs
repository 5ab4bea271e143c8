/*
 * Shows license text loaded as RTF from an embedded resource, and opens any hyperlink clicked in
 * it with Process.Start.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;

namespace TelroVel.Photoshop.UI
{
    /// <summary>
    /// Interaction logic for LicenseWindow.xaml
    /// </summary>
    public partial class LicenseWindow
    {
        public LicenseWindow()
        {
            this.InitializeComponent();

            this.PopulateViewer();
            // Hyperlink navigation requests bubble up to the window, so this one handler catches
            // every link in the document.
            this.AddHandler(Hyperlink.RequestNavigateEvent, new System.Windows.RoutedEventHandler(this.OnNavigationRequest));
        }

        private void PopulateViewer()
        {
            // If the resource is not found the stream is null, and the viewer stays empty.
            using (Stream eula = Assembly.GetCallingAssembly().GetManifestResourceStream("TelroVel.Photoshop.UI.Resources.LicenseInfo.rtf"))
            {
                if (eula != null)
                {
                    var range = new TextRange(this.license.ContentStart, this.license.ContentEnd);
                    range.Load(eula, System.Windows.DataFormats.Rtf);
                }
            }
        }

        private void OnNavigationRequest(object sender, RoutedEventArgs eventArgs)
        {
            var hyperLink = eventArgs.OriginalSource as Hyperlink;
            // Only hyperlinks are handled; the target opens with the system's default handler for
            // that URI.
            if (hyperLink != null)
            {
                Process.Start(hyperLink.NavigateUri.ToString());
            }
        }
    }
}
