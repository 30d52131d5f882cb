using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// Shows a temperature as text in the culture's unit. Input is Celsius unless the constructor
    /// or a unit parameter says otherwise. Output is converted only when the input unit and the
    /// culture's measurement system differ.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Temperature2StringConverter : MetricSystemConverterBase, IValueConverter
    {
        protected bool IsCelsius { get; private set; } = true;
        protected string Format { get; private set; } = "F0";
        protected string CelsiusText { get; private set; } = " °C";
        protected string FahrenheitText { get; private set; } = " °F";

        public Temperature2StringConverter() { }
        public Temperature2StringConverter(string format)
        {
            Format = format;
        }
        public Temperature2StringConverter(bool isCelsius)
        {
            IsCelsius = isCelsius;
        }
        public Temperature2StringConverter(bool isCelsius, string format)
        {
            IsCelsius = isCelsius;
            Format = format;
        }
        public Temperature2StringConverter(bool isCelsius, string format, string celsius, string fahrenheit)
        {
            IsCelsius = isCelsius;
            Format = format;
            CelsiusText = celsius;
            FahrenheitText = fahrenheit;
        }

        #region IValueConverter implementation

        public virtual object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Only string targets are supported. Any other target type throws instead of returning
            // null.
            if (targetType != typeof(string))
                throw new ArgumentException(string.Format("The target type {0} is not supported",
                    targetType), "targetType");
            if (value == null)
                return null;
            // Decimal input is turned into double here, so the decimal overloads are never reached
            // from Convert.
            double tmp = 0;
            // Null and any type other than int, double or decimal give null, so the binding shows
            // nothing.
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
            else return Convert(tmp, IsCelsius, culture);
        }

        public virtual object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion

        /// <summary>
        /// An unrecognised unit string is shown unconverted after a space, for example 25 and "K"
        /// give "25 K".
        /// </summary>
        protected string Convert(double value, string unit, CultureInfo culture)
        {
            // try convert string to bool
            if (TryGetIsCelsius(unit, out var in2C))
                return Convert(value, in2C, culture);
            else
                return value.ToString(Format) + " " + unit;
        }
        protected string Convert(decimal value, string unit, CultureInfo culture)
        {
            // try convert string to bool
            if (TryGetIsCelsius(unit, out var in2C))
                return Convert(value, in2C, culture);
            else
                return value.ToString(Format) + " " + unit;
        }
        protected string Convert(double value, bool isCelsius, CultureInfo culture)
        {

            // get the measurement system of the culture
            // if unknown, keep the unit of the input
            if (!TryGetIsMetric(culture, out var isMetric))
            {
                // With no known measurement system, the input unit decides the display, so no
                // conversion happens.
                isMetric = isCelsius;
            }
            // if the input is Celsius and the culture is NOT metric
            // convert to Fahrenheit
            if (isCelsius && !isMetric)
                value = value * 1.8 + 32;
            // if the input is Fahrenheit and the culture is metric
            // convert to Celsius (either way use isMetric to say what it look like).
            else if (!isCelsius && isMetric)
                value = (value - 32) / 1.8;
            // The suffix comes from the culture, not the input. For example, 20 °C in a non-metric
            // culture gives 20 * 1.8 + 32 = 68, shown as "68 °F" with the default "F0".
            return value.ToString(Format) + (isMetric ? CelsiusText : FahrenheitText);
        }
        protected string Convert(decimal value, bool isCelsius, CultureInfo culture)
        {

            // get the measurement system of the culture
            // if unknown, keep the unit of the input
            if (!TryGetIsMetric(culture, out var isMetric))
            {
                isMetric = isCelsius;
            }
            // if the input is Celsius and the culture is NOT metric
            // convert to Fahrenheit
            if (isCelsius && !isMetric)
                value = value * 1.8M + 32M;
            // if the input is Fahrenheit and the culture is metric
            // convert to Celsius (either way use isMetric to say what it look like).
            else if (!isCelsius && isMetric)
                value = (value - 32M) / 1.8M;
            // The decimal path uses the same formula with decimal literals, so 100M °C gives 212
            // °F exactly.
            return value.ToString(Format) + (isMetric ? CelsiusText : FahrenheitText);
        }

        /// <summary>
        /// Try converting a unit net of Celcius/Fahrenheit
        /// </summary>
        /// <param name="value">string to convert from</param>
        /// <param name="isCelsius">true for Celsius, false for Fahrenheit</param>
        /// <returns>false for wrong units</returns>
        protected virtual bool TryGetIsCelsius(string value, out bool isCelsius)
        {
            // The out value defaults to Celsius, but callers only use it when the method returns
            // true.
            isCelsius = true;
            if (string.IsNullOrWhiteSpace(value))
                return false;
            // Accepts "celsius", "c", "fahrenheit" or "f" in any case. Anything else, including
            // blank, returns false.
            if (string.Equals(value, "celsius", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(value, "c", StringComparison.OrdinalIgnoreCase))
                isCelsius = true;
            else
            if (string.Equals(value, "fahrenheit", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(value, "f", StringComparison.OrdinalIgnoreCase))
                isCelsius = false;
            else
                return false;
            return true;
        }
    }
}
