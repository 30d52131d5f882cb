/*
 * Converts a value to whether it is null, XORed with Inverse. For example, null with Inverse false
 * gives true and an empty string gives false; with Inverse true both results flip.
 */
using System;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// True for null; Inverse turns it into "is not null".
    /// </summary>
    [Preserve(AllMembers = true)]
    public class IsNull2BooleanConverter : IValueConverter
    {
        public IsNull2BooleanConverter(bool inverse)
        {
            Inverse = inverse;
        }

        public bool Inverse { get; private set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Inverse ^ (value == null);

        /// <summary>
        /// The converter is one-way only: converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
