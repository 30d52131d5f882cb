using System.Net.Http;
using Api.Common.Sdk;
using Api.Common.Sdk.CsvFormatter;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// Party reference; Links is left out of CSV export but the numeric Id is exported with the
    /// name.
    /// </summary>
    public class Party {

        /// <summary>
        /// _links
        /// </summary>
        [JsonProperty("_links")]
		[CsvIgnore]
        public LinkInfo Links { get; set; }


        /// <summary>
        /// Id of this Party
        /// </summary>
        [JsonProperty("id")]
		public int Id { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

      
    }
}
