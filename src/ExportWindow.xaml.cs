/*
 * Drives the modal export dialog. It fills the file and folder fields from the Plugin, asks the
 * plugin for a preview, and shows the returned BGRA pixels in the panning view. Preview and save
 * report back through callbacks, and a failure closes the window and shows an error box. Saving
 * resolves the target path from the plugin, asks before overwriting an existing file, starts the
 * save and closes the window. User settings are saved whenever the window closes.
 */
namespace TelroVel.Photoshop.UI
{
    using System.Drawing;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using TelroVel.Photoshop.UI.Properties;

    /// <summary>
    /// Interaction logic for ExportWindow.xaml
    /// </summary>
    public partial class ExportWindow : Window
    {
        private Plugin plugin;
        private bool loaded;

        public ExportWindow(Plugin plugin)
        {
            this.InitializeComponent();

            this.plugin = plugin;
            this.FileTextBox.Text = this.plugin.FileName;
            this.FileTextBox.Focus();
            // Selects only the base name, so typing replaces it and keeps the extension; for
            // "photo.png" the selection covers the first 5 characters.
            this.FileTextBox.Select(0, Path.GetFileNameWithoutExtension(FileTextBox.Text).Length);
            this.FolderTextBox.Text = this.plugin.Folder.LocalPath;
            DataContext = this.plugin;

            if (!this.loaded)
            {
                this.loaded = true;
                // Both callbacks go through the dispatcher, so they work whichever thread the
                // plugin calls them on.
                this.plugin.Preview(this.PreviewFailed, this.PreviewSucceeded);
            }
        }

        private void ShowError(string error)
        {
            // Invoke runs the close and the message box on the UI thread and blocks the caller
            // until the modal box is dismissed.
            Dispatcher.Invoke(() =>
            {
                this.Close();
                var errorBox = new UserErrorBox(error);
                errorBox.Show();
            });
        }

        private void PreviewFailed(System.Exception ex)
        {
            this.ShowError(ex.Message);
        }

        private void PreviewSucceeded(byte[] data, System.Drawing.Size size)
        {
            Dispatcher.Invoke(() =>
            {
                // Each row is width × Plugin.Channels bytes, so data needs height × stride bytes;
                // if Channels is 4, a 100×50 image needs 20000 bytes.
                var image = BitmapSource.Create(size.Width, size.Height, 96, 96, PixelFormats.Bgra32, null, data, size.Width * Plugin.Channels);
                this.PanningView.SetImage(image);
                this.LoadingIndicator.Visibility = System.Windows.Visibility.Collapsed;
                this.PanningView.Visibility = System.Windows.Visibility.Visible;
            });
        }

        private void SaveFailed(System.Exception ex)
        {
            this.ShowError(ex.Message);
        }

        private void SaveSucceeded()
        {
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.FileName = this.FileTextBox.Text;
            saveFileDialog.AddExtension = true;
            // No overwrite prompt here because SaveButton_Click asks before overwriting an
            // existing file.
            saveFileDialog.OverwritePrompt = false;
            saveFileDialog.DefaultExt = ".png";
            saveFileDialog.Filter = "PNG files (*.png)|*.png|All files (*.*)|*.*";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.InitialDirectory = this.FolderTextBox.Text;

            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var filename = saveFileDialog.FileName;
                this.FileTextBox.Text = Path.GetFileName(filename);
                this.FolderTextBox.Text = Path.GetDirectoryName(filename);
                // Pushes the new folder into the bound plugin right away instead of waiting for
                // the binding's own update trigger.
                this.FolderTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            string url = null;
            // A missing URL and a malformed one both show the InvalidUriError message and abort
            // the save.
            try
            {
                url = this.plugin.URL().LocalPath;
            }
            catch (System.NullReferenceException)
            {
                var urlErrorBox = new UserErrorBox("InvalidUriError");
                urlErrorBox.Show();
                return;
            }
            catch (System.UriFormatException)
            {
                var urlErrorBox = new UserErrorBox("InvalidUriError");
                urlErrorBox.Show();
                return;
            }

            if (File.Exists(url))
            {
                var title = (string)this.FindResource("WinFileExists");
                // The recovery resource is a format string that takes the file name as {0} and a
                // line break as {1}.
                var message = string.Format((string)this.FindResource("WinFileExistsRecovery"), this.plugin.FileName, System.Environment.NewLine);
                if (MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                {
                    return;
                }
            }

            // The window closes right after the save starts, so a later failure is reported only
            // through SaveFailed.
            this.plugin.Save(this.SaveFailed, this.SaveSucceeded);
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            // Persists the user-scoped settings, such as window position and size, whichever way
            // the dialog is closed.
            Settings.Default.Save();
        }
    }
}
