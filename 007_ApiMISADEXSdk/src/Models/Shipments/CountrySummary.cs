using System.Net.Http;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// Country code and name
    /// </summary>
    public class CountrySummary {
        /// <summary>
        /// ctry code
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// ctry name
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
