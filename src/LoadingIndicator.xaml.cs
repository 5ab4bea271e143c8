namespace TelroVel.Photoshop.UI
{
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for LoadingIndicator.xaml
    /// </summary>
    public partial class LoadingIndicator
    {
        /// <summary>
        /// Only XAML content; ExportWindow collapses it once the preview arrives.
        /// </summary>
        public LoadingIndicator()
        {
            this.InitializeComponent();
        }
    }
}
