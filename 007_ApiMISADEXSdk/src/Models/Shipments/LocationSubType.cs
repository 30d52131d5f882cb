/*
 * Location roles of loading, discharge or transshipment; NotApplicable is 0, so an unset value
 * reads as NotApplicable.
 */
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum LocationSubType
    {
        [EnumMember(Value = "notApplicable")]
        NotApplicable = 0,
        [EnumMember(Value = "loading")]
        Loading = 1,
        [EnumMember(Value = "discharge")]
        Discharge = 2,
        [EnumMember(Value = "transshipment")]
        Transshipment = 3,
    }
}
