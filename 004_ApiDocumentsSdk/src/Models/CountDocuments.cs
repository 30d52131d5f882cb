using Newtonsoft.Json;

namespace Api.Documents.Sdk.Models
{
    /// <summary>
    /// Number of documents matching a request, e.g. those of one shipment.
    /// </summary>
    public class CountDocuments
    {
        [JsonProperty("count")]
        public int Count { get; set; }
    }
}
