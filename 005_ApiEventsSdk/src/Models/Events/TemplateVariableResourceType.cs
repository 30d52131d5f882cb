/*
 * Names the kinds of resource a template variable can refer to, each with a lowercase wire string
 * and a capitalised description, numbered in sequence from zero.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Api.Events.Sdk.Models.Events
{
    public enum TemplateVariableResourceType
    {
        /// <summary>
        /// Invoice has the value 0, so a TemplateVariableResourceType field that is never set reads
        /// as Invoice rather than as no resource.
        /// </summary>
        [EnumMember(Value = "invoice")]
        [Description("Invoice")]
        Invoice = 0,

        [EnumMember(Value = "shipment")]
        [Description("Shipment")]
        Shipment = 1,

        [EnumMember(Value = "emission")]
        [Description("Emission")]
        Emission = 2,

        [EnumMember(Value = "user")]
        [Description("User")]
        User = 3,

        [EnumMember(Value = "quote")]
        [Description("Quote")]
        Quote = 4,

        [EnumMember(Value = "payment")]
        [Description("Payment")]
        Payment = 5,

        [EnumMember(Value = "document")]
        [Description("Document")]
        Document = 6,
    }
}
