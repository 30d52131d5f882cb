/*
 * Response body of the events count call, holding one integer count.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace Api.Events.Sdk.Models.Events
{
	public class CountEvents
	{
		[Description("Count")]
		[JsonProperty("count")]
		public int Count { get; set; }
	}
}
