using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{

    /// <summary>
    /// Converter from Kilogram to Pounds and visa versa
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Weight2StringConverter : MetricSystemConverterBase, IValueConverter
    {
        /// <summary>
        /// Input is kilograms unless told otherwise. The culture decides which unit is shown.
        /// </summary>
        protected bool IsKilogram { get; private set; } = true;
        protected string Format { get; private set; } = "F0";
        protected string KilogramText { get; private set; } = "kg";
        protected string PoundText { get; private set; } = "lbs";
        public Weight2StringConverter() { }
        public Weight2StringConverter(bool isKilogram)
        {
            IsKilogram = isKilogram;
        }
        public Weight2StringConverter(string format)
        {
            Format = format;
        }
        public Weight2StringConverter(bool isKilogram, string format)
        {
            IsKilogram = isKilogram;
            Format = format;
        }
        public Weight2StringConverter(bool isKilogram, string format, string kg, string lbs)
        {
            IsKilogram = isKilogram;
            Format = format;
            KilogramText = kg;
            PoundText = lbs;
        }
        /// <summary>
        /// Only the unit labels change here. Input stays kilograms and the format stays "F0".
        /// </summary>
        public Weight2StringConverter(string kg, string lbs)
        {
            KilogramText = kg;
            PoundText = lbs;
        }

        #region IValueConverter implementation

        public virtual object Convert(object value, Type targetType, object parameter,
        CultureInfo culture)
        {
            // Only string targets are supported. Any other target type throws.
            if (targetType != typeof(string))
                throw new ArgumentException(string.Format("The target type {0} is not supported",
                    targetType), "targetType");
            if (value == null)
                return null;
            // Decimal input is turned into double, so the decimal overloads are only reachable
            // from subclasses.
            double tmp = 0;
            // Null and any type other than int, double or decimal give null.
            if (value is int)
                tmp = (int)value;
            else if (value is double)
                tmp = (double)value;
            else if (value is decimal)
                tmp = decimal.ToDouble((decimal)value);
            else return null;
            // check parameter to see whether it contains the unit or not

            if (parameter is string unit)
                return Convert(tmp, unit, culture);
            else return Convert(tmp, IsKilogram, culture);
        }

        public virtual object ConvertBack(object value, Type targetType,
        object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion     

        /// <summary>
        /// An unrecognised unit string is shown unconverted, for example 5 and "st" give "5 st".
        /// </summary>
        protected string Convert(double value, string unit, CultureInfo culture)
        {
            // try convert string to bool
            if (TryGetIsKilogram(unit, out var isKilogram))
                return Convert(value, isKilogram, culture);
            else
                return value.ToString(Format) + " " + unit;
        }
        protected string Convert(decimal value, string unit, CultureInfo culture)
        {
            // try convert string to bool
            if (TryGetIsKilogram(unit, out var isKilogram))
                return Convert(value, isKilogram, culture);
            else
                return value.ToString(Format) + " " + unit;
        }
        protected string Convert(double value, bool isKilogram, CultureInfo culture)
        {
            // get the measurement system of the culture
            // if unknown, keep the unit of the input
            if (!TryGetIsMetric(culture, out var isMetric))
            {
                // With no known measurement system, the input unit is kept and no factor is
                // applied.
                isMetric = isKilogram;
            }
            // if the input is kilograms and the culture is NOT metric
            // convert to pounds
            if (isKilogram && !isMetric)
                value *= ConversionFactorD;
            // if the input is pounds and the culture is metric
            // convert to kilograms (either way use isMetric to say what it look like).
            else if (!isKilogram && isMetric)
                value /= ConversionFactorD;
            // A space always separates number and label. The label follows the culture, so 10 kg
            // in a non-metric culture gives 10 * 2.20462262185 ≈ 22.05, shown as "22 lbs".
            return value.ToString(Format) + " " + (isMetric ? KilogramText : PoundText);
        }
        protected string Convert(decimal value, bool isKilogram, CultureInfo culture)
        {
            // get the measurement system of the culture
            // if unknown, keep the unit of the input
            if (!TryGetIsMetric(culture, out var isMetric))
            {
                isMetric = isKilogram;
            }
            // if the input is kilograms and the culture is NOT metric
            // convert to pounds
            if (isKilogram && !isMetric)
                value *= ConversionFactorM;
            // if the input is pounds and the culture is metric
            // convert to kilograms (either way use isMetric to say what it look like).
            else if (!isKilogram && isMetric)
                value /= ConversionFactorM;
            // The decimal path avoids binary rounding, so 1M lbs in a metric culture gives 1 /
            // 2.20462262185 ≈ 0.4536, shown as "0 kg" with the default "F0".
            return value.ToString(Format) + " " + (isMetric ? KilogramText : PoundText);
        }

        /// <summary>
        /// Try converting a unit net British/Metric
        /// </summary>
        /// <param name="value">string to convert from</param>
        /// <param name="isKilogram">true for kilograms, false for pounds</param>
        /// <returns>false for wrong units</returns>
        protected virtual bool TryGetIsKilogram(string value, out bool isKilogram)
        {
            // The out value defaults to kilograms, but it is only used when the method returns
            // true.
            isKilogram = true;
            if (string.IsNullOrWhiteSpace(value))
                return false;
            // Only "kg", "kgm", "kilogram", "lbs" and "pound" are accepted, in any case. "lb" and
            // plurals like "pounds" are rejected.
            if (
                string.Equals(value, "kg", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(value, "kgm", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(value, "kilogram", StringComparison.OrdinalIgnoreCase)
                )
                isKilogram = true;
            else
            if (
                string.Equals(value, "lbs", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(value, "pound", StringComparison.OrdinalIgnoreCase)
                )
                isKilogram = false;
            else
                return false;
            return true;
        }


        /// <summary>
        /// This is pounds per kilogram. Multiplying gives pounds and dividing gives kilograms. The
        /// double and decimal copies must stay equal so both paths agree.
        /// </summary>
        private const double ConversionFactorD = 2.20462262185;
        private static readonly decimal ConversionFactorM = 2.20462262185M;
    }
}
