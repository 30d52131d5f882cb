/*
 * Carries a latitude and longitude pair as JSON numbers and round-trips it with ToJson and
 * FromJson.
 */
namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public class CoordinateInfo 
    {
        /// <summary>
        /// Both values are doubles. A missing key therefore reads as 0, which looks the same as a
        /// real zero coordinate. An explicit null throws, and no range check is applied to either
        /// value.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("latitude", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Latitude { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("longitude", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Longitude { get; set; }
    
    
        public string ToJson() 
        {
            return global::Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        public static CoordinateInfo FromJson(string data) 
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<CoordinateInfo>(data);
        }
    }
}
