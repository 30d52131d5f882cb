namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public class PagedList_InventorySummary_
    {
        [Newtonsoft.Json.JsonProperty("_pagingInfo", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PagingInfo _pagingInfo { get; set; }
    
        [Newtonsoft.Json.JsonProperty("items", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<InventorySummary> Items { get; set; }
    
        public string ToJson() 
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        public static PagedList_InventorySummary_ FromJson(string data) 
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PagedList_InventorySummary_>(data);
        }
    
    }
}
