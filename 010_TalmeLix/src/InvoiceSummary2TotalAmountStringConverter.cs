using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Invoices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    /// <summary>
    /// Shows the total of an <see cref="InvoiceSummary"/> in its own currency; without a total or a currency code the result is null.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class InvoiceSummary2TotalAmountStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            if (value is InvoiceSummary invoice && invoice.TotalAmount != null && !string.IsNullOrEmpty(invoice.CurrencyCode))
            {
                return ConverterHelper.Convert2MoneyString(invoice.TotalAmount.Value, invoice.CurrencyCode);
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
