/*
 * Opens the date picker fragment over the current activity. While its dialog is showing, it
 * reopens the picker whenever the main display info changes, for example on rotation. Config and
 * Fragment hold the latest request and fragment, and the fragment's dismiss callback unhooks the
 * display handler.
 */
using Android.App;
using TalmeLix.Helpers;
using Plugin.CurrentActivity;
using Xamarin.Essentials;

namespace TalmeLix.Droid.Helpers
{
    public class Dialogs : IDialogs
    {
        //================================================================================
        // Variables
        //================================================================================
        DatePromptConfig Config;
        DatePickerFragment Fragment;


        //================================================================================
        // Functions
        //================================================================================
        public void OpenDatePickerDialog(DatePromptConfig config)
        {
            Config = config;
            CreateDialogFragment();
        }

        private void CreateDialogFragment()
        {
            Fragment = new DatePickerFragment(Config, OnDismiss);
            Fragment.Show(CrossCurrentActivity.Current.Activity.FragmentManager, DatePickerFragment.TAG);

            // Each open adds a display-change subscription, which OnDismiss removes.
            DeviceDisplay.MainDisplayInfoChanged += OnMainDisplayInfoChanged;
        }

        private void OnMainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
        {
            if (Fragment.Dialog != null && Fragment.Dialog.IsShowing)
            {
                Fragment.Dialog.Dismiss();
                // The new fragment gets the same Config, so it opens on Config.SelectedDate again.
                CreateDialogFragment();
            }
        }

        private void OnDismiss()
        {
            DeviceDisplay.MainDisplayInfoChanged -= OnMainDisplayInfoChanged;
        }
    }
}
