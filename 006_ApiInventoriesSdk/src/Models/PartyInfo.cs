/*
 * Models a party tied to an inventory record by role, plus Parties, a JSON array of such entries.
 * PartyInfo holds a self link, a role written as its enum name, a name and a country name. Parties
 * derives from Collection<PartyInfo>, so its ToJson and FromJson write and read a plain JSON
 * array.
 */
namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public class PartyInfo 
    {
        [global::Newtonsoft.Json.JsonPropertyAttribute("_links", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public LinkInfo _links { get; set; }
        
        /// <summary>
        /// StringEnumConverter writes Role as the enum member's name instead of its number. Because
        /// Role is a value type, a missing role key leaves default(InventoryPartyRoleEnum).
        /// </summary>
        [global::Newtonsoft.Json.JsonConverter(typeof(global::Newtonsoft.Json.Converters.StringEnumConverter))]
        [global::Newtonsoft.Json.JsonPropertyAttribute("role", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public InventoryPartyRoleEnum Role { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("name", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("countryName", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CountryName { get; set; }
    
    
        public string ToJson() 
        {
            return global::Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        public static PartyInfo FromJson(string data) 
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<PartyInfo>(data);
        }
    }
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public class Parties : global::System.Collections.ObjectModel.Collection<PartyInfo>
    {
        
        public string ToJson() 
        {
            return global::Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        /// <summary>
        /// The data must be a JSON array; a JSON object at the top level fails to deserialize into
        /// this collection.
        /// </summary>
        public static Parties FromJson(string data) 
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<Parties>(data);
        }
    }
}
