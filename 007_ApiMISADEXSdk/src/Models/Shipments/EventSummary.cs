using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using Newtonsoft.Json;
using Api.Common.Sdk;
using Api.Common.Sdk.CsvFormatter;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// Event information
    /// </summary>
    public class EventSummary {
        /// <summary>
        /// _links
        /// </summary>
        [JsonProperty("_links")]
        [CsvIgnore]
        public LinkInfo LinkInfo { get; set; }

        /// <summary>
        /// Id of this event
        /// </summary>
        [JsonProperty("id")]
        [CsvIgnore]
        public long Id { get; set; }

        /// <summary>
        /// The code of this event
        /// </summary>
        [JsonProperty("code")]
        [CsvIgnore]
        [Description("Event type code")]
        public EventTypeCode Code { get; set; }

        /// <summary>
        /// The Category of this event
        /// </summary>
        [JsonProperty("category")]
        [CsvIgnore]
        [Description("Category")]
        public EventCategory Category { get; set; }

        /// <summary>
        /// Event date, exported to CSV under the "Event date" description. Link, id, code,
        /// category, last update, template and template variables are all left out of CSV, so an
        /// exported event carries only its date and text.
        /// </summary>
        [JsonProperty("date")]
        [Description("Event date")]
        public DateTime Date { get; set; }

        /// <summary>
        /// The last update date 
        /// </summary>
        [JsonProperty("lastUpdate")]
        [Description("Last Update")]
        [CsvIgnore]
        public long LastUpdate { get; set; }

        /// <summary>
        /// The text of this event
        /// </summary>
        [JsonProperty("text")]
        [Description("Text")]
        public string Text { get; set; }

        /// <summary>
        /// Template for the event text, with variables listed below; left out of CSV export
        /// together with those variables.
        /// </summary>
        [JsonProperty("template")]
        [Description("Template")]
        [CsvIgnore]
        public string Template { get; set; }


        /// <summary>
        /// Variables that fill the template; as a nested list they are left out of CSV export.
        /// </summary>
        [CsvIgnore]
        [JsonProperty("templateVariables")]
        [Description("Template Variables")]
        public List<TemplateVariable> TemplateVariables { get; set; }

    }
}
