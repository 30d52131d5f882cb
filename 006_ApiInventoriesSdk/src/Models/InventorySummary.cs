/*
 * Describes an inventory record with a self link, id, product codes, description, quantity
 * figures, volume, warehouse name and country, and principal, owner and seller names. ToJson and
 * FromJson round-trip it through Newtonsoft.Json. Its static constructor also builds a
 * property-overriding type descriptor for this class. It attaches a CsvIgnoreAttribute to the
 * _links property through that descriptor instead of declaring it on the property, and leaves the
 * JSON attributes unchanged.
 */
namespace Api.Inventories.Sdk.Models
{
    using System = global::System;
    using Api.Common.Sdk.Models;

    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public class InventorySummary 
    {
        /// <summary>
        /// The type here is this namespace's LinkInfo. Members of the enclosing namespace are found
        /// before types brought in by the using directive for Api.Common.Sdk.Models.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("_links", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public LinkInfo _links { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("id", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public long Id { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("productCodes", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public global::System.Collections.Generic.ICollection<ProductCodeInfo> ProductCodes { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("description", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Description { get; set; }
        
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
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("volume", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Volume { get; set; }
        
        /// <summary>
        /// Warehouse is a plain name string, while WarehouseCountry is a nested object written as
        /// {"countryName":...,"countryCode":...}. The nested object is omitted from output when
        /// null.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("warehouse", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Warehouse { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("warehouseCountry", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public CountryInfo WarehouseCountry { get; set; }
        
        /// <summary>
        /// Principal, Owner and SoldBy are independent strings. Each may be missing, and each is
        /// dropped from output when null.
        /// </summary>
        [global::Newtonsoft.Json.JsonPropertyAttribute("principal", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Principal { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("owner", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Owner { get; set; }
        
        [global::Newtonsoft.Json.JsonPropertyAttribute("soldBy", Required=global::Newtonsoft.Json.Required.DisallowNull, NullValueHandling=global::Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SoldBy { get; set; }
    
    
        public string ToJson() 
        {
            return global::Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        public static InventorySummary FromJson(string data) 
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<InventorySummary>(data);
        }

        /// <summary>
        /// C# runs a static constructor once, before the first instance is created or any static
        /// member such as FromJson is used. Until then the CsvIgnoreAttribute override below has
        /// not been registered for this type.
        /// </summary>
        static InventorySummary()
        {
            // Creates the descriptor for this type. The two calls below must act on this same
            // instance for the override to be included.
            var propertyDescriptor = PropertyOverridingTypeDescriptor<InventorySummary>.Create();

            // The string names the _links property, so renaming that property means changing this
            // string too. The CsvIgnoreAttribute instance is supplied here instead of being
            // declared on the property.
            propertyDescriptor.OverrideProperty("_links", new Api.Common.Sdk.CsvFormatter.CsvIgnoreAttribute());

            // Runs last, after the override has been recorded on the descriptor.
            propertyDescriptor.AddTypeDescriptorProvider();

        }

    }
}
