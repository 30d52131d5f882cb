/*
 * Pairs a reference string with the ShipmentRoleEnum role it belongs to; the inbound and outbound
 * shipment summaries carry lists of these.
 */
namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public class ReferenceInfo 
    {
        [global::Newtonsoft.Json.JsonPropertyAttribute("reference", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Reference { get; set; }
        
        /// <summary>
        /// The role is written as its enum name. An unrecognised name in the input makes
        /// deserialization throw rather than fall back to a default. A missing role key leaves
        /// default(ShipmentRoleEnum).
        /// </summary>
        [global::Newtonsoft.Json.JsonConverter(typeof(global::Newtonsoft.Json.Converters.StringEnumConverter))]
        [global::Newtonsoft.Json.JsonPropertyAttribute("role", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public ShipmentRoleEnum Role { get; set; }
    
    
        public string ToJson() 
        {
            return global::Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        public static ReferenceInfo FromJson(string data) 
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<ReferenceInfo>(data);
        }
    }
}
