using System.Collections.Generic;
using Api.Common.Sdk;

namespace Api.MISADEX.Sdk.Shipments
{
	/// <summary>
	/// Filters for use with the <see cref="IShipmentClient.GetRoutes(System.Collections.Generic.IEnumerable{IFilter},System.Threading.CancellationToken)"/>
	/// </summary>
	/// <threadsafety static="true" instance="true"/>
	public sealed class ShipmentRoutesFilter : FilterConverters
	{
		/// <summary>
		/// Constant that is used when querying the Api.
		/// </summary>
		public const string FromSequence = "fromSequenceNumber";

		/// <summary>
		/// Constant that is used when querying the Api.
		/// </summary>
		public const string ToSequence = "toSequenceNumber";

		/// <summary>
		/// Constant that is used when querying the Api.
		/// </summary>
		public const string Polyline = "polyline";

		/// <summary>
		/// Constant that is used when querying the Api.
		/// </summary>
		public const string DownsamplingRate = "downsamplingRate";

		/// <summary>
		/// Filters the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="description">A description for the filter (optional).</param>
		public static IFilterT<int> ForFromSequence(int value, string description = null)
		{
			// The int has no local converter, so the inherited FilterConverters overload decides
			// its text. No range or ordering against the ToSequence value is checked here.
			return new FilterT<int>(FromSequence, value, ToQueryParameters, description);
		}

		/// <summary>
		/// Filters the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="description">A description for the filter (optional).</param>
		public static IFilterT<int> ForToSequence(int value, string description = null)
		{
			// Nothing here checks that this value is at least the FromSequence value. Any int is
			// passed through to the query.
			return new FilterT<int>(ToSequence, value, ToQueryParameters, description);
		}

		/// <summary>
		/// Filters the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="description">A description for the filter (optional).</param>
		public static IFilterT<bool> ForPolylines(bool value = true, string description = null)
		{
			// The query key is the singular "polyline" even though the method name is plural.
			return new FilterT<bool>(Polyline, value, ToQueryParameters, description);
		}

		/// <summary>
		/// Filters the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="description">A description for the filter (optional).</param>
		public static IFilterT<int> ForDownsamplingRate(int value, string description = null)
		{
			// Zero and negative rates are not rejected here. The value goes to the query as given.
			return new FilterT<int>(DownsamplingRate, value, ToQueryParameters, description);
		}
	}
}
