using System;
using System.Linq;
using Api.Common.Sdk;
using Api.Common.Sdk.CsvFormatter;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Invoices
{
	/// <summary>
	/// Entity details of the Invoice
	/// </summary>
	public class Invoice
	{
		/// <summary>
		/// Internal Id for the invoice
		/// </summary>
		[JsonProperty("id"), CsvIgnore]
		public long Id { get; set; }

		/// <summary>
		/// An invoice number, usually uniquely identifying this document from other invoices.
		/// </summary>
		[JsonProperty("invoiceNumber")]
		public string Number { get; set; }

		/// <summary>
		/// The total amount indicated on an invoice.
		/// </summary>
		[JsonProperty("totalAmount")]
		public decimal TotalAmount { get; set; }

		/// <summary>
		/// The total amount indicated on an invoice, excluding any charges for carbon emissions or VAT/GST/sales tax.
		/// </summary>
		[JsonProperty("totalAmountExclTax")]
		public decimal TotalAmountExclTax { get; set; }

		/// <summary>
		/// The totalled amount charged for VAT/GST/sales tax, in cases where the charge is equal across all invoice lines.
		/// </summary>
		[JsonProperty("totalAmountTax")]
		public decimal TotalAmountTax { get; set; }

		/// <summary>
		/// The amount invoiced that has not yet been paid.
		/// </summary>
		[JsonProperty("openAmount")]
		public decimal OpenAmount { get; set; }

		/// <summary>
		/// Type of invoice
		/// </summary>
		[JsonProperty("invoiceType")]
		public InvoiceType Type { get; set; }

		/// <summary>
		/// The invoice date.
		/// </summary>
		[JsonProperty("invoiceDate")]
		public DateTime Date { get; set; }

		/// <summary>
		/// Payment deadline.
		/// </summary>
		[JsonProperty("paymentDueDate")]
		public DateTime PaymentDueDate { get; set; }

		/// <summary>
		/// Currency used in an invoice.
		/// </summary>
		[JsonProperty("currencyCode")]
		public string CurrencyCode { get; set; }

		/// <summary>
		/// Party the invoice was sent to.
		/// </summary>
		[JsonProperty("billedToParty")]
		public string BilledToParty { get; set; }

		/// <summary>
		/// Address of the party the invoice was sent to.
		/// </summary>
		[JsonProperty("billedToAddress")]
		public AddressInfo BilledToAddress { get; set; }

		/// <summary>
		/// Party the invoice was sent from.
		/// </summary>
		[JsonProperty("billedFromParty")]
		public string BilledFromParty { get; set; }

		/// <summary>
		/// Address of the party the invoice was sent from.
		/// </summary>
		[JsonProperty("billedFromAddress")]
		public AddressInfo BilledFromAddress { get; set; }

		/// <summary>
		/// Free text to further describe terms of payment.
		/// </summary>
		[JsonProperty("freeText")]
		public string FreeText { get; set; }

		/// <summary>
		/// Footer text.
		/// </summary>
		[JsonProperty("footerText")]
		public string FooterText { get; set; }

		/// <summary>
		/// Status of an invoice based on payment status and whether it is prepaid.
		/// </summary>
		[JsonProperty("invoiceStatus")]
		[System.ComponentModel.Description("Invoice status")]
		public InvoiceStatusInfo? Status { get; set; }
	}
}
