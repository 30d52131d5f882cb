/*
 * Seven resource kinds numbered 0 to 6, with wire strings and Description labels. It has no Party
 * member, and its numbers differ from EventEntityType's: Document is 6 here and 10 there.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum TemplateVariableResourceType
    {
        [Description("Invoice")][EnumMember(Value = "invoice")]
        Invoice = 0,
        [Description("Shipment")][EnumMember(Value = "shipment")]
        Shipment = 1,
        [Description("Emission")][EnumMember(Value = "emission")]
        Emission = 2,
        [Description("User")][EnumMember(Value = "user")]
        User = 3,
        [Description("Quote")][EnumMember(Value = "quote")]
        Quote = 4,
        [Description("Payment")][EnumMember(Value = "payment")]
        Payment = 5,
        [Description("Document")][EnumMember(Value = "document")]
        Document = 6,
    }
}
