/*
 * Shows an Android date picker inside a DialogFragment, driven by a DatePromptConfig. The dialog
 * is built from the config's date, title, limits and button texts. The chosen date reaches the
 * caller through Config.OnAction as a DatePromptResult. On dismissal OnDimissAction runs before
 * the base handling, which lets the owner in Dialogs drop its display-change subscription. A
 * fragment that the system re-creates has no Config and closes itself in OnCreate.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Text;
using Android.Graphics;
using TalmeLix.Helpers;
using System.Globalization;
using TalmeLix.Droid.Extensions;
using Plugin.CurrentActivity;
using TalmeLix;
using System;
using Android.Widget;

namespace TalmeLix.Droid.Helpers
{
    public class DatePickerFragment : DialogFragment, DatePickerDialog.IOnDateSetListener
    {
        //================================================================================
        // Constants
        //================================================================================
        public static readonly string TAG = "X:" + typeof(DatePickerFragment).Name.ToUpper();


        //================================================================================
        // Variables
        //================================================================================
        public DatePromptConfig Config { get; set; }
        public Action OnDimissAction { get; set; }


        //================================================================================
        // Lifecycle
        //================================================================================
        public DatePickerFragment() : base()
        {
        }

        /// <summary>
        /// Used by Dialogs; this class keeps the config and the dismiss callback only in these
        /// properties and writes neither to saved state.
        /// </summary>
        public DatePickerFragment(DatePromptConfig config, Action ondismiss) : base()
        {
            Config = config;
            OnDimissAction = ondismiss;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (Config == null)
            {
                // Re-created by the system without its configuration; close it instead of building the dialog.
                ShowsDialog = false;
                DismissAllowingStateLoss();
            }
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Switches the activity to the app's UI language before the dialog is built, e.g.
            // Locale("de") from a German culture.
            CrossCurrentActivity.Current.Activity.SetLocale(new Java.Util.Locale(CultureInfo.DefaultThreadCurrentUICulture.TwoLetterISOLanguageName));
            // With no selected date, the picker opens on today.
            var date = Config.SelectedDate ?? System.DateTime.Now;
            // The date-set callback is empty because the button handlers below send the results.
            // Android months are zero based, so March (3) is passed as 2.
            var dialog = new DatePickerDialog(CrossCurrentActivity.Current.Activity, 0, delegate
            {
            }, date.Year, date.Month - 1, date.Day);

            // Back presses and outside touches don't close the dialog; only its buttons do.
            dialog.SetCancelable(false);

            if (!string.IsNullOrWhiteSpace(Config.Title))
            {
                dialog.SetTitle(Config.Title);
            }

            if (Config.MinimumDate != null)
            {
                dialog.DatePicker.MinDate = Config.MinimumDate.Value.ToUnixTimeStamp();
            }

            if (Config.MaximumDate != null)
            {
                dialog.DatePicker.MaxDate = Config.MaximumDate.Value.ToUnixTimeStamp();
            }

            // Without IsCancellable there is no negative button, so the positive button is the
            // only way to close the dialog.
            if (Config.IsCancellable)
            {
                dialog.SetButton((int)DialogButtonType.Negative, new SpannableString(Config.CancelText)
                {

                }, delegate
                {
                    // Cancel still reports the picker's current date, with the first flag false.
                    Config.OnAction?.Invoke(new DatePromptResult(false, dialog.DatePicker.DateTime.Date, Config.DateType));
                });
            }

            dialog.SetButton((int)DialogButtonType.Positive, new SpannableString(Config.OkText)
            {

            }, delegate
            {
                // OK reports the shown date with the flag true; DateTime.Date drops the time part.
                Config.OnAction?.Invoke(new DatePromptResult(true, dialog.DatePicker.DateTime.Date, Config.DateType));
            });

            return dialog;
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            OnDimissAction?.Invoke();
            base.OnDismiss(dialog);
        }

        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            // The picker's month is zero based, so month 0 becomes January (1).
            Config?.OnAction?.Invoke(new DatePromptResult(true, new System.DateTime(year, month + 1, dayOfMonth), Config.DateType));
        }
    }
}
