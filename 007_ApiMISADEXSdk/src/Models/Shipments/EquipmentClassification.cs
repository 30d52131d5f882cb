/*
 * Classifies transport equipment, each member with a fixed integer and a lower-case wire string;
 * Container is 0, so an unset value reads as Container rather than Unknown, which is 6.
 */
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum EquipmentClassification
    {
        [EnumMember(Value = "container")]
        Container = 0,
        [EnumMember(Value = "truck")]
        Truck = 1,
        [EnumMember(Value = "tank")]
        Tank = 2,
        [EnumMember(Value = "aircraft")]
        Aircraft = 3,
        [EnumMember(Value = "partLoad")]
        Partload = 4,
        [EnumMember(Value = "rail")]
        Rail = 5,
        [EnumMember(Value = "unknown")]
        Unknown = 6,
    }
}
