using System;
using System.Net.Http;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// Location arrival and departure dates
    /// </summary>
    public class LocationDatesInfo {
        /// <summary>
        /// requestedDate
        /// </summary>
        [JsonProperty("requestedDate")]
        public DateTime? RequestedDate { get; set; }

        /// <summary>
        /// estimatedDate
        /// </summary>
        [JsonProperty("estimatedDate")]
        public DateTime? EstimatedDate { get; set; }

        /// <summary>
        /// actualDate
        /// </summary>
        [JsonProperty("actualDate")]
        public DateTime? ActualDate { get; set; }
        /// <summary>
        /// forecastedDate
        /// </summary>
        [JsonProperty("forecastedDate")]
        public DateTime? ForecastedDate { get; set; }


        /// <summary>
        /// daysLate
        /// </summary>
        [JsonProperty("daysLate")]
        public int DaysLate { get; set; }
    }
}
