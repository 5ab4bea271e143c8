namespace TelroVel.Photoshop.UI
{
    /// <summary>
    /// Reports an error by handing its text or resource key to a UserErrorBox.
    /// </summary>
    public class ErrorWrapper : IErrorBox
    {
        public void ShowError(string error)
        {
            var userErrorbox = new UserErrorBox(error);
            userErrorbox.Show();
        }
    }
}
