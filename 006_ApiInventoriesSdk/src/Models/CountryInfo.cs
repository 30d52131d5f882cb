/*
 * Pairs a country name with its code for JSON exchange; InventorySummary uses it for the warehouse
 * country.
 */
namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public class CountryInfo 
    {
        /// <summary>
        /// The name and the code are independent strings. Either may be missing from the JSON,
        /// leaving it null, while the other is still kept. Nothing checks that the two refer to the
        /// same country.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("countryName", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CountryName { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("countryCode", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CountryCode { get; set; }
    
    
        public string ToJson() 
        {
            return global::Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        public static CountryInfo FromJson(string data) 
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<CountryInfo>(data);
        }
    }
}
