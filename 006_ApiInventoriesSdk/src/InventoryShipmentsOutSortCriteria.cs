using Api.Common.Sdk;

namespace Api.Inventories.Sdk
{
    /// <summary>
    /// Provides constant values to pass to the sort_by query value/param of the
    /// GetInventoryAvailabilityInInventoryShipments method.
    /// </summary>
    public sealed class InventoryShipmentsOutSortCriteria
    {
        // NOTE: because InventoryShipmentsOutSortCriteria has 1 Ascending and 1 Descending value for
        // each sort criterion, we need 1 sort criterion constant and 2 sort order constants per criterion.

        // -------------------- SORT CRITERIA ---------------------

        public const string Reference = "reference";
        /// <summary>
        /// Outbound shipments sort by required ship date; inbound shipments use expectedReceiptDate
        /// instead.
        /// </summary>
        public const string RequiredShipDate = "requiredShipDate";

        // --------------------- SORT ORDERS ----------------------

        public const string Reference_Ascending = "reference_ascending";
        /// <summary>
        /// Criterion string plus "_ascending" or "_descending"; keep these in step with the
        /// criterion values above.
        /// </summary>
        public const string Reference_Descending = "reference_descending";
        public const string RequiredShipDate_Ascending = "requiredShipDate_ascending";
        public const string RequiredShipDate_Descending = "requiredShipDate_descending";

        // Private constructor to prevent creating an instance, as this is a static-only class.
        private InventoryShipmentsOutSortCriteria()
        {
        }

        public static ISortCriteria ForReference(SortOrder order, string description = null)
        {
            // The values match InventoryShipmentsInSortCriteria.ForReference but are declared
            // separately here.
            return new SortBy(Reference, order, Reference_Ascending, Reference_Descending, description);
        }

        public static ISortCriteria ForRequiredShipDate(SortOrder order, string description = null)
        {
            // Ascending is passed before descending, as in every other factory; reversing them
            // would invert the order without any error.
            return new SortBy(RequiredShipDate, order, RequiredShipDate_Ascending, RequiredShipDate_Descending, description);
        }
    }
}
