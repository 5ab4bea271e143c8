namespace TelroVel.Photoshop
{
    /// <summary>
    /// What the plug-in calls a window's wrapper through; Show returns once the window closes.
    /// </summary>
    public interface ITinyWindow
    {
        void Show(Plugin plugin);
    }
}
