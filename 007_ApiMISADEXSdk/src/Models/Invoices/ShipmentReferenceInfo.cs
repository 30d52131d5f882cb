using Api.Common.Sdk;
using Api.Common.Sdk.CsvFormatter;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Invoices
{
	/// <summary>
	/// A reference to a shipment.
	/// </summary>
	public class ShipmentReferenceInfo
	{
		/// <summary>
		/// Some <see href="http://jsonapi.org/format/#document-links">links</see> may be available.
		/// </summary>
		[JsonProperty("_links"), CsvIgnore]
		public LinkInfo LinkInfo { get; set; }

		/// <summary>
		/// Reference of the shipment.
		/// </summary>
		[JsonProperty("shipmentReference")]
		[System.ComponentModel.Description("Shipment reference")]
		public string ShipmentReference { get; set; }

		/// <summary>
		/// Role of the party.
		/// </summary>
		[JsonProperty("role"), CsvIgnore]
		[System.ComponentModel.Description("Role")]
		public PartyRole Role { get; set; }

		/// <summary>
		/// Internal Id.
		/// </summary>
		[JsonProperty("id"), CsvIgnore]
		public long Id { get; set; }
	}
}
