/*
 * One named template variable whose value is held as a string, typed by the same DataType and
 * DataTypeFormat pair that JsonDataType derives from a type name; a missing dataType reads as
 * String (0), and Primary defaults to false.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel;
using Api.Events.Helpers;

namespace Api.Events.Sdk.Models.Events
{
	public class TemplateVariable
	{
		[Description("Name")]
		[JsonProperty("name")]
		public string Name { get; set; }

		[Description("Value")]
		[JsonProperty("value")]
		public string Value { get; set; }

		[Description("Data Type")]
		[JsonProperty("dataType")]
		public JsonDataType.DataType DataType { get; set; }

		[Description("Data Type Format")]
		[JsonProperty("dataTypeFormat")]
		public JsonDataType.DataTypeFormat? DataTypeFormat { get; set; }

		[Description("Resource")]
		[JsonProperty("resource")]
		public TemplateVariableResource Resource { get; set; }

		[Description("Primary")]
		[JsonProperty("primary")]
		public bool Primary { get; set; }
	}
}
