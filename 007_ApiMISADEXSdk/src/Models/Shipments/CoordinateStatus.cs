using System.Net.Http;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// Details of a coordinate and its status
    /// </summary>
    public class CoordinateStatus : CoordinateInfo {

        /// <summary>
        /// Indicates whether this coordinate is historic data
        /// </summary>
        [JsonProperty("historicData")]
        public bool HistoricData { get; set; }
    }
}
