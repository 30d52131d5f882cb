/*
 * Transport modes numbered 0 to 8 with camel-case wire strings; Unknown is 0, so an unset value
 * reads as Unknown. The numbers do not line up with EquipmentClassification: Truck is 3 here but 1
 * there.
 */
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum Modality
    {
        [EnumMember(Value = "unknown")]
        Unknown = 0,
        [EnumMember(Value = "maritime")]
        Maritime = 1,
        [EnumMember(Value = "train")]
        Train = 2,
        [EnumMember(Value = "truck")]
        Truck = 3,
        [EnumMember(Value = "air")]
        Air = 4,
        [EnumMember(Value = "mail")]
        Mail = 5,
        [EnumMember(Value = "multimodal")]
        Multimodal = 6,
        [EnumMember(Value = "fixedTransport")]
        FixedTransport = 7,
        [EnumMember(Value = "inlandWater")]
        InlandWater = 8,
    }
}
