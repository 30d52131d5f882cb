/*
 * Formats an int or double with a numeric format string, "N0" unless one is given. It can then
 * place the result into a text passed as the binding parameter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class Number2StringConverter : IValueConverter
    {
        public string Format { get; private set; } = "N0";

        public Number2StringConverter()
        {
        }

        public Number2StringConverter(string format)
        {
            Format = format;
        }

        public Number2StringConverter(string format, string mustacheKey)
        {
            Format = format;
            MustacheKey = mustacheKey;
        }

        public string MustacheKey { get; private set; }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            object number = value;
            // Only int and double are formatted; any other value, including null, is passed on as
            // it is.
            if (value is int intValue)
            {
                number = intValue.Convert2IntegerString(Format);
            }
            if (value is double doubleValue)
            {
                number = doubleValue.Convert2DoubleString(Format);
            }

            // With a MustacheKey the parameter is a mustache template filled under that key;
            // otherwise it is a composite format string whose {0} receives the number. Without a
            // string parameter the number comes back alone.
            if (parameter is string stringParameter)
            {
                if (!string.IsNullOrEmpty(MustacheKey))
                {
                    return stringParameter.Convert2MustacheString((MustacheKey, number));
                }
                return string.Format(stringParameter, number);
            }
            return number;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
