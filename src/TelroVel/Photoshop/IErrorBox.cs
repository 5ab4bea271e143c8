namespace TelroVel.Photoshop
{
    /// <summary>
    /// What the plug-in reports its errors through: a resource key or a plain message.
    /// </summary>
    public interface IErrorBox
    {
        void ShowError(string error);
    }
}
