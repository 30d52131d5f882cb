using System.Collections.Generic;
using System.Net.Http;
using Api.Common.Sdk;
using Api.Common.Sdk.Models;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// Route between two locations, with a separate type and status for each end. Coordinates lists
    /// points flagged as historic or not, Polyline holds history and future strings, and
    /// ShipmentPosition is the current position. No property is marked to be left out of CSV
    /// export.
    /// </summary>
    public class RouteSummary {

        /// <summary>
        /// From location
        /// </summary>
        [JsonProperty("fromLocation")]
        public LocationInfo FromLocation { get; set; }

        /// <summary>
        /// FromLocationType
        /// </summary>
        [JsonProperty("fromLocationType")]
        public LocationType FromLocationType { get; set; }

        /// <summary>
        /// FromLocationStatus
        /// </summary>
        [JsonProperty("fromLocationStatus")]
        public LocationStatus FromLocationStatus { get; set; }

        /// <summary>
        /// To location
        /// </summary>
        [JsonProperty("toLocation")]
        public LocationInfo ToLocation { get; set; }

        /// <summary>
        /// ToLocationType
        /// </summary>
        [JsonProperty("toLocationType")]
        public LocationType ToLocationType { get; set; }

        /// <summary>
        /// ToLocationStatus
        /// </summary>
        [JsonProperty("toLocationStatus")]
        public LocationStatus ToLocationStatus { get; set; }


        /// <summary>
        /// Coordinate
        ///  </summary>
        [JsonProperty("coordinates")]
        public List<CoordinateStatus> Coordinates { get; set; }

        /// <summary>
        /// Polyline
        ///  </summary>
        [JsonProperty("polyline")]
        public PolyLineInfo Polyline { get; set; }

        /// <summary>
        /// Shipment Position
        ///  </summary>
        [JsonProperty("shipmentPosition")]
        public CoordinateInfo ShipmentPosition { get; set; }

        /// <summary>
        /// Modality
        /// </summary>
        [JsonProperty("modality")]
        public Modality Modality { get; set; }

        /// <summary>
        /// Handled by
        /// </summary>
        [JsonProperty("handledBy")]
        public HandledBy HandledBy { get; set; }

        /// <summary>
        /// Vessel information
        /// </summary>
        [JsonProperty("vessel")]
        public VesselInfo VesselInfo { get; set; }
    }
}
