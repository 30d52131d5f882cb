/*
 * Party roles numbered 0 to 10 with camel-case wire strings. Agent is 0, so an unset role reads as
 * Agent. Paired roles are not adjacent: ShipFrom is 3 but ShipTo 8, SoldTo 2 but SoldBy 7,
 * ServiceProvider 6 but ServiceCustomer 9.
 */
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum PartyRole
    {
        [EnumMember(Value = "agent")]
        Agent = 0,
        [EnumMember(Value = "carrier")]
        Carrier = 1,
        [EnumMember(Value = "soldTo")]
        SoldTo = 2,
        [EnumMember(Value = "shipFrom")]
        ShipFrom = 3,
        [EnumMember(Value = "notifyParty")]
        NotifyParty = 4,
        [EnumMember(Value = "otherParty")]
        OtherParty = 5,
        [EnumMember(Value = "serviceProvider")]
        ServiceProvider = 6,
        [EnumMember(Value = "soldBy")]
        SoldBy = 7,
        [EnumMember(Value = "shipTo")]
        ShipTo = 8,
        [EnumMember(Value = "serviceCustomer")]
        ServiceCustomer = 9,
        [EnumMember(Value = "customer")]
        Customer = 10,
    }
}
