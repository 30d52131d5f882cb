using System.Net.Http;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// Details of coordinate
    /// </summary>
    public class CoordinateInfo {
        /// <summary>
        /// latitude
        /// </summary>
        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        /// <summary>
        /// longitude
        /// </summary>
        [JsonProperty("longitude")]
        public double Longitude { get; set; }
    }
}
