using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Invoices;
using TalmeLix.Resources;
using Xamarin.Forms;

namespace TalmeLix
{
    /// <summary>
    /// A type to convert an <see cref="Invoice" /> to <see cref="string" />
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class Invoice2ReferenceConverter : IValueConverter
    {
        /// <summary>
        /// Converts a source value to target value
        /// </summary>
        /// <param name="value">The value coming from the source.</param>
        /// <param name="targetType">Requested type of the coversion result.</param>
        /// <param name="parameter">An optional parameter.</param>
        /// <param name="culture">Current culture info.</param>
        /// <exception cref="ArgumentException"><paramref name="targetType"/> is not valid</exception>
        /// <returns>Converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            var invoice = value as Invoice;
            // An invoice without a number shows an empty string, not null.
            if (string.IsNullOrEmpty(invoice?.Number))
            {
                return string.Empty;
            }
            // Credit notes and invoices use different titles; the number fills the "reference"
            // placeholder.
            return ConverterHelper.Convert2MustacheString(invoice.Type == InvoiceType.CreditNote ? AppResources.title_invoice_details_creditnote : AppResources.title_invoice_details_invoice, ("reference", invoice?.Number));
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
    }
}
