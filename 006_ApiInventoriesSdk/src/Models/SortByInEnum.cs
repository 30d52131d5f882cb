namespace Api.Inventories.Sdk.Models
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public enum SortByInEnum
    {
        [System.Runtime.Serialization.EnumMember(Value = @"default")]
        Default = 0,
    
        [System.Runtime.Serialization.EnumMember(Value = @"reference_ascending")]
        Reference_ascending = 1,
    
        [System.Runtime.Serialization.EnumMember(Value = @"reference_descending")]
        Reference_descending = 2,
    
        [System.Runtime.Serialization.EnumMember(Value = @"expectedReceiptDate_ascending")]
        ExpectedReceiptDate_ascending = 3,
    
        [System.Runtime.Serialization.EnumMember(Value = @"expectedReceiptDate_descending")]
        ExpectedReceiptDate_descending = 4,
    
    }
}
