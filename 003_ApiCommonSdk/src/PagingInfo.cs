using Newtonsoft.Json;
using System;
using System.Linq;

namespace Api.Common.Sdk
{
    /// <summary>
    /// Adds totals and navigation flags to the page criteria; the computed flags are recalculated
    /// on every read.
    /// </summary>
    public class PagingInfo : PagingCriteria
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PagingInfo"/> class.
        /// </summary>
        public PagingInfo()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PagingInfo"/> class from
        /// a <see cref="PagingCriteria"/> type.
        /// </summary>
        public PagingInfo(PagingCriteria pagingCriteria)
        {
            // Goes through the clamping setters, so the copied values stay in range.
            PageNumber = pagingCriteria.PageNumber;
            PageSize = pagingCriteria.PageSize;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PagingInfo"/> class from
        /// a <see cref="PagingCriteria"/> type.
        /// </summary>
        public PagingInfo(PagingCriteria pagingCriteria, int totalItems) : this(pagingCriteria)
        {
            TotalItems = totalItems;
        }


        /// <summary>
        /// Gets or sets the total number of items that are in the total set.
        /// </summary>
        [JsonProperty(PropertyName = "totalItems")]
        public int TotalItems { get; set; }

        /// <summary>
        /// Gets the total number of pages that are in the total set.
        /// </summary>
        [JsonProperty(PropertyName = "totalPages")]
        public int TotalPages
        {
            get
            {
                // Rounds up so a partial last page counts: 25 items at size 10 give 3 pages; 0
                // items give 0 pages. PageSize is never 0, so there is no division by zero.
                return (int)Math.Ceiling(((double)TotalItems / (double)PageSize));
            }
            // No-Op: Needed for deserialization.
            set { }
        }

        /// <summary>
        /// Gets a value indicating if there is a previous page for
        /// paging.
        /// </summary>
        [JsonProperty(PropertyName = "hasPreviousPage")]
        public bool HasPreviousPage
        {
            get
            {
                // Derived from PageNumber only; the value received when deserializing is
                // discarded.
                return PageNumber > 1;
            }
            // No-Op: Needed for deserialization.
            set { }
        }

        /// <summary>
        /// Gets a value indicating if there is a next page for
        /// paging.
        /// </summary>
        [JsonProperty(PropertyName = "hasNextPage")]
        public bool HasNextPage
        {
            get
            {
                // With 0 total items there are 0 pages, so this is false even on page 1.
                return PageNumber < TotalPages;
            }
            // No-Op: Needed for deserialization.
            set { }
        }

        /// <summary>
        /// Gets or sets the count of the items on the page.
        /// </summary>
        [JsonProperty(PropertyName = "itemsOnPage")]
        public int ItemsOnPage { get; set; }
    }
}
