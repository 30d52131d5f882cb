/*
 * Turns the bound text into a flag that is true when it is null, empty or only whitespace.
 * Building the converter with inverse set flips the flag. Any value is read through ToString, and
 * converting back throws.
 */
using System;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// True for null or blank text; Inverse turns it into "has text".
    /// </summary>
    [Preserve(AllMembers = true)]
    public class IsNullOrWhiteSpace2BooleanConverter : IValueConverter
    {
        public IsNullOrWhiteSpace2BooleanConverter(bool inverse)
        {
            Inverse = inverse;
        }

        public bool Inverse { get; private set; }

        /// <summary>
        /// XOR with Inverse: for "  " with Inverse true, IsNullOrWhiteSpace gives true, and true ^
        /// true gives false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Inverse ^ string.IsNullOrWhiteSpace(value?.ToString());

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
