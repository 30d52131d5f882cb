using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Invoices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    /// <summary>
    /// Shows the line amount of an <see cref="InvoiceLineSummary"/> in its currency; without an amount or a currency code the result is null.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class InvoiceLine2LineAmountStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            if (value is InvoiceLineSummary line && line.LineAmount != null && !string.IsNullOrEmpty(line.LineAmountCurrencyCode))
            {
                return ConverterHelper.Convert2MoneyString(line.LineAmount.Value, line.LineAmountCurrencyCode);
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
