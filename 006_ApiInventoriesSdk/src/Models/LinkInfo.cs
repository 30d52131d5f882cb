/*
 * Represents a hypermedia link as a target plus a relation name. The summary and party models use
 * it as their _links property.
 */
namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public class LinkInfo 
    {
        [global::Newtonsoft.Json.JsonPropertyAttribute("href", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Href { get; set; }
        
        /// <summary>
        /// Rel starts as "self", so a new instance, or JSON without a rel key, keeps "self". ToJson
        /// therefore writes it unless it is set to null, while a "rel": null in the input throws.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("rel", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Rel { get; set; } = "self";
    
        public string ToJson() 
        {
            return global::Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        public static LinkInfo FromJson(string data) 
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<LinkInfo>(data);
        }
    }
}
