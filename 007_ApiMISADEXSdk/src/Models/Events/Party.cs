using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Events
{
	/// <summary>
	/// Entity details of party assigned to the event.
	/// </summary>
	public class Party
	{
		/// <summary>
		/// Party Id.
		/// </summary>
		[JsonProperty("id")]
		public int Id { get; set; }

		/// <summary>
		/// Reference of the party.
		/// </summary>
		[JsonProperty("reference")]
		public string Reference { get; set; }
	}
}
