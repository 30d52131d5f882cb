/*
 * Turns an activity feed period into its localized section label for string bindings. Other target
 * types throw, and a value that is not a period gives an empty string.
 */
using TalmeLix.Resources;
using TalmeLix.ViewModel;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class ActivityFeedPeriod2StringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            // Null or any other type lands here, so an unset binding shows an empty header instead
            // of failing.
            if (!(value is NotificationListViewModel.ActivityFeedPeriod period))
            {
                return string.Empty;
            }

            switch (period)
            {
                case NotificationListViewModel.ActivityFeedPeriod.LastDay:
                    return AppResources.label_activityfeed_lastday;
                // Every period other than LastDay shares the earlier label.
                default:
                    return AppResources.label_activityfeed_earlier;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
