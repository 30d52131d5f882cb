/*
 * Location states: five carry wire strings and are numbered 0 to 4, and seven aliases reuse those
 * numbers without any string of their own. Member and wire names differ, as ConfirmedArrived
 * travels as delivered.
 */
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum LocationStatus
    {
        [EnumMember(Value = "notInvolved")]
        NotInvolved = 0,
        [EnumMember(Value = "noActualDates")]
        NoActualDates = 1,
        [EnumMember(Value = "arrived")]
        ConfirmedArrivedNotDeparted = 2,
        [EnumMember(Value = "departed")]
        ConfirmedDeparted = 3,
        [EnumMember(Value = "delivered")]
        ConfirmedArrived = 4,
        // The app's names for the same states: an arrival counts from "arrived", a departure from "departed".
        Planned = NoActualDates,
        /// <summary>
        /// Three aliases share 2 with ConfirmedArrivedNotDeparted, so Sending == Actual is true,
        /// and ToString on a shared value need not return any particular one of its names.
        /// </summary>
        KnownByProvider = ConfirmedArrivedNotDeparted,
        Sending = ConfirmedArrivedNotDeparted,
        Actual = ConfirmedArrivedNotDeparted,
        Confirmed = ConfirmedDeparted,
        Loaded = ConfirmedDeparted,
        Delivered = ConfirmedArrived
    }
}
