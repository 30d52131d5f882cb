using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Api.Common.Sdk
{
    /// <summary>
    /// Provides conversion methods for converting from filter arguments to query parameters.
    /// </summary>
    public class FilterConverters
    {
        /// <summary>
        /// Prevent external code from deriving from the <see cref="FilterConverters"/> type.
        /// </summary>
        protected FilterConverters()
        {
        }

        /// <summary>
        /// Converts the filter value to a query parameter.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        protected static IEnumerable<KeyValuePair<string, string>> ToQueryParameters(string key, string value)
        {
            // Yields a single pair; the value may be null and is passed through unchanged.
            yield return new KeyValuePair<string, string>(key, value);
        }

        /// <summary>
        /// Converts the filter value to a query parameter.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        protected static IEnumerable<KeyValuePair<string, string>> ToQueryParameters(string key, int value)
        {
            // Uses the current culture's integer formatting.
            yield return new KeyValuePair<string, string>(key, value.ToString());
        }

        /// <summary>
        /// Converts the filter value to a query parameter.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        protected static IEnumerable<KeyValuePair<string, string>> ToQueryParameters(string key, bool value)
        {
            // bool.ToString gives "True" or "False", so lowering it yields "true" or "false" as
            // the query expects.
            yield return new KeyValuePair<string, string>(key, value.ToString().ToLower());
        }

        /// <summary>
        /// Converts the filter value to a query parameter.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        protected static IEnumerable<KeyValuePair<string, string>> ToQueryParameters(string key, long value)
        {
            // Uses the current culture's integer formatting.
            yield return new KeyValuePair<string, string>(key, value.ToString());
        }

        /// <summary>
        /// Converts the filter value to a query parameter.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <remarks>
        /// Dates are converted to ISO8601. 
        /// </remarks>
        protected static IEnumerable<KeyValuePair<string, string>> ToQueryParameters(string key, System.DateTime value)
        {
            // Only the date part is sent; the time of day and time zone are dropped, so 2020-03-05
            // 14:30 becomes "2020-03-05".
            yield return new KeyValuePair<string, string>(key, value.ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// Converts the filter value to a query parameter.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        protected static IEnumerable<KeyValuePair<string, string>> ToQueryParameters(string key, IEnumerable<string> value)
        {
            // Produces one pair per element with the same key, so the key repeats in the query,
            // e.g. tag=a&tag=b; an empty list adds nothing and a null list throws.
            return value.Select(v => new KeyValuePair<string, string>(key, v));
        }

        /// <summary>
        /// Converts the filter value to a query parameter.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        protected static IEnumerable<KeyValuePair<string, string>> ToQueryParameters(string key, IEnumerable<int> value)
        {
            // Same repeated-key form as the string list: values 1 and 2 give id=1&id=2.
            return value.Select(v => new KeyValuePair<string, string>(key, v.ToString()));
        }

        /// <summary>
        /// Converts the value of the given enum to a string value by finding the <see cref="EnumMemberAttribute"/>
        /// and extracting its <see cref="EnumMemberAttribute.Value"/> property.
        /// </summary>
        /// <remarks>
        /// If no <see cref="EnumMemberAttribute"/> is found, the value is converted to its string representation
        /// using <see cref="object.ToString"/> on the enum value.
        /// </remarks>
        protected static string ToEnumMemberString<TEnum>(TEnum value) where TEnum : struct
        {
            // Get the type information for the given TEnum type.
            var type = typeof(TEnum);

            // Get the name of the value being passed in.
            var name = System.Enum.GetName(type, value);
            if (name == null)
            {
                return value.ToString();
            }

            // Find the enum member attribute, if there is one.
            var attribute = type
                .GetField(name)
                .GetCustomAttributes(typeof(EnumMemberAttribute), true)
                .SingleOrDefault() as EnumMemberAttribute;

            // Return the value, if none is found, just return the value.ToString()
            return attribute?.Value ?? value.ToString();
        }
    }
}
