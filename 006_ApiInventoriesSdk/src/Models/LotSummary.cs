/*
 * Summarises one lot in JSON form: a self link, a numeric id, the lot number and vintage as text,
 * total and allocated quantities, and their unit. It holds values only and is moved in and out of
 * JSON with ToJson and FromJson.
 */
namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public class LotSummary 
    {
        [global::Newtonsoft.Json.JsonPropertyAttribute("_links", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public LinkInfo _links { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("id", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public long Id { get; set; }
        
        /// <summary>
        /// Number and Vintage are strings, so values such as leading-zero lot numbers pass through
        /// unchanged.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("number", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Number { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("vintage", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Vintage { get; set; }
        
        /// <summary>
        /// Both quantities are doubles that read as 0 when their keys are missing. They are kept as
        /// received, and nothing checks that QuantityAllocated stays within Quantity.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("quantity", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Quantity { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("quantityAllocated", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public double QuantityAllocated { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("quantityUnit", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string QuantityUnit { get; set; }
    
    
        /// <summary>
        /// Writes compact JSON. _links and the strings are omitted when null, while Id and the
        /// quantities are always written, as 0 when unset.
        /// </summary>
        public string ToJson() 
        {
            return global::Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        public static LotSummary FromJson(string data) 
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<LotSummary>(data);
        }
    }
}
