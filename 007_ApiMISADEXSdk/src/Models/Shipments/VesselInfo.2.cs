/*
 * Carries a vessel's name, IMO, flag and voyage number as strings, which Newtonsoft.Json binds to
 * the camel-case JSON keys.
 */
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public class VesselInfo
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("imo")]
        public string IMO { get; set; }

        [JsonProperty("flag")]
        public string Flag { get; set; }

        [JsonProperty("voyageNumber")]
        public string VoyageNumber { get; set; }
    }
}
