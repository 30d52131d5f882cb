using System;
using System.Collections.Generic;
using Api.Common.Sdk;
using Api.Common.Sdk.CsvFormatter;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Invoices
{
	/// <summary>
	/// A summary of an invoice. Can be expanded with FCO shipments.
	/// </summary>
	public class InvoiceSummary
	{
		/// <summary>
		/// Some <see href="http://jsonapi.org/format/#document-links">links</see> may be available.
		/// </summary>
		[JsonProperty("_links"), CsvIgnore]
		public LinkInfo LinkInfo { get; set; }

		/// <summary>
		/// Internal Id for the invoice
		/// </summary>
		[JsonProperty("id"), CsvIgnore]
		public long Id { get; set; }

		/// <summary>
		/// An invoice number, usually uniquely identifying this document from other invoices.
		/// </summary>
		[JsonProperty("invoiceNumber")]
		[System.ComponentModel.Description("Invoice number")]
		public string Number { get; set; }

		/// <summary>
		/// Status of an invoice based on payment status and whether it is prepaid.
		/// </summary>
		[JsonProperty("invoiceStatus")]
		[System.ComponentModel.Description("Invoice status")]
		public InvoiceStatusInfo? Status { get; set; }

		/// <summary>
		/// Type of invoice
		/// </summary>
		[JsonProperty("invoiceType")]
		[System.ComponentModel.Description("Invoice type")]
		public InvoiceType Type { get; set; }

		/// <summary>
		/// The invoice date.
		/// </summary>
		[JsonProperty("invoiceDate")]
		[System.ComponentModel.Description("Invoice date")]
		public DateTime? Date { get; set; }

		/// <summary>
		/// Payment deadline.
		/// </summary>
		[JsonProperty("paymentDueDate")]
		[System.ComponentModel.Description("Due date")]
		public DateTime? PaymentDueDate { get; set; }

		/// <summary>
		/// Currency used in an invoice.
		/// </summary>
		[JsonProperty("currencyCode")]
		[System.ComponentModel.Description("Currency")]
		public string CurrencyCode { get; set; }

		/// <summary>
		/// The total amount indicated on an invoice.
		/// </summary>
		[JsonProperty("totalAmount")]
		[System.ComponentModel.Description("Total amount")]
		public decimal? TotalAmount { get; set; }

		/// <summary>
		/// The amount invoiced that has not yet been paid.
		/// </summary>
		[JsonProperty("openAmount")]
		[System.ComponentModel.Description("Open amount")]
		public decimal? OpenAmount { get; set; }
		
		/// <summary>
		/// One or more shipment reference.
		/// </summary>
		[JsonProperty("shipmentReferences"), CsvDistinct(typeof(ShipmentReferenceInfoEqualityComparer))]
		[System.ComponentModel.Description("Shipment references")]
		public List<ShipmentReferenceInfo> ShipmentReferences { get; set; }
	}
}
