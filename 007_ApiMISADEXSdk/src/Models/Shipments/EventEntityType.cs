/*
 * Names the kinds of record an event can concern. Numbers run 1 to 7 and then jump to 10 for
 * Document, so 8 and 9 match no member. The same names in TemplateVariableResourceType carry other
 * numbers, for example Invoice is 2 here but 0 there, so casting between the two by integer gives
 * the wrong member.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum EventEntityType
    {
        [Description("Shipment")][EnumMember(Value = "shipment")]
        Shipment = 1,
        [Description("Invoice")][EnumMember(Value = "invoice")]
        Invoice = 2,
        [Description("Quote")][EnumMember(Value = "quote")]
        Quote = 3,
        [Description("Emission")][EnumMember(Value = "emission")]
        Emission = 4,
        [Description("user")][EnumMember(Value = "user")]
        User = 5,
        [Description("payment")][EnumMember(Value = "payment")]
        Payment = 6,
        [Description("party")][EnumMember(Value = "party")]
        Party = 7,
        [Description("document")][EnumMember(Value = "document")]
        Document = 10,
    }
}
