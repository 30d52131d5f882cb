using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using Api.Common.Sdk;
using Api.Common.Sdk.CsvFormatter;
using Api.MISADEX.Sdk.Models.Shipments;
using Api.MISADEX.Sdk.Models.Vessels;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.GraphQL.Models.Shipments {
    /// <summary>
    /// Shipment diagnostic info
    /// </summary>
    public class ShipmentDiagnostics {
        /// <summary>
        /// ID 
        /// </summary>
        [JsonProperty("id")]
        [Description("Id")]
        [CsvIgnore]
        public long Id { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        [JsonProperty("status")]
        [Description("Status")]
        public ShipmentStatusCode Status { get; set; }

        /// <summary>
        /// The most recent/last event for this shipment
        /// </summary>
        [JsonProperty("lastEvent")]
        [Description("Last Event")]
        public EventSummary LastEvent { get; set; }


        /// <summary>
        /// Last (most recent) location that the shipment departed from
        /// </summary>
        [JsonProperty("lastLocation")]
        [Description("Last Location")]
        public LocationSummary LastLocation{ get; set; }
        
        /// <summary>
        /// LocationStatus at LastLocation Departure
        /// </summary>
        [JsonProperty("lastLocationStatus")]
        [Description("Last Location Status")]
        public LocationStatus? LastLocationStatus { get; set; }
        
        /// <summary>
        /// Last Location Departure Date (RequestedDate, EstimatedDate, ActualDate)
        /// </summary>
        [JsonProperty("lastLocationDepartureDate")]
        [Description("Last Location Departure Date")]
        public DateTime? LastLocationDepartureDate { get; set; }
        
        /// <summary>
        /// List of Manual IMO Numbers against this shipment
        /// </summary>
        [JsonProperty("manualUpdateIMO")]
        [Description("Manual IMO")]
        public List<string> ManualUpdateIMO { get; set; }

        /// <summary>
        /// Next (eta) location that the shipment will arrive at
        /// </summary>
        [JsonProperty("nextLocation")]
        [Description("Next Location")]
        public LocationSummary NextLocation { get; set; }
        
        /// <summary>
        /// LocationStatus at NextLocation Arrival
        /// </summary>
        [JsonProperty("nextLocationStatus")]
        [Description("Next Location Status")]
        public LocationStatus? NextLocationStatus { get; set; }
        
        /// <summary>
        /// Next Location Arrival Date (RequestedDate, EstimatedDate, ActualDate OR FinalDate)
        /// </summary>
        [JsonProperty("nextLocationArrivalDate")]
        [Description("Next Location Arrival Date")]
        public DateTime? NextLocationArrivalDate { get; set; }
    }
}
