/*
 * Measurement systems numbered 0 to 3; Metric is 0, so an unset value reads as metric, while
 * UserDefault is a separate value, 3.
 */
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum Units
    {
        [EnumMember(Value = "metric")]
        Metric = 0,
        [EnumMember(Value = "imperial")]
        Imperial = 1,
        [EnumMember(Value = "imperialUk")]
        ImperialUK = 2,
        [EnumMember(Value = "userDefault")]
        UserDefault = 3,
    }
}
