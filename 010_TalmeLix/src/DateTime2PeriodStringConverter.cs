/*
 * Renders how long ago a time was as a localized days, hours or minutes label. For boolean targets
 * it tells whether an event summary is anything other than the "no activities in the last 24
 * hours" placeholder.
 */
using Api.Events.Sdk.Models.Events;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class DateTime2PeriodStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(string))
            {
                return Convert2String(value);
            }

            if (targetType == typeof(bool))
            {
                return Convert2Boolean(value);
            }

            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private string Convert2String(object value)
        {
            if (!(value is DateTime dateTime))
            {
                return string.Empty;
            }

            // The value is compared with the UTC clock, so it should hold a UTC time; a local time
            // would be off by the zone offset.
            var ts = DateTime.UtcNow.Subtract(dateTime);
            // The casts truncate: 1 day 23 hours gives 1 day, 90 minutes gives 1 hour, and under a
            // minute gives 0 minutes.
            int days = (int)ts.TotalDays;
            if (days > 0)
            {
                return Period2Days(days);
            }

            int hours = (int)ts.TotalHours;
            if (hours > 0)
            {
                return Period2Hours(hours);
            }

            return Period2Minutes((int)ts.TotalMinutes);
        }

        private bool Convert2Boolean(object value)
        {
            if (value is EventSummary summary)
            {
                // The comparison is ordinal against the current localized text, so only the exact
                // placeholder returns false.
                return !string.Equals(summary.Text, Resources.AppResources.label_no_activities_last_24hours, StringComparison.Ordinal);
            }

            // Values that are not summaries count as real content.
            return true;
        }

        private string Period2Days(int days)
        {
            return ConverterHelper.Convert2ICUString("label_period_days", ("days", days));
        }

        private string Period2Hours(int hours)
        {
            return ConverterHelper.Convert2ICUString("label_period_hours", ("hours", hours));
        }

        private string Period2Minutes(int minutes)
        {
            return ConverterHelper.Convert2ICUString("label_period_minutes", ("minutes", minutes));
        }
    }
}
