using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Country
{
	/// <summary>
	/// Details about a Country
	/// </summary>
	public class Country
	{

		/// <summary>
		/// Gets or sets the Country code.
		/// </summary>
		/// <value>
		/// Country code as defined in ISO 3166-1 alpha-2.
		/// </value>
		[JsonProperty("code")]
		public string Code { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// Name of the country.
		/// </value>
		[JsonProperty("name")]
		public string Name { get; set; }
	}
}
