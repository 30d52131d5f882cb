/*
 * Loads, one page at a time, the outbound shipment summaries for the inventory whose id is given
 * at construction. It wraps each summary in a CommandItem that opens the shipment's detail page.
 * The base class drives LoadItemsAsync with page numbers. Each call is guarded by the busy flag
 * and a connectivity check, fetches the page with a bearer token, and feeds the result through the
 * private SetItems overload. The busy flag is also taken by the row command, so loading and
 * navigating never run together.
 */
using System;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

using Api.Common.Sdk;
using static Api.Common.Sdk.BaseClient;
using Api.Inventories.Sdk.Models;

using Xam.MVVM;

namespace TalmeLix.ViewModel
{
    public class InventoryOrderedOutViewModel : PagedListViewModel<CommandItem<ShipmentOutSummary>>
    {
        /// <summary>
        /// Inventory id included in every outbound page request; it is fixed at construction.
        /// </summary>
        readonly long _Id;

        string _Reference;



        public InventoryOrderedOutViewModel(long id, string reference)
        {
            _Id = id;
            _Reference = reference;
        }



        /// <summary>
        /// Change notification through SetProperty keeps bound views in step with the reference.
        /// </summary>
        public string Reference { get => _Reference; set => SetProperty(ref _Reference, value); }

        protected override int PageSize => 15;

        protected override int FirstPage => 1;

        protected override string PageName => "inventory-orderedout";



        protected override async Task LoadItemsAsync(int page)
        {
            if (!TrySetIsBusy())
                return;

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync())
                    return;

                var cts = new CancellationTokenSource();

                // Requests the given page with a PageSize of 15, using the same id for every page.
                var pagedList = await ApiClient.Inventories.GetInventoryShipmentsOutAsync(ApiClient.WithBearerTokenAsync, cts.Token, _Id, page, PageSize);

                if (!cts.IsCancellationRequested)
                    SetItems(pagedList, page);
            }
            catch (SecurityException ex)
            {
                // A case-insensitive match on this one message keeps the user on the page and
                // reports it through the status. Every other security exception leads to the login
                // page instead.
                if (string.Compare(ex.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SetStatus(true, true, true);
                    return;
                }

                await ViewModelHelper.NavigateToLoginAsync();
            }
            catch (Exception ex) 
            {
                ViewModelHelper.SetExceptionStatus(Status, ex);
            }
            finally
            {
                // Reached after success, failure and both early returns, so the busy flag never
                // stays set.
                IsBusy = false;
            }
        }


        void SetItems(PagedList<ShipmentOutSummary> list, int page)
        {
            if (list != null)
            {
                // When PagingInfo is absent, both the total and the page number are passed as
                // null.
                SetItems(list.Items.Select(i => new CommandItem<ShipmentOutSummary>(i, OnNavigateShipmentAsync)), list.PagingInfo?.TotalItems, list.PagingInfo?.PageNumber);
                return;
            }

            // Only the first page turns a null result into an empty list, so a failed later page
            // keeps earlier rows.
            if (page == FirstPage)
            {
                SetItems(Enumerable.Empty<CommandItem<ShipmentOutSummary>>());
            }
        }


        async Task OnNavigateShipmentAsync(ShipmentOutSummary item)
        {
            if (!TrySetIsBusy())
                return;

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync())
                    return;

                // Navigation errors are not caught here; they propagate once the busy flag has
                // been cleared.
                await NavigationService.Instance.ShipmentDetailAsync(item.Id, false, true);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
