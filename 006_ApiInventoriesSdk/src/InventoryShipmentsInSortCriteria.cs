using Api.Common.Sdk;

namespace Api.Inventories.Sdk
{
    /// <summary>
    /// Provides constant values to pass to the sort_by query value/param of the
    /// GetInventoryAvailabilityInInventoryShipments method.
    /// </summary>
    public sealed class InventoryShipmentsInSortCriteria
    {
        // NOTE: because InventoryShipmentsInSortCriteria has 1 Ascending and 1 Descending value for
        // each sort criterion, we need 1 sort criterion constant and 2 sort order constants per criterion.

        // -------------------- SORT CRITERIA ---------------------

        public const string Reference = "reference";
        /// <summary>
        /// Inbound shipments sort by expected receipt date; outbound shipments use requiredShipDate
        /// in their own class instead.
        /// </summary>
        public const string ExpectedReceiptDate = "expectedReceiptDate";

        // --------------------- SORT ORDERS ----------------------

        public const string Reference_Ascending = "reference_ascending";
        /// <summary>
        /// Same suffix rule as the inventory criteria: criterion string plus "_ascending" or
        /// "_descending".
        /// </summary>
        public const string Reference_Descending = "reference_descending";
        public const string ExpectedReceiptDate_Ascending = "expectedReceiptDate_ascending";
        public const string ExpectedReceiptDate_Descending = "expectedReceiptDate_descending";

        // Private constructor to prevent creating an instance, as this is a static-only class.
        private InventoryShipmentsInSortCriteria()
        {
        }

        public static ISortCriteria ForReference(SortOrder order, string description = null)
        {
            // The strings are identical to those in InventoryShipmentsOutSortCriteria, but each
            // class keeps its own copy, so editing one does not change the other.
            return new SortBy(Reference, order, Reference_Ascending, Reference_Descending, description);
        }

        public static ISortCriteria ForExpectedReceiptDate(SortOrder order, string description = null)
        {
            // Ascending is passed before descending, the same argument order SortBy receives from
            // every other factory.
            return new SortBy(ExpectedReceiptDate, order, ExpectedReceiptDate_Ascending, ExpectedReceiptDate_Descending, description);
        }
    }
}
