namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public enum ShipmentRoleEnum
    {
        [System.Runtime.Serialization.EnumMember(Value = @"agent")]
        Agent = 0,
    
        [System.Runtime.Serialization.EnumMember(Value = @"carrier")]
        Carrier = 1,
    
        [System.Runtime.Serialization.EnumMember(Value = @"soldTo")]
        SoldTo = 2,
    
        [System.Runtime.Serialization.EnumMember(Value = @"shipFrom")]
        ShipFrom = 3,
    
        [System.Runtime.Serialization.EnumMember(Value = @"notifyParty")]
        NotifyParty = 4,
    
        [System.Runtime.Serialization.EnumMember(Value = @"otherParty")]
        OtherParty = 5,
    
        [System.Runtime.Serialization.EnumMember(Value = @"serviceProvider")]
        ServiceProvider = 6,
    
        [System.Runtime.Serialization.EnumMember(Value = @"soldBy")]
        SoldBy = 7,
    
        [System.Runtime.Serialization.EnumMember(Value = @"shipTo")]
        ShipTo = 8,
    
        [System.Runtime.Serialization.EnumMember(Value = @"serviceCustomer")]
        ServiceCustomer = 9,
    
    }
}
