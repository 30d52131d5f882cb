/*
 * The static method looks up the platform's IDialogs implementation through the Xamarin.Forms
 * DependencyService and forwards the prompt config to it. DatePromptResult carries whether the
 * prompt was confirmed, the chosen date and which kind of date it was.
 */
using System;
using Xamarin.Forms;

namespace TalmeLix.Helpers
{
    public static class Dialogs
    {
        public enum DateType
        {
            StartDate,
            EndDate
        }

        public static void OpenDatePickerDialog(DatePromptConfig config)
        {
            var dialog = DependencyService.Get<IDialogs>();

            // When no implementation is registered, the call does nothing.
            if (dialog != null)
                dialog.OpenDatePickerDialog(config);
        }
    }

    public class DatePromptResult
    {
        public DatePromptResult(bool ok, DateTime date, Dialogs.DateType type)
        {
            Ok = ok;
            SelectedDate = date;
            DateType = type;
        }

        public DateTime SelectedDate { get; }
        public bool Ok { get; set; }
        public Dialogs.DateType DateType { get; set; }
    }
}
