/*
 * Splits events into exception and normal, numbered from 1, so a default 0 value matches neither
 * category.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum EventCategory
    {
        [Description("Exception")][EnumMember(Value = "exception")]
        Exception = 1,
        [Description("Normal")][EnumMember(Value = "normal")]
        Normal = 2,
    }
}
