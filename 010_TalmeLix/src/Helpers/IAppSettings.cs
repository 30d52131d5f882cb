namespace TalmeLix.Helpers
{
    /// <summary>
    /// Handle operations with App Settings app.
    /// </summary>
    public interface IAppSettings
    {
        /// <summary>
        /// Open and display the app settings in native Settings menu.
        /// </summary>
        void OpenAppSettings();
    }
}
