using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Invoices
{
	/// <summary>
	/// Represents a currency
	/// </summary>
	public class Currency
	{
		/// <summary>
		/// Gets or sets the currency.
		/// </summary>
		/// <value>
		/// The currency.
		/// </value>
		[JsonProperty("currencyCode")]
		public string CurrencyCode { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="Currency" /> class.
		/// </summary>
		public Currency()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Currency"/> class.
		/// </summary>
		/// <param name="currencyCode">Gets or sets the currency.</param>
		public Currency(string currencyCode = "")
		{
			// The default of "" makes a call with no arguments ambiguous with the parameterless
			// constructor, so such a call does not compile. A null argument is stored as null.
			CurrencyCode = currencyCode;
		}
	}
}
