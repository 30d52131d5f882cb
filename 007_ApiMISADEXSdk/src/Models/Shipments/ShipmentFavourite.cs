using Api.Common.Sdk;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// Domain model representing a shipment favourite
    /// </summary>
    public class ShipmentFavourite {
        /// <summary>
        /// ~links
        /// </summary>
        [JsonProperty("_links")]
        public LinkInfo Links { get; set; }

        /// <summary>
        /// Identifies whether the shipment is a favourite
        /// </summary>
        [JsonProperty("favourite")]
        public bool Favourite { get; set; }
    }
}
