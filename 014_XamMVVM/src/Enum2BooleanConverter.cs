/*
 * Reports whether a bound enum value equals the member named by the string parameter, optionally
 * inverted. Only bool targets are supported.
 */
using System;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM {
    [Preserve(AllMembers = true)]
    public class Enum2BooleanConverter<TEnum> : IValueConverter
        where TEnum : struct {
        public Enum2BooleanConverter() {
        }

        public Enum2BooleanConverter(bool inverse) {
            Inverse = inverse;
        }

        public bool Inverse { get; private set; }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (targetType != typeof(bool)) {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            // Any step that fails, such as a missing parameter or a name that does not parse,
            // gives false, which Inverse then flips.
            var equals = parameter is string
                         && Enum.IsDefined(typeof(TEnum), value)
                         && Enum.TryParse(parameter as string, out TEnum enumValue)
                         && object.Equals(value, enumValue);

            // This is an XOR with Inverse: when Inverse is true and the values do not match, the
            // result is true.
            return Inverse ^ equals;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
