/*
 * Formats a DateTime as text through the shared helper. It uses the binding parameter as the
 * format when one is given, and the constructor's format otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class DateTime2StringConverter : IValueConverter
    {
        public DateTime2StringConverter()
        {}

        public DateTime2StringConverter(string format)
        {
            Format = format;
        }

        public string Format { get; private set; }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Value must be a DateTime.
            if (!(value is DateTime date))
            {
                // Non-dates pass through untouched, so an already formatted string still displays.
                return value;
            }

            // A per-binding parameter wins over Format, letting one instance serve several
            // formats.
            if (parameter is string format)
            {
                return ConverterHelper.Convert2DateTimeString(date, format);
            }

            return ConverterHelper.Convert2DateTimeString(date, Format);
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
