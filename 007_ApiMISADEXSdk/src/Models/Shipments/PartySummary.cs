using System;
using System.Net.Http;
using Api.Common.Sdk;
using Api.Common.Sdk.CsvFormatter;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// Party record with two identifiers: Id is a string and left out of CSV, while PartyId is a
    /// 64-bit number and is exported. The flag below tells a direct relationship to the filtered
    /// party from an indirect one.
    /// </summary>
    public class PartySummary {

        /// <summary>
        /// _links
        /// </summary>
        [JsonProperty("_links")]
        [CsvIgnore]
        public LinkInfo Links { get; set; }


        /// <summary>
        /// Id of this Party
        /// </summary>
        [JsonProperty("id")]
        [CsvIgnore]
        public string Id { get; set; }


        /// <summary>
        /// Party Identifier
        /// </summary>
        [JsonProperty("partyId")]
        public Int64 PartyId { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Reference
        /// </summary>
        [JsonProperty("reference")]
        public string Reference { get; set; }


        /// <summary>
        /// Role
        /// </summary>
        [JsonProperty("role")]
        public PartyRole Role { get; set; }


        /// <summary>
        ///  This value will be true if the party record is a direct relationship to the filtered party. It will be false if the party record is an in-direct relationship. An in-direct relationship is demonstrated by a shipment containing this party, where the party may have been added via an Alliance
        /// </summary>
        [JsonProperty("userActsFor")]
        public bool UserActsFor { get; set; }
    }
}
