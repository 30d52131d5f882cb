/*
 * Negates a bool in both directions of a binding and rejects any target type other than bool.
 */
using System;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM {
    [Preserve(AllMembers = true)]
    public class InverseBooleanConverter : IValueConverter {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) {
            if (targetType != typeof(bool)) {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            // Unboxing requires a boxed bool; a null value throws instead of being treated as
            // false.
            return !(bool)value;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) {
            if (targetType != typeof(bool)) {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            // Negation is its own inverse, so ConvertBack does exactly what Convert does.
            return !(bool)value;
        }
    }
}
