using System.ComponentModel;
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Invoices
{
    /// <summary>
    /// Type of the invoice
    /// </summary>
    public enum InvoiceType
    {
        /// <summary>
        /// Invoice
        /// </summary>
        [EnumMember(Value = "invoice")]
        [Description("Invoice")]
        Invoice = 1,
        /// <summary>
        /// CreditNote
        /// </summary>
        [EnumMember(Value = "creditNote")]
        [Description("Credit Note")]
        CreditNote = 2,
    }

    /// <summary>
    /// Invoice status
    /// </summary>
    public enum InvoiceStatusInfo
    {
        /// <summary>
        /// Overdue
        /// </summary>
        [EnumMember(Value = "overdue")]
        [Description("Overdue")]
        Overdue = 1,
        /// <summary>
        /// Open
        /// </summary>
        [EnumMember(Value = "open")]
        [Description("Open")]
        Open = 2,
        /// <summary>
        /// Paid
        /// </summary>
        [EnumMember(Value = "paid")]
        [Description("Paid")]
        Paid = 3,
        /// <summary>
        /// Processing
        /// </summary>
        [EnumMember(Value = "processing")]
        [Description("Processing")]
        Processing = 4,
    }

    /// <summary>
    /// Identifies the Party function.
    /// </summary>
    public enum PartyRole
    {
        /// <summary>
        /// Agent
        /// </summary>
        [EnumMember(Value = "agent")]
        [Description("Agent")]
        Agent = 0,
        /// <summary>
        /// Carrier
        /// </summary>
        [EnumMember(Value = "carrier")]
        [Description("Carrier")]
        Carrier = 1,
        /// <summary>
        /// Sold To
        /// </summary>
        [EnumMember(Value = "soldTo")]
        [Description("Sold To")]
        SoldTo = 2,
        /// <summary>
        /// Ship From
        /// </summary>
        [EnumMember(Value = "shipFrom")]
        [Description("Ship From")]
        ShipFrom = 3,
        /// <summary>
        /// Notify Party
        /// </summary>
        [EnumMember(Value = "notifyParty")]
        [Description("Notify Party")]
        NotifyParty = 4,
        /// <summary>
        /// Other Party
        /// </summary>
        [EnumMember(Value = "otherParty")]
        [Description("Other Party")]
        OtherParty = 5,
        /// <summary>
        /// Service Provider
        /// </summary>
        [EnumMember(Value = "serviceProvider")]
        [Description("Service Provider")]
        ServiceProvider = 6,
        /// <summary>
        /// Sold By
        /// </summary>
        [EnumMember(Value = "soldBy")]
        [Description("Sold By")]
        SoldBy = 7,
        /// <summary>
        /// Ship To
        /// </summary>
        [EnumMember(Value = "shipTo")]
        [Description("Ship To")]
        ShipTo = 8,
        /// <summary>
        /// Service Customer
        /// </summary>
        [EnumMember(Value = "serviceCustomer")]
        [Description("Service Customer")]
        ServiceCustomer = 9,
    }
}
