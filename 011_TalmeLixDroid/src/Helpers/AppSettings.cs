using TalmeLix.Helpers;
using Android.Content;
using Android.App;
using Android.Net;

namespace TalmeLix.Droid.Helpers
{
    public class AppSettings : IAppSettings
    {
        /// <summary>
        /// Opens the system app-details settings screen for a fixed package name.
        /// </summary>
        public void OpenAppSettings()
        {
            var intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings);
            // NewTask is required because the activity is started from the application context,
            // not from an activity.
            intent.AddFlags(ActivityFlags.NewTask);
            var packageName = "com.selrevel.TalmeLix";
            var uri = Uri.FromParts("package", packageName, null);
            intent.SetData(uri);
            Application.Context.StartActivity(intent);
        }
    }
}
