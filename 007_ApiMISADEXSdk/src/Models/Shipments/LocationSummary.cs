using System.Net.Http;
using Api.Common.Sdk;
using Api.Common.Sdk.CsvFormatter;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// movement location model 
    /// </summary>
    public class LocationSummary : LocationAbstract {
		/// <summary>
        /// _links
        /// </summary>
        [CsvIgnore]
        [JsonProperty("_links")]
        public LinkInfo Links { get; set; }
    }
}
