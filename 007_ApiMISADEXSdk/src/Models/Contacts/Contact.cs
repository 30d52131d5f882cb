using Api.Common.Sdk;
using Newtonsoft.Json;
using Api.Common.Sdk.CsvFormatter;

namespace Api.MISADEX.Sdk.Models.Contacts
{
	/// <summary>
	/// Details of the contact information.
	/// </summary>
	public class Contact
	{
		/// <summary>
		/// Unique identifier for the contact
		/// </summary>
		[JsonProperty("id")]
		public string Id { get; set; }

		/// <summary>
		/// Details of the party
		/// </summary>
		[JsonProperty("party")]
		public Party Party { get; set; }

		/// <summary>
		/// Name of the contact
		/// </summary>
		[JsonProperty("name")]
		public string Name { get; set; }

		/// <summary>
		/// Email of the contact
		/// </summary>
		[JsonProperty("email")]
		public string Email { get; set; }

		/// <summary>
		/// Telephone number of the contact
		/// </summary>
		[JsonProperty("telephoneNumber")]
		public string TelephoneNumber { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [user acts for] [the contact].
		/// </summary>
		/// <value>
		///   <c>true</c> if [user acts for] [the contact]; otherwise, <c>false</c>.
		/// </value>
		[JsonProperty("userActsFor")]
		public bool UserActsFor { get; set; }
	}

	/// <summary>
	/// Describes a party assigned to a shipment.
	/// </summary>
	public class Party
	{
		/// <summary>
		///  Some <see href="http://jsonapi.org/format/#document-links">links</see> available for the party.
		/// </summary>
		[JsonProperty("_links"), CsvIgnore]
		public LinkInfo Links { get; set; }

		/// <summary>
		/// Unique identifier for the party
		/// </summary>
		[JsonProperty("id")]
		public int Id { get; set; }

		/// <summary>
		/// Name of the party.
		/// </summary>
		[JsonProperty("name")]
		public string Name { get; set; }
	}
}
