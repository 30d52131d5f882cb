/*
 * Summarises a party record in JSON: a self link, numeric id, product codes, name, map coordinates
 * and a full postal address, round-tripped with ToJson and FromJson.
 */
namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public class PartySummary 
    {
        [global::Newtonsoft.Json.JsonPropertyAttribute("_links", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public LinkInfo _links { get; set; }
        
        /// <summary>
        /// Id is an int, unlike the long ids of the inventory, lot and shipment summaries. An id
        /// above int.MaxValue (2147483647) therefore fails to deserialize here.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("id", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Id { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("productCodes", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public global::System.Collections.Generic.ICollection<ProductCodeInfo> ProductCodes { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("name", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }
        
        /// <summary>
        /// Coordinates and Address are nested objects that use their own attributes. Each is
        /// omitted from ToJson output when null, and an explicit null for either in the input
        /// throws.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("coordinates", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public CoordinateInfo Coordinates { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("address", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public AddressInfo Address { get; set; }
    
    
        public string ToJson() 
        {
            return global::Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        public static PartySummary FromJson(string data) 
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<PartySummary>(data);
        }
    }
}
