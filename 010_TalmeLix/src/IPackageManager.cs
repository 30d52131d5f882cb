namespace TalmeLix {
    /// <summary>
    /// Interface for getting android updating information from package manager
    /// </summary>
    public interface IPackageManager {
        /// <summary>
        /// Get installing app name
        /// </summary>
        /// <returns>App name</returns>
        string GetInstaller();

        /// <summary>
        /// Use to make sure the app is installed via Play Store
        /// </summary>
        bool InstalledViaPlayStore();
    }
}
