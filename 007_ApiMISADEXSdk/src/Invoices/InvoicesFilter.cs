/*
 * Builds typed filters for invoice listings. Each factory stores a query key, the caller's value
 * and a ToQueryParameters converter in a FilterT. The method group resolves by value type: to
 * FilterConverters overloads for strings and dates, and to the private overload here for status
 * values. Single-item overloads wrap their argument in a sequence, so both forms give callers the
 * same filter type.
 */
using Api.Common.Sdk;
using Api.MISADEX.Sdk.Models.Invoices;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Api.MISADEX.Sdk.Invoices
{
    public sealed class InvoicesFilter : FilterConverters
    {
        /// <summary>
        /// Each factory stores one of these strings as its key, and its converter receives that
        /// key, so they name the query parameters produced.
        /// </summary>
        public const string References = "references";
        public const string InvoiceDateFrom = "invoiceDateFrom";
        public const string InvoiceDateTo = "invoiceDateTo";
        public const string PaymentDueDateFrom = "paymentDueDateFrom";
        public const string PaymentDueDateTo = "paymentDueDateTo";
        public const string InvoiceStatusCodes = "invoiceStatusCodes";
        public const string CurrencyCodes = "currencyCodes";

        public static IFilterT<IEnumerable<string>> ForReferences(string value, string? description = null)
        {
            // A null string yields a null value rather than a one-item sequence, because ?. comes
            // before ToEnumerable.
            return new FilterT<IEnumerable<string>>(References, value?.ToEnumerable(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<string>> ForReferences(IEnumerable<string>? value, string? description = null)
        {
            // ToArray copies the sequence when the filter is built. A lazy query runs once here,
            // later changes to a source list are not seen, and a null argument stays null.
            return new FilterT<IEnumerable<string>>(References, value?.ToArray(), ToQueryParameters, description);
        }

        public static IFilterT<DateTime> ForInvoiceDateFrom(DateTime value, string? description = null)
        {
            return new FilterT<DateTime>(InvoiceDateFrom, value, ToQueryParameters, description);
        }

        public static IFilterT<DateTime> ForInvoiceDateTo(DateTime value, string? description = null)
        {
            return new FilterT<DateTime>(InvoiceDateTo, value, ToQueryParameters, description);
        }

        public static IFilterT<DateTime> ForPaymentDueDateFrom(DateTime value, string? description = null)
        {
            return new FilterT<DateTime>(PaymentDueDateFrom, value, ToQueryParameters, description);
        }

        public static IFilterT<DateTime> ForPaymentDueDateTo(DateTime value, string? description = null)
        {
            return new FilterT<DateTime>(PaymentDueDateTo, value, ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<InvoiceStatusInfo>> ForInvoiceStatusCodes(InvoiceStatusInfo value, string? description = null)
        {
            // No ?. is needed here, because InvoiceStatusInfo is an enum and cannot be null, so
            // the argument is always wrapped as one item.
            return new FilterT<IEnumerable<InvoiceStatusInfo>>(InvoiceStatusCodes, value.ToEnumerable(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<InvoiceStatusInfo>> ForInvoiceStatusCodes(IEnumerable<InvoiceStatusInfo>? value, string? description = null)
        {
            return new FilterT<IEnumerable<InvoiceStatusInfo>>(InvoiceStatusCodes, value?.ToArray(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<string>> ForCurrencyCodes(string value, string? description = null)
        {
            return new FilterT<IEnumerable<string>>(CurrencyCodes, value?.ToEnumerable(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<string>> ForCurrencyCodes(IEnumerable<string>? value, string? description = null)
        {
            return new FilterT<IEnumerable<string>>(CurrencyCodes, value?.ToArray(), ToQueryParameters, description);
        }

        /// <summary>
        /// Emits one pair per status, all under the same key. Open and Paid give two
        /// invoiceStatusCodes pairs, and an empty array gives none. ToEnumMemberString, from
        /// FilterConverters, supplies each value's text.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> ToQueryParameters(string key, IEnumerable<InvoiceStatusInfo> value)
        {
            return
                value.Select(v =>
                    new KeyValuePair<string, string>(key, ToEnumMemberString(v)));
        }
    }
}
