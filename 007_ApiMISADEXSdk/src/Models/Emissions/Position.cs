using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Emissions
{
	/// <summary>
	/// A geographical position
	/// </summary>
	public class Position
	{
		/// <summary>
		/// Longitude.
		/// </summary>
		[JsonProperty(PropertyName = "longitude")]
		public double Longitude { get; set; }
		/// <summary>
		/// Latitude.
		/// </summary>
		[JsonProperty(PropertyName = "latitude")]
		public double Latitude { get; set; }
	}

}
