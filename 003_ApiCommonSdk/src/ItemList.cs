using Newtonsoft.Json;
using System.Collections.Generic;

namespace Api.Common.Sdk
{
    /// <summary>
    /// A common type that is used by the Api services when retrieving
    /// a list of items without paging. Paging uses <see cref="PagedList{T}"/> to convey
    /// the paging information.
    /// </summary>
    public class ItemList<T>
    {
        /// <summary>
        /// Gets or sets the items on the page.
        /// </summary>
        /// <value>
        /// The items on the page.
        /// </value>
        [JsonProperty(PropertyName = "items")]
        public List<T> Items { get; set; }
    }
}
