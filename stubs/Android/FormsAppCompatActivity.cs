// Stand-in for FormsAppCompatActivity of Xamarin.Forms.Platform.Android: runs the application through the activity's lifecycle, headless.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AColor = Android.Graphics.Color;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Application application;
        HeadlessPlatform platform;
        bool started, stopped;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        /// <summary>Takes the application on, as Android does in onCreate; its start and pages follow the activity's lifecycle.</summary>
        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            application.SetAppIndexingProvider(Forms.AppIndexProvider);
            platform = new HeadlessPlatform(application, this);
            CheckForAppLink(Intent);
        }

        /// <summary>
        /// The colour is only logged, whereas on Android this colours the window's status bar.
        /// </summary>
        public void SetStatusBarColor(AColor color) => HostLog.Write("statusBarColor " + color);

        protected override void OnStart()
        {
            base.OnStart();
            if (!started) application?.SendStart();
            else if (stopped) application?.SendResume();
            started = true;
            stopped = false;
        }

        protected override void OnResume()
        {
            base.OnResume();
            platform?.Attach();
        }

        protected override void OnStop()
        {
            base.OnStop();
            stopped = true;
            application?.SendSleep();
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            CheckForAppLink(intent);
        }

        public override void OnBackPressed()
        {
            if (platform?.SendBackButtonPressed() != true) base.OnBackPressed();
        }

        void CheckForAppLink(Intent intent)
        {
            if (intent?.Action == Intent.ActionView && !string.IsNullOrEmpty(intent.DataString))
                application?.SendOnAppLinkRequestReceived(new Uri(intent.DataString));
        }
    }
}
