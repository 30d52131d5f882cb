using Newtonsoft.Json;

namespace Api.Common.Sdk
{
    /// <summary>
    /// Page number is always at least 1 and page size always between 1 and 5000; out-of-range
    /// values are clamped instead of rejected.
    /// </summary>
    public class PagingCriteria
    {
        /// <summary>
        /// The current page number (or where to start from).
        /// </summary>
        private int _pageNumber = 1;

        /// <summary>
        /// The size of a page (or how many items to return).
        /// </summary>
        private int _pageSize = 10;

        /// <summary>
        /// Gets or sets the page number to start at.
        /// </summary>
        [JsonProperty(PropertyName = "pageNumber")]
        public int? PageNumber
        {
            get
            {
                return _pageNumber;
            }
            set
            {
                // Null, zero and negative values all reset to page 1.
                if (value != null && value.Value >= 1)
                {
                    _pageNumber = value.Value;
                }
                else
                {
                    _pageNumber = 1;
                }
            }
        }

        /// <summary>
        /// Gets or sets the page size to return.
        /// </summary>
        [JsonProperty(PropertyName = "pageSize")]
        public int? PageSize
        {
            get
            {
                return _pageSize;
            }
            set
            {
                if (value != null)
                {
                    // Larger requests are capped, e.g. 10000 becomes 5000.
                    if (value.Value > 5000)
                    {
                        _pageSize = 5000;
                    }
                    else if (value.Value < 1)
                    {
                        _pageSize = 1;
                    }
                    else
                    {
                        _pageSize = value.Value;
                    }
                }
                else
                {
                    // Null gives a page size of 1, not the default of 10.
                    _pageSize = 1;
                }
            }
        }
    }
}
