/*
 * Formats an invoice's total tax amount as a money string for one-way text bindings. The amount
 * and the invoice's currency code go together into ConverterHelper.Convert2MoneyString, and
 * reverse conversion is rejected.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Invoices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    
    public class Invoice2TotalTaxStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            // An invoice without a currency code yields null rather than an amount with no
            // currency.
            if (value is Invoice invoice && !string.IsNullOrEmpty(invoice.CurrencyCode))
            {
                return ConverterHelper.Convert2MoneyString(invoice.TotalAmountTax, invoice.CurrencyCode);
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
