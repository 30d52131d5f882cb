/*
 * Describes one inventory record in JSON: a numeric id, product codes tagged with party roles, a
 * description, quantity figures with their unit, a volume and an HS code. It shares the id,
 * product-code, description, quantity and volume fields with InventorySummary. It has no link,
 * warehouse or party fields and adds HsCode. Instances are read and written through ToJson and
 * FromJson.
 */
namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public class Inventory 
    {
        /// <summary>
        /// Id is a long and defaults to 0 when the key is missing. So 0 means either that no id was
        /// sent or that the id really is 0.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("id", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public long Id { get; set; }
        
        /// <summary>
        /// Each entry pairs a code with an InventoryPartyRoleEnum role, so one record can carry a
        /// different code per role. The collection stays null when the key is missing.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("productCodes", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public global::System.Collections.Generic.ICollection<ProductCodeInfo> ProductCodes { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("description", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Description { get; set; }

        /// <summary>
        /// The quantity figures are stored as received, and none is computed from the others. For
        /// example, Quantity is not checked against QuantityAvailable plus QuantityAllocated. As
        /// doubles, each reads as 0 when its key is missing, and each throws on an explicit null.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("quantity", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Quantity { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("quantityAvailable", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public double QuantityAvailable { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("quantityAllocated", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public double QuantityAllocated { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("quantityOrderedIn", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public double QuantityOrderedIn { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("quantityOrderedOut", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public double QuantityOrderedOut { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("quantityUnit", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuantityUnit { get; set; }
        
        /// <summary>
        /// Volume is text rather than a number, so any unit or formatting stays inside the string
        /// and is not interpreted here.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("volume", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Volume { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("hsCode", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string HsCode { get; set; }
    
    
        public string ToJson() 
        {
            return global::Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        public static Inventory FromJson(string data) 
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<Inventory>(data);
        }
    }
}
