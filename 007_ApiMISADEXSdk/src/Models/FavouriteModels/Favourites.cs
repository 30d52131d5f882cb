using Api.Common.Sdk;
using Api.MISADEX.Sdk.Models.Shipments;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.FavouriteModels {
    /// <summary>
    /// Standard favourites model
    /// </summary>
    public class Favourites {
        /// <summary>
        /// ~links
        /// </summary>
        [JsonProperty("_links")]
        public LinkInfo Links { get; set; }

        /// <summary>
        /// The callers shipment favourites
        /// </summary>
        [JsonProperty("shipments")]
        public ShipmentSummary Shipments { get; set; }

    }
}
