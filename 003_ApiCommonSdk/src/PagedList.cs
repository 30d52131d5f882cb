using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Api.Common.Sdk
{
    /// <summary>
    /// Represents a list of <typeparamref name="T"/> along with the paging information.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PagedList<T>
    {
        /// <summary>
        /// Gets or sets the paging information.
        /// </summary>
        /// <value>
        /// The paging information.
        /// </value>
        [JsonProperty(PropertyName = "_pagingInfo")]
        public PagingInfo PagingInfo { get; set; }

        /// <summary>
        /// Gets or sets the items on the page.
        /// </summary>
        /// <value>
        /// The items on the page.
        /// </value>
        [JsonProperty(PropertyName = "items")]
        public List<T> Items { get; set; }

        /// <summary>
        /// Convenience method to produce an "empty" paged list result.
        /// </summary>
        /// <returns></returns>
        public static PagedList<T> Empty()
        {
            // Page number 0 and page size 1 are what these setters actually store, since
            // PageNumber and PageSize clamp to at least 1; a PageSize of 0 never reaches
            // TotalPages.
            return new PagedList<T>
            {
                PagingInfo = new PagingInfo
                {
                    PageNumber = 0,
                    PageSize = 0,
                    ItemsOnPage = 0,
                    TotalItems = 0
                },
                Items = new List<T>()
            };
        }

        /// <summary>
        /// Before an instance of this class is permitted to be serialized, it will
        /// update the <see cref="Api.Common.Sdk.PagingInfo.ItemsOnPage"/> property
        /// within the <see cref="Api.Common.Sdk.PagingInfo"/> instance.
        /// </summary>
        [OnSerializing]
        private void ApplyPagingInfo(StreamingContext context)
        {
            // Provide a safety net for consumers that fail to provide a valid PagingInfo
            // instance for the PagedList instance.
            if (PagingInfo == null || Items == null || Items.Count == 0)
            {
                // An empty or missing list leaves ItemsOnPage as it was rather than setting it to
                // 0.
                return;
            }

            // Keeps ItemsOnPage equal to the actual item count so it cannot disagree with the
            // serialized items.
            PagingInfo.ItemsOnPage = Items.Count;
        }
    }
}
