using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Api.MISADEX.Sdk.Models.Vessels;
using Newtonsoft.Json;
using Api.Common.Sdk;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    /// <summary>
    /// Vessel and voyage details
    /// </summary>
    public class VesselInfo
    {
        /// <summary>
        /// Vessel name
        /// </summary>
        [JsonProperty("vesselName")]
        public string VesselName { get; set; }

        /// <summary>
        /// voyage
        /// </summary>
        [JsonProperty("voyage")]
        public string Voyage { get; set; }

        /// <summary>
        /// Lloyds IMO number
        /// </summary>
        [JsonProperty("lloydsIMO")]
        public string LloydsIMO { get; set; }

        /// <summary>
        /// Number of ports until destination
        /// </summary>
        [JsonProperty("portsUntilDestination")]
        public int PortsUntilDestination { get; set; }

        /// <summary>
        /// ETA
        /// </summary>
        [JsonProperty("estimatedTimeOfArrival")]
        public DateTime? EstimatedTimeOfArrival { get; set; }


        /// <summary>
        /// Coordinate
        ///  </summary>
        [JsonProperty("coordinates")]
        public CoordinateStatus Coordinates { get; set; }

        /// <summary>
        ///  List of positions returned from the origin to the destination
        ///  </summary>
        [JsonProperty("polyline")]
        public PolyLineInfo Polyline { get; set; }
    }
}
