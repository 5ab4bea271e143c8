/*
 * Shows an error message box for a string that is either a resource key or literal message text.
 */
namespace TelroVel.Photoshop.UI
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for UserErrorBox.xaml
    /// </summary>
    public partial class UserErrorBox : UserControl
    {
        private string error;

        public UserErrorBox(string error)
        {
            this.InitializeComponent();

            this.error = error;
        }

        public void Show()
        {
            string title;
            string message;

            // A matching resource supplies the title, and the key plus "Recovery" names the
            // message, so "InvalidUriError" needs "InvalidUriErrorRecovery" too, because
            // FindResource throws if it is missing. Otherwise a generic title is shown with the
            // string as the message.
            var resource = this.TryFindResource(this.error);
            if (resource == null)
            {
                title = "An error occurred.";
                message = this.error;
            }
            else
            {
                title = (string)resource;
                message = (string)this.FindResource(this.error + "Recovery");
            }

            MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
