/*
 * Lists the eleven Incoterms delivery terms, numbered 0 to 10. Each has a three-letter lower-case
 * wire string, such as fob, and a Description giving the full term and the named place it refers
 * to. EXW is 0, so an unset value reads as Ex Works.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum Incoterms
    {
        [Description("Ex Works (named place of delivery)")][EnumMember(Value = "exw")]
        EXW = 0,
        [Description("Free Carrier (named place of delivery)")][EnumMember(Value = "fca")]
        FCA = 1,
        [Description("Carriage Paid To (named place of destination)")][EnumMember(Value = "cpt")]
        CPT = 2,
        [Description("Carriage and Insurance Paid to (named place of destination)")][EnumMember(Value = "cip")]
        CIP = 3,
        /// <summary>
        /// DAT and DAP sit at 4 and 5, between the carriage terms and the port-based terms FAS,
        /// FOB, CFR and CIF at 7 to 10.
        /// </summary>
        [Description("Delivered At Terminal (named terminal at port or place of destination)")][EnumMember(Value = "dat")]
        DAT = 4,
        [Description("Delivered At Place (named place of destination)")][EnumMember(Value = "dap")]
        DAP = 5,
        [Description("Delivered Duty Paid (named place of destination)")][EnumMember(Value = "ddp")]
        DDP = 6,
        [Description("Free Alongside Ship (named port of shipment)")][EnumMember(Value = "fas")]
        FAS = 7,
        [Description("Free on Board (named port of shipment)")][EnumMember(Value = "fob")]
        FOB = 8,
        [Description("Cost and Freight (named port of destination)")][EnumMember(Value = "cfr")]
        CFR = 9,
        [Description("Cost, Insurance & Freight (named port of destination)")][EnumMember(Value = "cif")]
        CIF = 10,
    }
}
