/*
 * Lists event codes, each pairing a fixed integer with a wire string and, for the older codes, a
 * Description label. Members are grouped by meaning, not by number, so the integer is the only
 * stable key: moving lines changes nothing, but renumbering a member changes what every stored or
 * transmitted integer means. The integers 9, 10, 12 and 16 name no member.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum EventTypeCode
    {
        /// <summary>
        /// As 0, this is the value of any default or never-assigned EventTypeCode, and it is the
        /// only member with no EnumMember string; Enum.IsDefined still accepts it, so code that
        /// needs a real event must test for it explicitly.
        /// </summary>
        uncastable = 0,

        /// <summary>
        /// The first twelve codes form planned and confirmed pairs for departure and arrival; the
        /// confirmed ones are listed first but are always numbered higher, e.g. this one is 8 and
        /// its planned counterpart below is 7.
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

        [Description("Planned Arrival ship to location")]
        [EnumMember(Value = "shpcusarrpln")]
        shpcusarrpln = 7,

        [Description("Planned Arrival port of discharge")]
        [EnumMember(Value = "shpprtarrpln")]
        shpprtarrpln = 5,

        /// <summary>
        /// The airport pairs break the step of one: arrival is 13 planned and 15 confirmed,
        /// departure 11 and 14, so subtracting 1 from a confirmed code gives its planned code only
        /// for the non-airport pairs.
        /// </summary>
        [Description("Planned Arrival airport")]
        [EnumMember(Value = "shpairarrpln")]
        shpairarrpln = 13,

        [Description("Planned Departure ship from location")]
        [EnumMember(Value = "shpsupdeppln")]
        shpsupdeppln = 1,

        [Description("Planned Departure port of loading")]
        [EnumMember(Value = "shpprtdeppln")]
        shpprtdeppln = 3,

        [Description("Planned Departure airport")]
        [EnumMember(Value = "shpairdeppln")]
        shpairdeppln = 11,


        /// <summary>
        /// The delay and update variants take 18 to 23, but not in listing order: this is 18, the
        /// port actual-delay code is 22, and the ship-to-location variants are 20, 21 and 23.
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
        /// Invoice codes take 25 and 26 and password codes 27 and 28, continuing directly from the
        /// 24 above.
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

        /// <summary>
        /// Listed among the 20s but numbered 17, the free number just below the delay block's 18.
        /// </summary>
        [Description("Request emission")]
        [EnumMember(Value = "reqemi")]
        reqemi = 17,

        [Description("Payment succesfull")]
        [EnumMember(Value = "paysuc")]
        paysuc = 29,

        /// <summary>
        /// This is 39 while docupl below is 36, so numbering in this tail again does not follow the
        /// listing; 39 is the highest of the described codes, and the v3 codes start at 40.
        /// </summary>
        [Description("Anonymous payment was succesfull")]
        [EnumMember(Value = "paysucano")]
        paysucano = 39,

        [Description("Document uploaded")]
        [EnumMember(Value = "docupl")]
        docupl = 36,

        /// <summary>
        /// Party and flow authorisation codes take the consecutive runs 30 to 32 and 33 to 35, each
        /// in update, insert, delete order.
        /// </summary>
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

        /// <summary>
        /// 37 and 38 fill the gap between the flow authorisation block's 35 and paysucano's 39.
        /// </summary>
        [Description("Shipment marked as ready")]
        [EnumMember(Value = "shprdy")]
        shprdy = 37,

        [Description("New comment on a shipment")]
        [EnumMember(Value = "shpnewcmt")]
        shpnewcmt = 38,

        // Codes of the v3 event feed (wire name = member name, like the codes above)
        [EnumMember(Value = "MilestoneV3_EmptyEquipmentPickup")]
        MilestoneV3_EmptyEquipmentPickup = 40,
        /// <summary>
        /// The v3 codes carry no Description and are numbered consecutively from 40 in listing
        /// order, ending at 58, so the next free number is 59.
        /// </summary>
        [EnumMember(Value = "MilestoneV3_EmptyEquipmentPickupScheduled")]
        MilestoneV3_EmptyEquipmentPickupScheduled = 41,
        [EnumMember(Value = "MilestoneV3_FullEquipmentReadyForPickupByOwnerContainerHaulier")]
        MilestoneV3_FullEquipmentReadyForPickupByOwnerContainerHaulier = 42,
        [EnumMember(Value = "MilestoneV3_FullEquipmentReadyForPickupBySoleContainerHaulier")]
        MilestoneV3_FullEquipmentReadyForPickupBySoleContainerHaulier = 43,
        [EnumMember(Value = "MilestoneV3_ContainerUnloadedAtDestination")]
        MilestoneV3_ContainerUnloadedAtDestination = 44,
        [EnumMember(Value = "MilestoneV3_FullEquipmentEmptyDelivery")]
        MilestoneV3_FullEquipmentEmptyDelivery = 45,
        [EnumMember(Value = "MilestoneV3_OriginFullEquipmentDelivery")]
        MilestoneV3_OriginFullEquipmentDelivery = 46,
        [EnumMember(Value = "MilestoneV3_DestinationFullEquipmentPickup")]
        MilestoneV3_DestinationFullEquipmentPickup = 47,
        [EnumMember(Value = "MilestoneV3_NotificationEmptyEquipmentReturn")]
        MilestoneV3_NotificationEmptyEquipmentReturn = 48,
        [EnumMember(Value = "MilestoneV3_NotificationEmptyEquipmentReturnScheduled")]
        MilestoneV3_NotificationEmptyEquipmentReturnScheduled = 49,
        [EnumMember(Value = "MilestoneV3_FullOutbound")]
        MilestoneV3_FullOutbound = 50,
        [EnumMember(Value = "MilestoneV3_InboundLcl")]
        MilestoneV3_InboundLcl = 51,
        [EnumMember(Value = "MilestoneV3_ContainerLoadedIntoVessel")]
        MilestoneV3_ContainerLoadedIntoVessel = 52,
        [EnumMember(Value = "MilestoneV3_AwaitingCustomsClearanceUsingContainerPorts")]
        MilestoneV3_AwaitingCustomsClearanceUsingContainerPorts = 53,
        [EnumMember(Value = "MilestoneV3_FullDelivery")]
        MilestoneV3_FullDelivery = 54,
        [EnumMember(Value = "MilestoneV3_EmptyEquipmentReceive")]
        MilestoneV3_EmptyEquipmentReceive = 55,
        [EnumMember(Value = "MilestoneV3_ContainerDepartureFromAirportOfLoading")]
        MilestoneV3_ContainerDepartureFromAirportOfLoading = 56,
        [EnumMember(Value = "MilestoneV3_ContainerArrivalToPortOfDischarge")]
        MilestoneV3_ContainerArrivalToPortOfDischarge = 57,
        /// <summary>
        /// The only v3 code that begins NotificationV3 rather than MilestoneV3, and the last
        /// member, 58.
        /// </summary>
        [EnumMember(Value = "NotificationV3_EventSummary")]
        NotificationV3_EventSummary = 58
    }
}
