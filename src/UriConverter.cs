/*
 * Converts between a Uri in the bound source and its local path string in the UI.
 */
namespace TelroVel.Photoshop.UI
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    [ValueConversion(typeof(string), typeof(Uri))]
    public class UriConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                return ((Uri)value).LocalPath;
            }

            // A null Uri shows as an empty text box.
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any string that Uri cannot parse, including null, shows the InvalidUriError message
            // and passes null back to the source.
            try
            {
                return new Uri((string)value);
            }
            catch (Exception)
            {
                var errorBox = new UserErrorBox("InvalidUriError");
                errorBox.Show();
                return null;
            }
        }
    }
}
