/*
 * Pairs a name with a typed value for JSON under the keys name and value.
 */
using Newtonsoft.Json;

namespace Api.Common.Sdk.Helpers
{
    public class JsonWrapper<TItem>
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("value")]
        public TItem Value { get; set; }
    }
}
