/*
 * Classifies a location, from an address to a whole country, numbered 0 to 6 with lower-case wire
 * strings; Address is 0, so an unset value reads as Address.
 */
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum LocationType
    {
        [EnumMember(Value = "address")]
        Address = 0,
        [EnumMember(Value = "depot")]
        Depot = 1,
        [EnumMember(Value = "port")]
        Port = 2,
        [EnumMember(Value = "airport")]
        Airport = 3,
        [EnumMember(Value = "hub")]
        Hub = 4,
        [EnumMember(Value = "rail")]
        Rail = 5,
        [EnumMember(Value = "country")]
        Country = 6,
    }
}
