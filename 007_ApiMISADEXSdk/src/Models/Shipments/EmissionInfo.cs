using System;
using System.Net.Http;
using Api.Common.Sdk;
using Api.Common.Sdk.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    /// <summary>
    /// Carbon Emission data
    /// </summary>
    public class EmissionInfo
    {

        /// <summary>
        /// Indicates whether this Emission value has been estimated or calculated
        /// </summary>
        [JsonProperty("calculation")]
        public EmissionCalculation Calculation { get; set; }

        /// <summary>
        /// Indicates the unit of measure for this emission value
        /// </summary>
        [JsonProperty("unit")]
        public EmissionUnitCode Unit { get; set; }

        /// <summary>
        /// Indicates the type of gas that will be emissed when carrying this shipment.
        /// </summary>
        [JsonProperty("type")]
        public EmissionType Type { get; set; }

        /// <summary>
        /// Value of Emissions
        /// </summary>
        [JsonProperty("value")]
        public decimal Value { get; set; }
    }
}
