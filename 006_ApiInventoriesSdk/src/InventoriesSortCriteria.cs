/*
 * Maps each inventory list sort field to the text values used for the sort_by query parameter, and
 * builds ISortCriteria objects from them. Every field has one criterion constant and two order
 * constants, and each order constant is the criterion value plus "_ascending" or "_descending".
 * Each static For method passes one matching trio of constants, together with the caller's
 * SortOrder and an optional description, to the SortBy constructor from Api.Common.Sdk. The class
 * holds no state, and its constructor is private, so callers use only the constants and the
 * factory methods.
 */
using Api.Common.Sdk;

namespace Api.Inventories.Sdk
{
    /// <summary>
    /// Provides constant values to pass to the sort_by query value/param
    /// of the ListInventories method.
    /// </summary>
    public sealed class InventoriesSortCriteria
    {
        // NOTE: because InventoriesSortCriteria has 1 Ascending and 1 Descending value for
        // each sort criterion, we need 1 sort criterion constant and 2 sort order constants per criterion.

        // -------------------- SORT CRITERIA ---------------------

        public const string ProductCode = "productCode";
        /// <summary>
        /// The value "warehouse" differs from the member name. Callers reach it through the name,
        /// so only a change to the string alters the sort_by text.
        /// </summary>
        public const string WarehouseLocation = "warehouse";
        /// <summary>
        /// The value is "warehouseCountryName", and both order constants for this criterion reuse
        /// that longer prefix rather than the member name.
        /// </summary>
        public const string WarehouseCountry = "warehouseCountryName";
        public const string Principal = "principal";
        public const string Owner = "owner";
        public const string SoldBy = "soldBy";
        public const string Quantity = "quantity";
        public const string QuantityAllocated = "quantityAllocated";
        public const string QuantityOrderedIn = "quantityOrderedIn";
        public const string QuantityOrderedOut = "quantityOrderedOut";
        public const string QuantityAvailable = "quantityAvailable";

        // --------------------- SORT ORDERS ----------------------

        public const string Quantity_Ascending = "quantity_ascending";
        public const string Quantity_Descending = "quantity_descending";

        public const string QuantityAllocated_Ascending = "quantityAllocated_ascending";
        public const string QuantityAllocated_Descending = "quantityAllocated_descending";

        public const string QuantityOrderedIn_Ascending = "quantityOrderedIn_ascending";
        public const string QuantityOrderedIn_Descending = "quantityOrderedIn_descending";

        public const string QuantityOrderedOut_Ascending = "quantityOrderedOut_ascending";
        public const string QuantityOrderedOut_Descending = "quantityOrderedOut_descending";

        public const string QuantityAvailable_Ascending = "quantityAvailable_ascending";
        public const string QuantityAvailable_Descending = "quantityAvailable_descending";

        public const string ProductCode_Ascending = "productCode_ascending";
        public const string ProductCode_Descending = "productCode_descending";

        /// <summary>
        /// These use the "warehouse" prefix of the criterion value, not the WarehouseLocation name.
        /// </summary>
        public const string WarehouseLocation_Ascending = "warehouse_ascending";
        public const string WarehouseLocation_Descending = "warehouse_descending";

        public const string WarehouseCountry_Ascending = "warehouseCountryName_ascending";
        public const string WarehouseCountry_Descending = "warehouseCountryName_descending";

        public const string Principal_Ascending = "principal_ascending";
        public const string Principal_Descending = "principal_descending";

        public const string Owner_Ascending = "owner_ascending";
        public const string Owner_Descending = "owner_descending";

        public const string SoldBy_Ascending = "soldBy_ascending";
        public const string SoldBy_Descending = "soldBy_descending";

        // Private constructor to prevent creating an instance, as this is a static-only class.
        private InventoriesSortCriteria()
        {
        }

        /// <summary>
        /// The argument order is criterion, order, ascending value, descending value, description.
        /// Passing constants from two different criteria would pair strings that do not belong
        /// together.
        /// </summary>
        public static ISortCriteria ForProductCode(SortOrder order, string description = null)
        {
            return new SortBy(ProductCode, order, ProductCode_Ascending, ProductCode_Descending, description);
        }

        /// <summary>
        /// Same construction as ForProductCode, using the three warehouse constants.
        /// </summary>
        public static ISortCriteria ForWarehouseLocation(SortOrder order, string description = null)
        {
            return new SortBy(WarehouseLocation, order, WarehouseLocation_Ascending, WarehouseLocation_Descending, description);
        }

        public static ISortCriteria ForWarehouseCountry(SortOrder order, string description = null)
        {
            return new SortBy(WarehouseCountry, order, WarehouseCountry_Ascending, WarehouseCountry_Descending, description);
        }

        public static ISortCriteria ForPrincipal(SortOrder order, string description = null)
        {
            return new SortBy(Principal, order, Principal_Ascending, Principal_Descending, description);
        }

        public static ISortCriteria ForOwner(SortOrder order, string description = null)
        {
            return new SortBy(Owner, order, Owner_Ascending, Owner_Descending, description);
        }

        public static ISortCriteria ForSoldBy(SortOrder order, string description = null)
        {
            return new SortBy(SoldBy, order, SoldBy_Ascending, SoldBy_Descending, description);
        }

        /// <summary>
        /// Every For method below uses the same pattern. Only the trio of constants changes, and
        /// description stays null unless the caller gives one.
        /// </summary>
        public static ISortCriteria ForQuantity(SortOrder order, string description = null)
        {
            return new SortBy(Quantity, order, Quantity_Ascending, Quantity_Descending, description);
        }

        /// <summary>
        /// The ascending and descending arguments must be the QuantityAllocated pair, which keeps
        /// the shared "quantityAllocated" prefix.
        /// </summary>
        public static ISortCriteria ForQuantityAllocated(SortOrder order, string description = null)
        {
            return new SortBy(QuantityAllocated, order, QuantityAllocated_Ascending, QuantityAllocated_Descending, description);
        }
        public static ISortCriteria ForQuantityOrderedIn(SortOrder order, string description = null)
        {
            return new SortBy(QuantityOrderedIn, order, QuantityOrderedIn_Ascending, QuantityOrderedIn_Descending, description);
        }
        public static ISortCriteria ForQuantityOrderedOut(SortOrder order, string description = null)
        {
            return new SortBy(QuantityOrderedOut, order, QuantityOrderedOut_Ascending, QuantityOrderedOut_Descending, description);
        }
        public static ISortCriteria ForQuantityAvailable(SortOrder order, string description = null)
        {
            // The criterion, ascending and descending values all begin with "quantityAvailable",
            // which keeps the three arguments consistent.
            return new SortBy(QuantityAvailable, order, QuantityAvailable_Ascending, QuantityAvailable_Descending, description);
        }
    }
}
