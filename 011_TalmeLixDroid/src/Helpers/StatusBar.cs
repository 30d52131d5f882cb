/*
 * Sets the status bar color by passing the hex string to MainActivity.SetStatusColor on the main
 * thread.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using TalmeLix.Helpers;
using Plugin.CurrentActivity;
using Xamarin.Essentials;

namespace TalmeLix.Droid.Helpers
{
    public class StatusBar : IStatusBar
    {
        public void SetColor(string hexColor)
        {
            // View changes must run on the UI thread, and callers may be on any thread.
            MainThread.BeginInvokeOnMainThread(() => {
                var activity = CrossCurrentActivity.Current.Activity as MainActivity;
                activity.SetStatusColor(hexColor);
            });
        }
    }
}
