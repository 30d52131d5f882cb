using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using Api.Common.Sdk;
using Api.Common.Sdk.CsvFormatter;
using Api.Common.Sdk.Models;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    /// <summary>
    /// Equipment information
    /// </summary>
    public class EquipmentInfo
    {
        /// <summary>
        /// equip number
        /// </summary>
        [JsonProperty("number")]
        public string Number { get; set; }

        /// <summary>
        /// equipment classification
        /// </summary>
        [JsonProperty("classification")]
        public EquipmentClassification? Classification { get; set; }

        /// <summary>
        /// equip/container type code
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Temperature the reefer container is set to maintain measured in degrees
        /// </summary>
        [JsonProperty("reeferTemperature")]
        public int? ReeferTemperature { get; set; }

        /// <summary>
        /// Unit of measurement for contained temperature
        /// </summary>
        [JsonProperty("reeferTemperatureUnit")]
        public TemperatureUnitCode? ReeferTemperatureUnit { get; set; }

        /// <summary>
        /// Fittings fitted to the equipment; null when the service omits the field. The gross
        /// weight and its unit below are left out of CSV export, while number, type, reefer
        /// settings, fittings and seal numbers are exported.
        /// </summary>
        [JsonProperty("fittings")]
        public List<EquipmentFitting> Fittings { get; set; }

        /// <summary>
        /// grossWeight
        /// </summary>
        [JsonProperty("grossWeight")]
        [CsvIgnore]
        public decimal? GrossWeight { get; set; }

        /// <summary>
        /// grossWeightUnit
        /// </summary>
        [JsonProperty("grossWeightUnit")]
        [CsvIgnore]
        public WeightUnitCode? GrossWeightUnit { get; set; }

        /// <summary>
        /// seal numbers
        /// </summary>
        [JsonProperty("sealNumbers")]
        public List<string> SealNumbers { get; set; }
    }
}
