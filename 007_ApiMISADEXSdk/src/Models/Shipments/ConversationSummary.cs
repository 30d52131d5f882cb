using Api.Common.Sdk;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// Conversation reference with its links and a numeric id; neither property is marked to be
    /// left out of CSV export.
    /// </summary>
    public class ConversationSummary {

        /// <summary>
        /// _links
        /// </summary>
        [JsonProperty("_links")]
        public LinkInfo Links { get; set; }


        /// <summary>
        /// Id of this Conversation
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }

    }
}
