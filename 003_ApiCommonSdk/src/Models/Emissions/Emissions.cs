/*
 * JSON models for emission results per shipment or leg, and the start and end coordinates for
 * them. Emissions groups several Emission records, each with a unit and two double readings.
 * Numeric properties are not nullable, so keys missing from the JSON leave them at zero.
 */
using Newtonsoft.Json;

namespace Api.Common.Sdk.Models.Emissions
{
    public class Emission
    {
        [JsonProperty("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// The property is bound to the JSON key tankToWell, so that key is read and written, not
        /// the property name.
        /// </summary>
        [JsonProperty("tankToWell")]
        public double TankToWheel { get; set; }

        [JsonProperty("wellToTank")]
        public double WellToTank { get; set; }
    }

    public class Position
    {
        [JsonProperty(PropertyName = "longitude")]
        public double Longitude { get; set; }

        [JsonProperty(PropertyName = "latitude")]
        public double Latitude { get; set; }
    }

    public class Emissions
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("service")]
        public long Service { get; set; }

        [JsonProperty("grossweightTotal")]
        public double GrossweightTotal { get; set; }

        [JsonProperty("modeCode")]
        public long ModeCode { get; set; }

        [JsonProperty("teu")]
        public long Teu { get; set; }

        [JsonProperty("shipmentCount")]
        public long ShipmentCount { get; set; }

        [JsonProperty("flag")]
        public string Flag { get; set; }

        [JsonProperty("primaryEnergy")]
        public Emission PrimaryEnergy { get; set; }

        [JsonProperty("carbonDioxide")]
        public Emission CarbonDioxide { get; set; }

        [JsonProperty("nitrogenOxides")]
        public Emission NitrogenOxides { get; set; }

        /// <summary>
        /// The JSON key is the singular sulfurDioxide, although the property name is plural.
        /// </summary>
        [JsonProperty("sulfurDioxide")]
        public Emission SulfurDioxides { get; set; }

        [JsonProperty("nonMethanHydroCarbons")]
        public Emission NonMethanHydroCarbons { get; set; }

        [JsonProperty("particles")]
        public Emission Particles { get; set; }

        [JsonProperty("co2Equivalents")]
        public Emission Co2Equivalents { get; set; }

        /// <summary>
        /// Reuses Emission, so distances come as a unit plus the same two double readings.
        /// </summary>
        [JsonProperty("distances")]
        public Emission Distances { get; set; }

        [JsonProperty("startLoc")]
        public Position StartLoc { get; set; }

        [JsonProperty("endLoc")]
        public Position EndLoc { get; set; }
    }
}
