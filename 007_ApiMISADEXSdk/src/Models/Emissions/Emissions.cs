using System;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Emissions
{
	/// <summary>
	/// Emissions Entity Details
	/// </summary>
	public class Emissions
	{
		/// <summary>
		/// Unique Id
		/// </summary>
		[JsonProperty("id")]
		public Int64 Id { get; set; }

		/// <summary>
		/// Service Id
		/// </summary>
		[JsonProperty("service")]
		public Int64 Service { get; set; }

		/// <summary>
		/// Gross Weight Total
		/// </summary>
		[JsonProperty("grossweightTotal")]
		public double GrossweightTotal { get; set; }

		/// <summary>
		/// Mode code
		/// </summary>
		[JsonProperty("modeCode")]
		public Int64 ModeCode { get; set; }

		/// <summary>
		/// TEU
		/// </summary>
		[JsonProperty("teu")]
		public Int64 Teu { get; set; }

		/// <summary>
		/// Shipment count
		/// </summary>
		[JsonProperty("shipmentCount")]
		public Int64 ShipmentCount { get; set; }

		/// <summary>
		/// Flag
		/// </summary>
		[JsonProperty("flag")]
		public string Flag { get; set; }

		/// <summary>
		/// Primary Energy
		/// </summary>
		[JsonProperty("primaryEnergy")]
		public Emission PrimaryEnergy { get; set; }

		/// <summary>
		/// Carbon Dioxide
		/// </summary>
		[JsonProperty("carbonDioxide")]
		public Emission CarbonDioxide { get; set; }

		/// <summary>
		/// Nitrogen Oxides
		/// </summary>
		[JsonProperty("nitrogenOxides")]
		public Emission NitrogenOxides { get; set; }

		/// <summary>
		/// Sulfur Dioxide
		/// </summary>
		[JsonProperty("sulfurDioxide")]
		public Emission SulfurDioxides { get; set; }

		/// <summary>
		/// Non Methan HydroCarbons
		/// </summary>
		[JsonProperty("nonMethanHydroCarbons")]
		public Emission NonMethanHydroCarbons { get; set; }

		/// <summary>
		/// Particles
		/// </summary>
		[JsonProperty("particles")]
		public Emission Particles { get; set; }

		/// <summary>
		/// CO2 Equivalents
		/// </summary>
		[JsonProperty("co2Equivalents")]
		public Emission Co2Equivalents { get; set; }

		/// <summary>
		/// Distances
		/// </summary>
		[JsonProperty("distances")]
		public Emission Distances { get; set; }

		/// <summary>
		/// Start Location
		/// </summary>
		[JsonProperty("startLoc")]
		public Position StartLoc { get; set; }

		/// <summary>
		/// End Location
		/// </summary>
		[JsonProperty("endLoc")]
		public Position EndLoc { get; set; }
	}
}
