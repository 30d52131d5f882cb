/*
 * Formats a numeric distance as text in the unit the culture prefers, converting between
 * kilometers and miles when the source unit differs. The public Convert accepts int, double or
 * decimal values and widens them to double. It then uses either the unit named in the string
 * parameter or the unit set at construction. Named units are resolved by TryGetIsKilometers, and
 * the inherited TryGetIsMetric decides the display unit, falling back to the source unit when it
 * gives no answer. Unit names it does not recognise are printed verbatim after the formatted
 * number.
 */
using System;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM {
    [Preserve(AllMembers = true)]
    public class Distance2StringConverter : MetricSystemConverterBase, IValueConverter {
        /// <summary>
        /// This is the unit the bound values are in, used when the binding parameter names no unit.
        /// </summary>
        protected bool IsKilometers { get; private set; } = true;

        /// <summary>
        /// The default "N0" produces whole numbers with group separators.
        /// </summary>
        protected string Format { get; private set; } = "N0";

        /// <summary>
        /// Label appended when the display unit is kilometers; MilesText is its counterpart for
        /// miles.
        /// </summary>
        protected string KilometersText { get; private set; } = " Kilometers";

        protected string MilesText { get; private set; } = " Miles";

        public Distance2StringConverter() {
        }

        /// <summary>
        /// Keeps kilometers as the source unit and changes only the number format.
        /// </summary>
        public Distance2StringConverter(string format) {
            Format = format;
        }

        public Distance2StringConverter(bool isKilometers)
            : this() {
            IsKilometers = isKilometers;
        }

        public Distance2StringConverter(bool isKilometers, string format)
            : this() {
            IsKilometers = isKilometers;
            Format = format;
        }

        public Distance2StringConverter(bool isKilometers, string format, string kilometers, string miles)
            :this(isKilometers, format) {
            KilometersText = kilometers;
            MilesText = miles;
        }

        public Distance2StringConverter(string kilometers, string miles)
            : this() {
            KilometersText = kilometers;
            MilesText = miles;
        }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (targetType != typeof(string)) {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            // Null and unsupported numeric types, such as float or long, yield null instead of
            // throwing.
            if (value == null)
                return null;

            double theValue = 0;

            if (value is int)
                theValue = (int)value;
            else if (value is double)
                theValue = (double)value;
            else if (value is decimal)
                theValue = decimal.ToDouble((decimal)value);
            else
                return null;

            // Any string parameter takes precedence over IsKilometers, even one that is not a unit
            // name.
            var strUnit = (parameter as string);
            if (strUnit != null)
                return Convert(theValue, strUnit, culture);
            else
                return Convert(theValue, IsKilometers, culture);
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }

        protected string Convert(double value, string unit, CultureInfo culture) {
            bool isKilometers;
            // An unknown unit such as "yards" skips conversion, so 3.4 with "N0" becomes "3
            // yards".
            if (TryGetIsKilometers(unit, out isKilometers))
                return Convert(value, isKilometers, culture);
            else
                return value.ToString(Format) + " " + unit;
        }

        /// <summary>
        /// Decimal twin of the overload above. The public Convert here never calls it, because it
        /// widens values to double.
        /// </summary>
        protected string Convert(decimal value, string unit, CultureInfo culture) {
            bool isKilometers;
            if (TryGetIsKilometers(unit, out isKilometers))
                return Convert(value, isKilometers, culture);
            else
                return value.ToString(Format) + " " + unit;
        }

        protected string Convert(double value, bool IsKilometers, CultureInfo culture) {
            var isLocaleKilometers = false;
            // When the culture gives no metric answer, the display unit equals the source unit and
            // no conversion happens.
            if (!TryGetIsMetric(culture, out isLocaleKilometers))
                isLocaleKilometers = IsKilometers;

            // For example, 10 km shown to a miles culture becomes 6.21371192 and prints "6" with
            // "N0". 10 miles shown to a metric culture divides to about 16.09 and prints "16".
            if (IsKilometers && !isLocaleKilometers)
                value *= 0.621371192;
            else if (!IsKilometers & isLocaleKilometers)
                value /= 0.621371192;

            return value.ToString(Format) + " " + (isLocaleKilometers ? KilometersText : MilesText);
        }

        /// <summary>
        /// Same logic as the double overload, using decimal arithmetic.
        /// </summary>
        protected string Convert(decimal value, bool IsKilometers, CultureInfo culture) {
            bool isLocaleKilometers;
            if (!TryGetIsMetric(culture, out isLocaleKilometers))
                isLocaleKilometers = IsKilometers;

            if (IsKilometers && !isLocaleKilometers)
                value *= 0.621371192M;
            else if (!IsKilometers & isLocaleKilometers)
                value /= 0.621371192M;

            return value.ToString(Format) + " " + (isLocaleKilometers ? KilometersText : MilesText);
        }

        protected virtual bool TryGetIsKilometers(string value, out bool IsKilometers) {
            // The out value defaults to kilometers, so callers see a defined value even when the
            // method returns false.
            IsKilometers = true;

            if(string.IsNullOrWhiteSpace(value))
                return false;

            // Matching ignores case, so "KM" and "miles" are accepted, but "kms" and "mi" are not.
            if (string.Equals(value, "Kilometers", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(value, "km", StringComparison.OrdinalIgnoreCase)) {
                IsKilometers = true;
            }
            else if (string.Equals(value, "Miles", StringComparison.OrdinalIgnoreCase) ||
                     string.Equals(value, "mile", StringComparison.OrdinalIgnoreCase)) {
                IsKilometers = false;
            }
            else {
                return false;
            }

            return true;
        }
    }
}
