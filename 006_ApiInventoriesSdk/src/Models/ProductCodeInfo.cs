/*
 * Ties a product code to the party role it belongs to. The ProductCodes collections of Inventory,
 * InventorySummary and PartySummary hold these pairs.
 */
namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public class ProductCodeInfo 
    {
        [global::Newtonsoft.Json.JsonPropertyAttribute("productCode", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ProductCode { get; set; }
        
        /// <summary>
        /// Role travels as the enum member's name through StringEnumConverter. A missing role key
        /// leaves default(InventoryPartyRoleEnum), which the next ToJson then writes out.
        /// </summary>
        [global::Newtonsoft.Json.JsonConverter(typeof(global::Newtonsoft.Json.Converters.StringEnumConverter))]
        [global::Newtonsoft.Json.JsonPropertyAttribute("role", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public InventoryPartyRoleEnum Role { get; set; }
    
    
        public string ToJson() 
        {
            return global::Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        public static ProductCodeInfo FromJson(string data) 
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<ProductCodeInfo>(data);
        }
    }
}
