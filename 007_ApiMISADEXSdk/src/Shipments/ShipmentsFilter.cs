/*
 * Builds typed filters for shipment listings: references, arrival and ship dates, origin and
 * destination countries, statuses, on-time status, the favourite flag and equipment number. Each
 * factory stores a query key, the value and a ToQueryParameters converter in a FilterT. The method
 * group resolves by value type, either to an overload from FilterConverters or to one of the two
 * private overloads here. Single-item overloads wrap their argument in a sequence, so callers get
 * the same filter type either way.
 */
using Api.Common.Sdk;
using Api.MISADEX.Sdk.Models.Shipments;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Api.MISADEX.Sdk.Shipments
{
    public sealed class ShipmentsFilter : FilterConverters
    {
        public const string References = "references";
        public const string ArrivalDateFrom = "arrivalDateFrom";
        public const string ArrivalDateTo = "arrivalDateTo";
        public const string ShipDateFrom = "shipDateFrom";
        public const string ShipDateTo = "shipDateTo";
        public const string FromCountries = "fromCountries";
        public const string ToCountries = "toCountries";
        /// <summary>
        /// The constant is named Statuses, but its key is the singular "status", and that is the
        /// key ForStatuses sends.
        /// </summary>
        public const string Statuses = "status";
        public const string OnTimeStatus = "onTimeStatus";
        public const string Favourite = "favourite";
        public const string EquipmentNumber = "equipmentNumber";

        public static IFilterT<IEnumerable<string>> ForReferences(string value, string? description = null)
        {
            // A null string gives a null value, not a one-item sequence.
            return new FilterT<IEnumerable<string>>(References, value?.ToEnumerable(), ToQueryParameters, description) ;
        }

        public static IFilterT<IEnumerable<string>> ForReferences(IEnumerable<string>? value, string? description = null)
        {
            // ToArray snapshots the sequence when the filter is built, so later edits to the
            // source are not seen. A null argument stays null.
            return new FilterT<IEnumerable<string>>(References, value?.ToArray(), ToQueryParameters, description) ;
        }

        public static IFilterT<DateTime> ForArrivalDateFrom(DateTime value, string? description = null)
        {
            return new FilterT<DateTime>(ArrivalDateFrom, value, ToQueryParameters, description);
        }

        public static IFilterT<DateTime> ForArrivalDateTo(DateTime value, string? description = null)
        {
            return new FilterT<DateTime>(ArrivalDateTo, value, ToQueryParameters, description);
        }

        public static IFilterT<DateTime> ForShipDateFrom(DateTime value, string? description = null)
        {
            return new FilterT<DateTime>(ShipDateFrom, value, ToQueryParameters, description);
        }

        public static IFilterT<DateTime> ForShipDateTo(DateTime value, string? description = null)
        {
            return new FilterT<DateTime>(ShipDateTo, value, ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<string>> ForFromCountries(string value, string? description = null)
        {
            return new FilterT<IEnumerable<string>>(FromCountries, value?.ToEnumerable(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<string>> ForFromCountries(IEnumerable<string>? value, string? description = null)
        {
            return new FilterT<IEnumerable<string>>(FromCountries, value?.ToArray(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<string>> ForToCountries(string value, string? description = null)
        {
            return new FilterT<IEnumerable<string>>(ToCountries, value?.ToEnumerable(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<string>> ForToCountries(IEnumerable<string>? value, string? description = null)
        {
            return new FilterT<IEnumerable<string>>(ToCountries, value?.ToArray(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<ShipmentStatusCode>> ForStatuses(ShipmentStatusCode value, string? description = null)
        {
            // Unlike the string overloads, this one uses no ?., so the argument is wrapped as
            // given.
            return new FilterT<IEnumerable<ShipmentStatusCode>>(Statuses, value.ToEnumerable(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<ShipmentStatusCode>> ForStatuses(IEnumerable<ShipmentStatusCode>? value, string? description = null)
        {
            return new FilterT<IEnumerable<ShipmentStatusCode>>(Statuses, value?.ToArray(), ToQueryParameters, description);
        }

        public static IFilterT<OnTimeStatus> ForOnTimeStatus(OnTimeStatus value, string? description = null)
        {
            // Holds a single value, not a sequence, and the private converter below turns it into
            // exactly one pair.
            return new FilterT<OnTimeStatus>(OnTimeStatus, value, ToQueryParameters, description);
        }

        public static IFilterT<bool> ForFavourite(bool value, string? description = null)
        {
            // Bool and string values use converters from FilterConverters, since neither type has
            // a private overload here.
            return new FilterT<bool>(Favourite, value, ToQueryParameters, description);
        }

        public static IFilterT<string> ForEquipmentNumber(string value, string? description = null)
        {
            // The equipment number stays a single string and is not wrapped in a sequence, unlike
            // references and countries.
            return new FilterT<string>(EquipmentNumber, value, ToQueryParameters, description);
        }

        /// <summary>
        /// Returns a one-item list holding the key and ToEnumMemberString's text for the value, so
        /// ForOnTimeStatus always adds exactly one pair.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> ToQueryParameters(string key, OnTimeStatus value)
        {
            return new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(key, ToEnumMemberString(value)) };
        }

        /// <summary>
        /// Produces one pair per status under the shared "status" key: two statuses give two pairs,
        /// and an empty array gives none. Select is lazy, so the pairs are produced only when the
        /// result is enumerated.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> ToQueryParameters(string key, IEnumerable<ShipmentStatusCode> value)
        {
            return
                value.Select(v =>
                    new KeyValuePair<string, string>(key, ToEnumMemberString(v)));
        }
    }
}
