namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public enum InventoryPartyRoleEnum
    {
        [System.Runtime.Serialization.EnumMember(Value = @"principal")]
        Principal = 0,
    
        [System.Runtime.Serialization.EnumMember(Value = @"location")]
        Location = 1,
    
        [System.Runtime.Serialization.EnumMember(Value = @"owner")]
        Owner = 2,
    
        [System.Runtime.Serialization.EnumMember(Value = @"soldBy")]
        SoldBy = 3,
    
    }
}
