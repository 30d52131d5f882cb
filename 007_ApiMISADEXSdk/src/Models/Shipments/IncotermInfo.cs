using System.Net.Http;
using Api.Common.Sdk;
using Api.Common.Sdk.Models;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// Incoterm information
    /// </summary>
    public class IncotermInfo {
        /// <summary>
        /// Incoterm
        /// </summary>
        [JsonProperty("incoterm")]
        public Incoterms? Incoterm { get; set; }

        /// <summary>
        /// Location code
        /// </summary>
        [JsonProperty("locationCode")]
        public string LocationCode { get; set; }

        /// <summary>
        /// Location name
        /// </summary>
        [JsonProperty("locationName")]
        public string LocationName { get; set; }
    }
}
