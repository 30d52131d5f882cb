/*
 * Supplies the shipment list's sort options to the shared sort screen. The constructor passes the
 * default criteria, the current criteria and the callback to the base class, then registers one
 * criterion per sortable shipment field. Each criterion starts with an undefined order and a
 * localized label.
 */
using Api.Common.Sdk;
using Api.MISADEX.Sdk.Shipments;
using TalmeLix.Resources;

namespace TalmeLix.ViewModel
{
    public class ShipmentSortViewModel : BaseSortViewModel
    {

        #region Constructors

        public ShipmentSortViewModel(ISortCriteria defaultCriteria, ISortCriteria currentCriteria,
            CallbackDelegate callback)
            : base(defaultCriteria, currentCriteria, callback)
        {
            // Each entry pairs a shipment field with its label, and this array's order is the
            // order SetItems receives. Every entry starts as SortOrder.Undefined, so no direction
            // is preset here.
            SetItems(new ISortCriteria[]
            {
                ShipmentsSortCriteria.ForArrivalDate(SortOrder.Undefined, AppResources.label_shipment_sort_arrivaldate),
                ShipmentsSortCriteria.ForDepartureDate(SortOrder.Undefined, AppResources.label_shipment_sort_departuredate),
                ShipmentsSortCriteria.ForShipmentReference(SortOrder.Undefined, AppResources.label_shipment_sort_shipmentreference),
                ShipmentsSortCriteria.ForEquipmentNumber(SortOrder.Undefined, AppResources.label_shipment_sort_containernumber),
                ShipmentsSortCriteria.ForFavourite(SortOrder.Undefined, AppResources.label_shipment_sort_flagged)
            });
        }
        #endregion
        protected override string PageName => "shipment-sort";
    }
}
