/*
 * Builds sort criteria for invoice listings. Each static factory pairs one public field-name
 * constant with its private ascending and descending keys. It hands them, with the caller's
 * SortOrder and optional description, to SortBy from Api.Common.Sdk. The constructor is private,
 * so the factories are the only way in, and each call returns a new ISortCriteria.
 */
using Api.Common.Sdk;

namespace Api.MISADEX.Sdk.Invoices
{
    public sealed class InvoiceSortCriteria
    {
        /// <summary>
        /// Public field names let callers refer to the exact strings the factories use. Every
        /// private key below is one of these names plus an _ascending or _descending suffix, so
        /// renaming a field means renaming its pair as well.
        /// </summary>
        public const string InvoiceStatusCode = "invoiceStatusCode";
        public const string InvoiceNumber = "invoiceNumber";
        public const string InvoiceDate = "invoiceDate";
        public const string PaymentDueDate = "paymentDueDate";
        public const string TotalAmount = "totalAmount";
        public const string OpenAmount = "openAmount";
        public const string CurrencyCode = "currencyCode";

        /// <summary>
        /// The suffixed keys stay private and reach callers only inside the SortBy a factory
        /// returns.
        /// </summary>
        private const string InvoiceStatusCode_Ascending = "invoiceStatusCode_ascending";
        private const string InvoiceStatusCode_Descending = "invoiceStatusCode_descending";

        private const string InvoiceNumber_Ascending = "invoiceNumber_ascending";
        private const string InvoiceNumber_Descending = "invoiceNumber_descending";

        private const string InvoiceDate_Ascending = "invoiceDate_ascending";
        private const string InvoiceDate_Descending = "invoiceDate_descending";

        private const string PaymentDueDate_Ascending = "paymentDueDate_ascending";
        private const string PaymentDueDate_Descending = "paymentDueDate_descending";

        private const string TotalAmount_Ascending = "totalAmount_ascending";
        private const string TotalAmount_Descending = "totalAmount_descending";

        private const string OpenAmount_Ascending = "openAmount_ascending";
        private const string OpenAmount_Descending = "openAmount_descending";

        private const string CurrencyCode_Ascending = "currencyCode_ascending";
        private const string CurrencyCode_Descending = "currencyCode_descending";

        private InvoiceSortCriteria()
        {
        }

        public static ISortCriteria ForInvoiceStatusCode(SortOrder order, string? description = null)
        {
            // Example: ForInvoiceStatusCode(order) passes "invoiceStatusCode", the requested
            // order, and both "invoiceStatusCode_ascending" and "invoiceStatusCode_descending",
            // whichever order was asked for. The description defaults to null and is passed on
            // unchanged.
            return new SortBy(InvoiceStatusCode, order, InvoiceStatusCode_Ascending, InvoiceStatusCode_Descending, description);
        }

        public static ISortCriteria ForInvoiceNumber(SortOrder order, string? description = null)
        {
            return new SortBy(InvoiceNumber, order, InvoiceNumber_Ascending, InvoiceNumber_Descending, description);
        }

        public static ISortCriteria ForInvoiceDate(SortOrder order, string? description = null)
        {
            return new SortBy(InvoiceDate, order, InvoiceDate_Ascending, InvoiceDate_Descending, description);
        }

        public static ISortCriteria ForPaymentDueDate(SortOrder order, string? description = null)
        {
            return new SortBy(PaymentDueDate, order, PaymentDueDate_Ascending, PaymentDueDate_Descending, description);
        }

        public static ISortCriteria ForTotalAmount(SortOrder order, string? description = null)
        {
            return new SortBy(TotalAmount, order, TotalAmount_Ascending, TotalAmount_Descending, description);
        }

        public static ISortCriteria ForOpenAmount(SortOrder order, string? description = null)
        {
            return new SortBy(OpenAmount, order, OpenAmount_Ascending, OpenAmount_Descending, description);
        }

        public static ISortCriteria ForCurrencyCode(SortOrder order, string? description = null)
        {
            // Currency code follows the same pattern. Adding a sortable field takes a public name,
            // two private keys and one factory like this.
            return new SortBy(CurrencyCode, order, CurrencyCode_Ascending, CurrencyCode_Descending, description);
        }
    }
}
