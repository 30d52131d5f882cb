/*
 * A favourite pairs a LinkInfo under resource with a numeric resourceId.
 */
using Api.Common.Sdk;
using Newtonsoft.Json;

namespace Api.Users.Sdk.Models.Users
{
    public class Favourite
    {
        [JsonProperty("resource")]
        public LinkInfo Resource { get; set; }

        [JsonProperty("resourceId")]
        public long ResourceId { get; set; }
    }
}
