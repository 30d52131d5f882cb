using System;
using System.Collections.Generic;

namespace Api.Common.Sdk
{
    /// <summary>
    /// Generic filter that represents a filter applied to a service call. The filter values
    /// can only be of the type <see cref="String"/>, <see cref="int"/>, <see cref="bool"/> 
    /// and <see cref="DateTime"/>. All other types will not work.
    ///
    /// If a complex type needs to be passed as a Filter, then use option param on service call.
    /// </summary>
    public class FilterT<TValue> : IFilterT<TValue>
    {
        /// <summary>
        /// Turns one key and non-null value into zero or more query pairs; null values are handled
        /// by QueryParameters before this is called.
        /// </summary>
        public delegate IEnumerable<KeyValuePair<string, string>> QueryParametersFunction(string key, TValue value);

        /// <summary>
        /// The function used to produce the query parameters from the current filter key and value.
        /// </summary>
        private readonly QueryParametersFunction _QueryParametersFunction;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterT{TValue}"/> class.
        /// </summary>
        /// <param name="key">The name of the key to use as the filter.</param>
        /// <param name="value">The value of the filter.</param>
        /// <param name="func">The function used to produce <see cref="QueryParameters"/>.</param>
        /// <param name="description">Describes the filter.</param>
        /// <exception cref="ArgumentNullException">The key is null or empty, or the function is null.</exception>
        public FilterT(string key, TValue value, QueryParametersFunction func, string description = null)
        {
            // Thrown as ArgumentNullException for an empty key as well as a null one.
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(nameof(key));
            }

            Key = key;

            Value = value;

            // The value may be null or default; null is handled in QueryParameters instead of
            // here.
            Description = description;
            
            // Assign the function last so that we can apply properties before applying the functions.
            _QueryParametersFunction = func ?? throw new ArgumentNullException(nameof(func));

        }

        /// <summary>
        /// Name to use when sending the filter value as.
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// The value of the filter.
        /// </summary>
        public TValue Value { get; set; }

        /// <summary>
        /// Indicates the type of filter rule to apply.
        /// </summary>
        public Type ValueType => typeof(TValue);

        /// <summary>
        /// Description of the filter and what it is used for.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Converts the filter into a generic representation of a key value pair.
        /// </summary>
        /// <value>
        /// The query parameters.
        /// </value>
        public virtual IEnumerable<KeyValuePair<string, string>> QueryParameters
        {
            get
            {
                if (Value == null)
                {
                    // A null value yields one pair with a null value rather than no pair, so the
                    // key is still emitted.
                    return new KeyValuePair<string, string>(Key, null).ToEnumerable();
                }

                // Called on every read, so a changed Value is reflected in later reads.
                return _QueryParametersFunction(Key, Value);
            }
        }
    }
}
