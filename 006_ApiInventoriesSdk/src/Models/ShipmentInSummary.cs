/*
 * Summarises an inbound shipment in JSON: a self link, id, reference list, expected receipt date,
 * supplier, ordered and in-transit quantities, volume and unit. ShipmentOutSummary has the same
 * layout for outbound shipments, with a required ship date, distributor and allocated quantity in
 * place of the inbound fields. Both are moved through ToJson and FromJson.
 */
namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public class ShipmentInSummary 
    {
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("_links", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public LinkInfo _links { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("id", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public long Id { get; set; }
        
        /// <summary>
        /// Each reference carries its own ShipmentRoleEnum role, so references with different roles
        /// can share one list. The list stays null when the key is missing.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("references", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public global::System.Collections.Generic.ICollection<ReferenceInfo> References { get; set; }
        
        /// <summary>
        /// Unlike the other properties, this one uses Required.Default. An absent date and an
        /// explicit null both leave it null, and ToJson omits it when null. Dates are read and
        /// written in Newtonsoft's default ISO 8601 form.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("expectedReceiptDate", Required=global::Newtonsoft.Json.Required.Default, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<global::System.DateTime> ExpectedReceiptDate { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("supplier", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Supplier { get; set; }
        
        /// <summary>
        /// The two quantities are independent doubles kept as received. Nothing checks
        /// QuantityInTransit against QuantityOrderedIn, and missing keys read as 0.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("quantityOrderedIn", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public double QuantityOrderedIn { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("quantityInTransit", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public double QuantityInTransit { get; set; }
        
        /// <summary>
        /// Volume is a string, so its format is not checked or converted here.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("volume", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Volume { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("quantityUnit", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuantityUnit { get; set; }
    
    
        public string ToJson() 
        {
            return global::Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        public static ShipmentInSummary FromJson(string data) 
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<ShipmentInSummary>(data);
        }
    }
}
