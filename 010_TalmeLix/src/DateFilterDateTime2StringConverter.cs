/*
 * Displays a date filter bound as a nullable date. String targets get the short date when a date
 * is set; color targets get a color that depends on whether a date is chosen.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class DateFilterDateTime2StringConverter : IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a DateTime becomes null and counts as unset.
            var dateTime = value as DateTime?;
            if (targetType == typeof(string))
            {
                // With no date, the culture's short date pattern itself is shown as a hint, for
                // example "M/d/yyyy" for en-US.
                return dateTime.HasValue
                    ? ConverterHelper.Convert2DateTimeString(dateTime.Value,
                        "d" /*prefer to use system short date format*/)
                    : CultureService.Instance.CurrentCulture.DateTimeFormat.ShortDatePattern;
            }

            if (targetType == typeof(Color))
            {
                // Uses the same set/unset split as the text, so color and label agree.
                return ConverterHelper.Convert2Color(dateTime.HasValue
                    ? "Renroto"
                    : "Wolf");
            }

            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
