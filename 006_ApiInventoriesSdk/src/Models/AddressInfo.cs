/*
 * Holds a postal address in JSON form: town, country and sub-entity names and codes, three address
 * lines, a postal code and a list of preformatted lines. Any property may be missing from the
 * input JSON, which leaves it null. An explicit JSON null for any of them makes deserialization
 * throw. ToJson and FromJson move the object to and from JSON through Newtonsoft.Json's default
 * settings.
 */
namespace Api.Inventories.Sdk.Models
{
    using System = global::System;
    using Api.Common.Sdk.Models;

    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public class AddressInfo : IAddressInfo
    {
        /// <summary>
        /// Every property here follows the same pair of rules. DisallowNull rejects a "townName":
        /// null when reading. NullValueHandling.Ignore drops the key when writing a null value. So
        /// a round trip never produces a null that the next read would reject.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("townName", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TownName { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("townCode", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TownCode { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("countryName", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CountryName { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("countryCode", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CountryCode { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("countrySubEntityName", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CountrySubEntityName { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("countrySubEntityCode", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CountrySubEntityCode { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("addressLine1", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AddressLine1 { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("addressLine2", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AddressLine2 { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("addressLine3", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AddressLine3 { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("postalCode", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PostalCode { get; set; }
        
        /// <summary>
        /// These lines are stored as a separate list and are not built from the fields above.
        /// Nothing here keeps them in step with AddressLine1-3 or the other parts.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("formattedAddress", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public global::System.Collections.Generic.ICollection<string> FormattedAddress { get; set; }
    
    
        public string ToJson() 
        {
            return global::Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        /// <summary>
        /// Returns null when data is the JSON literal null. A missing key leaves its property null,
        /// while an explicit null value throws a JsonSerializationException.
        /// </summary>
        public static AddressInfo FromJson(string data) 
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<AddressInfo>(data);
        }
    }
}
