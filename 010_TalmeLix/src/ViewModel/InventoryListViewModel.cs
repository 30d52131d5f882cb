/*
 * Drives a paged inventory list screen: it fetches pages of inventory summaries from the API using
 * the current filters and sort criteria, and opens the detail, filter and sort screens. Each user
 * action returns early when TrySetIsBusy fails or there is no connection, and it resets IsBusy in
 * a finally block. The filter and sort screens get callbacks that replace Filters or SortCriteria
 * and then call OnSearchAsync to reload. Before the first page is requested, the reference text is
 * turned into a searchTerm filter.
 */
using Api.Common.Sdk;
using Api.Inventories.Sdk;
using Api.Inventories.Sdk.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class InventoryListViewModel : FilterPagedListViewModel<InventorySummary, IFilter>
    {
        /// <summary>
        /// Backing field for FilterCount: how many filter categories (sold-by, warehouse) are
        /// active, not how many filter values.
        /// </summary>
        int _FilterCount;

        public InventoryListViewModel()
        {
            SortCriteria = DefaultSortCriteria;

            ChangeFilters = new Command(async () => await OnChangeFiltersAsync());
            ChangeSorting = new Command(async () => await OnChangeSortingAsync());

            AnalyticsService.Instance?.TrackView(PageName);
        }

        public ICommand ChangeFilters { get; private set; }

        public ICommand ChangeSorting { get; private set; }

        public int FilterCount
        {
            get => _FilterCount;
            private set => SetProperty(ref _FilterCount, value);
        }

        protected override int PageSize => 15;

        protected override int FirstPage => 1;

        protected override string PageName => "inventory-list";

        /// <summary>
        /// Used at startup, and passed to the sort screen so it can offer a way back to the default
        /// order.
        /// </summary>
        private ISortCriteria DefaultSortCriteria =>
            InventoriesSortCriteria.ForQuantityAvailable(SortOrder.Descending);

        private ISortCriteria SortCriteria { get; set; }

        protected override async void OnListViewItemTapped(InventorySummary item)
        {
            if (!TrySetIsBusy())
                return;

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(true))
                    return;

                await NavigationService.Instance.InventoryDetailAsync(item.Id);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async Task LoadItemsAsync(int page)
        {
            if (!TrySetIsBusy())
                return;

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(true))
                    return;

                // The search-term filter is rebuilt only when the first page loads. Later pages
                // keep the same filters, so the pages of a result set stay consistent.
                if (page == FirstPage)
                    SetReferenceFilter();

                var cts = new CancellationTokenSource();

                var list = await ApiClient.Inventories.GetInventoriesAsync(
                    ApiClient.WithBearerTokenAsync, cts.Token,
                    page, PageSize, Filters, SortCriteria?.ToEnumerable());

                if (!cts.IsCancellationRequested)
                    SetItems(list, page);
            }
            catch (SecurityException ex)
                when (string.Compare(ex.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // A SecurityException whose message matches this text, ignoring case, only sets
                // the status flags. Any other SecurityException falls through to the next handler.
                SetStatus(true, true, true);
            }
            catch (SecurityException)
            {
                // Any other security failure sends the user to the login screen.
                await ViewModelHelper.NavigateToLoginAsync(true);
            }
            catch (Exception ex)
            {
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

            int count = 0;

            // Counts categories only. For example, two warehouse filters and one soldBys filter
            // give a count of 2.
            if (Filters.Any(f => f.Key == "soldBys"))
                count++;

            if (Filters.Any(f => f.Key == "warehouses"))
                count++;

            FilterCount = count;
        }

        private void SetItems(PagedList<InventorySummary> list, int page)
        {
            // A null result on the first page shows an empty list. A null result on a later page
            // leaves the items already loaded unchanged.
            if (list != null)
                SetItems(list.Items, list.PagingInfo?.TotalItems, list.PagingInfo?.PageNumber);
            else if (page == FirstPage)
                SetItems(Enumerable.Empty<InventorySummary>(), true);
        }

        private void SetReferenceFilter()
        {
            // Removing the old filter first keeps at most one searchTerm filter.
            // UseReferenceFilter is set to true only when a trimmed reference is added.
            Filters.Remove(f => f.Key == "searchTerm");
            UseReferenceFilter = false;

            if (!string.IsNullOrEmpty(FilterReference))
            {
                Filters.Add(InventoriesFilter.ForSearchTerm(FilterReference.Trim()));
                UseReferenceFilter = true;
            }
        }

        private async Task OnActiveFiltersChangedAsync(IEnumerable<IFilter> filters)
        {
            if (filters == null)
                return;

            // The filter screen's set does not carry the search term, so the current searchTerm
            // filter is kept and joined with it. Union also drops duplicates. A null set from the
            // screen leaves Filters as they are and skips the reload.
            var newFilters = Filters
                .Where(f => f.Key == "searchTerm")
                .Union(filters)
                .ToArray();

            Filters.ReplaceRange(newFilters);

            await OnSearchAsync();
        }

        private async Task OnChangeFiltersAsync()
        {
            if (!TrySetIsBusy())
                return;

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(true))
                    return;

                await NavigationService.Instance.InventoryFilterModalAsync(Filters, OnActiveFiltersChangedAsync);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task OnChangeSortingAsync()
        {
            if (!TrySetIsBusy())
                return;

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(true))
                    return;

                await NavigationService.Instance.InventorySortModalAsync(DefaultSortCriteria, SortCriteria, OnActiveSortCriteriaChangedAsync);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task OnActiveSortCriteriaChangedAsync(ISortCriteria criteria)
        {
            // A null criteria is allowed: LoadItemsAsync then sends no sort criteria.
            SortCriteria = criteria;

            await OnSearchAsync();
        }
    }
}
