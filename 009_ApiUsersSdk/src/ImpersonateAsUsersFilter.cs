using System;
using Api.Common.Sdk;
using Api.Users.Sdk.Models.Users;

namespace Api.Users.Sdk
{
    /// <summary>
    /// Contains static properties for filtering on ImpersonateAsUsers fields within Api.Users
    /// </summary>
    public class ImpersonateAsUsersFilter : FilterConverters
    {
        /// <summary>
        /// Search term filter
        /// </summary>
        public const string SearchTerm = "searchTerm";

        /// <summary>
        /// For Search term. Results must match the provided value exactly
        /// </summary>
        /// <param name="value">String search term</param>
        /// <param name="description">Optional - The filter description used in the request dump</param>
        /// <returns>A ImpersonateAsUsersFilter filter for Search term results</returns>
        public static IFilterT<string> ForSearchTerm(string value, string description = null)
        {
            // ToQueryParameters here is the inherited converter from FilterConverters, since this
            // class declares no string overload of its own.
            return new FilterT<string>(SearchTerm, value, ToQueryParameters, description);
        }
    }
}
