using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Api.Common.Sdk;
using Api.Common.Sdk.Models;
using Newtonsoft.Json;
using Api.Common.Sdk.CsvFormatter;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// Domain model representing a shipment view summary
    /// </summary>
    public class ShipmentSummary {
        /// <summary>
        /// ~links
        /// </summary>
        [JsonProperty("_links")]
        [CsvIgnore]
        public LinkInfo Links { get; set; }

        /// <summary>
        /// shipment ID 
        /// </summary>
        [JsonProperty("id")]
        [CsvIgnore]
        public long Id { get; set; }


        /// <summary>
        /// shipment shipper
        /// </summary>
        [JsonProperty("shipFromPartyName")]
        public string ShipFromPartyName { get; set; }

        /// <summary>
        /// shipment ship-from location
        /// </summary>
        [JsonProperty("shipFromLocation")]
        public AddressInfo ShipFromLocation { get; set; }

        /// <summary>
        /// shipment ship-from location status
        /// </summary>
        [JsonProperty("shipFromLocationStatus")]
        [CsvIgnore]
        public LocationStatus ShipFromLocationStatus { get; set; }

        /// <summary>
        /// estimatedDepartureDate
        /// </summary>
        [JsonProperty("estimatedDepartureDate")]
        public DateTime? EstimatedDepartureDate { get; set; }

        /// <summary>
        /// actualDepartureDate
        /// </summary>
        [JsonProperty("actualDepartureDate")]
        public DateTime? ActualDepartureDate { get; set; }

        /// <summary>
        /// departureDate
        /// </summary>
        [JsonProperty("departureDate")]
        [CsvIgnore]
        public DateTime? DepartureDate { get; set; }

        /// <summary>
        /// shipment consignee
        /// </summary>
        [JsonProperty("shipToPartyName")]
        public string ShipToPartyName { get; set; }

        /// <summary>
        /// shipment ship-to location
        /// </summary>
        [JsonProperty("shipToLocation")]
        public AddressInfo ShipToLocation { get; set; }

        /// <summary>
        /// shipment ship-to location status
        /// </summary>
        [JsonProperty("shipToLocationStatus")]
        [CsvIgnore]
        public LocationStatus ShipToLocationStatus { get; set; }

        /// <summary>
        /// estimatedArrivalDate
        /// </summary>
        [JsonProperty("estimatedArrivalDate")]
        public DateTime? EstimatedArrivalDate { get; set; }

        /// <summary>
        /// actualArrivalDate
        /// </summary>
        [JsonProperty("actualArrivalDate")]
        public DateTime? ActualArrivalDate { get; set; }

        /// <summary>
        /// arrivalDate
        /// </summary>
        [JsonProperty("arrivalDate")]
        [CsvIgnore]
        public DateTime? ArrivalDate { get; set; }

        /// <summary>
        /// soldBy
        /// </summary>
        [JsonProperty("soldBy")]
        public string SoldBy { get; set; }

        /// <summary>
        /// soldTo
        /// </summary>
        [JsonProperty("soldTo")]
        public string SoldTo { get; set; }

        /// <summary>
        /// last significant event
        /// </summary>
        [JsonProperty("lastSignificantEvent")]
        [CsvIgnore]
        public string LastSignificantEvent { get; set; }

        /// <summary>
        /// Last event for this shipment
        /// </summary>
        [JsonProperty("lastEvent")]
        public EventSummary LastEvent { get; set; }

        /// <summary>
        /// status
        /// </summary>
        [JsonProperty("status")]
        public ShipmentStatusCode Status { get; set; }


        /// <summary>
        /// List of shipment references
        /// </summary>
        [JsonProperty("references")]
        [CsvDistinct(typeof(ShipmentReferenceInfoEqualityComparer))]
        public List<ShipmentReferenceInfo> References { get; set; }

        /// <summary>
        /// Equipment information
        /// </summary>
        [JsonProperty("equipment")]
        public EquipmentInfo Equipment { get; set; }

        /// <summary>
        /// progress info
        /// </summary>
        [JsonProperty("progress")]
        [CsvIgnore]
        public int Progress { get; set; }

        /// <summary>
        /// The on-Time status
        /// </summary>
        [JsonProperty("onTimeStatus")]
        public OnTimeStatus? OnTimeStatus { get; set; }

        /// <summary>
        /// emissions
        /// </summary>
        [JsonProperty("emission")]
        [CsvIgnore]
        public EmissionInfo Emission { get; set; }


        /// <summary>
        /// Identifies the favourite characteristics of the shipment
        /// </summary>
        [JsonProperty("favourite")]
        [CsvIgnore]
        public ShipmentFavourite Favourite { get; set; }


        /// <summary>
        /// The Shipment Ready Date
        /// </summary>
        [JsonProperty("readyDate")]
        public DateTime? ReadyDate { get; set; }

    }
}
