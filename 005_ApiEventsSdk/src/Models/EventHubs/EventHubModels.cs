/*
 * Json.NET mapping classes for an event and its variables, with each property bound to a
 * camel-case JSON key by JsonProperty. Timestamps and formats are nullable, so missing values stay
 * null, while a missing data type falls to the enum default of 0, which is String.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Api.Events.Sdk.Models.EventHubs
{
	using Api.Events.Helpers;

	/// <summary>
	/// Serializable also lets runtime serializers handle the type, apart from Json.NET.
	/// </summary>
	[Serializable]
	public class EventModel
	{
		[JsonProperty("code")]
		public string Code { get; set; }

		[JsonProperty("category")]
		public string Category { get; set; }

		[JsonProperty("changeDateTime")]
		public DateTime? ChangeDateTime { get; set; }

		[JsonProperty("enrichmentDateTime")]
		public DateTime? EnrichmentDateTime { get; set; }

		[JsonProperty("eventDateTime")]
		public DateTime? EventDateTime { get; set; }

		[JsonProperty("resourceType")]
		public string ResourceType { get; set; }

		[JsonProperty("resourceId")]
		public string ResourceId { get; set; }

		[JsonProperty("resourceDataType")]
		public JsonDataType.DataType ResourceDataType { get; set; }

		[JsonProperty("resourceDataTypeFormat")]
		public JsonDataType.DataTypeFormat? ResourceDataTypeFormat { get; set; }

		[JsonProperty("application")]
		public string Application { get; set; }

		/// <summary>
		/// Each EventVariableModel carries the same type and format pair that JsonDataType
		/// produces.
		/// </summary>
		[JsonProperty("variables")]
		public List<EventVariableModel> Variables { get; set; }
	}

	[Serializable]
	public class EventVariableModel
	{
		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("value")]
		public string Value { get; set; }

		[JsonProperty("dataType")]
		public JsonDataType.DataType DataType { get; set; }

		[JsonProperty("dataTypeFormat")]
		public JsonDataType.DataTypeFormat? DataTypeFormat { get; set; }
	}
}
