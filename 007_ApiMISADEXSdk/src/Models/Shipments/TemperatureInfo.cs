using Api.Common.Sdk.Helpers;
using Api.Common.Sdk.Models;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// Temperature reading at a location. Degrees is null when no reading is sent, while the unit
    /// and band are not nullable.
    /// </summary>
    public class TemperatureInfo {
        [JsonProperty("degrees")]
        public int? Degrees { get; set; }

        /// <summary>
        /// Temperature unit
        /// </summary>
        [JsonProperty("unit")]
        public TemperatureUnitCode Unit { get; set; }

        /// <summary>
        /// Indicates a temperture band for frozen products
        /// </summary>
        [JsonProperty("band")]
        public TemperatureBand.Bands Band { get; set; }
    }
}
