/*
 * The resource a template variable refers to, with links, a numeric id, a string identifier and a
 * type, mapped from JSON by Json.NET.
 */
using System.ComponentModel;
using Api.Common.Sdk;
using Newtonsoft.Json;

namespace Api.Events.Sdk.Models.Events
{
	public class TemplateVariableResource
	{
		[JsonProperty("_links")]
		public LinkInfo LinkInfo { get; set; }

		[Description("Id")]
		[JsonProperty("id")]
		public long Id { get; set; }

		[Description("Identifier")]
		[JsonProperty("identifier")]
		public string Identifier { get; set; }

		[Description("Type")]
		[JsonProperty("type")]
		public TemplateVariableResourceType Type { get; set; }
	}
}
