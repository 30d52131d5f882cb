using System.Net.Http;
using Api.Common.Sdk;
using Api.Common.Sdk.CsvFormatter;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    /// <summary>
    /// Product line of a shipment. Links and Id are left out of CSV export. Quantity is an int and
    /// Volume a string, as the service sends them; HSCode stays null when the service sends no
    /// code.
    /// </summary>
    public class ProductLineSummary
    {
        /// <summary>
        /// _links
        /// </summary>
        [JsonProperty("_links")]
        [CsvIgnore]
        public LinkInfo Links { get; set; }

        /// <summary>
        /// Id of this ProductLine
        /// </summary>
        [JsonProperty("id")]
        [CsvIgnore]
        public long Id { get; set; }

        /// <summary>
        /// ProductLine Sequence
        /// </summary>
        [JsonProperty("sequence")]
        public int Sequence { get; set; }

        /// <summary>
        /// ProductLine Code
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// ProductLine Description
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// ProductLine Quantity
        /// </summary>
        [JsonProperty("quantity")]
        public int Quantity { get; set; }

        /// <summary>
        ///  ProductLine Quantity Unit
        /// </summary>
        [JsonProperty("quantityUnit")]
        public string QuantityUnit { get; set; }

        /// <summary>
        /// ProductLine Volume
        /// </summary>
        [JsonProperty("volume")]
        public string Volume { get; set; }

        /// <summary>
        /// Harmonized system code
        /// </summary>
        [JsonProperty("hsCode")]
        public int? HSCode { get; set; }
    }

}
