using Api.Common.Sdk;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Linq;

namespace Api.MISADEX.Sdk.Models.Invoices
{
	/// <summary>
	/// An entity returned from the <see cref="IInvoiceClient.GetCountPerInvoiceStatus"/> API operation.
	/// </summary>
	public class CountPerInvoiceStatus
	{
		/// <summary>
		/// Name of the invoice status
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		[JsonProperty("invoiceStatus")]
		public InvoiceStatusInfo Status { get; set; }

		/// <summary>
		/// Number of invoices
		/// </summary>
		[JsonProperty("count")]
		public int Count { get; set; }
	}
}
