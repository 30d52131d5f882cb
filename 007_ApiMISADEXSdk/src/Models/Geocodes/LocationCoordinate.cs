using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Geocodes
{
	/// <summary>
	/// Entity details for coordinates.
	/// </summary>
	public class LocationCoordinate
	{
		/// <summary>
		/// Latitude
		/// </summary>
		[JsonProperty("latitude")]
		public decimal Latitude { get; set; }


		/// <summary>
		/// Longitude
		/// </summary>
		[JsonProperty("longitude")]
		public decimal Longitude { get; set; }


		/// <summary>
		/// Match quality
		/// </summary>
		[JsonProperty("matchQuality")]
		public int MatchQuality { get; set; }

	}
}
