/*
 * Describes a date filter period either as text or as a colour showing whether a period is set.
 * Dates are formatted with the "M" pattern through Convert2DateTimeString.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class Period2StringConverter : IValueConverter
    {
        public Period2StringConverter() { }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is cast directly, so it must be a Period.
            var period = (Period)value;
            if (targetType == typeof(string))
            {
                return Convert2String(period);
            }

            if (targetType == typeof(Color))
            {
                return period.IsEmpty ? ConverterHelper.Convert2Color("Wolf") : ConverterHelper.Convert2Color("Renroto");
            }
            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        private object Convert2String(Period value)
        {
            if (value.IsEmpty)
            {
                return Resources.AppResources.value_datefilter_none;
            }
            if (value.Start.HasValue && value.End.HasValue)
            {
                // DateTime.Equals compares full ticks, so a start and end on the same day but at
                // different times show as an interval.
                if (DateTime.Equals(value.Start.Value, value.End.Value))
                {
                    return value.Start.Value.Convert2DateTimeString("M");
                }
                return Resources.AppResources.value_datefilter_interval.Convert2MustacheString(("from", value.Start.Value.Convert2DateTimeString("M")), ("to", value.End.Value.Convert2DateTimeString("M")));
            }
            // When only one bound is set, that date is shown on its own, without the from and to
            // wording.
            return (value.Start ?? value.End.Value).Convert2DateTimeString("M");
        }
    }
}
