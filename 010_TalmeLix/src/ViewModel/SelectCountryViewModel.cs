/*
 * Lets the user pick a country from a grouped, searchable list, then hands the chosen Country to
 * the callback given at construction and pops the page. LoadItemsAsync fills AllCountries from the
 * cache or, failing that, from the API, and caches the server result for five days. Every list
 * update goes through SetItems, which builds checkable items, sorts the current country to the top
 * and publishes the groups on the main thread. Searching filters AllCountries again, so a search
 * made before any countries are loaded shows nothing.
 */
using Api.MISADEX.Sdk.Models.Country;
using TalmeLix.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class SelectCountryViewModel : GroupedListViewModel<CurrentItem<string>, CheckableItem<Country, string>>
    {
        #region Fields
        /// <summary>
        /// Non-null only while a load is running; LoadItemsAsync uses it both as the running-load
        /// marker and to stop that load from publishing its result.
        /// </summary>
        private CancellationTokenSource _cts;
        private string _SearchText;
        private readonly CallbackDelegate _Callback = null;
        #endregion
        public SelectCountryViewModel(string currentCountryCode, CallbackDelegate callback)
        {
            // Compared case-insensitively against Country.Code to decide which item is checked,
            // sorted first and flagged in its group key.
            CurrentCountryCode = currentCountryCode;
            _Callback = callback;
            Search = new Command<string>(text => OnSearch(text));
            Cancel = new Command(() => OnCancel());

            AnalyticsService.Instance?.TrackView(PageName);
        }

        public ICommand Search { get; private set; }
        public ICommand Cancel { get; private set; }
        public delegate void CallbackDelegate(Country result);
        private IEnumerable<Country> AllCountries { get; set; }
        private string CurrentCountryCode { get; set; }
        public string SearchText
        {
            get => _SearchText;
            // Assigning new search text re-filters the list through OnSearch.
            set => SetProperty(ref _SearchText, value, () => OnSearch(value));
        }
        protected override string PageName => "select-country";
        protected override void OnListViewItemTapped(CheckableItem<Country, string> item)
        {
            // The busy guard keeps a second tap from invoking the callback again; IsBusy is left
            // set because the page is popped right after.
            if (!TrySetIsBusy()) return;

            _Callback?.Invoke(item.Item);
            NavigationService.Instance.Pop(this);
        }
        protected override async Task LoadItemsAsync()
        {
            // Cancell any old task
            if (_cts != null)
            {
                // A call while a load is in progress only cancels that load and returns without
                // starting another; the cancelled load then skips showing and caching its result.
                _cts?.Cancel();
                return;
            }

            // Set Is Busy
            if (!TrySetIsBusy()) return;

            // Cache hits, offline returns and failures all pass through the finally block, which
            // releases the token source and busy flag so a later call can load again.
            try
            {
                // Prepare CancelTokenSource
                _cts = new CancellationTokenSource();

                // Try to get from Cache
                var added = await GetCountriesFromCacheAsync();

                // Were the items set from the cache? We can leave
                if (added) return;

                // Is connected?
                if (!await ViewModelHelper.IsConnectedAsync(true)) return;

                // get all countires from server
                AllCountries = await ApiClient.Countries.GetCountriesAsync(ApiClient.WithBasicClientAsync, _cts.Token);

                // Always double check countries, don't show them after cancelation
                if (AllCountries != null && !_cts.IsCancellationRequested)
                {
                    // Set the properties
                    SetItems(AllCountries);

                    // Try to Cache the result
                    await Cache.StoreInCacheAsync(@"country", AllCountries.ToArray(), new DateTimeOffset(DateTime.Now).AddDays(5));
                }
            }
            catch (Exception ex)
            {
                // Failures from the request or the cache write are shown through the page Status
                // rather than thrown.
                ViewModelHelper.SetExceptionStatus(Status, ex);
            }
            finally
            {
                _cts?.Dispose();
                _cts = null;
                IsBusy = false;
            }
        }
        /// <summary>
        /// Returns true only when the cache yielded a list and it was shown; a cache read error is
        /// tracked and treated as a miss, so the caller falls back to the server.
        /// </summary>
        private async Task<bool> GetCountriesFromCacheAsync()
        {
            try
            {
                // Get from Cache
                AllCountries = await Cache.GetObjectFromCacheAsync<List<Country>>("country");

                // Check if result was valid
                if (AllCountries != null)
                {
                    // Set the list
                    SetItems(AllCountries);
                    return true;
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.Instance?.TrackException(ex);
            }
            return false;
        }
        private void SetItems(IEnumerable<Country> countries)
        {
            if (countries == null) return;

            // Convert
            var result = countries.Select(i =>
                            new CheckableItem<Country, string>(i)
                            {
                                IsChecked = string.Equals(CurrentCountryCode, i.Code, StringComparison.OrdinalIgnoreCase),
                                Key = i.Code
                            })
                          .OrderBy(i => i, Comparer<CheckableItem<Country, string>>.Create((i1, i2) =>
                          {
                              // Current country first: with DE current, comparing DE against FR
                              // gives true.CompareTo(false) = 1, negated to -1, so DE sorts ahead.
                              // Pairs where neither or both match fall back to name order, and
                              // with no current code only names decide.
                              if (!string.IsNullOrEmpty(CurrentCountryCode))
                              {
                                  var order = string.Equals(i1.Item.Code, CurrentCountryCode, StringComparison.OrdinalIgnoreCase).CompareTo(string.Equals(i2.Item.Code, CurrentCountryCode, StringComparison.OrdinalIgnoreCase));
                                  if (order != 0) return -order;
                              }
                              // string.Compare is culture-sensitive and orders a null name before
                              // any non-null one.
                              return string.Compare(i1?.Item?.Name, i2?.Item?.Name);
                          }))
                          .ToArray();

            // Do it on the main thread
            Device.BeginInvokeOnMainThread(() =>
            {
                // Set the result
                base.SetItems(null, result, i => GetGroupKey(i.Item), (x, y) => CurrentItem<string>.Equals(x, y), true);
            });
        }
        /// <summary>
        /// Groups by the first character of the name as returned by RemoveDiacritics, paired with
        /// whether the country is the current one; a country without a name goes under an empty
        /// key.
        /// </summary>
        private CurrentItem<string> GetGroupKey(Country item)
        {
            var isCurrent = string.Equals(CurrentCountryCode, item.Code, StringComparison.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(item.Name)) return new CurrentItem<string>(string.Empty, isCurrent);

            return new CurrentItem<string>(item.Name.RemoveDiacritics()[0].ToString(), isCurrent);
        }
        private void OnSearch(string searchText)
        {
            // Return all items
            if (string.IsNullOrEmpty(searchText))
            {
                // An empty search shows the full list again.
                SetItems(AllCountries);
                return;
            }

            // Filter by search
            SetItems(AllCountries?.Where(o => o.Name.ToLower().Contains(searchText.ToLower())));
        }
        private void OnCancel()
        {
            NavigationService.Instance.Pop(this);
        }
    }
}
