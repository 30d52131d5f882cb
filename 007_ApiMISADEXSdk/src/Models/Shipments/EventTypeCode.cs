using System.ComponentModel;
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    /// <summary>
    /// Member names equal their wire names, and numbers follow neither declaration order nor
    /// grouping, so always look up a code by name, never by position.
    /// </summary>
    public enum EventTypeCode
    {
        /// <summary>
        /// Only this member has no EnumMember, so it serialises under its own name and is also the
        /// default value when nothing else matches.
        /// </summary>
        uncastable = 0,

        /// <summary>
        /// The "shp" codes encode place and phase: "cus" ship-to, "sup" ship-from, "prt" port,
        /// "air" airport; "arr" or "dep"; "pln" planned or "cnf" confirmed.
        /// </summary>
        [Description("Confirm Arrival ship to location")]
        [EnumMember(Value = "shpcusarrcnf")]
        shpcusarrcnf = 8,

        [Description("Confirm Arrival port of discharge")]
        [EnumMember(Value = "shpprtarrcnf")]
        shpprtarrcnf = 6,

        [Description("Confirm Arrival airport")]
        [EnumMember(Value = "shpairarrcnf")]
        shpairarrcnf = 15,

        [Description("Confirm Departure ship from location")]
        [EnumMember(Value = "shpsupdepcnf")]
        shpsupdepcnf = 2,

        [Description("Confirm Departure port of loading")]
        [EnumMember(Value = "shpprtdepcnf")]
        shpprtdepcnf = 4,

        [Description("Confirm Departure airport")]
        [EnumMember(Value = "shpairdepcnf")]
        shpairdepcnf = 14,

        /// <summary>
        /// Planned codes hold the lower number of each place pair, e.g. ship-from departure planned
        /// 1 and confirmed 2, port departure 3 and 4.
        /// </summary>
        [Description("Planned Arrival ship to location")]
        [EnumMember(Value = "shpcusarrpln")]
        shpcusarrpln = 7,

        [Description("Planned Arrival port of discharge")]
        [EnumMember(Value = "shpprtarrpln")]
        shpprtarrpln = 5,

        [Description("Planned Arrival airport")]
        [EnumMember(Value = "shpairarrpln")]
        shpairarrpln = 13,

        [Description("Planned Departure ship from location")]
        [EnumMember(Value = "shpsupdeppln")]
        shpsupdeppln = 1,

        [Description("Planned Departure port of loading")]
        [EnumMember(Value = "shpprtdeppln")]
        shpprtdeppln = 3,

        /// <summary>
        /// Airport codes run 11, 13, 14 and 15; 12 and 16 are unused here.
        /// </summary>
        [Description("Planned Departure airport")]
        [EnumMember(Value = "shpairdeppln")]
        shpairdeppln = 11,


        /// <summary>
        /// A "del" or "upd" suffix marks a changed or late variant of the planned or confirmed code
        /// named before it.
        /// </summary>
        [Description("Changed planned arrival port of discharge (delayed)")]
        [EnumMember(Value = "shpprtarrplndel")]
        shpprtarrplndel = 18,

        [Description("Changed planned arrival port of discharge (updated)")]
        [EnumMember(Value = "shpprtarrplnupd")]
        shpprtarrplnupd = 19,


        [Description("Actual arrival port of discharge (delayed)")]
        [EnumMember(Value = "shpprtarrcnfdel")]
        shpprtarrcnfdel = 22,


        [Description("Changed planned arrival ship to location (delayed)")]
        [EnumMember(Value = "shpcusarrplndel")]
        shpcusarrplndel = 20,

        [Description("Changed planned arrival ship to location (updated)")]
        [EnumMember(Value = "shpcusarrplnupd")]
        shpcusarrplnupd = 21,

        [Description("Actual arrival ship to location (delayed)")]
        [EnumMember(Value = "shpcusarrcnfdel")]
        shpcusarrcnfdel = 23,

        [Description("Due to arrive port of discharge")]
        [EnumMember(Value = "shpprtarrdue")]
        shpprtarrdue = 24,

        /// <summary>
        /// From here codes concern invoices, passwords, payments, parties and documents rather than
        /// shipment movements, matching EventEntityType.
        /// </summary>
        [Description("New invoice")]
        [EnumMember(Value = "invnew")]
        invnew = 25,

        [Description("Invoice overdue for payment")]
        [EnumMember(Value = "invovd")]
        invovd = 26,

        [Description("User request for new password")]
        [EnumMember(Value = "pwdreq")]
        pwdreq = 27,

        [Description("New password confirmation")]
        [EnumMember(Value = "pwdcon")]
        pwdcon = 28,

        [Description("Request emission")]
        [EnumMember(Value = "reqemi")]
        reqemi = 17,

        [Description("Payment succesfull")]
        [EnumMember(Value = "paysuc")]
        paysuc = 29,

        /// <summary>
        /// 39 is the highest value and sits after 29 in the list, so the list order says nothing
        /// about the range in use.
        /// </summary>
        [Description("Anonymous payment was succesfull")]
        [EnumMember(Value = "paysucano")]
        paysucano = 39,

        [Description("Document uploaded")]
        [EnumMember(Value = "docupl")]
        docupl = 36,

        [Description("Party updated")]
        [EnumMember(Value = "ptyupd")]
        ptyupd = 30,

        [Description("Party inserted")]
        [EnumMember(Value = "ptyins")]
        ptyins = 31,

        [Description("Party deleted")]
        [EnumMember(Value = "ptydlt")]
        ptydlt = 32,

        [Description("Flow Authorisation updated")]
        [EnumMember(Value = "usoaupd")]
        usoaupd = 33,

        [Description("Flow Authorisation inserted")]
        [EnumMember(Value = "usoains")]
        usoains = 34,

        [Description("Flow Authorisation deleted")]
        [EnumMember(Value = "usoadel")]
        usoadel = 35,

        [Description("Shipment marked as ready")]
        [EnumMember(Value = "shprdy")]
        shprdy = 37,

        [Description("New comment on a shipment")]
        [EnumMember(Value = "shpnewcmt")]
        shpnewcmt = 38

    }
}
