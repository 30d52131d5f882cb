/*
 * Builds sort criteria for shipment listings, including the sort fields attachmentType, user and
 * creationDate. Each static factory hands SortBy from Api.Common.Sdk a field name, the caller's
 * SortOrder, that field's private ascending and descending keys and an optional description. It
 * returns the result as ISortCriteria. The private constructor leaves the static factories as the
 * only way in.
 */
using Api.Common.Sdk;

namespace Api.MISADEX.Sdk.Shipments
{
    public sealed class ShipmentsSortCriteria
    {
        /// <summary>
        /// DepartureDate and ArrivalDate are private, unlike the field names below. Callers can
        /// sort by them only through ForDepartureDate and ForArrivalDate, and cannot read the
        /// strings themselves.
        /// </summary>
        private const string DepartureDate = "departureDate";
        private const string ArrivalDate = "arrivalDate";
        /// <summary>
        /// Public names let callers compare against or reuse the exact strings a factory sends.
        /// Each has a private pair below, formed by adding _ascending or _descending.
        /// </summary>
        public const string ActualDepartureDate = "actualDepartureDate";
        public const string ActualArrivalDate = "actualArrivalDate";
        public const string EstimatedDepartureDate = "estimatedDepartureDate";
        public const string EstimatedArrivalDate = "estimatedArrivalDate";
        public const string EquipmentNumber = "equipmentNumber";
        public const string ShipmentReference = "shipmentReference";
        public const string Favourite = "favourite";

        /// <summary>
        /// The suffixed keys are private and reach callers only inside the SortBy a factory
        /// returns.
        /// </summary>
        private const string DepartureDate_Ascending = "departureDate_ascending";
        private const string DepartureDate_Descending = "departureDate_descending";

        private const string ArrivalDate_Ascending = "arrivalDate_ascending";
        private const string ArrivalDate_Descending = "arrivalDate_descending";

        private const string ActualDepartureDate_Ascending = "actualDepartureDate_ascending";
        private const string ActualDepartureDate_Descending = "actualDepartureDate_descending";

        private const string ActualArrivalDate_Ascending = "actualArrivalDate_ascending";
        private const string ActualArrivalDate_Descending = "actualArrivalDate_descending";

        private const string EstimatedDepartureDate_Ascending = "estimatedDepartureDate_ascending";
        private const string EstimatedDepartureDate_Descending = "estimatedDepartureDate_descending";

        private const string EstimatedArrivalDate_Ascending = "estimatedArrivalDate_ascending";
        private const string EstimatedArrivalDate_Descending = "estimatedArrivalDate_descending";

        private const string EquipmentNumber_Ascending = "equipmentNumber_ascending";
        private const string EquipmentNumber_Descending = "equipmentNumber_descending";

        private const string ShipmentReference_Ascending = "shipmentReference_ascending";
        private const string ShipmentReference_Descending = "shipmentReference_descending";

        private const string Favourite_Ascending = "favourite_ascending";
        private const string Favourite_Descending = "favourite_descending";

        private ShipmentsSortCriteria()
        {
        }

        public static ISortCriteria ForDepartureDate(SortOrder order, string? description = null)
        {
            // Example: ForDepartureDate(SortOrder.Ascending) builds SortBy("departureDate",
            // Ascending, "departureDate_ascending", "departureDate_descending", null). Both keys
            // travel with every call, whatever the order.
            return new SortBy(DepartureDate, order, DepartureDate_Ascending, DepartureDate_Descending, description);
        }

        public static ISortCriteria ForArrivalDate(SortOrder order, string? description = null)
        {
            return new SortBy(ArrivalDate, order, ArrivalDate_Ascending, ArrivalDate_Descending, description);
        }

        public static ISortCriteria ForActualDeparetureDate(SortOrder order, string? description = null)
        {
            return new SortBy(ActualDepartureDate, order, ActualDepartureDate_Ascending, ActualDepartureDate_Descending, description);
        }

        public static ISortCriteria ForActualArrivalDate(SortOrder order, string? description = null)
        {
            return new SortBy(ActualArrivalDate, order, ActualArrivalDate_Ascending, ActualArrivalDate_Descending, description);
        }

        public static ISortCriteria ForEstimatedDeparetureDate(SortOrder order, string? description = null)
        {
            return new SortBy(EstimatedDepartureDate, order, EstimatedDepartureDate_Ascending, EstimatedDepartureDate_Descending, description);
        }

        public static ISortCriteria ForEstimatedArrivalDate(SortOrder order, string? description = null)
        {
            return new SortBy(EstimatedArrivalDate, order, EstimatedArrivalDate_Ascending, EstimatedArrivalDate_Descending, description);
        }

        public static ISortCriteria ForEquipmentNumber(SortOrder order, string? description = null)
        {
            return new SortBy(EquipmentNumber, order, EquipmentNumber_Ascending, EquipmentNumber_Descending, description);
        }

        public static ISortCriteria ForShipmentReference(SortOrder order, string? description = null)
        {
            return new SortBy(ShipmentReference, order, ShipmentReference_Ascending, ShipmentReference_Descending, description);
        }

        /// <summary>
        /// This is the only factory with a default order. Called with no arguments it sorts
        /// Descending, while every other factory needs the order passed in.
        /// </summary>
        public static ISortCriteria ForFavourite(SortOrder order = SortOrder.Descending, string? description = null)
        {
            return new SortBy(Favourite, order, Favourite_Ascending, Favourite_Descending, description);
        }

        /// <summary>
        /// Attachment type, user and creation date keep their names and both keys private, declared
        /// together here. They are reached only through the three factories below.
        /// </summary>
        private const string AttachmentType = "attachmentType";
        private const string AttachmentType_Ascending = "attachmentType_ascending";
        private const string AttachmentType_Descending = "attachmentType_descending";

        private const string User = "user";
        private const string User_Ascending = "user_ascending";
        private const string User_Descending = "user_descending";

        private const string CreationDate = "creationDate";
        private const string CreationDate_Ascending = "creationDate_ascending";
        private const string CreationDate_Descending = "creationDate_descending";

        public static ISortCriteria ForAttachmentType(SortOrder order, string? description = null)
        {
            // Follows the same pattern as the shipment fields: the name, the requested order, both
            // suffixed keys and the description go to SortBy unchanged.
            return new SortBy(AttachmentType, order, AttachmentType_Ascending, AttachmentType_Descending, description);
        }

        public static ISortCriteria ForUser(SortOrder order, string? description = null)
        {
            return new SortBy(User, order, User_Ascending, User_Descending, description);
        }

        public static ISortCriteria ForCreationDate(SortOrder order, string? description = null)
        {
            // Creation date has no default order, so callers must choose Ascending or Descending.
            // The description is passed as given, null included.
            return new SortBy(CreationDate, order, CreationDate_Ascending, CreationDate_Descending, description);
        }
    }
}
