using System.Net.Http;
using Api.Common.Sdk;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    /// <summary>
    /// Leg summary
    /// </summary>
    public class LegSummary
    {
        /// <summary>
        /// From location
        /// </summary>
        [JsonProperty("fromLocation")]
        public LocationInfo FromLocation { get; set; }

        /// <summary>
        /// To location
        /// </summary>
        [JsonProperty("toLocation")]
        public LocationInfo ToLocation { get; set; }

        /// <summary>
        /// Modality
        /// </summary>
        [JsonProperty("modality")]
        public Modality Modality { get; set; }

        /// <summary>
        /// Status of leg
        /// </summary>
        [JsonProperty("status")]
        public LegStatus Status { get; set; }

        /// <summary>
        /// Handled by
        /// </summary>
        [JsonProperty("handledBy")]
        public HandledBy HandledBy { get; set; }

        /// <summary>
        /// Vessel information
        /// </summary>
        [JsonProperty("vessel")]
        public VesselInfo Vessel { get; set; }

        /// <summary>
        /// Equipment
        /// </summary>
        [JsonProperty("equipment")]
        public EquipmentInfo Equipment { get; set; }

        /// <summary>
        /// Emissions
        /// </summary>
        [JsonProperty("emission")]
        public EmissionInfo Emission { get; set; }


        /// <summary>
        /// Distance
        /// </summary>
        [JsonProperty("distance")]
        public DistanceInfo Distance { get; set; }
    }
}
