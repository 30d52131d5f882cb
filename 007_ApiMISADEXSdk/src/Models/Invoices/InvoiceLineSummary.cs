using System.Collections.Generic;
using Api.Common.Sdk;
using Api.Common.Sdk.CsvFormatter;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Invoices
{
	/// <summary>
	/// A summary of the invoice lines belonging to a certain Invoice. Can be expanded by FCO shipments
	/// </summary>
	public class InvoiceLineSummary
	{
		/// <summary>
		/// Some <see href="http://jsonapi.org/format/#document-links">links</see> may be available.
		/// </summary>
		[JsonProperty("_links"), CsvIgnore]
		public LinkInfo LinkInfo { get; set; }

		/// <summary>
		/// Internal Id for the invoice line
		/// </summary>
		[JsonProperty("id"), CsvIgnore]
		public long Id { get; set; }

		/// <summary>
		/// Invoice line sequence number
		/// </summary>
		[JsonProperty("sequence")]
		public long Sequence { get; set; }

		/// <summary>
		/// Description of the invoice line
		/// </summary>
		[JsonProperty("lineDescription")]
		public string LineDescription { get; set; }

		/// <summary>
		/// Amount of the invoice line 
		/// </summary>
		[JsonProperty("lineAmount")]
		public decimal? LineAmount { get; set; }

		/// <summary>
		/// Currency of amount of the invoice line
		/// </summary>
		[JsonProperty("lineAmountCurrencyCode")]
		public string LineAmountCurrencyCode { get; set; }

		/// <summary>
		/// The unit of amount of the invoice line 
		/// </summary>
		[JsonProperty("quantityUnit")]
		public string QuantityUnit { get; set; }

		/// <summary>
		/// The quantity of the invoice line 
		/// </summary>
		[JsonProperty("quantity")]
		public decimal? Quantity { get; set; }

		/// <summary>
		/// Amount per unit of the invoice line 
		/// </summary>
		[JsonProperty("unitAmount")]
		public decimal? UnitAmount { get; set; }

		/// <summary>
		/// Currency of amount per unit of the invoice line
		/// </summary>
		[JsonProperty("unitAmountCurrencyCode")]
		public string UnitAmountCurrencyCode { get; set; }

		/// <summary>
		/// One or more shipment reference.
		/// </summary>
		[JsonProperty("shipmentReferences"), CsvDistinct(typeof(ShipmentReferenceInfoEqualityComparer))]
		public List<ShipmentReferenceInfo> ShipmentReferences { get; set; }
	}
}
