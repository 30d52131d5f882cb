/*
 * Plain data model that Newtonsoft.Json fills from name, country, ip and country_3 fields, mapped
 * by JsonProperty attributes.
 */
using Newtonsoft.Json;

namespace TalmeLix.Models
{
    public class GeoInfo
    {
        [JsonProperty("name")] 
        public string Name { get; set; }

        [JsonProperty("country")] 
        public string Country { get; set; }

        [JsonProperty("ip")] 
        public string Ip { get; set; }

        [JsonProperty("country_3")] 
        public string Country3 { get; set; }
    }
}
