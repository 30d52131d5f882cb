/*
 * Carries paging metadata for a list result: totals, flags for adjacent pages, the item count on
 * this page, the page number and the page size, round-tripped with ToJson and FromJson.
 */
namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public class PagingInfo 
    {
        /// <summary>
        /// All values are stored exactly as received, and none is derived from another. For
        /// example, TotalPages is not recomputed from TotalItems and PageSize, although 45 items at
        /// size 20 would give 3. HasNextPage is not compared with PageNumber either.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("totalItems", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public int TotalItems { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("totalPages", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public int TotalPages { get; set; }
        
        /// <summary>
        /// Booleans default to false when the key is missing, so an absent hasNextPage reads the
        /// same as an explicit false.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("hasPreviousPage", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool HasPreviousPage { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("hasNextPage", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool HasNextPage { get; set; }
        
        /// <summary>
        /// Missing int keys read as 0, so a PageSize of 0 can mean the value was not sent. A number
        /// outside the int range fails to deserialize.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("itemsOnPage", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public int ItemsOnPage { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("pageNumber", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public int PageNumber { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("pageSize", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public int PageSize { get; set; }
    
    
        public string ToJson() 
        {
            return global::Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        public static PagingInfo FromJson(string data) 
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<PagingInfo>(data);
        }
    }
}
