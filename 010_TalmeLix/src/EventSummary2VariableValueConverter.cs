using System;
using System.Globalization;
using System.Linq;
using Api.MISADEX.Sdk.Models.Shipments;
using Xamarin.Forms;

namespace TalmeLix
{
    /// <summary>
    /// Convert an <see cref="EventSummary"/> type.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class EventSummary2VariableValueConverter : IValueConverter
    {
        /// <summary>
        /// Converts a source value to target value
        /// </summary>
        /// <param name="value">The value coming from the source.</param>
        /// <param name="targetType">Requested type of the coversion result.</param>
        /// <param name="parameter">A <see cref="string"/> expected.</param>
        /// <param name="culture">Current culture info.</param>
        /// <exception cref="ArgumentException"><paramref name="targetType"/> is not valid</exception>
        /// <returns>Converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter names the template variable to read; a missing name matches only
            // variables whose name is null.
            var name = parameter as string;
            if (targetType == typeof(string))
            {
                return Convert2String(value as EventSummary, name);
            }
            if (targetType == typeof(bool))
            {
                return Convert2Boolean(value as EventSummary, name);
            }
            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        /// <summary>
        ///  Converts a target value back to source value
        /// </summary>
        /// <param name="value">The target value.</param>
        /// <param name="targetType">The source value's type.</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="culture">Current culture info.</param>
        /// <exception cref="NotSupportedException">From current, there is no way to convert the <paramref name="value"/> to its source.</exception>
        /// <returns>Source value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Matching is exact and case-sensitive, unlike the formatted-string converter.
        /// </summary>
        private object Convert2String(EventSummary value, string variableName)
        {
            return value?.TemplateVariables?.FirstOrDefault(o => o.Name == variableName)?.Value;
        }

        /// <summary>
        /// True only when the named variable exists and has a non-empty value.
        /// </summary>
        private object Convert2Boolean(EventSummary value, string variableName)
        {
            if (value == null)
            {
                return false;
            }

            return !string.IsNullOrEmpty(value.TemplateVariables?.FirstOrDefault(o => o.Name == variableName)?.Value);
        }
    }
}
