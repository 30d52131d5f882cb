using System;
using System.Collections.Generic;
using System.Linq;
using Api.Common.Sdk;

namespace Api.MISADEX.Sdk.Shipments
{
	/// <summary>
	/// Filters for use with the <see cref="IShipmentClient.GetEvents(System.Collections.Generic.IEnumerable{Api.Common.Sdk.IFilter},System.Threading.CancellationToken)"/>
	/// </summary>
	/// <threadsafety static="true" instance="true"/>
	public sealed class ShipmentEventsFilter : FilterConverters
	{
		/// <summary>
		/// Constant that is used when querying the Api.
		/// </summary>
		public const string LastUpdateAfter = "lastUpdateAfter";

		/// <summary>
		/// Constant that is used when querying the Api.
		/// </summary>
		public const string LastUpdateBefore = "lastUpdateBefore";

		/// <summary>
		/// Constant that is used when querying the Api.
		/// </summary>
		public const string IncludeCodes = "includeCodes";

		/// <summary>
		/// Constant that is used when querying the Api.
		/// </summary>
		public const string ExcludeCodes = "excludeCodes";


		/// <summary>
		/// Filters the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="description">A description for the filter (optional).</param>
		public static IFilterT<DateTime> ForLastUpdateAfter(DateTime value, string description = null)
		{
			return new FilterT<DateTime>(LastUpdateAfter, value, ToUnixTimestampQueryParameters, description);
		}

		/// <summary>
		/// Filters the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="description">A description for the filter (optional).</param>
		public static IFilterT<DateTime> ForLastUpdateBefore(DateTime value, string description = null)
		{
			return new FilterT<DateTime>(LastUpdateBefore, value, ToUnixTimestampQueryParameters, description);
		}

		/// <summary>
		/// Filters the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="description">A description for the filter (optional).</param>
		public static IFilterT<IEnumerable<string>> ForIncludeCodes(string value, string description = null)
		{
			// A null code yields a null value rather than an empty sequence, so ToQueryParameters
			// receives null for this filter.
			return new FilterT<IEnumerable<string>>(IncludeCodes, value?.ToEnumerable(), ToQueryParameters, description);
		}

		/// <summary>
		/// Filters the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="description">A description for the filter (optional).</param>
		public static IFilterT<IEnumerable<string>> ForIncludeCodes(IEnumerable<string> value, string description = null)
		{
			// ToArray snapshots the caller's sequence when the filter is built, so later changes
			// to a list the caller keeps are not sent.
			return new FilterT<IEnumerable<string>>(IncludeCodes, value?.ToArray(), ToQueryParameters, description);
		}

		/// <summary>
		/// Filters the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="description">A description for the filter (optional).</param>
		public static IFilterT<IEnumerable<string>> ForExcludeCodes(string value, string description = null)
		{
			// A null code yields a null value rather than an empty sequence, as in
			// ForIncludeCodes.
			return new FilterT<IEnumerable<string>>(ExcludeCodes, value?.ToEnumerable(), ToQueryParameters, description);
		}

		/// <summary>
		/// Filters the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="description">A description for the filter (optional).</param>
		public static IFilterT<IEnumerable<string>> ForExcludeCodes(IEnumerable<string> value, string description = null)
		{
			// ToArray snapshots the sequence here too, so the parameters stay fixed after the
			// filter is built.
			return new FilterT<IEnumerable<string>>(ExcludeCodes, value?.ToArray(), ToQueryParameters, description);
		}

		private static IEnumerable<KeyValuePair<string, string>> ToUnixTimestampQueryParameters(string key, DateTime value)
		{
			// A local-kind value is converted to UTC before it is subtracted from 1970-01-01; other
			// kinds are taken as UTC. Example: 1970-01-02 00:00 becomes "86400". The cast
			// truncates fractional seconds toward zero, so 1.9 s sends "1" and a date before 1970
			// sends a negative number.
			var dtBuffer = (long)((value.Kind == DateTimeKind.Local ? value.ToUniversalTime() : value).Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
			// The "G" format writes plain digits with a leading minus when negative, and no group
			// separators.
			yield return new KeyValuePair<string, string>(key, dtBuffer.ToString("G"));
		}
	}
}
