using Newtonsoft.Json;

namespace Api.Common.Sdk
{
    /// <summary>
    /// Carries link information of the product.
    /// </summary>
    public class LinkInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LinkInfo"/> class.
        /// </summary>
        public LinkInfo()
        {
            // Defaults to "self" so a link without an explicit rel serializes with one.
            Rel = "self";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkInfo"/> class.
        /// </summary>
        /// <param name="href">The href string.</param>
        public LinkInfo(string href)
        {
            // Href may be null; only Rel is defaulted.
            Rel = "self";
            Href = href;
        }

        /// <summary>
        /// Gets or sets the href.
        /// </summary>
        /// <value>
        /// The href.
        /// </value>
        [JsonProperty(PropertyName = "href")]
        public string Href { get; set; }

        /// <summary>
        /// Gets or sets the rel.
        /// </summary>
        /// <value>
        /// The rel.
        /// </value>
        [JsonProperty(PropertyName = "rel")]
        public string Rel { get; set; }
    }
}
