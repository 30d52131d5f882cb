/*
 * Factory methods that build typed filters for the events query, each pairing a query key with a
 * value and with the converter that turns that value into query-string pairs. Single values are
 * wrapped as one-item sequences, and collections are copied with ToArray, so later changes to the
 * caller's collection don't alter a filter that already exists. DateTime bounds are sent as Unix
 * seconds, while long bounds are handed to ToQueryParameters as they are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Api.Common.Sdk;
using Api.Events.Sdk.Models.Events;

namespace Api.Events.Sdk.Events
{
	public sealed class EventsFilter : FilterConverters
	{
		/// <summary>
		/// Query parameter names; each factory below uses one as the key of every pair it produces.
		/// </summary>
		public const string LastUpdateAfter = "lastUpdateAfter";
		public const string LastUpdateBefore = "lastUpdateBefore";
		public const string EntityId = "entityId";
		public const string EntityTypes = "entityTypes";
		public const string IncludeCodes = "includeCodes";
		public const string ExcludeCodes = "excludeCodes";
		public const string Ids = "ids";

		public static IFilterT<int> ForEntityId(int value, string description = null)
		{
			return new FilterT<int>(EntityId, value, ToQueryParameters, description);
		}

		public static IFilterT<DateTime> ForLastUpdateAfter(DateTime value, string description = null)
		{
			// Uses the Unix-seconds converter rather than ToQueryParameters, so the key carries
			// whole seconds.
			return new FilterT<DateTime>(LastUpdateAfter, value, ToUnixTimestampQueryParameters, description);
		}

		public static IFilterT<DateTime> ForLastUpdateBefore(DateTime value, string description = null)
		{
			return new FilterT<DateTime>(LastUpdateBefore, value, ToUnixTimestampQueryParameters, description);
		}

		/// <summary>
		/// Overload for callers that already hold a timestamp number; it goes to ToQueryParameters
		/// as is, with no Unix conversion here.
		/// </summary>
		public static IFilterT<long> ForLastUpdateAfter(long value, string description = null)
		{
			return new FilterT<long>(LastUpdateAfter, value, ToQueryParameters, description);
		}

		public static IFilterT<long> ForLastUpdateBefore(long value, string description = null)
		{
			return new FilterT<long>(LastUpdateBefore, value, ToQueryParameters, description);
		}

		public static IFilterT<IEnumerable<EventEntityType>> ForEntityTypes(EventEntityType value, string description = null)
		{
			return new FilterT<IEnumerable<EventEntityType>>(EntityTypes, value.ToEnumerable(), ToQueryParameters, description);
		}
		
		public static IFilterT<IEnumerable<EventEntityType>> ForEntityTypes(IEnumerable<EventEntityType> value, string description = null)
		{
			// The null-conditional call passes a null sequence on as a null value instead of
			// throwing here.
			return new FilterT<IEnumerable<EventEntityType>>(EntityTypes, value?.ToArray(), ToQueryParameters, description);
		}

		public static IFilterT<IEnumerable<string>> ForIncludeCodes(string value, string description = null)
		{
			// A null code gives a null value rather than a one-item sequence holding null.
			return new FilterT<IEnumerable<string>>(IncludeCodes, value?.ToEnumerable(), ToQueryParameters, description);
		}

		public static IFilterT<IEnumerable<string>> ForIncludeCodes(IEnumerable<string> value, string description = null)
		{
			return new FilterT<IEnumerable<string>>(IncludeCodes, value?.ToArray(), ToQueryParameters, description);
		}

		public static IFilterT<IEnumerable<string>> ForExcludeCodes(string value, string description = null)
		{
			return new FilterT<IEnumerable<string>>(ExcludeCodes, value?.ToEnumerable(), ToQueryParameters, description);
		}

		public static IFilterT<IEnumerable<string>> ForExcludeCodes(IEnumerable<string> value, string description = null)
		{
			return new FilterT<IEnumerable<string>>(ExcludeCodes, value?.ToArray(), ToQueryParameters, description);
		}

		public static IFilterT<IEnumerable<int>> ForIds(int value, string description = null)
		{
			// An int can't be null, so the value here is always a one-item sequence.
			return new FilterT<IEnumerable<int>>(Ids, value.ToEnumerable(), ToQueryParameters, description);
		}

		public static IFilterT<IEnumerable<int>> ForIds(IEnumerable<int> value, string description = null)
		{
			return new FilterT<IEnumerable<int>>(Ids, value?.ToArray(), ToQueryParameters, description);
		}

		// Converts a DateTime to a unix timestamp (measured in seconds)
		static IEnumerable<KeyValuePair<string, string>> ToUnixTimestampQueryParameters(string key, DateTime value)
		{
			// The fraction is truncated toward zero, and a local-kind value is converted to UTC
			// first. For example, 1970-01-02 00:00:30 gives 86430.
			var timestamp = (long) ((value.Kind == DateTimeKind.Local ? value.ToUniversalTime() : value).Subtract(new DateTime(1970, 1, 1, 0, 0, 0))).TotalSeconds;
			// Utc and Unspecified values are not shifted; "G" writes the long as plain digits, and
			// exactly one pair is yielded.
			yield return new KeyValuePair<string, string>(key, timestamp.ToString("G"));
		}

		/// <summary>
		/// Yields one pair per entity type, all under the same key, so [Shipment, Invoice] becomes
		/// two entityTypes entries; Select is deferred, so the pairs are built only when
		/// enumerated.
		/// </summary>
		static IEnumerable<KeyValuePair<string, string>> ToQueryParameters(string key, IEnumerable<EventEntityType> value)
		{
			return value.Select(v => new KeyValuePair<string, string>(key, ToEnumMemberString(v)));
		}
	}
}
