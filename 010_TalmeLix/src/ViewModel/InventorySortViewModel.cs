/*
 * Builds the sort choices for an inventory list: stock quantity, available quantity, quantity
 * ordered in and quantity ordered out. Each choice starts ascending and carries a localized label.
 * The default criteria, current criteria and callback go unchanged to BaseSortViewModel.
 */
using Api.Inventories.Sdk;
using TalmeLix.Resources;

namespace TalmeLix.ViewModel
{
    public class InventorySortViewModel : BaseSortViewModel
    {
        public InventorySortViewModel(Api.Common.Sdk.ISortCriteria defaultCriteria, Api.Common.Sdk.ISortCriteria currentCriteria, CallbackDelegate callback) : base(defaultCriteria, currentCriteria, callback)
        {
            // The array order is the order in which the four choices are handed to SetItems.
            SetItems(new Api.Common.Sdk.ISortCriteria[]
            {
                InventoriesSortCriteria.ForQuantity(Api.Common.Sdk.SortOrder.Ascending, AppResources.label_inventory_sort_instock),
                InventoriesSortCriteria.ForQuantityAvailable(Api.Common.Sdk.SortOrder.Ascending, AppResources.label_inventory_sort_quantityavailable),
                InventoriesSortCriteria.ForQuantityOrderedIn(Api.Common.Sdk.SortOrder.Ascending, AppResources.label_inventory_sort_orderedin),
                InventoriesSortCriteria.ForQuantityOrderedOut(Api.Common.Sdk.SortOrder.Ascending, AppResources.label_inventory_sort_orderedout)
            });
        }

        protected override string PageName => "inventory-sort";
    }
}
