/*
 * Three leg states numbered 1 to 3, so a default 0 is none of them.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum LegStatus
    {
        [Description("Planned")][EnumMember(Value = "planned")]
        Planned = 1,
        [Description("Active")][EnumMember(Value = "active")]
        Active = 2,
        [Description("Completed")][EnumMember(Value = "completed")]
        Completed = 3,
    }
}
