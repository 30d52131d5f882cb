/*
 * Provides a base for selection pages that show a fixed set of checkable items in groups and
 * narrow them with a search. The items are copied once at construction. Loading and every search
 * pass either that full copy or a filtered subset to the subclass's SetItems, which decides how to
 * group and show them. CheckableItems builds such item sets from plain values, marking the ones
 * whose key matches the selected value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public abstract class SelectGroupedListViewModel<TGroup, TGroupItem, TItem, TKey> : GroupedListViewModel<TGroup, TGroupItem> where TGroupItem : CheckableItem<TItem, TKey>
    {
        #region Fields
        private readonly IEnumerable<TGroupItem> _AllItems;

        private string _SearchText;
        private bool _ShowSearchBar;
        #endregion

        #region Abstract Methods
        /// <summary>
        /// Receives either all items or a search subset and must show them; when called from
        /// LoadItemsAsync it runs off the main thread.
        /// </summary>
        protected abstract void SetItems(IEnumerable<TGroupItem> items);
        #endregion

        #region Constructor
        protected SelectGroupedListViewModel(IEnumerable<TGroupItem> items, bool showSearchBar)
        {
            // Check if it has any items!
            if (items == null) throw new ArgumentNullException(nameof(items));

            // Set the values
            _ShowSearchBar = showSearchBar;
            // Copied into an array so later changes to the caller's sequence don't alter the list.
            _AllItems = items.ToArray();

            // Commands
            Search = new Command<string>(text => OnSearch(text?.Trim()));
            Cancel = new Command(OnCancel);

            // Analytics
            AnalyticsService.Instance?.TrackView(PageName);
        }
        #endregion

        #region Commands
        public ICommand Search { get; private set; }
        public ICommand Cancel { get; private set; }
        #endregion

        #region Properties
        public bool ShowSearchBar
        {
            get => _ShowSearchBar;
            set => SetProperty(ref _ShowSearchBar, value);
        }
        public string SearchText
        {
            get => _SearchText;
            // Both this setter and the Search command trim before searching, so surrounding spaces
            // never affect matching.
            set => SetProperty(ref _SearchText, value, () => OnSearch(value?.Trim()));
        }
        #endregion

        #region Protected Properties
        protected IEnumerable<TGroupItem> AllItems => _AllItems;
        #endregion

        #region Static Methods
        /// <summary>
        /// Returns a lazy sequence, so the delegates run again on every enumeration. An item is
        /// checked when equal(key(selected), key(i)) holds, so several items can be checked if they
        /// share the selected key.
        /// </summary>
        public static IEnumerable<CheckableItem<TItem, TKey>> CheckableItems(TItem selected, IEnumerable<TItem> all, Func<TItem, TKey> key, Func<TItem, string> value, Func<TKey, TKey, bool> equal, Func<TItem, string> caption = null)
        {
            // Check Parameters, throw exception if invalid!
            if (selected == null) throw new ArgumentNullException(nameof(selected));
            if (all == null) throw new ArgumentNullException(nameof(all));
            if (key == null) throw new ArgumentNullException(nameof(key));
            if (value == null) throw new ArgumentNullException(nameof(value));
            if (equal == null) throw new ArgumentNullException(nameof(equal));

            // Convert
            return all.Select(i =>
                      new CheckableItem<TItem, TKey>(i)
                      {
                          Key = key(i),
                          Value = value(i),
                          Caption = caption != null ? caption(i) : null,
                          IsChecked = equal(key(selected), key(i))
                      });
        }
        #endregion

        #region Methods
        /// <summary>
        /// SetItems runs on a thread-pool thread, and the status is set only after it returns.
        /// </summary>
        protected override async Task LoadItemsAsync()
        {
            // Move to another thread
            await Task.Run(() => { SetItems(_AllItems); });

            // Set the status
            SetStatus(true, true);
        }
        protected virtual void OnSearch(string searchText)
        {
            // Return all items
            if (string.IsNullOrEmpty(searchText))
            {
                SetItems(_AllItems);
                return;
            }

            // Filter by search
            searchText = searchText.ToUpperInvariant();
            SetItems(_AllItems.Where(i => i.Value.ToUpperInvariant().Contains(searchText)));
        }
        private void OnCancel()
        {
            // The busy guard stops repeated taps from popping twice; the finally block clears
            // IsBusy even if Pop throws.
            if (!TrySetIsBusy()) return;

            try
            {
                NavigationService.Instance.Pop(this);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

    }
}
