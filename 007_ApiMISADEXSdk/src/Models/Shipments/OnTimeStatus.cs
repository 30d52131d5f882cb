/*
 * Two states, onTime as 0 and late as 1, so an unset value reads as on time.
 */
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum OnTimeStatus
    {
        [EnumMember(Value = "onTime")]
        OnTime = 0,
        [EnumMember(Value = "late")]
        Late = 1,
    }
}
