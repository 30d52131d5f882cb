using System;
using Api.Common.Sdk;
using Api.Users.Sdk.Models.Users;
using NotificationPreferences = Api.Users.Sdk.Models.Users.NotificationPreferences;
using System.Collections.Generic;

namespace Api.Users.Sdk
{
    /// <summary>
    /// Contains static properties for filtering on NotificationPreferences fields within Api.Users
    /// </summary>
    public class NotificationPreferencesFilter : FilterConverters
    {
        /// <summary>
        /// Type
        /// </summary>
        public const string Type = "type";

        /// <summary>
        /// For Type. Results must match the provided value exactly
        /// </summary>
        /// <param name="value">TypeEnum value</param>
        /// <param name="description">Optional - The filter description used in the request dump</param>
        /// <returns>A NotificationPreferencesFilter filter for Type results</returns>
        public static IFilterT<NotificationPreferences.TypeEnum> ForType(NotificationPreferences.TypeEnum value, string description = null)
        {
            // The private overload below is picked because its value type matches TypeEnum, so the
            // enum is sent by its member string.
            return new FilterT<NotificationPreferences.TypeEnum>(Type, value, ToQueryParameters, description);
        }

        /// <summary>
        /// Always yields exactly one key/value pair, under the key passed in, which is "type" when
        /// called through ForType.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> ToQueryParameters(string key, NotificationPreferences.TypeEnum value)
        {
            // The value goes out as its enum member string rather than its numeric value.
            return new List<KeyValuePair<string, string>>{ new KeyValuePair<string, string>(key, ToEnumMemberString(value)) };
        }
    }
}
