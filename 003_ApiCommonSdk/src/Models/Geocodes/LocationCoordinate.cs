/*
 * JSON model for a geocoded point: decimal latitude and longitude plus an integer match-quality
 * score.
 */
using Newtonsoft.Json;

namespace Api.Common.Sdk.Models.Geocodes
{
    public class LocationCoordinate
    {
        [JsonProperty("latitude")]
        public decimal Latitude { get; set; }

        [JsonProperty("longitude")]
        public decimal Longitude { get; set; }

        [JsonProperty("matchQuality")]
        public int MatchQuality { get; set; }
    }
}
