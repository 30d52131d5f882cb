namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public enum SortByEnum
    {
        [System.Runtime.Serialization.EnumMember(Value = @"default")]
        Default = 0,
    
        [System.Runtime.Serialization.EnumMember(Value = @"productCode_ascending")]
        ProductCode_ascending = 1,
    
        [System.Runtime.Serialization.EnumMember(Value = @"productCode_descending")]
        ProductCode_descending = 2,
    
        [System.Runtime.Serialization.EnumMember(Value = @"warehouse_ascending")]
        Warehouse_ascending = 3,
    
        [System.Runtime.Serialization.EnumMember(Value = @"warehouse_descending")]
        Warehouse_descending = 4,
    
        [System.Runtime.Serialization.EnumMember(Value = @"warehouseCountryName_ascending")]
        WarehouseCountryName_ascending = 5,
    
        [System.Runtime.Serialization.EnumMember(Value = @"warehouseCountryName_descending")]
        WarehouseCountryName_descending = 6,
    
        [System.Runtime.Serialization.EnumMember(Value = @"principal_ascending")]
        Principal_ascending = 7,
    
        [System.Runtime.Serialization.EnumMember(Value = @"principal_descending")]
        Principal_descending = 8,
    
        [System.Runtime.Serialization.EnumMember(Value = @"owner_ascending")]
        Owner_ascending = 9,
    
        [System.Runtime.Serialization.EnumMember(Value = @"owner_descending")]
        Owner_descending = 10,
    
        [System.Runtime.Serialization.EnumMember(Value = @"soldBy_ascending")]
        SoldBy_ascending = 11,
    
        [System.Runtime.Serialization.EnumMember(Value = @"soldBy_descending")]
        SoldBy_descending = 12,
    
        [System.Runtime.Serialization.EnumMember(Value = @"quantity_ascending")]
        Quantity_ascending = 13,
    
        [System.Runtime.Serialization.EnumMember(Value = @"quantity_descending")]
        Quantity_descending = 14,
    
        [System.Runtime.Serialization.EnumMember(Value = @"quantityAllocated_ascending")]
        QuantityAllocated_ascending = 15,
    
        [System.Runtime.Serialization.EnumMember(Value = @"quantityAllocated_descending")]
        QuantityAllocated_descending = 16,
    
        [System.Runtime.Serialization.EnumMember(Value = @"quantityOrderedIn_ascending")]
        QuantityOrderedIn_ascending = 17,
    
        [System.Runtime.Serialization.EnumMember(Value = @"quantityOrderedIn_descending")]
        QuantityOrderedIn_descending = 18,
    
        [System.Runtime.Serialization.EnumMember(Value = @"quantityOrderedOut_ascending")]
        QuantityOrderedOut_ascending = 19,
    
        [System.Runtime.Serialization.EnumMember(Value = @"quantityOrderedOut_descending")]
        QuantityOrderedOut_descending = 20,
    
        [System.Runtime.Serialization.EnumMember(Value = @"quantityAvailable_ascending")]
        QuantityAvailable_ascending = 21,
    
        [System.Runtime.Serialization.EnumMember(Value = @"quantityAvailable_descending")]
        QuantityAvailable_descending = 22,
    
    }
}
