using System;
using System.Collections.Generic;
using System.Net.Http;
using Api.Common.Sdk;
using Api.Common.Sdk.CsvFormatter;
using Api.Common.Sdk.Models;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    /// <summary>
    /// Shipment Information
    /// </summary>
    public class Shipment
    {
        /// <summary>
        /// ID 
        /// </summary>
        [JsonProperty("id")]
        [CsvIgnore]
        public long Id { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        [JsonProperty("status")]
        public ShipmentStatusCode Status { get; set; }


        /// <summary>
        /// shipment shipper
        /// </summary>
        [JsonProperty("shipFromPartyName")]
        public string ShipFromPartyName { get; set; }

        /// <summary>
        /// shipment consignee
        /// </summary>
        [JsonProperty("shipToPartyName")]
        public string ShipToPartyName { get; set; }

        /// <summary>
        /// soldBy
        /// </summary>
        [JsonProperty("soldBy")]
        public string SoldBy { get; set; }

        /// <summary>
        /// soldTo
        /// </summary>
        [JsonProperty("soldTo")]
        public string SoldTo { get; set; }

        /// <summary>
        /// List of shipment references
        /// </summary>
        [JsonProperty("references")]
        public List<ShipmentReferenceInfo> References { get; set; }

        /// <summary>
        /// Equipment information
        /// </summary>
        [JsonProperty("equipment")]
        public EquipmentInfo Equipment { get; set; }

        /// <summary>
        /// total packages
        /// </summary>
        [JsonProperty("totalPackages")]
        public int? TotalPackages { get; set; }

        /// <summary>
        /// palletisation
        /// </summary>
        [JsonProperty("palletisation")]
        public string Palletisation { get; set; }

        /// <summary>
        /// gross weight
        /// </summary>
        [JsonProperty("grossWeight")]
        public decimal? GrossWeight { get; set; }

        /// <summary>
        /// gross weight unit code
        /// </summary>
        [JsonProperty("grossWeightUnit")]
        public WeightUnitCode? GrossWeightUnit { get; set; }

        /// <summary>
        /// last significant event
        /// </summary>
        [JsonProperty("lastSignificantEvent")]
        [CsvIgnore]
        public string LastSignificantEvent { get; set; }

        /// <summary>
        /// Last event for this shipment
        /// </summary>
        [JsonProperty("lastEvent")]
        public EventSummary LastEvent { get; set; }

        /// <summary>
        /// List of HS Codes
        /// </summary>
        [JsonProperty("hsCodes")]
        public List<int> HSCodes { get; set; }

		/// <summary>
		/// The on-Time status
		/// </summary>
		[JsonProperty("onTimeStatus")]
        public OnTimeStatus? OnTimeStatus { get; set; }

		/// <summary>
		/// The emissions info
		/// </summary>
		[JsonProperty("emission")]
		public EmissionInfo Emission { get; set; }

        /// <summary>
        /// The Incoterm info
        /// </summary>
        [JsonProperty("incoterm")]
        public IncotermInfo Incoterm { get; set; }

        /// <summary>
        /// The commodity of the shipment
        /// </summary>
        [JsonProperty("commodity")]
        public string Commmodity { get; set; }
        /// <summary>
        /// The Shipment Ready Date
        /// </summary>
        [JsonProperty("readyDate")]
        public DateTime? ReadyDate { get; set; }

        /// <summary>
        /// The Favourite
        /// </summary>
        [JsonProperty("favourite")]
        public ShipmentFavourite Favourite { get; set; }
    }
}
