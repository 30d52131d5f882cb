/*
 * Maps an invoice status enum value to its localized label from AppResources for string bindings.
 * Each of the four known statuses has its own resource entry, and anything else becomes an empty
 * string.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Invoices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    
    public class InvoiceStatusInfo2StringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }
            // A null or non-status value gives an empty string instead of null, so a bound label
            // shows blank text.
            if (!(value is InvoiceStatusInfo status))
            {
                return string.Empty;
            }

            switch (status)
            {
                case InvoiceStatusInfo.Overdue:
                    return Resources.AppResources.invoice_status_overdue;
                case InvoiceStatusInfo.Open:
                    return Resources.AppResources.invoice_status_open;
                case InvoiceStatusInfo.Paid:
                    return Resources.AppResources.invoice_status_paid;
                case InvoiceStatusInfo.Processing:
                    return Resources.AppResources.invoice_status_processing;
                // Any status member not listed, or an undefined numeric value, also produces an
                // empty string.
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
