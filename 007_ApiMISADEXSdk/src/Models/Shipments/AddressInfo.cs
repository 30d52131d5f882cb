using System.Net.Http;
using Newtonsoft.Json;
using Api.Common;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    /// <summary>
    /// Address information
    /// </summary>
    public class AddressInfo
    {
        /// <summary>
        /// city name
        /// </summary>
        [JsonProperty("cityName")]
        public string CityName { get; set; }

        /// <summary>
        /// city code
        /// </summary>
        [JsonProperty("cityCode")]
        public string CityCode { get; set; }

        /// <summary>
        /// Country Name
        /// </summary>
        [JsonProperty("countryName")]
        public string CountryName { get; set; }

        /// <summary>
        /// country code
        /// </summary>
        [JsonProperty("countryCode")]
        public string CountryCode { get; set; }

        /// <summary>
        /// Name of country subdivision
        /// </summary>
        [JsonProperty("countrySubEntityName")]
        public string CountrySubEntityName { get; set; }

        /// <summary>
        /// Code of country subdivision
        /// </summary>
        [JsonProperty("countrySubEntityCode")]
        public string CountrySubEntityCode { get; set; }
    }
}
