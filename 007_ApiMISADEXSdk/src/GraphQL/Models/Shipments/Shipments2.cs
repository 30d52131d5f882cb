using System;
using System.ComponentModel;
using System.Net.Http;
using Api.Common.Sdk;
using Api.Common.Sdk.CsvFormatter;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.GraphQL.Models.Shipments {
    /// <summary>
    /// Ship-from and ship-to party names as plain strings. The Description values serve as labels.
    /// </summary>
    public class PartiesV2 {
        /// <summary>
        /// The Shipper
        /// </summary>
        [JsonProperty("shipFrom")]
        [Description("ShipFrom")]
        public string ShipFrom { get; set; }

        /// <summary>
        /// The ShipTo
        /// </summary>
        [JsonProperty("shipTo")]
        [Description("ShipTo")]
        public string ShipTo { get; set; }
    }

    /// <summary>
    /// Flattened shipment summary with every field a string, labelled through Description.
    /// EquipmentReference is labelled "Container Number", so a renamed label changes the visible
    /// heading rather than the JSON name. No field is marked to be left out of CSV export.
    /// </summary>
    public class ShipmentSummaryV2 {
        /// <summary>
        /// The carrier reference
        /// </summary>
        [JsonProperty("carrier")]
        [Description("Carrier")]
        public string Carrier { get; set; }

        /// <summary>
        /// The origin
        /// </summary>
        [JsonProperty("origin")]
        [Description("Origin")]
        public string Origin { get; set; }

        /// <summary>
        /// The destination
        /// </summary>
        [JsonProperty("destination")]
        [Description("Destination")]
        public string Destination { get; set; }

        /// <summary>
        /// The equipment type
        /// </summary>
        [JsonProperty("equipmentType")]
        [Description("Equipment Type")]
        public string EquipmentType { get; set; }

        /// <summary>
        /// The equipment size
        /// </summary>
        [JsonProperty("equipmentSize")]
        [Description("Equipment Size")]
        public string EquipmentSize { get; set; }

        /// <summary>
        /// The equipment REF
        /// </summary>
        [JsonProperty("equipmentReference")]
        [Description("Container Number")]
        public string EquipmentReference { get; set; }

        /// <summary>
        /// The soldby
        /// </summary>
        [JsonProperty("soldBy")]
        [Description("SoldBy")]
        public string SoldBy { get; set; }

        /// <summary>
        /// The soldto
        /// </summary>
        [JsonProperty("soldTo")]
        [Description("SoldTo")]
        public string SoldTo { get; set; }

        /// <summary>
        /// The last significant event
        /// </summary>
        [JsonProperty("lastSignificantEvent")]
        [Description("Last Significant Event")]
        public string LastSignificantEvent { get; set; }
    }
}
