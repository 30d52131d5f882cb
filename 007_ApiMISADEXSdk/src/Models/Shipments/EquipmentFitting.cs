/*
 * Lists equipment fittings; notApplicable is 0, so an unset value reads as notApplicable.
 */
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum EquipmentFitting
    {
        [EnumMember(Value = "notApplicable")]
        notApplicable = 0,
        [EnumMember(Value = "insulation")]
        Insulation = 1,
        [EnumMember(Value = "flexitank")]
        Flexitank = 2,
    }
}
