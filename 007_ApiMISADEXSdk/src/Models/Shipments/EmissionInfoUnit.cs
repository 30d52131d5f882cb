/*
 * Names the units in which emission and energy figures can be stated. They range from absolute
 * amounts such as megajoules, tons and kilograms to intensities per tonne-kilometre and per
 * TEU-kilometre. Each member pairs a fixed integer, starting at 1, with a camel-case wire string
 * and a Description label. No member is 0, so a default or unset value matches no named unit.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public enum EmissionInfoUnit
    {
        [Description("MegaJoule")][EnumMember(Value = "megaJoule")]
        MegaJoule = 1,

        [Description("Kilowatthours")][EnumMember(Value = "kiloWattHours")]
        KiloWattHours = 2,

        [Description("PetrolEquivalents")][EnumMember(Value = "petrolEquivalents")]
        PetrolEquivalents = 3,

        [Description("Kilometers")][EnumMember(Value = "kiloMeters")]
        KiloMeters = 4,

        [Description("Tons")][EnumMember(Value = "tons")]
        Tons = 5,

        [Description("Kilogramme")][EnumMember(Value = "kiloGramme")]
        KiloGramme = 6,

        [Description("TonsPerTonsKm")][EnumMember(Value = "tonsPerTonsKm")]
        TonsPerTonsKm = 7,

        [Description("KilogrammePerTonsKm")][EnumMember(Value = "kiloGrammePerTonsKm")]
        KiloGrammePerTonsKm = 8,

        [Description("MegaJoulePerTonsKm")][EnumMember(Value = "megaJoulePerTonsKm")]
        MegaJoulePerTonsKm = 9,
        
        /// <summary>
        /// The TEU-based intensities take 10 to 12 and GrammePerTonsKm comes last as 13, so the
        /// next free number is 14.
        /// </summary>
        [Description("TonsPerTEUKm")][EnumMember(Value = "tonsPerTEUKm")]
        TonsPerTEUKm = 10,

        [Description("KilogrammePerTEUKm")][EnumMember(Value = "kilogrammePerTEUKm")]
        KilogrammePerTEUKm = 11,

        [Description("MegaJoulePerTEUKm")][EnumMember(Value = "megaJoulePerTEUKm")]
        MegaJoulePerTEUKm = 12,

        [Description("GrammePerTonsKm")][EnumMember(Value = "grammePerTonsKm")]
        GrammePerTonsKm = 13,
    }
}
