/*
 * Holds a location name with its link info, mapped from the JSON fields "_links" and
 * "locationName" by Newtonsoft.Json.
 */
using System.Net.Http;
using Api.Common.Sdk;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Kpi {
    public class GeographyByLocationType {

        /// <summary>
        /// ~links
        /// </summary>
        [JsonProperty("_links")]
        public LinkInfo Links { get; set; }


		/// <summary>
        /// Location name
        /// </summary>
        [JsonProperty("locationName")]
        public string LocationName { get; set; }

    }
}
