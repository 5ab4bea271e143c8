/*
 * Shows a modal about dialog whose bindings read the licensee name, email and version from the
 * supplied Plugin through the getters below. Clicking the window closes it, the license button
 * swaps it for the license dialog, and the logo opens a web page.
 */
namespace TelroVel.Photoshop.UI
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        private Plugin plugin;

        public AboutWindow(Plugin plugin)
        {
            this.InitializeComponent();
            this.plugin = plugin;
            // Binding against the window itself lets the XAML reach the three plugin-backed
            // properties; they raise no change notification, so their values are read when the
            // bindings resolve.
            this.DataContext = this;
        }

        public string LicenseeName
        {
            get { return this.plugin.LicenseeName(); }
        }

        public string LicenseeEmail
        {
            get { return this.plugin.LicenseeEmail(); }
        }

        public string Version
        {
            get { return this.plugin.Version(); }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void LicenseButton_Click(object sender, RoutedEventArgs e)
        {
            // The about window closes before the license dialog opens modally, so only the license
            // dialog stays on screen.
            this.Close();
            var licenseWindow = new LicenseWindow();
            licenseWindow.ShowDialog();
        }

        private void LogoLabel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start("https://www.pngshrinker.example");
            // Marking the event handled keeps the logo click from bubbling to the window's
            // MouseDown handler, which would also close the window.
            e.Handled = true;
        }
    }
}
