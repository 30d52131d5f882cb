using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Shipments;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    /// <summary>
    /// Shows a product line's quantity with group separators and its unit, e.g. "1,200 PCS"; a
    /// quantity of 0 counts as none (empty text, false for a bool target).
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ProductLineSummary2QuantityStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value is ProductLineSummary line && line.Quantity != 0
                ? $"{line.Quantity.Convert2IntegerString("N0")} {line.QuantityUnit}".TrimEnd()
                : string.Empty;
            if (targetType == typeof(string))
            {
                return text;
            }
            if (targetType == typeof(bool))
            {
                return text.Length > 0;
            }

            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
