/*
 * Backs a filter page for inventory lists with two multi-select party filters, sellers and
 * warehouses. On initialization it loads the full party lists, first from cache and then from the
 * API, writes refreshed lists back to cache for five days, and maps incoming "soldBys" and
 * "warehouses" filter values onto those lists by name. The select commands open a party picker,
 * and its callback writes the chosen parties back into the matching selection. ActiveFilters
 * rebuilds the filter set from the current selections on every read, and clearing nulls both
 * selections, which then read back as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.Common.Sdk;
using Api.Inventories.Sdk;
using Api.Inventories.Sdk.Models;
using Microsoft.AppCenter.Crashes;
using TalmeLix.Resources;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class InventoryFilterViewModel : BaseFilterViewModel
    {
        /// <summary>
        /// Tells OnSelectPartiesAsync and OnPartiesChange which list and selection are being
        /// edited.
        /// </summary>
        private enum PartiesType { Soldby, Warehouse }

        private string _Title;
        /// <summary>
        /// Full pick lists; they are read through private properties that turn null into empty and
        /// raise no change notification.
        /// </summary>
        private IEnumerable<PartyInfo> _AllSoldbys;
        private IEnumerable<PartyInfo> _AllWarehouses;
        private IEnumerable<PartyInfo> _SelectedSoldbys;
        private IEnumerable<PartyInfo> _SelectedWarehouses;

        public InventoryFilterViewModel(string title, IEnumerable<IFilter> filters, CallbackDelegate callback)
            : base(filters, callback)
        {
            Title = title;

            SelectSoldbys = new Command<string>(async (string label) => await OnSelectPartiesAsync(label, PartiesType.Soldby));

            SelectWarehouses = new Command<string>(async (string label) => await OnSelectPartiesAsync(label, PartiesType.Warehouse));

            AnalyticsService.Instance?.TrackView(PageName);
        }

        public string Title
        {
            get => _Title;
            set => SetProperty(ref _Title, value);
        }

        public ICommand SelectSoldbys { get; private set; }

        public ICommand SelectWarehouses { get; private set; }

        public IEnumerable<PartyInfo> SelectedSoldbys
        {
            // Null reads as an empty sequence, so callers can use Any and Select without null
            // checks.
            get => _SelectedSoldbys ?? Enumerable.Empty<PartyInfo>();
            set => SetProperty(ref _SelectedSoldbys, value);
        }

        public IEnumerable<PartyInfo> SelectedWarehouses
        {
            get => _SelectedWarehouses ?? Enumerable.Empty<PartyInfo>();
            set => SetProperty(ref _SelectedWarehouses, value);
        }

        protected override string PageName => "inventory-filter";

        /// <summary>
        /// Evaluated on each read, producing a new collection every time.
        /// </summary>
        protected override IEnumerable<IFilter> ActiveFilters => GetActiveFilters();

        private IEnumerable<PartyInfo> AllSoldbys
        {
            get => _AllSoldbys ?? Enumerable.Empty<PartyInfo>();
            set => _AllSoldbys = value;
        }

        private IEnumerable<PartyInfo> AllWarehouses
        {
            get => _AllWarehouses ?? Enumerable.Empty<PartyInfo>();
            set => _AllWarehouses = value;
        }

        protected override void OnClear()
        {
            SelectedSoldbys = null;
            SelectedWarehouses = null;
        }

        protected override async Task InitializeFilterControlsAsync(IEnumerable<IFilter> filters)
        {
            try
            {
                // Parties must be loaded before matching; otherwise the joins below would run
                // against empty lists and drop every incoming selection.
                await LoadPartiesAsync();
                // Uses the value of the first filter keyed "soldBys". The Cast throws if that
                // filter is not IFilterT<IEnumerable<string>>, and the catch below records the
                // exception.
                var soldBys = filters.Where(f => f.Key == "soldBys").Cast<IFilterT<IEnumerable<string>>>().Select(f => f.Value).FirstOrDefault() ?? Enumerable.Empty<string>();
                // Matches by exact name, keeping the loaded PartyInfo objects. For example, loaded
                // parties A and B with filter values B and C give just B; duplicate names on
                // either side give duplicate entries.
                SelectedSoldbys = AllSoldbys.Join(soldBys, a => a.Name, s => s, (a, s) => a).ToArray();
                var warehouses = filters.Where(f => f.Key == "warehouses").Cast<IFilterT<IEnumerable<string>>>().Select(f => f.Value).FirstOrDefault() ?? Enumerable.Empty<string>();
                SelectedWarehouses = AllWarehouses.Join(warehouses, a => a.Name, s => s, (a, s) => a).ToArray();
            }
            catch (Exception ex)
            {
                // The error is only logged and tracked, so any selections already set before the
                // failure remain.
                Console.WriteLine(ex.Message);
                AnalyticsService.Instance?.TrackException(ex);
            }
        }

        private async Task OnSelectPartiesAsync(string label, PartiesType partiesType)
        {
            if (!TrySetIsBusy())
            {
                return;
            }

            try
            {
                switch (partiesType)
                {
                    case PartiesType.Soldby:
                        // The callback captures partiesType, so the picker's result is routed by
                        // OnPartiesChange into the matching selection.
                        await NavigationService.Instance.PartyFilterAsync(label, Title, AppResources.placeholder_search_party, AllSoldbys, SelectedSoldbys, c => OnPartiesChange(partiesType, c));
                        break;

                    case PartiesType.Warehouse:
                        await NavigationService.Instance.PartyFilterAsync(label, Title, AppResources.placeholder_search_party_warehouse, AllWarehouses, SelectedWarehouses, c => OnPartiesChange(partiesType, c));
                        break;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnPartiesChange(PartiesType partiesType, IEnumerable<PartyInfo> parties)
        {
            // Every value other than Soldby updates the warehouse selection.
            if (partiesType == PartiesType.Soldby)
            {
                SelectedSoldbys = parties;
            }
            else
            {
                SelectedWarehouses = parties;
            }
        }

        private IEnumerable<IFilter> GetActiveFilters()
        {
            var filters = new System.Collections.ObjectModel.Collection<IFilter>();

            // A filter is added only for a non-empty selection, so an empty or cleared selection
            // contributes nothing.
            if (SelectedSoldbys.Any())
            {
                filters.Add(InventoriesFilter.ForSoldBys(SelectedSoldbys.Select(c => c.Name)));
            }

            if (SelectedWarehouses.Any())
            {
                filters.Add(InventoriesFilter.ForWarehouses(SelectedWarehouses.Select(c => c.Name)));
            }

            return filters;
        }

        private async Task LoadPartiesAsync()
        {
            try
            {
                // A cache read failure is tracked but does not stop the API refresh; if the API
                // returns null, the cached lists remain in use.
                try
                {
                    AllSoldbys = await Cache.GetObjectFromCacheAsync<List<PartyInfo>>("soldbys");
                    AllWarehouses = await Cache.GetObjectFromCacheAsync<List<PartyInfo>>("warehouses");
                }
                catch (Exception ex)
                {
                    AnalyticsService.Instance?.TrackException(ex);
                }

                // This source is never cancelled; its token only fills the call's parameter.
                var cts = new CancellationTokenSource();

                var result = await ApiClient.Inventories.GetInventoryPartiesAsync(ApiClient.WithBearerTokenAsync, cts.Token);

                if (result != null)
                {
                    // Parties with role SoldBy become the seller list and those with role Location
                    // become the warehouse list, each sorted by name and cached until five days
                    // from local now.
                    AllSoldbys = result.Where(t => t.Role == InventoryPartyRoleEnum.SoldBy).OrderBy(o => o.Name).ToArray();
                    await Cache.StoreInCacheAsync(
                        "soldbys",
                        AllSoldbys,
                        new DateTimeOffset(DateTime.Now).AddDays(5));

                    AllWarehouses = result.Where(t => t.Role == InventoryPartyRoleEnum.Location).OrderBy(o => o.Name).ToArray();
                    await Cache.StoreInCacheAsync(
                        "warehouses",
                        AllWarehouses,
                        new DateTimeOffset(DateTime.Now).AddDays(5));
                }
            }
            catch (SecurityException)
            {
                // A SecurityException from the API call or the cache writes sends the user to
                // login; any other error is tracked and this page is popped.
                await ViewModelHelper.NavigateToLoginAsync(true);
            }
            catch (Exception ex)
            {
                AnalyticsService.Instance?.TrackException(ex);
                NavigationService.Instance.Pop(this);
            }
        }
    }
}
