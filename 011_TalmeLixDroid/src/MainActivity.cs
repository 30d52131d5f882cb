using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Plugin.CurrentActivity;
using Plugin.Fingerprint;
using TalmeLix.Droid.Helpers;
using TalmeLix.Droid.Renderers;
using TalmeLix.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace TalmeLix.Droid
{
    /// <summary>
    /// The app's start: sets up the plugins and the platform helpers, then loads the app. App links
    /// (VIEW intents) reach App through LoadApplication and OnNewIntent; pushes through App's own
    /// Push subscription.
    /// </summary>
    [Activity(Label = "TalmeLix", Icon = "@mipmap/ic_launcher", Theme = "@style/MainTheme", MainLauncher = true,
        LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "https", DataHost = "my.freight-portal.example", AutoVerify = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);

            // Before LoadApplication: the first page's view model already sets the status bar.
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            CrossFingerprint.SetCurrentActivityResolver(() => CrossCurrentActivity.Current.Activity);
            CrossFingerprint.SetDialogFragmentType<CustomFingerprintDialogFragment>();

            Forms.Init(this, savedInstanceState);

            // FilePathService registers itself ([assembly: Dependency]).
            DependencyService.Register<IAppSettings, AppSettings>();
            DependencyService.Register<IBitmapDescriptor, BitmapDescriptor>();
            DependencyService.Register<ICloseApplication, CloseApplication>();
            DependencyService.Register<IDialogs, Helpers.Dialogs>();
            DependencyService.Register<IPackageManager, Helpers.PackageManager>();
            DependencyService.Register<IShare, Share>();
            DependencyService.Register<IStatusBar, StatusBar>();

            LoadApplication(new App());
        }

        public override void OnBackPressed()
        {
            Rg.Plugins.Popup.Popup.SendBackPressed(base.OnBackPressed);
        }

        public void SetStatusColor(string hexColor)
        {
            SetStatusBarColor(Android.Graphics.Color.ParseColor(hexColor));
        }
    }
}
