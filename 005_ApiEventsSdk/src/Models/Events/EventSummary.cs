/*
 * One event in the paged events list as Json.NET maps it, carrying its links, id, code, category,
 * dates, text, template and template variables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Api.Common.Sdk;
using Newtonsoft.Json;

namespace Api.Events.Sdk.Models.Events
{
	public class EventSummary
	{
		[JsonProperty("_links")]
		public LinkInfo LinkInfo { get; set; }

		[JsonProperty("id")]
		public long Id { get; set; }

		/// <summary>
		/// If this value fails to deserialize, EventsClient's error handler sets it to uncastable
		/// and lets the rest of the event load.
		/// </summary>
		[Description("Event type code")]
		[JsonProperty("code")]
		public EventTypeCode Code { get; set; }

		[Description("Category")]
		[JsonProperty("category")]
		public EventCategory Category { get; set; }

		[Description("Event date")]
		[JsonProperty("date")]
		public DateTime Date { get; set; }

		[Description("Last Update")]
		[JsonProperty("lastUpdate")]
		public long LastUpdate { get; set; }

		[Description("Text")]
		[JsonProperty("text")]
		public string Text { get; set; }

		[Description("Template")]
		[JsonProperty("template")]
		public string Template { get; set; }

		[Description("Template Variables")]
		[JsonProperty("templateVariables")]
		public List<TemplateVariable> TemplateVariables { get; set; }
	}

}
