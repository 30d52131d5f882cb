/*
 * Binding converter that turns a MustacheText into a FormattedString for display; only a
 * FormattedString target is accepted, and conversion runs one way.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    /// <summary>
    /// Renders a <see cref="MustacheText"/> as a <see cref="FormattedString"/>, links styled; any other value gives null.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class MustacheText2FormattedStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(FormattedString))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            // The as-cast with the null-conditional call means null, or any value that is not a
            // MustacheText, yields null instead of throwing.
            return (value as MustacheText)?.ToFormattedString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
