using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Emissions
{
	/// <summary>
	/// Emission entity details
	/// </summary>
	public class Emission
	{
		/// <summary>
		/// Unit of the emission
		/// </summary>
		[JsonProperty("unit")]
		public string Unit { get; set; }

		/// <summary>
		/// Tank-to-wheel value of the emission
		/// </summary>
		[JsonProperty("tankToWell")]
		public double TankToWheel { get; set; }

		/// <summary>
		/// Well-to-tank value of the emission
		/// </summary>
		[JsonProperty("wellToTank")]
		public double WellToTank { get; set; }
	}
}
