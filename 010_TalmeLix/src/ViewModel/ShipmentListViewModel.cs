using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.Common.Sdk;
using Api.MISADEX.Sdk;
using Api.MISADEX.Sdk.Models.Shipments;
using Api.MISADEX.Sdk.Shipments;
using TalmeLix.Resources;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class ShipmentListViewModel : FilterPagedListViewModel<FavouriteItem<ShipmentSummary>, IFilter>
    {
        public ShipmentListViewModel()
        {
            // Initialise the sort criteria with the default.
            SortCriteria = DefaultSortCriteria;

            // Create the commands.
            ChangeFilters = new Command(async () => await OnChangeFiltersAsync());
            ChangeSorting = new Command(async () => await OnChangeSortingAsync());

            // Subscribe to the favourite override event.
            FavouriteService.Instance.Override += OnFavouriteOverride;
        }

        /// <summary>
        /// The handler is removed only in the finalizer. The service holds its handlers weakly, so
        /// this runs once the page no longer holds the instance.
        /// </summary>
        ~ShipmentListViewModel()
        {
            // Unsubscribe from the favourite override event.
            FavouriteService.Instance.Override -= OnFavouriteOverride;
        }

        protected override async Task OnPageAppearingAsync()
        {
            AnalyticsService.Instance?.TrackView(PageName);

            await base.OnPageAppearingAsync();
        }

        public ICommand ChangeFilters { get; private set; }

        public ICommand ChangeSorting { get; private set; }

        public int FilterCount
        {
            get => _FilterCount;
            private set => SetProperty(ref _FilterCount, value);
        }

        private int _FilterCount;
        
        protected override int PageSize => 15;

        protected override int FirstPage => 1;

        protected override string PageName => "shipmentlist";

        /// <summary>
        /// The default sort puts favourites first. It is passed to the sort modal so the user can
        /// go back to it.
        /// </summary>
        private ISortCriteria DefaultSortCriteria => ShipmentsSortCriteria.ForFavourite();

        private ISortCriteria SortCriteria { get; set; }

        protected override async void OnListViewItemTapped(FavouriteItem<ShipmentSummary> item)
        {
            // Try to set the busy state, return if busy.
            if (!TrySetIsBusy())
                return;

            try
            {
                // Check we're connected.
                if (!await ViewModelHelper.IsConnectedAsync())
                    return;

                // Navigate to shipment detail.
                await NavigationService.Instance.ShipmentDetailAsync(item.Item.Id);
            }

            finally
            {
                IsBusy = false;
            }
        }

        protected override async Task LoadItemsAsync(int page)
        {
            // Try to set the busy state, return if busy.
            if (!TrySetIsBusy())
                return;

            try
            {
                // Create a cancellation token for the API call.
                var cts = new CancellationTokenSource();

                // Check we're connected.
                if (!await ViewModelHelper.IsConnectedAsync())
                {
                    // Not connected, get the cached data.
                    await GetCachedDataAsync();
                    
                    return;
                }

                // If we're currently on the first page set the no-request filter reference.
                if (page == FirstPage)
                    SetReferenceFilter();

                // Get the current page of shipments.
                var list = await ApiClient.Shipments.GetShipmentsAsync(ApiClient.WithBearerTokenAsync, cts.Token, page, PageSize, CultureService.Instance.CurrentUnits, Filters, SortCriteria?.ToEnumerable());

                // If we were not cancelled set the items.
                if (!cts.IsCancellationRequested)
                    await SetItemsAsync(list, page);
            }
            catch (SecurityException ex)
            {
                // Only this exact message, compared without case, keeps the user signed in with a
                // status shown. Any other security failure sends the user to login.
                if (string.Compare(ex.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                    SetStatus(true, true, true);
                else
                    await ViewModelHelper.NavigateToLoginAsync();
            }
            catch (Exception ex)
            {
                // Check we're offline.
                if (!await ViewModelHelper.IsConnectedAsync())
                {
                    // We're offline, get the cached data.
                    await GetCachedDataAsync();

                    return;
                }

                // An exception occurred so set the status.
                ViewModelHelper.SetExceptionStatus(Status, ex);
            }

            finally
            {
                IsBusy = false;
            }
        }

        protected override void OnFiltersChanged()
        {
            base.OnFiltersChanged();

            // Remember the filter count.
            var count = 0;

            // Each filter group adds at most one to the count, so both date bounds of a range
            // count as one: arrival from and to together give 1, not 2. The "references" key is
            // not counted, since it comes from the search text rather than the filter modal.
            if (Filters.Any(f => f.Key == "favourite"))
                count++;

            if (Filters.Any(f => f.Key == "onTimeStatus"))
                count++;

            if (Filters.Any(f => f.Key == "status"))
                count++;

            if (Filters.Any(f => f.Key == "fromCountries"))
                count++;

            if (Filters.Any(f => f.Key == "toCountries"))
                count++;

            if (Filters.Any(f => f.Key == "arrivalDateFrom" || f.Key == "arrivalDateTo"))
                count++;

            if (Filters.Any(f => f.Key == "shipDateFrom" || f.Key == "shipDateTo"))
                count++;

            FilterCount = count;
        }

        private void SetReferenceFilter()
        {
            // Remove any existing reference filter.
            Filters.Remove(f => f.Key == "references");

            UseReferenceFilter = false;

            // Create the filter based on the current filter reference.
            IEnumerable<string> references = null;

            // Split on commas, dropping empty pieces and trimming each one: "A1, ,B2," gives "A1",
            // "", "B2". Trimming happens after the split, so a whitespace-only piece stays as an
            // empty reference.
            if (!string.IsNullOrEmpty(FilterReference))
                references = FilterReference.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(r => r?.Trim());

            // Only add a new reference filter if there are filter references.
            if (references != null && references.Any())
            {
                // We want to add a new reference filter, just replacing the item based filters.
                Filters.Add(ShipmentsFilter.ForReferences(references));

                UseReferenceFilter = true;
            }
        }

        private async Task OnActiveFiltersChangedAsync(IEnumerable<IFilter> filters)
        {
            // If the filters are null there weren't any changes so don't do anything.
            if (filters == null)
                return;

            // Replace the exiting filters (except the reference ones) with the new ones.
            var newFilters = Filters.Where(f => f.Key == "references").Union(filters).ToArray();
            Filters.ReplaceRange(newFilters);

            // Perform the search.
            await OnSearchAsync();
        }

        private async Task SetItemsAsync(PagedList<ShipmentSummary> list, int page)
        {
            // If the list is not null set the items.
            if (list != null)
                SetItems(list.Items.Select(i => new FavouriteItem<ShipmentSummary>(i, OnToggleFavouriteAsync) { IsFavourite = i.Favourite?.Favourite ?? false }), list.PagingInfo?.TotalItems, list.PagingInfo?.PageNumber);

            // Otherwise initialise the collection with no items.
            else if (page == FirstPage)
                SetItems(Enumerable.Empty<FavouriteItem<ShipmentSummary>>(), true);

            // Store the items in the cache.
            await Cache.StoreInCacheAsync(PageName, Items.Select(i => i.Item), new DateTimeOffset(DateTime.Now).AddDays(1));
        }

        private async Task GetCachedDataAsync()
        {
            try
            {
                // Get the last cached data.
                var items = await Cache.GetObjectFromCacheAsync<ObservableRangeCollection<ShipmentSummary>>(PageName);

                // Check the list isn't null (e.g. not in cache because the app has restarted).
                if (items != null)
                    SetItems(items.Select(i => new FavouriteItem<ShipmentSummary>(i, OnToggleFavouriteAsync) { IsFavourite = i.Favourite?.Favourite ?? false }), true);

                // Otherwise set the no cached data status.
                else
                    ViewModelHelper.SetNoCachedDataStatus(Status);

                OnPropertyChanged(nameof(Items));
            }

            catch (Exception e)
            {
                // Set the exception status.
                ViewModelHelper.SetExceptionStatus(Status, e);
            }
        }

        private async Task<bool> OnToggleFavouriteAsync(ShipmentSummary item, bool favourite)
        {
            try
            {
                // If we're not connected don't do anything but return the existing settings.
                if (!await ViewModelHelper.IsConnectedAsync())
                    return false;

                // Mark the item as a favourite.
                return await FavouriteService.Instance.MarkFavourite("shipment", item.Id, favourite);
            }

            // Catch Security exceptions which means we're unauthorised.
            catch (SecurityException ex)
            {
                if (string.Compare(ex.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                    SetStatus(true, true, true);
                else
                    await ViewModelHelper.NavigateToLoginAsync();
            }

            // Catch any other exceptions.
            catch (Exception ex)
            {
                // Notify the user an exception occurred.
                ViewModelHelper.NotifyException(ex, AppResources.toast_error_shipment_togglefavourite);
            }

            return false;
        }

        private async Task OnChangeFiltersAsync()
        {
            // Try to set the busy state, return if busy.
            if (!TrySetIsBusy())
                return;

            try
            {
                // Check we're connected.
                if (!await ViewModelHelper.IsConnectedAsync())
                    return;

                // Navigate to Filter modal
                await NavigationService.Instance.ShipmentFilterModalAsync(Filters, OnActiveFiltersChangedAsync);
            }

            finally
            {
                IsBusy = false;
            }
        }

        private async Task OnChangeSortingAsync()
        {
            // Try to set the busy state, return if busy.
            if (!TrySetIsBusy())
                return;

            try
            {
                // Check we're connected.
                if (!await ViewModelHelper.IsConnectedAsync())
                    return;

                // Navigate to the Sort modal.
                await NavigationService.Instance.ShipmentSortModalAsync(DefaultSortCriteria, SortCriteria, OnActiveSortCriteriaChangedAsync);
            }

            finally
            {
                IsBusy = false;
            }
        }

        private async Task OnActiveSortCriteriaChangedAsync(ISortCriteria criteria)
        {
            // Update the sort.
            SortCriteria = criteria;
            
            // Perform the search.
            await OnSearchAsync();
        }

        private void OnFavouriteOverride(object sender, FavouriteService.OverrideEventArgs e)
        {
            if (e == null || !string.Equals(e.Entity, "shipment", StringComparison.OrdinalIgnoreCase))
                return;

            // Favourite changes made elsewhere for the same shipment id update every matching row
            // here. Events for other entity types, or with null arguments, are ignored.
            Items.Where(i => i.Item.Id == e.Id).ForEach(i => i.IsFavourite = e.Favourite);
        }
    }
}
