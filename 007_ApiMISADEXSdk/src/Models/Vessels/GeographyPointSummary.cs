/*
 * Holds one geographic point with a numeric status code and its text description, read from JSON
 * by Newtonsoft.Json.
 */
using System;
using System.Net.Http;
using Api.Common.Sdk;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Vessels
{
    public class GeographyPointSummary
    {
        /// <summary>
        /// Decimal here, whereas CoordinateInfo uses double.
        /// </summary>
        [JsonProperty("latitude")]
        public decimal Latitude { get; set; }

        [JsonProperty("longitude")]
        public decimal Longitude { get; set; }

        [JsonProperty("status")]
        public Int64 Status { get; set; }

        [JsonProperty("statusDescription")]
        public string StatusDescription { get; set; }
    }
}
