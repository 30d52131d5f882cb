using System.ComponentModel;
using Api.Common.Sdk;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// the template variable resource
    /// </summary>
    public class TemplateVariableResource {
        /// <summary>
        /// _links
        /// </summary>
        [JsonProperty("_links")]
        public LinkInfo LinkInfo { get; set; }

        /// <summary>
        /// Id of this resource
        /// </summary>
        [JsonProperty("id")]
        [Description("Id")]
        public long Id { get; set; }

        /// <summary>
        /// Human-friendly identifier of the resource
        /// </summary>
        [JsonProperty("identifier")]
        [Description("Identifier")]
        public string Identifier { get; set; }

        /// <summary>
        /// Resource type
        /// </summary>
        [JsonProperty("type")]
        [Description("Type")]
        public TemplateVariableResourceType Type { get; set; }
    }
}
