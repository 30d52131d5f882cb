namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public enum SortByLotsEnum
    {
        [System.Runtime.Serialization.EnumMember(Value = @"default")]
        Default = 0,
    
        [System.Runtime.Serialization.EnumMember(Value = @"number_ascending")]
        Number_ascending = 1,
    
        [System.Runtime.Serialization.EnumMember(Value = @"number_descending")]
        Number_descending = 2,
    
        [System.Runtime.Serialization.EnumMember(Value = @"vintage_ascending")]
        Vintage_ascending = 3,
    
        [System.Runtime.Serialization.EnumMember(Value = @"vintage_descending")]
        Vintage_descending = 4,
    
        [System.Runtime.Serialization.EnumMember(Value = @"quantity_ascending")]
        Quantity_ascending = 5,
    
        [System.Runtime.Serialization.EnumMember(Value = @"quantity_descending")]
        Quantity_descending = 6,
    
        [System.Runtime.Serialization.EnumMember(Value = @"quantityAllocated_ascending")]
        QuantityAllocated_ascending = 7,
    
        [System.Runtime.Serialization.EnumMember(Value = @"quantityAllocated_descending")]
        QuantityAllocated_descending = 8,
    
    }
}
