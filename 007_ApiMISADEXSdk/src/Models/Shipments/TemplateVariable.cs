using System.ComponentModel;
using Api.Events.Helpers;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments {
    /// <summary>
    /// the template variables
    /// </summary>
    public class TemplateVariable {
        /// <summary>
        /// Name of this variable
        /// </summary>
        [JsonProperty("name")]
        [Description("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Value of this variable
        /// </summary>
        [JsonProperty("value")]
        [Description("Value")]
        public string Value { get; set; }

        /// <summary>
        /// Data type
        /// </summary>
        [JsonProperty("dataType")]
        [Description("Data Type")]
        public JsonDataType.DataType DataType { get; set; }

        /// <summary>
        /// Data type format
        /// </summary>
        [JsonProperty("dataTypeFormat")]
        [Description("Data Type Format")]
        public JsonDataType.DataTypeFormat? DataTypeFormat { get; set; }

        /// <summary>
        /// This value will be null if the template variable does not refer to a separate hyperlinked resource.In that case the value of the attribute is the data value that should show
        /// </summary>
        [JsonProperty("resource")]
        [Description("Resource")]
        public TemplateVariableResource Resource { get; set; }

        /// <summary>
        /// Populated in TemplateVariable form and marks an important variable in event results which should be highlighted
        /// </summary>
        [JsonProperty("primary")]
        [Description("Primary")]
        public bool Primary { get; set; }
    }
}
