/*
 * Describes a date filter preset as a localized "next N days" or "last N days" label. Only presets
 * anchored at today on one side are supported; other combinations throw.
 */
using TalmeLix.ViewModel;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class DateFilterPreset2StringConverter : IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            if (value is DateFilterViewModel.DateFilterPreset preset)
            {
                // Day offsets include today: StartDays 0 and EndDays 6 give days = 7.
                if (preset.StartDays == 0 && preset.EndDays > 0)
                {
                    // future days
                    return ConverterHelper.Convert2ICUString("label_datefilter_futuredays", ("days", preset.EndDays + 1));
                }

                // StartDays -6 and EndDays 0 also give days = 7; a preset of 0 to 0 matches
                // neither branch and throws.
                if (preset.StartDays < 0 && preset.EndDays == 0)
                {
                    // past days
                    return ConverterHelper.Convert2ICUString("label_datefilter_pastdays", ("days", 1 - preset.StartDays));
                }

                throw new NotSupportedException("This combination of date filter preset is not supported yet!");
            }

            // Null or non-preset values show nothing.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
