// Stand-in for Plugin.CurrentActivity and the Android side of Plugin.Fingerprint (FingerprintDialogFragment, the activity resolver), as TalmeLix.Droid calls them.
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AColor = Android.Graphics.Color;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        sealed class CurrentActivityImplementation : ICurrentActivity
        {
            public Activity Activity { get; set; }
            /// <summary>
            /// Only stores the activity given. The plugin's Init also registers activity lifecycle
            /// callbacks on the application, so its Activity follows whichever activity is resumed;
            /// here it stays on the one passed in.
            /// </summary>
            public void Init(Activity activity, Bundle bundle) => Activity = activity;
        }
    }
}

namespace Plugin.Fingerprint.Dialog
{
    /// <summary>The fingerprint prompt: its view is the plugin's layout (reason text, fingerprint icon tinted DefaultColor, help text); the scan's result comes from the plugin.</summary>
    public class FingerprintDialogFragment : DialogFragment
    {
        protected AColor? DefaultColor;
        internal string Reason;

        public override global::Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            dialog.AnswersFromQueue = false;
            return dialog;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var context = Activity;
            int Id(string name) => context.Resources.GetIdentifier(name, "id", context.PackageName);
            var layout = new LinearLayout(context);
            layout.AddView(new TextView(context) { Id = Id("fingerprint_txtReason"), Text = Reason });
            layout.AddView(new ImageView(context) { Id = Id("fingerprint_imgFingerprint") });
            layout.AddView(new TextView(context) { Id = Id("fingerprint_txtHelp") });
            Android.Runtime.HostLog.Write($"fingerprintDialog \"{Reason}\" color={DefaultColor?.ToString() ?? "default"}");
            return layout;
        }
    }
}

namespace Plugin.Fingerprint
{
    using System;
    using System.Threading.Tasks;
    using Android.OS;
    using Plugin.Fingerprint.Abstractions;
    using Plugin.Fingerprint.Dialog;

    /// <summary>The Android members of CrossFingerprint: a scan asked with UseDialog shows the dialog fragment on the current activity while the plugin scans.</summary>
    public static class CrossFingerprintAndroid
    {
        static Func<Activity> activityResolver;
        static Type dialogFragmentType = typeof(FingerprintDialogFragment);

        extension(CrossFingerprint)
        {
            public static void SetCurrentActivityResolver(Func<Activity> resolver)
            {
                if (activityResolver == null) CrossFingerprint.Current = new AndroidFingerprint(CrossFingerprint.Current);
                activityResolver = resolver;
            }

            public static void SetDialogFragmentType<TFragment>() where TFragment : FingerprintDialogFragment => dialogFragmentType = typeof(TFragment);
        }

        sealed class AndroidFingerprint : IFingerprint
        {
            readonly IFingerprint scanner;
            public AndroidFingerprint(IFingerprint scanner) { this.scanner = scanner; }

            static Activity CurrentActivity => activityResolver?.Invoke()
                ?? throw new InvalidOperationException("Resolver for the current activity is not set. Call CrossFingerprint.SetCurrentActivityResolver.");

            public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) =>
                CurrentActivity == null ? Task.FromResult(false) : scanner.IsAvailableAsync(allowAlternativeAuthentication);

            public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration config)
            {
                var activity = CurrentActivity;
                if (!config.UseDialog) return await scanner.AuthenticateAsync(config);
                var fragment = (FingerprintDialogFragment)Activator.CreateInstance(dialogFragmentType);
                fragment.Reason = config.Reason;
                Looper.MainLooper.Invoke(() => fragment.Show(activity.FragmentManager, "FingerprintDialog"));
                try { return await scanner.AuthenticateAsync(config); }
                finally { Looper.MainLooper.Invoke(fragment.Dismiss); }
            }
        }
    }
}
