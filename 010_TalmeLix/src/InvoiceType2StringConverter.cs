/*
 * Chooses a localized invoice-lines text whose wording depends on whether the bound invoice type
 * is a credit note. The converter parameter names which of four texts is wanted, and
 * Convert2String picks the credit-note or invoice variant of it.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Invoices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    
    public class InvoiceType2StringConverter : IValueConverter
    {
        /// <summary>
        /// Names accepted as the converter parameter; each member maps to a pair of resources in
        /// Convert2String.
        /// </summary>
        private enum ResultType
        {
            Label,
            ErrorMessage,
            NoDataPrimaryMessage,
            NoDataSecondaryMessage,
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }
            // A null value counts as a regular invoice; a boxed value of another type makes this
            // cast throw InvalidCastException.
            var type = (InvoiceType?)value ?? InvoiceType.Invoice;
            // Enum.IsDefined with a string matches exact member names only, so "ErrorMessage"
            // passes but a numeric string such as "1", which TryParse alone would accept, is
            // rejected; a missing or unknown parameter gives null.
            if (parameter is string parameterValue &&
                Enum.IsDefined(typeof(ResultType), parameter) &&
                Enum.TryParse(parameterValue, out ResultType results))
            {
                return Convert2String(results, type == InvoiceType.CreditNote);
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Every type other than CreditNote, including Invoice, receives the invoice wording.
        /// </summary>
        private string Convert2String(ResultType type, bool creditNote)
        {
            switch (type)
            {
                case ResultType.Label:
                    return creditNote
                        ? Resources.AppResources.label_invoice_lines_creditnote
                        : Resources.AppResources.label_invoice_lines_invoice;
                case ResultType.ErrorMessage:
                    return creditNote
                        ? Resources.AppResources.label_error_invoicelines_creditnote
                        : Resources.AppResources.label_error_invoicelines_invoice;
                case ResultType.NoDataPrimaryMessage:
                    return creditNote
                        ? Resources.AppResources.label_no_invoicedetails_creditnote
                        : Resources.AppResources.label_no_invoicedetails_invoice;
                case ResultType.NoDataSecondaryMessage:
                    return creditNote
                        ? Resources.AppResources.label_no_invoicedetails_creditnote_secondary
                        : Resources.AppResources.label_no_invoicedetails_invoice_secondary;
                default:
                    return null;
            }
        }
    }
}
