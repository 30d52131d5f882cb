using System.Net.Http;
using Api.Common.Sdk;
using Api.Common.Sdk.CsvFormatter;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// Contact linked to a party. Links and Id are left out of CSV export; the party, name,
    /// reference, role and the direct-relationship flag are exported. Id is a string here, while
    /// Party.Id is an int.
    /// </summary>
    public class ContactSummary {

        /// <summary>
        /// _links
        /// </summary>
        [CsvIgnore]
        [JsonProperty("_links")]
        public LinkInfo Links { get; set; }


        /// <summary>
        /// Id of this Contact
        /// </summary>
        [JsonProperty("id")]
        [CsvIgnore]
        public string Id { get; set; }


        /// <summary>
        /// Party
        /// </summary>
        [JsonProperty("party")]
        public Party Party { get; set; }


        /// <summary>
        /// The name of this Contact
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
        ///  This value will be true if the contact record is a direct relationship to the filtered party. It will be false if the contact record is an in-direct relationship. An in-direct relationship is demonstrated by a shipment containing this party, where the party may have been added via an Alliance
        /// </summary>
        [JsonProperty("userActsFor")]
        public bool UserActsFor { get; set; }


    }
}
