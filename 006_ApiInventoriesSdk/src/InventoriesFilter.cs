/*
 * Builds typed filter objects for the inventories query, each pairing a query key constant with
 * its value, a ToQueryParameters converter and an optional description. Single strings are wrapped
 * as one-element sequences and collections are copied to arrays, so list filters carry an
 * IEnumerable value, while a null input stays null. Role filters hold enum values, and the private
 * converter at the end turns them into one key/value pair per role.
 */
using System.Collections.Generic;
using System.Linq;

using Api.Common.Sdk;
using Newtonsoft.Json;
using Api.Inventories.Sdk.Models;

namespace Api.Inventories.Sdk
{
    public class InventoriesFilter : FilterConverters
    {
        /// <summary>
        /// These keys are the first constructor argument of each filter, so renaming a value
        /// changes the key the built filter carries.
        /// </summary>
        public const string ProductCode = "productCodes";
        public const string ProductDescription = "description";
        public const string WarehouseCountryNames = "warehouseCountryNames";
        public const string Warehouses = "warehouses";
        public const string Principals = "principals";
        public const string Owners = "owners";
        public const string SoldBys = "soldBys";
        public const string SearchTerm = "searchTerm";
        public const string Roles = "roles";
        
        public static IFilterT<IEnumerable<string>> ForProductCode(string value, string description = null)
        {
            // A null value yields a filter whose value is null; otherwise ToEnumerable turns "A1"
            // into a one-element sequence containing "A1".
            return new FilterT<IEnumerable<string>>(ProductCode, value?.ToEnumerable(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<string>> ForProductCode(IEnumerable<string> value, string description = null)
        {
            // ToArray copies the sequence when the filter is built, so a deferred query runs here
            // and later edits to the caller's collection do not reach the filter.
            return new FilterT<IEnumerable<string>>(ProductCode, value?.ToArray(), ToQueryParameters, description);
        }
        
        public static IFilterT<IEnumerable<string>> ForProductDescription(string value, string description = null)
        {
            // Only a single-string form exists for this key, wrapped the same way as the other
            // single-value overloads.
            return new FilterT<IEnumerable<string>>(ProductDescription, value?.ToEnumerable(), ToQueryParameters, description);
        }


        public static IFilterT<IEnumerable<string>> ForWarehouseCountryNames(string value, string description = null)
        {
            return new FilterT<IEnumerable<string>>(WarehouseCountryNames, value?.ToEnumerable(), ToQueryParameters, description);
        }
        public static IFilterT<IEnumerable<string>> ForWarehouseCountryNames(IEnumerable<string> value, string description = null)
        {
            return new FilterT<IEnumerable<string>>(WarehouseCountryNames, value?.ToArray(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<string>> ForWarehouses(string value, string description = null)
        {
            return new FilterT<IEnumerable<string>>(Warehouses, value?.ToEnumerable(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<string>> ForWarehouses(IEnumerable<string> value, string description = null)
        {
            return new FilterT<IEnumerable<string>>(Warehouses, value?.ToArray(), ToQueryParameters, description);
        }
        
        public static IFilterT<IEnumerable<string>> ForPrincipals(string value, string description = null)
        {
            return new FilterT<IEnumerable<string>>(Principals, value?.ToEnumerable(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<string>> ForPrincipals(IEnumerable<string> value, string description = null)
        {
            return new FilterT<IEnumerable<string>>(Principals, value?.ToArray(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<string>> ForOwners(string value, string description = null)
        {
            return new FilterT<IEnumerable<string>>(Owners, value?.ToEnumerable(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<string>> ForOwners(IEnumerable<string> value, string description = null)
        {
            return new FilterT<IEnumerable<string>>(Owners, value?.ToArray(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<string>> ForSoldBys(string value, string description = null)
        {
            return new FilterT<IEnumerable<string>>(SoldBys, value?.ToEnumerable(), ToQueryParameters, description);
        }

        public static IFilterT<IEnumerable<string>> ForSoldBys(IEnumerable<string> value, string description = null)
        {
            return new FilterT<IEnumerable<string>>(SoldBys, value?.ToArray(), ToQueryParameters, description);
        }

        /// <summary>
        /// The search term stays a plain string rather than a sequence, so overload resolution
        /// picks a ToQueryParameters applicable to a string value.
        /// </summary>
        public static IFilterT<string> ForSearchTerm(string value, string description = null)
        {
            return new FilterT<string>(SearchTerm, value, ToQueryParameters, description);
        }
        
        /// <summary>
        /// The enum is a value type, so no null-conditional is needed and the filter always holds
        /// exactly one role.
        /// </summary>
        public static IFilterT<IEnumerable<InventoryPartyRoleEnum>> ForRoles(InventoryPartyRoleEnum value, string description = null)
        {
            return new FilterT<IEnumerable<InventoryPartyRoleEnum>>(Roles, value.ToEnumerable(), ToQueryParameters, description);
        }

        /// <summary>
        /// Here the method group ToQueryParameters resolves to the private overload below, the one
        /// that accepts role enums.
        /// </summary>
        public static IFilterT<IEnumerable<InventoryPartyRoleEnum>> ForRoles(IEnumerable<InventoryPartyRoleEnum> value, string description = null)
        {
            return new FilterT<IEnumerable<InventoryPartyRoleEnum>>(Roles, value?.ToArray(), ToQueryParameters, description);
        }
        
        /// <summary>
        /// Emits one pair per role, all sharing the same key: two roles under "roles" give two
        /// pairs keyed "roles", each valued with that role's ToEnumMemberString text. Select is
        /// deferred, so conversion happens only when the pairs are enumerated.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> ToQueryParameters(string key, IEnumerable<InventoryPartyRoleEnum> value)
        {
            return value.Select(v => new KeyValuePair<string, string>(key, ToEnumMemberString(v)));
        }
    }
}
