/*
 * Pages through the shipments related to one id, 15 per page starting from page 1, and wraps each
 * shipment in an item whose favourite flag can be toggled. After each load, every shipment then in
 * the list is cached under the page name for one day. Favourite changes reported by
 * FavouriteService are copied onto matching items. A SecurityException whose message is
 * "Insufficient party authorization." sets Status instead of navigating to login. While a request
 * is in flight, the current load is tracked by _cts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.Common.Sdk;
using Api.MISADEX.Sdk.Models.Shipments;
using Xam.MVVM;

namespace TalmeLix.ViewModel
{
    public class RelatedShipmentListViewModel : PagedListViewModel<FavouriteItem<ShipmentSummary>>
    {
        /// <summary>
        /// Non-null only while LoadItemsAsync is running; the finally block disposes it and sets it
        /// back to null.
        /// </summary>
        private CancellationTokenSource _cts;
        private readonly long _Id;
        private IEnumerable<string> _References;
        private string _EquipmentNumber;

        public RelatedShipmentListViewModel(long id, IEnumerable<string> references = null, string equipmentNumber = null)
        {
            _Id = id;
            _References = references;
            _EquipmentNumber = equipmentNumber;
            // The subscription is made here, and only the finalizer removes it.
            FavouriteService.Instance.Override += OnFavouriteOverride;
        }

        ~RelatedShipmentListViewModel()
        {
            FavouriteService.Instance.Override  -= OnFavouriteOverride;
        }

        protected override int PageSize => 15;

        protected override int FirstPage => 1;

        protected override string PageName => "relatedshipmentlist";   

        public IEnumerable<string> References 
        { 
            get => _References; 
            private set => SetProperty(ref _References, value);
        }

        public string EquipmentNumber 
        { 
            get => _EquipmentNumber; 
            private set => SetProperty(ref _EquipmentNumber, value);
        }

        public ICommand ChangeSorting { get; private set; }

        protected override async Task OnPageAppearingAsync()
        {
            // The view is tracked on every appearance, before the base class runs its own
            // appearing logic.
            AnalyticsService.Instance?.TrackView(PageName);
            await base.OnPageAppearingAsync();
        }

        /// <summary>
        /// The busy guard stops a second tap from starting a second navigation, and when offline
        /// the tap does nothing.
        /// </summary>
        protected override async void OnListViewItemTapped(FavouriteItem<ShipmentSummary> item)
        {
            if (!TrySetIsBusy())
            {
                return;
            }

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync())
                {
                    return;
                }

                await NavigationService.Instance.ShipmentDetailAsync(item.Item.Id, false, true);   
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async Task LoadItemsAsync(int page)
        {
            // A call made while a load is running cancels that load and returns without starting
            // its own. The running call then skips applying its result at the
            // IsCancellationRequested check, so neither page is applied.
            if(_cts != null)
            {
                _cts?.Cancel();
                return;
            }

            if(!TrySetIsBusy())
            {
                return;
            }

            try
            {
                // The source is created inside the try, so the finally block disposes it even when
                // the offline check returns early.
                _cts = new CancellationTokenSource();

                if (!await ViewModelHelper.IsConnectedAsync())
                {
                    return;
                }

                PagedList<ShipmentSummary> relatedShipmentsResult = await ApiClient.Shipments.GetRelatedShipmentsAsync(ApiClient.WithBearerTokenAsync, _cts.Token, _Id, page, PageSize, CultureService.Instance.CurrentUnits);

                // A response that arrives after cancellation is thrown away rather than merged
                // into the list.
                if (!_cts.IsCancellationRequested)
                {
                    await SetItemsAsync(relatedShipmentsResult, page);
                }
            }
            catch (System.Security.SecurityException se)
            {
                // This is an exact, case-insensitive match on the message text. Any other
                // SecurityException leads to the login page.
                if(string.Compare(se.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SetStatus(true, true, true);
                }
                else
                {
                    await ViewModelHelper.NavigateToLoginAsync(true);
                }
            }
            catch (Exception ex)
            {
                ViewModelHelper.SetExceptionStatus(Status, ex);
            }
            finally
            {
                // Clearing the field lets the next call load normally instead of being treated as
                // overlapping a running load.
                _cts?.Dispose();
                _cts = null;
                IsBusy = false;
            }
        }

        private async Task SetItemsAsync(PagedList<ShipmentSummary> list, int page)
        {
            if (list != null)
            {
                // A shipment whose Favourite is null starts unmarked. The total count and page
                // number come from PagingInfo and may be null.
                SetItems(list.Items.Select(i => new FavouriteItem<ShipmentSummary>(i, OnToggleFavouriteAsync) { IsFavourite = i.Favourite?.Favourite ?? false }), list.PagingInfo?.TotalItems, list.PagingInfo?.PageNumber);
            }
            else if (page == FirstPage)
            {
                // A null result empties the list only on page 1. On any later page the items
                // already shown stay as they are.
                SetItems(Array.Empty<FavouriteItem<ShipmentSummary>>(), true);
            }

            // The whole current Items list is cached, not just this page, and this happens even
            // when the result was null.
            await Cache.StoreInCacheAsync(PageName, Items.Select(i => i.Item), DateTimeOffset.Now.AddDays(1));
        }

        private async Task<bool> OnToggleFavouriteAsync(ShipmentSummary item, bool favourite)
        {
            try
            {
                if(!await ViewModelHelper.IsConnectedAsync())
                {
                    return false;
                }

                // The service's answer is passed back. Being offline or any caught exception
                // yields false.
                return await FavouriteService.Instance.MarkFavourite("shipment", item.Id, favourite);
            }
            catch(System.Security.SecurityException se)
            {
                if (string.Compare(se.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SetStatus(true, true, true);
                }
                else
                {
                    await ViewModelHelper.NavigateToLoginAsync(true);
                }
            }
            catch(Exception ex)
            {
                ViewModelHelper.SetExceptionStatus(Status, ex);
            }

            return false;
        }

        private void OnFavouriteOverride(object sender, FavouriteService.OverrideEventArgs e)
        {
            // Events for other entity kinds are ignored, and the entity name is compared
            // case-insensitively.
            if (e == null || string.Equals(e.Entity, "shipment", StringComparison.OrdinalIgnoreCase) == false)
            {
                return;
            }

            // Every item with the matching id is updated, so duplicates of one shipment stay in
            // step.
            Items.Where(i => i.Item.Id == e.Id).ForEach(i => i.IsFavourite = e.Favourite);
        }
    }
}
