/*
 * Trims leading and trailing whitespace from the bound value's text. Null stays null, values that
 * are not strings are trimmed through their ToString, and converting back throws.
 */
using System;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// Trims the text.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class StringTrimConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString().Trim();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
