/*
 * Reports which package installed the app and whether that package was the Play Store.
 */
using Android.App;

namespace TalmeLix.Droid.Helpers
{
    public class PackageManager : IPackageManager
    {
        //================================================================================
        // Functions
        //================================================================================
        public string GetInstaller()
        {
            return Application.Context.PackageManager.GetInstallerPackageName(Application.Context.PackageName);
        }

        public bool InstalledViaPlayStore()
        {
            var installer = GetInstaller();
            bool isInstallerViaPlayStore;
            // The name comparison ignores case. A null or empty installer name gives false, and so
            // does any name other than the Play Store package.
            if (string.IsNullOrEmpty(installer) || string.Compare(installer, "com.android.vending", true) != 0)
            {
                isInstallerViaPlayStore = false;
            } 
            else
            {
                isInstallerViaPlayStore = true;
            }
            return isInstallerViaPlayStore;
        }
    }
}
