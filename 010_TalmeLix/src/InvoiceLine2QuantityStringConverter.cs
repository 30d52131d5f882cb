/*
 * Renders an invoice line's quantity, followed by its unit when one is set, for a string binding;
 * only forward conversion is supported.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Invoices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    
    public class InvoiceLine2QuantityStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }
            if (value is InvoiceLineSummary invoiceLineSummary && invoiceLineSummary.Quantity != null)
            {
                // N0 adds group separators and no decimals, using the thread's current culture
                // rather than the culture argument; for example 1234 becomes "1,234" under en-US,
                // then "1,234 kg" when the unit is "kg".
                var quantity = invoiceLineSummary.Quantity.Value.ToString("N0", CultureInfo.CurrentCulture);
                if (!string.IsNullOrEmpty(invoiceLineSummary.QuantityUnit))
                {
                    return $"{quantity} {invoiceLineSummary.QuantityUnit}";
                }

                return quantity;
            }

            // A missing quantity or a value that is not an invoice line gives null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
