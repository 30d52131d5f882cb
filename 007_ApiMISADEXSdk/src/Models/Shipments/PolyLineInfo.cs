using System.Net.Http;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// PolyLine Info
    /// </summary>
    public class PolyLineInfo {
        /// <summary>
        /// History
        /// </summary>
        [JsonProperty("history")]
        public string History { get; set; }

        /// <summary>
        /// Future
        /// </summary>
        [JsonProperty("future")]
        public string Future { get; set; }
    }
}
