/*
 * Maps each event kind to a fixed integer, a lowercase wire string and a readable description. It
 * covers shipment departure and arrival milestones, plus invoice, password, payment, party, flow
 * authorisation, document and shipment comment events. Members are grouped by topic rather than by
 * number, so every integer value is set explicitly and the values jump around.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Api.Events.Sdk.Models.Events
{
    public enum EventTypeCode
    {
        /// <summary>
        /// Zero is the default for any EventTypeCode field that is not given a value, so such a
        /// field holds this member. It carries no EnumMember or Description attribute, so it has no
        /// wire string or description of its own.
        /// </summary>
        uncastable = 0,

        /// <summary>
        /// The EnumMember string is what DataContract-style serializers write and read, and here it
        /// matches the member name in every member. The integer is what a numeric cast or numeric
        /// storage uses, so changing either the string or the number breaks data already saved in
        /// that form.
        /// </summary>
        [EnumMember(Value = "shpsupdepcnf")]
        [Description("Confirm Departure ship from location")]
        shpsupdepcnf = 2,

        [EnumMember(Value = "shpprtdepcnf")]
        [Description("Confirm Departure port of loading")]
        shpprtdepcnf = 4,

        [EnumMember(Value = "shpairdepcnf")]
        [Description("Confirm Departure airport")]
        shpairdepcnf = 14,

        [EnumMember(Value = "shpsupdeppln")]
        [Description("Planned Departure ship from location")]
        shpsupdeppln = 1,

        [EnumMember(Value = "shpprtdeppln")]
        [Description("Planned Departure port of loading")]
        shpprtdeppln = 3,

        /// <summary>
        /// No member has the value 9, 10, 12 or 16, so casting one of those integers gives an
        /// EventTypeCode that matches no name and that Enum.IsDefined rejects. A new member needs a
        /// number not already used, such as one of these gaps or 40 and above.
        /// </summary>
        [EnumMember(Value = "shpairdeppln")]
        [Description("Planned Departure airport")]
        shpairdeppln = 11,

        [EnumMember(Value = "shpcusarrcnf")]
        [Description("Confirm Arrival ship to location")]
        shpcusarrcnf = 8,

        [EnumMember(Value = "shpprtarrcnf")]
        [Description("Confirm Arrival port of discharge")]
        shpprtarrcnf = 6,

        [EnumMember(Value = "shpairarrcnf")]
        [Description("Confirm Arrival airport")]
        shpairarrcnf = 15,

        [EnumMember(Value = "shpcusarrpln")]
        [Description("Planned Arrival ship to location")]
        shpcusarrpln = 7,

        [EnumMember(Value = "shpprtarrpln")]
        [Description("Planned Arrival port of discharge")]
        shpprtarrpln = 5,

        [EnumMember(Value = "shpairarrpln")]
        [Description("Planned Arrival airport")]
        shpairarrpln = 13,

        [EnumMember(Value = "shpprtarrplndel")]
        [Description("Changed planned arrival port of discharge (delayed)")]
        shpprtarrplndel = 18,

        [EnumMember(Value = "shpprtarrplnupd")]
        [Description("Changed planned arrival port of discharge (updated)")]
        shpprtarrplnupd = 19,

        [EnumMember(Value = "shpprtarrcnfdel")]
        [Description("Actual arrival port of discharge (delayed)")]
        shpprtarrcnfdel = 22,

        [EnumMember(Value = "shpcusarrplndel")]
        [Description("Changed planned arrival ship to location (delayed)")]
        shpcusarrplndel = 20,

        [EnumMember(Value = "shpcusarrplnupd")]
        [Description("Changed planned arrival ship to location (updated)")]
        shpcusarrplnupd = 21,

        [EnumMember(Value = "shpcusarrcnfdel")]
        [Description("Actual arrival ship to location (delayed)")]
        shpcusarrcnfdel = 23,

        [EnumMember(Value = "shpprtarrdue")]
        [Description("Due to arrive port of discharge")]
        shpprtarrdue = 24,

        /// <summary>
        /// The non-shipment events from here on use 17 and 25 to 39 in no particular order. C#
        /// accepts two members with the same number, and they would then be indistinguishable, so
        /// check every existing value before adding one.
        /// </summary>
        [EnumMember(Value = "invnew")]
        [Description("New invoice")]
        invnew = 25,

        [EnumMember(Value = "invovd")]
        [Description("Invoice overdue for payment")]
        invovd = 26,

        [EnumMember(Value = "pwdreq")]
        [Description("User request for new password")]
        pwdreq = 27,

        [EnumMember(Value = "pwdcon")]
        [Description("New password confirmation")]
        pwdcon = 28,

        [EnumMember(Value = "reqemi")]
        [Description("Request emission")]
        reqemi = 17,

        [EnumMember(Value = "paysuc")]
        [Description("Payment succesfull")]
        paysuc = 29,

        [EnumMember(Value = "shrrsc")]
        [Description("Share a resource")]
        shrrsc = 39,

        [EnumMember(Value = "docupl")]
        [Description("Document uploaded")]
        docupl = 36,

        [EnumMember(Value = "ptyupd")]
        [Description("Party updated")]
        ptyupd = 30,

        [EnumMember(Value = "ptyins")]
        [Description("Party inserted")]
        ptyins = 31,

        [EnumMember(Value = "ptydlt")]
        [Description("Party deleted")]
        ptydlt = 32,

        [EnumMember(Value = "usoaupd")]
        [Description("Flow Authorisation updated")]
        usoaupd = 33,

        [EnumMember(Value = "usoains")]
        [Description("Flow Authorisation inserted")]
        usoains = 34,

        [EnumMember(Value = "usoadel")]
        [Description("Flow Authorisation deleted")]
        usoadel = 35,

        [EnumMember(Value = "shprdy")]
        [Description("Shipment marked as ready")]
        shprdy = 37,

        [EnumMember(Value = "shpnewcmt")]
        [Description("New comment on a shipment")]
        shpnewcmt = 38,
    }

}
