using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Net;

namespace Api.Common.Sdk
{
    /// <summary>
    /// Builds a URI from a base, path segments and query parameters; methods change this instance
    /// and return it for chaining.
    /// </summary>
    public class FluentUriBuilder
    {
        /// <summary>
        /// The uri that we are building.
        /// </summary>
        /// <remarks>
        /// The <see cref="UriBuilder"/> is immutable so we have to recreate it
        /// when changes are necessary. We are internalizing the state so that
        /// this class is immutable.
        /// </remarks>
        private Uri _Uri;

        /// <summary>
        /// The query parameters that we are building.
        /// </summary>
        private List<KeyValuePair<string, string>> _Parameters;

        /// <summary>
        /// Gets a value indicating whether to encode parameters added as query
        /// string parameters to the uri. Defaults to <c>true</c>.
        /// 
        /// Why? Well, when filtering on Tags that contain the pipe operator (e.g., Cell|Owner), the query 
        /// string is not submitted properly and this will throw a 502. Setting <see cref="EncodeParameters"/> 
        /// to false in that case.
        /// </summary>
        public bool EncodeParameters { get; set; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="FluentUriBuilder"/> class.
        /// </summary>
        /// <param name="uri">The uri.</param>
        private FluentUriBuilder(Uri uri)
        {
            _Uri = uri;
        }

        /// <summary>
        /// Gets the uri being built by the fluent builder.
        /// </summary>
        /// <returns>The uri that has been built.</returns>
        public Uri Uri
        {
            get
            {
                // With no parameters the stored uri is returned as is, including any query it
                // already had.
                if (_Parameters == null || !_Parameters.Any())
                {
                    return _Uri;
                }
                else
                {
                    var uriBuilder = new UriBuilder(_Uri);

                    var query = string.Empty;
                    if (EncodeParameters)
                    {
                        // Keys and values are form-encoded, so a space becomes "+" and "|" becomes
                        // "%7C".
                        query = string.Join("&", _Parameters.Select(p => WebUtility.UrlEncode(p.Key) + "=" + WebUtility.UrlEncode(p.Value)));
                    }
                    else
                    {
                        // Code that does not encode the query string: Cannot use UrlEncode when filtering on tags with |.
                        query = string.Join("&", _Parameters.Select(p => p.Key + "=" + p.Value));
                    }

                    // Parameters already on the base uri are kept and the new ones are appended
                    // after them.
                    if (string.IsNullOrEmpty(uriBuilder.Query))
                    {
                        uriBuilder.Query = query;
                    }
                    else if (!string.IsNullOrEmpty(query))
                    {
                        // UriBuilder.Query includes the leading "?" on read, so it is trimmed to
                        // avoid "??" when joined.
                        uriBuilder.Query = string.Join("&", uriBuilder.Query.TrimStart('?'), query);
                    }

                    return uriBuilder.Uri;
                }
            }
        }

        /// <summary>
        /// Gets the parameters currently defined for the uri being built.
        /// </summary>
        private List<KeyValuePair<string, string>> Parameters
        {
            get
            {
                if (_Parameters == null)
                {
                    _Parameters = new List<KeyValuePair<string, string>>();
                }

                return _Parameters;
            }
        }

        /// <summary>
        /// Converts the specified <see cref="FluentUriBuilder"/> to a <see cref="Uri"/>.
        /// </summary>
        /// <param name="builder">The builder.</param>
        /// <returns>A <see cref="Uri"/> that represents this instance's build.</returns>
        public static implicit operator Uri(FluentUriBuilder builder)
        {
            // Throws NullReferenceException for a null builder.
            return builder.Uri;
        }

        /// <summary>
        /// Converts the specified <see cref="FluentUriBuilder"/> to a <see cref="string"/>.
        /// </summary>
        /// <param name="builder">The builder.</param>
        /// <returns>A <see cref="string"/> that represents this instance's build.</returns>
        public static implicit operator string(FluentUriBuilder builder)
        {
            return builder.Uri.AbsoluteUri;
        }

        /// <summary>
        /// Converts the specified <see cref="Uri"/> to a <see cref="FluentUriBuilder"/>.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <returns>A <see cref="FluentUriBuilder"/> that represents this instance's build.</returns>
        public static implicit operator FluentUriBuilder(Uri uri)
        {
            return WithBaseUri(uri);
        }

        /// <summary>
        /// Creates a new instance of a <see cref="FluentUriBuilder"/> with the given base share uri.
        /// </summary>
        /// <param name="uri">The base share uri.</param>
        /// <returns>A new instance of <see cref="FluentUriBuilder"/>.</returns>
        public static FluentUriBuilder WithBaseUri(string uri)
        {
            return new FluentUriBuilder(new Uri(uri));
        }

        /// <summary>
        /// Creates a new instance of a <see cref="FluentUriBuilder"/> with the given base share uri.
        /// </summary>
        /// <param name="uri">The base share uri.</param>
        /// <returns>A new instance of <see cref="FluentUriBuilder"/>.</returns>
        public static FluentUriBuilder WithBaseUri(Uri uri)
        {
            return new FluentUriBuilder(uri);
        }

        /// <summary>
        /// Appends the specified path to the uri and returns the current instance.
        /// </summary>
        /// <param name="paths">The path to append.</param>
        /// <returns>The current <see cref="FluentUriBuilder"/>.</returns>
        public FluentUriBuilder AppendPath(params string[] paths)
        {
            if (paths != null && paths.Length > 0)
            {
                _Uri = new Uri(paths.Aggregate(_Uri.GetLeftPart(UriPartial.Path),
                    (current, path) => current.TrimEnd(new char[] { '/' }) + "/" + path.TrimStart(new char[] { '/' })) + _Uri.Query + _Uri.Fragment);
            }
            return this;
        }

        /// <summary>
        /// Appends the specified numeric path segments to the uri and returns the current instance.
        /// </summary>
        /// <param name="paths">The path segments to append.</param>
        /// <returns>The current <see cref="FluentUriBuilder"/>.</returns>
        public FluentUriBuilder AppendPath(params int[] paths)
        {
            if (paths != null && paths.Length > 0)
            {
                _Uri = new Uri(paths.Aggregate(_Uri.AbsoluteUri,
                    (current, path) => current.TrimEnd(new char[] { '/' }) + "/" + path.ToString()));
            }
            return this;
        }

        /// <summary>
        /// Appends the specified numeric path segments to the uri and returns the current instance.
        /// </summary>
        /// <param name="paths">The path segments to append.</param>
        /// <returns>The current <see cref="FluentUriBuilder"/>.</returns>
        public FluentUriBuilder AppendPath(params long[] paths)
        {
            if (paths != null && paths.Length > 0)
            {
                _Uri = new Uri(paths.Aggregate(_Uri.AbsoluteUri,
                    (current, path) => current.TrimEnd(new char[] { '/' }) + "/" + path.ToString()));
            }
            return this;
        }

        /// <summary>
        /// Adds the specified key and value to the uri as a query parameter and returns the
        /// current instance.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>The current <see cref="FluentUriBuilder"/>.</returns>
        public FluentUriBuilder AddQueryParameter(string key, string value)
        {
            // A null value or blank key is skipped silently; an empty string value is still added
            // as "key=".
            if (!string.IsNullOrWhiteSpace(key) && value != null)
            {
                Parameters.Add(new KeyValuePair<string, string>(key, value));
            }

            return this;
        }

        /// <summary>
        /// Adds the specified key and value to the uri as a query parameter if the value is
        /// not <c>null</c> and returns the current instance.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The optional value.</param>
        /// <returns>The current <see cref="FluentUriBuilder"/>.</returns>
        public FluentUriBuilder AddQueryParameter(string key, int? value)
        {
            if (!string.IsNullOrWhiteSpace(key) && value.HasValue)
            {
                Parameters.Add(new KeyValuePair<string, string>(key, value.Value.ToString()));
            }

            return this;
        }

        /// <summary>
        /// Adds the specified key and value to the uri as a query parameter if the value is
        /// not <c>null</c> and returns the current instance.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>The current <see cref="FluentUriBuilder"/>.</returns>
        public FluentUriBuilder AddQueryParameter(string key, long? value)
        {
            if (!string.IsNullOrWhiteSpace(key) && value.HasValue)
            {
                Parameters.Add(new KeyValuePair<string, string>(key, value.Value.ToString()));
            }

            return this;
        }

        /// <summary>
        /// Adds the specified key and value to the uri as a query parameter if the value is
        /// not <c>null</c> and returns the current instance.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>The current <see cref="FluentUriBuilder"/>.</returns>
        public FluentUriBuilder AddQueryParameter(string key, DateTime? value)
        {
            if (!string.IsNullOrWhiteSpace(key) && value.HasValue)
            {
                // Sent with a space between date and time, which is encoded as "+" when
                // EncodeParameters is true.
                Parameters.Add(new KeyValuePair<string, string>(key, value.Value.ToString("yyyy-MM-dd HH:mm:ss")));
            }

            return this;
        }

        /// <summary>
        /// Adds the specified key and value to the uri as a query parameter if the value is
        /// not <c>null</c> and is not empty and returns the current instance.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>The current <see cref="FluentUriBuilder"/>.</returns>
        public FluentUriBuilder AddQueryParameter<T>(string key, IList<T> value)
        {
            if (!string.IsNullOrWhiteSpace(key) && value != null && value.Count > 0)
            {
                // Elements are joined into one comma-separated value, e.g. [1,2,3] gives
                // ids=1,2,3, unlike the repeated keys from FilterConverters.
                Parameters.Add(new KeyValuePair<string, string>(key, string.Join(",", value)));
            }

            return this;
        }

        /// <summary>
        /// Adds the specified parameters to the uri as query parameters and returns
        /// the current instance.
        /// </summary>
        /// <param name="filters">The parameters to add to the uri.</param>
        /// <returns>The current <see cref="FluentUriBuilder"/>.</returns>
        public FluentUriBuilder AddQueryParameters(IEnumerable<IFilter> filters)
        {
            if (filters != null)
            {
                // Filters with a null value still add their key with a null value.
                Parameters.AddRange(filters.SelectMany(f => f.QueryParameters));
            }

            return this;
        }

        /// <summary>
        /// Adds the specified parameters to the uri as query parameters and returns
        /// the current instance.
        /// </summary>
        /// <param name="sortCriteria">The parameters to add to the uri.</param>
        /// <returns>The current <see cref="FluentUriBuilder"/>.</returns>
        /// <exception cref="ArgumentException">There are multiple sort criteria for the same key! - sortCriteria</exception>
        public FluentUriBuilder AddQueryParameters(IEnumerable<ISortCriteria> sortCriteria)
        {
            if (sortCriteria != null)
            {
                // Duplicate keys are rejected before anything is added, so a failed call leaves
                // the parameters unchanged.
                if (sortCriteria.GroupBy(s => s.Key).Any(g => g.Count() > 1))
                {
                    throw new ArgumentException("There are multiple sort criteria for the same key!", nameof(sortCriteria));
                }

                Parameters.AddRange(sortCriteria.SelectMany(s => s.QueryParameters));
            }

            return this;
        }
    }
}
