using System.Collections.Generic;
using Api.Common.Sdk.Models;
using Api.MISADEX.Sdk.Models.Shipments;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.GraphQL.Models.Shipments
{
    /// <summary>
    /// Provides a timeline view for a given shipment.
    /// </summary>
    public class Timeline : Common.Sdk.IGraphQLItem
    {
        /// <summary>
        /// Represents the status information of an event in the timeline
        /// </summary>
        [JsonProperty("events")]
        public List<EventSummary> Events { get; set; }
    }
}
