/*
 * Summarises an outbound shipment in JSON: a self link, id, reference list, required ship date,
 * distributor, ordered-out and allocated quantities, volume and unit, moved through ToJson and
 * FromJson.
 */
namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public class ShipmentOutSummary 
    {
        [global::Newtonsoft.Json.JsonPropertyAttribute("_links", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public LinkInfo _links { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("id", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public long Id { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("references", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public global::System.Collections.Generic.ICollection<ReferenceInfo> References { get; set; }
        
        /// <summary>
        /// Required.Default lets the date be absent or an explicit null, and both leave it null. A
        /// null date is then left out of ToJson output.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("requiredShipDate", Required=global::Newtonsoft.Json.Required.Default, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<global::System.DateTime> RequiredShipDate { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("distributor", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Distributor { get; set; }
        
        /// <summary>
        /// QuantityOrderedOut and QuantityAllocated are separate doubles with no check between
        /// them. For example, 50 ordered with 80 allocated is accepted as is, and missing keys read
        /// as 0.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("quantityOrderedOut", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public double QuantityOrderedOut { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("quantityAllocated", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public double QuantityAllocated { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("volume", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Volume { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("quantityUnit", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuantityUnit { get; set; }
    
    
        /// <summary>
        /// Produces compact JSON. Null strings, a null date and a null reference list are left out,
        /// while Id and the quantities are always present, as 0 when unset.
        /// </summary>
        public string ToJson() 
        {
            return global::Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        public static ShipmentOutSummary FromJson(string data) 
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<ShipmentOutSummary>(data);
        }
    }
}
