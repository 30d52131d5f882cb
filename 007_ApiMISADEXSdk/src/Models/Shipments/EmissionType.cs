/*
 * Names the kinds of emission a figure can describe, each with a lower-case wire string;
 * NotAvailable is 0, so an unset value reads as NotAvailable.
 */
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum EmissionType
    {
        [EnumMember(Value = "notAvailable")]
        NotAvailable = 0,
        [EnumMember(Value = "co2e")]
        CO2e = 1,
        /// <summary>
        /// Listed second but numbered 7, after PM10's 6, so the listing order here is not the
        /// numeric order.
        /// </summary>
        [EnumMember(Value = "energyConsumption")]
        Energyconsumption = 7,
        [EnumMember(Value = "co2")]
        CO2 = 2,
        [EnumMember(Value = "so2")]
        SO2 = 3,
        [EnumMember(Value = "nox")]
        NOX = 4,
        [EnumMember(Value = "nmhc")]
        NMHC = 5,
        [EnumMember(Value = "pm10")]
        PM10 = 6,
    }
}
