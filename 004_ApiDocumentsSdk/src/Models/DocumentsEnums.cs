using System.Runtime.Serialization;

namespace Api.Documents.Sdk.Models
{
    /// <summary>
    /// What a document belongs to; the members follow the reference kinds DocumentsFilter can query on.
    /// </summary>
    public enum RelatesToEnum
    {
        [EnumMember(Value = @"quote")]
        Quote = 0,

        [EnumMember(Value = @"shipment")]
        Shipment = 1,

        [EnumMember(Value = @"service")]
        Service = 2,

        [EnumMember(Value = @"invoice")]
        Invoice = 3,
    }

    /// <summary>
    /// Where a document reference comes from. No caller or payload names a member, so none is defined
    /// and a value travels as its number.
    /// </summary>
    public enum SourceEnum
    {
    }
}
