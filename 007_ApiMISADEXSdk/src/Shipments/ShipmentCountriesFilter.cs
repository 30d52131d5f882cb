using System.Collections.Generic;
using Api.Common.Sdk;
using Api.MISADEX.Sdk.Models.Shipments;

namespace Api.MISADEX.Sdk.Shipments
{
	/// <summary>
	/// Filters for use with the <see cref="IShipmentClient.GetCountries(IEnumerable{IFilter},System.Threading.CancellationToken)"/>
	/// </summary>
	/// <threadsafety static="true" instance="true"/>
	public sealed class ShipmentCountriesFilter : FilterConverters
	{
		/// <summary>
		/// Constant that is used when querying the Api.
		/// </summary>
		public const string Direction = "direction";

		/// <summary>
		/// Filters the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="description">A description for the filter (optional).</param>
		public static IFilterT<Models.Shipments.Direction> ForDirection(Models.Shipments.Direction value, string description = null)
		{
			// The Direction constant shadows the enum type's simple name inside this class, so the
			// enum has to be written with its qualified name.
			return new FilterT<Models.Shipments.Direction>(Direction, value, ToQueryParameters, description);
		}

		private static IEnumerable<KeyValuePair<string, string>> ToQueryParameters(string key, Models.Shipments.Direction value)
		{
			// A single direction always maps to exactly one pair, using its enum member string
			// rather than its numeric value.
			return new List<KeyValuePair<string, string>>
				   {
					   new KeyValuePair<string, string>(key, ToEnumMemberString(value))
				   };
		}
	}
}
