using System.Net.Http;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    /// <summary>
    /// Shipment mode
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum Modality
    {
        /// <summary>
        /// air
        /// </summary>
        AIR = 1,
        /// <summary>
        /// vessel
        /// </summary>
        VESSEL = 2,
        /// <summary>
        /// road
        /// </summary>
        ROAD = 3,
        /// <summary>
        /// rail
        /// </summary>
        RAIL = 4,
        /// <summary>
        /// multi modal
        /// </summary>
        MULTI_MODAL = 5
    }
}
