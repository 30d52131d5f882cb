using System.Net.Http;
using Api.Common.Sdk;
using Api.Common.Sdk.Models;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// Distance info
    /// </summary>
    public class DistanceInfo {
        /// <summary>
        /// distance
        /// </summary>
        [JsonProperty("distance")]
        public decimal? Distance { get; set; }

        /// <summary>
        /// unit
        /// </summary>
        [JsonProperty("unit")]
        public DistanceUnitCode? Unit { get; set; }
    }
}
