/*
 * Shows a paged list of invoices from a remote API, grouped by invoice status, with filter and
 * sort modals and a cache to fall back on when offline. Loading the first page rebuilds the
 * reference filter from the search text and refreshes the per-status counters. It then requests
 * invoices sorted by status code first, so the pages arrive already grouped. Results are applied
 * on the main thread, grouped against the shared status-counter dictionary, and written to the
 * cache. Counters must be present before items are set, because each invoice finds its group in
 * that dictionary. Loads and commands call TrySetIsBusy first, return at once if it fails, and
 * clear IsBusy in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Threading;
using System.Threading.Tasks;
using System.Security;
using Api.Common.Sdk;
using static Api.Common.Sdk.BaseClient;
using Api.MISADEX.Sdk.Invoices;
using Api.MISADEX.Sdk.Models.Invoices;
using Xam.MVVM;
using Xamarin.Forms;
using InvoiceType = Api.MISADEX.Sdk.Models.Invoices.InvoiceType;

namespace TalmeLix.ViewModel
{
    public class InvoiceListViewModel : FilterGroupedPagedListViewModel<CountPerInvoiceStatus, InvoiceSummary, IFilter>
    {
        /// <summary>
        /// Counts filter categories in use, from 0 to 4, not individual filter entries.
        /// </summary>
        private int _FilterCount;
        /// <summary>
        /// One entry per invoice status, and its values are the group headers. Unless reset, a
        /// refresh updates Count in place, so the header objects already tied to items remain the
        /// same instances.
        /// </summary>
        private readonly IDictionary<InvoiceStatusInfo, CountPerInvoiceStatus> _StatusCount = new Dictionary<InvoiceStatusInfo, CountPerInvoiceStatus>();

        public InvoiceListViewModel()
        {
            // Starts with payment due date ascending until the user picks another order in the
            // sort modal.
            SortCriteria = DefaultSortCriteria;

            ChangeFilters = new Command(async () => await OnChangeFiltersAsync());
            ChangeSorting = new Command(async () => await OnChangeSortingAsync());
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

        protected override string PageName => "invoicelist";

        private ISortCriteria DefaultSortCriteria => InvoiceSortCriteria.ForPaymentDueDate(SortOrder.Ascending);
        private ISortCriteria SortCriteria { get; set; }

        /// <summary>
        /// With SortCriteria on payment due date, this yields status ascending then due date, so
        /// invoices of one status stay together across pages. If SortCriteria already keys on
        /// invoiceStatusCode, it is sent alone so the key is not duplicated. If it is null, status
        /// ascending is sent alone.
        /// </summary>
        private IEnumerable<ISortCriteria> GroupingSortCriteria
        {
            get
            {
                if (SortCriteria != null && !string.Equals(SortCriteria.Key, "invoiceStatusCode"))
                {
                    return new ISortCriteria[]
                    {
                        InvoiceSortCriteria.ForInvoiceStatusCode(SortOrder.Ascending),
                        SortCriteria
                    };
                }

                return new ISortCriteria[]
                {
                    SortCriteria ?? InvoiceSortCriteria.ForInvoiceStatusCode(SortOrder.Ascending)
                };
            }
        }

        protected override async Task OnPageAppearingAsync()
        {
            // Track view when page is about to appear.
            AnalyticsService.Instance?.TrackView(PageName);

            await base.OnPageAppearingAsync();
        }

        protected override async Task LoadItemsAsync(int page)
        {
            if (!TrySetIsBusy()) { return; }

            try
            {
                var cts = new CancellationTokenSource();

                // Don't even try to load anything if there's no internet.
                if (!await ViewModelHelper.IsConnectedAsync(true))
                {
                    await GetCachedDataAsync();
                    return;
                }

                // Set reference filter.
                if (page == FirstPage)
                {
                    SetReferenceFilter();
                }

                // Get status counters.
                if (page == FirstPage || !_StatusCount.Any())
                {
                    await GetStatusCountersAsync();
                }

                // Get data.
                var list = await ApiClient.Invoices.GetInvoicesAsync(ApiClient.WithBearerTokenAsync, cts.Token, page, PageSize, Filters, GroupingSortCriteria);

                // Asynchronous and not cancelled?
                if (!cts.IsCancellationRequested)
                {
                    SetItems(list, page);
                }
            }
            catch (SecurityException exc)
            {
                // Only this exact message, compared without regard to case, sets the status flags.
                // Any other security error sends the user to the login page.
                if (string.Compare(exc.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SetStatus(true, true, true);
                }
                else
                {
                    await ViewModelHelper.NavigateToLoginAsync(true);
                }
            }
            catch (Exception exc)
            {
                // A failure falls back to the cache only when connectivity is gone. Otherwise the
                // exception is shown through Status.
                if (!await ViewModelHelper.IsConnectedAsync(true))
                {
                    await GetCachedDataAsync();
                }
                else
                {
                    ViewModelHelper.SetExceptionStatus(Status, exc);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Opens the detail page for the tapped invoice by its id and type, but only while online.
        /// </summary>
        protected override async void OnListViewItemTapped(InvoiceSummary item)
        {
            if (!TrySetIsBusy()) { return; }

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(true)) { return; }

                await NavigationService.Instance.InvoiceDetailAsync(item.Id, item.Type, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Counts categories rather than keys. For example, paymentDueDateFrom and paymentDueDateTo
        /// plus two currencyCodes filters give a FilterCount of 2. Reference filters are never
        /// counted.
        /// </summary>
        protected override void OnFiltersChanged()
        {
            base.OnFiltersChanged();

            int cnt = 0;

            if (Filters.Any(f => f.Key == "invoiceStatusCodes"))
            {
                cnt++;
            }

            if (Filters.Any(f => f.Key == "paymentDueDateFrom" || f.Key == "paymentDueDateTo"))
            {
                cnt++;
            }

            if (Filters.Any(f => f.Key == "invoiceDateFrom" || f.Key == "invoiceDateTo"))
            {
                cnt++;
            }

            if (Filters.Any(f => f.Key == "currencyCodes"))
            {
                cnt++;
            }

            FilterCount = cnt;
        }
        #region Data
        /// <summary>
        /// Runs on the main thread. A null list on the first page clears the view to an empty list
        /// with count 0, while a null list on a later page leaves the items as they are. In either
        /// case the flattened items of every group are cached for one day, replacing the previous
        /// entry.
        /// </summary>
        private void SetItems(PagedList<InvoiceSummary> list, int page)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (list != null)
                {
                    SetItems
                    (
                         collection: list.Items,
                         count: list.PagingInfo?.TotalItems,
                         page: list.PagingInfo?.PageNumber
                    );
                }
                else if (page == FirstPage)
                {
                    SetItems
                    (
                        collection: Enumerable.Empty<InvoiceSummary>(),
                        count: 0,
                        page: FirstPage
                    );
                }

                // Store in cache.
                await Cache.StoreInCacheAsync($"{PageName}-invoices", Items.SelectMany(i => i).ToList(), new DateTimeOffset(DateTime.Now).AddDays(1));
            });
        }

        /// <summary>
        /// Replaces any existing reference filter with one built from FilterReference. The text is
        /// split on commas, empty pieces are dropped and the rest are trimmed, so "12, 34" becomes
        /// "12" and "34". UseReferenceFilter is true only if at least one value results.
        /// </summary>
        private void SetReferenceFilter()
        {
            Filters.Remove(f => f.Key == "references", System.Collections.Specialized.NotifyCollectionChangedAction.Remove);
            UseReferenceFilter = false;

            // Get reference filter values.
            IEnumerable<string> references = null;
            if (!string.IsNullOrEmpty(FilterReference))
            {
                references = FilterReference.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(r => r?.Trim());
            }

            // Set them.
            if ((references?.Any() ?? false))
            {
                Filters.Add(InvoicesFilter.ForReferences(references));
                UseReferenceFilter = true;
            }
        }

        private async Task GetStatusCountersAsync()
        {
            // No internet, no new data to display...
            if (!await ViewModelHelper.IsConnectedAsync(true)) { return; }

            var counters = await ApiClient.Invoices.GetInvoiceStatusCountsAsync(ApiClient.WithBearerTokenAsync, new CancellationTokenSource().Token, Filters);
            // A null response leaves both the counters and their cached copy untouched.
            if (counters == null) { return; }

            SetStatusCounters(counters);

            // Store timestamped in cache.
            await Cache.StoreInCacheAsync($"{PageName}-status", counters, new DateTimeOffset(DateTime.Now).AddDays(1));
        }

        /// <summary>
        /// With reset, the dictionary is cleared and every incoming status is added. Without reset,
        /// known statuses take the incoming count or the default value if they are absent, and new
        /// statuses are added using the incoming object itself. Because the Where is checked while
        /// adding, a repeated status keeps only its first occurrence.
        /// </summary>
        private void SetStatusCounters(IEnumerable<CountPerInvoiceStatus> counters, bool reset = false)
        {
            if (counters == null) { return; }

            if (reset)
            {
                _StatusCount.Clear();
            }
            else
            {
                // Set count to zero if it does not appear in the list.
                foreach (var s in _StatusCount.Keys.ToArray())
                {
                    // Example: the dictionary holds A with 5 and B with 3, and the counters hold
                    // only A with 7. A becomes 7, and B becomes the default while staying in the
                    // dictionary.
                    _StatusCount[s].Count = counters.Where(c => c.Status == s).Select(c => c.Count).FirstOrDefault();
                }
            }

            // Add missing entries.
            foreach (var c in counters.Where(c => !_StatusCount.Any(s => s.Key == c.Status)))
            {
                _StatusCount.Add(c.Status, c);
            }
        }

        /// <summary>
        /// Restores the counters first. If they are missing, the no-cached-data status is set and
        /// the invoices are skipped, since they could not be grouped.
        /// </summary>
        private async Task GetCachedDataAsync()
        {
            try
            {
                // Status counters
                var counters = await Cache.GetObjectFromCacheAsync<List<CountPerInvoiceStatus>>($"{PageName}-status");
                if (counters != null)
                {
                    SetStatusCounters(counters, true);
                }
                else
                {
                    ViewModelHelper.SetNoCachedDataStatus(Status);
                    return;
                }

                var list = await Cache.GetObjectFromCacheAsync<List<InvoiceSummary>>($"{PageName}-invoices");
                if (list != null)
                {
                    // Uses the overload without count or page, then raises a change for Items so
                    // bindings refresh.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetItems(list);
                        OnPropertyChanged(nameof(Items));
                    });
                }
                else
                {
                    ViewModelHelper.SetNoCachedDataStatus(Status);
                }
            }
            catch (Exception exc)
            {
                ViewModelHelper.SetExceptionStatus(Status, exc);
            }
        }

        /// <summary>
        /// Callback from the filter modal. A null result changes nothing. Existing reference
        /// filters are kept and merged with the chosen ones through Union, which drops duplicates,
        /// and then the list reloads.
        /// </summary>
        private async Task OnActiveFiltersChangedAsync(IEnumerable<IFilter> filters)
        {
            if (filters == null) { return; }

            // Save reference filter.
            var flist = Filters.Where(f => f.Key == "references").Union(filters).ToArray();

            // Replace filter list.
            Filters.ReplaceRange(flist);

            // Reload data.
            await OnSearchAsync();
        }

        /// <summary>
        /// Passes null groups, so each group is resolved from an item's Status through the
        /// selector, or null if the status is unknown. The comparer treats two null groups as
        /// unequal.
        /// </summary>
        private void SetItems(IEnumerable<InvoiceSummary> collection, int? count = null, int? page = null)
        {
            // Must have status counters set before items.
            if (!_StatusCount.Any()) { return; }

            base.SetItems
            (
                (IEnumerable<CountPerInvoiceStatus>)null, collection,
                // Assign reference to status object.
                (i => _StatusCount.Where(s => s.Key == i.Status).Select(s => s.Value).FirstOrDefault()),
                // Two groups are equal if status is the same.
                ((x, y) => x != null && y != null && Equals(x.Status, y.Status)),
                count, page
            );
        }
        #endregion

        #region Commands

        /// <summary>
        /// Opens the filter modal only when online and after the counters have loaded, passing the
        /// current Filters and the merge callback.
        /// </summary>
        private async Task OnChangeFiltersAsync()
        {
            if (!TrySetIsBusy()) { return; }

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(true)) { return; }

                // Navigate if available!
                if (_StatusCount.Any())
                {
                    await NavigationService.Instance.InvoiceFilterModelAsync(Filters, OnActiveFiltersChangedAsync);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task OnChangeSortingAsync()
        {
            if (!TrySetIsBusy()) { return; }

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(true)) { return; }

                // Navigate
                await NavigationService.Instance.InvoiceSortModalAsync(DefaultSortCriteria, SortCriteria, OnActiveSortCriteriaChangedAsync);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Stores the chosen criteria and reloads. A null criteria makes GroupingSortCriteria sort
        /// by status alone.
        /// </summary>
        private async Task OnActiveSortCriteriaChangedAsync(ISortCriteria criteria)
        {
            SortCriteria = criteria;
            await OnSearchAsync();
        }
        #endregion
    }
}
