/*
 * Gives the invoice sort page a fixed list of seven invoice fields to sort by, each starting in
 * ascending order with a localized label. The default criteria, current criteria and callback go
 * to the base class unchanged.
 */
using Api.Common.Sdk;
using Api.MISADEX.Sdk.Invoices;
using TalmeLix.Resources;

namespace TalmeLix.ViewModel
{
    public class InvoiceSortViewModel : BaseSortViewModel
	{
		public InvoiceSortViewModel(ISortCriteria defaultCriteria, ISortCriteria currentCriteria, CallbackDelegate callback)
			: base(defaultCriteria, currentCriteria, callback)
		{
			// The items reach SetItems in this array order, starting with status and ending with
			// currency.
			SetItems(new[]
			{
				InvoiceSortCriteria.ForInvoiceStatusCode(SortOrder.Ascending, AppResources.label_invoice_sort_status),
				InvoiceSortCriteria.ForInvoiceNumber(SortOrder.Ascending, AppResources.label_invoice_sort_invoicenumber),
				InvoiceSortCriteria.ForInvoiceDate(SortOrder.Ascending, AppResources.label_invoice_sort_invoicedate),
				InvoiceSortCriteria.ForPaymentDueDate(SortOrder.Ascending, AppResources.label_invoice_sort_duedate),
				InvoiceSortCriteria.ForTotalAmount(SortOrder.Ascending, AppResources.label_invoice_sort_totalamount),
				InvoiceSortCriteria.ForOpenAmount(SortOrder.Ascending, AppResources.label_invoice_sort_openamount),
				InvoiceSortCriteria.ForCurrencyCode(SortOrder.Ascending, AppResources.label_invoice_sort_currency)
			});
		}

		protected override string PageName => "invoice-sort";
	}
}
