using Api.Common.Sdk;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {

    /// <summary>
    /// movement location model
    /// </summary>
    public abstract class LocationAbstract {

        /// <summary>
        /// sequenceNumber
        /// </summary>
        [JsonProperty("sequenceNumber")]
        public int SequenceNumber { get; set; }

        /// <summary>
        /// partyName
        /// </summary>
        [JsonProperty("partyName")]
        public string PartyName { get; set; }

        /// <summary>
        /// address
        /// </summary>
        [JsonProperty("address")]
        public AddressInfo Address { get; set; }

        /// <summary>
        /// Location type
        /// </summary>
        [JsonProperty("type")]
        public LocationType Type { get; set; }

        /// <summary>
        /// Location subtype
        /// </summary>
        [JsonProperty("subType")]
        public LocationSubType SubType { get; set; }

        /// <summary>
        /// Location status
        /// </summary>
        [JsonProperty("status")]
        public LocationStatus Status { get; set; }

        /// <summary>
        /// Coordinates
        /// </summary>
        [JsonProperty("coordinate")]
        public CoordinateInfo Coordinate { get; set; }

        /// <summary>
        /// Arrival dates
        /// </summary>
        [JsonProperty("arrivalDates")]
        public LocationDatesInfo ArrivalDates { get; set; }

        /// <summary>
        /// Departure dates
        /// </summary>
        [JsonProperty("departureDates")]
        public LocationDatesInfo DepartureDates { get; set; }

        /// <summary>
        /// Temperature details for this location. Properties declared here are inherited by
        /// Location and LocationSummary, so adding, renaming or removing one changes the JSON and
        /// CSV shape of both.
        /// </summary>
        [JsonProperty("temperature")]
        public TemperatureInfo TemperatureInfo { get; set; }

    }
}
