/*
 * Backs a pick-one-from-a-list screen whose rows are checkable items, with an optional search bar.
 * The constructor copies the given items into a master list, wires the Search and Cancel commands,
 * shows every item and reports a view under PageName. Searching through the Search command or the
 * SearchText property replaces the shown items with a filtered subset of the master list. An empty
 * search shows the whole master list again. The static CheckableItems helper builds the input rows
 * and checks each one whose key matches the selected item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TalmeLix.Resources;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public abstract class SelectListViewModel<TItem, TKey> : ListViewModel<CheckableItem<TItem, TKey>>
    {
        /// <summary>
        /// Master list, filled once in the constructor; searches filter from it and never change
        /// it, so each search starts from the full set rather than from the previous result.
        /// </summary>
        private readonly List<CheckableItem<TItem, TKey>> _AllItems;
        private string _SearchText;
        private bool _ShowSearchBar;

        protected SelectListViewModel(IEnumerable<CheckableItem<TItem, TKey>> items, bool showSearchBar)
        {
            if (items == null)
                throw new ArgumentNullException(nameof(items));

            _ShowSearchBar = showSearchBar;
            // Copying runs the incoming sequence once, so a lazy query such as the one
            // CheckableItems returns is not re-run, and does not create new item objects, each
            // time the list is filtered.
            _AllItems = new List<CheckableItem<TItem, TKey>>(items);

            // The command parameter is the search text and follows the same path as the SearchText
            // setter.
            Search = new Command<string>(text => { OnSearch(text); });
            Cancel = new Command(OnCancel);

            SetItems(_AllItems);

            SetStatus(true, true);

            // The null-conditional call skips tracking when no analytics instance exists.
            AnalyticsService.Instance?.TrackView(PageName);
        }

        public ICommand Search { get; private set; }
        public ICommand Cancel { get; private set; }

        public bool ShowSearchBar
        {
            get { return _ShowSearchBar; }
            set { SetProperty(ref _ShowSearchBar, value); }
        }

        public string SearchText
        {
            get { return _SearchText; }
            // OnSearch is passed to SetProperty as the callback, so a search bar bound to
            // SearchText filters the list as the text changes.
            set { SetProperty(ref _SearchText, value, () => OnSearch(value)); }
        }

        /// <summary>
        /// The argument checks throw at call time because the method returns a Select rather than
        /// being an iterator. The rows themselves are built lazily, when the result is enumerated.
        /// Example: if the selected key is 3 and the keys of all are 1, 3 and 5, only the second
        /// row has IsChecked set. Caption stays null when no caption function is given.
        /// </summary>
        public static IEnumerable<CheckableItem<TItem, TKey>> CheckableItems(TItem selected, IEnumerable<TItem> all, Func<TItem, TKey> key, Func<TItem, string> value, Func<TKey, TKey, bool> equal, Func<TItem, string> caption = null)
        {
            if (selected == null)
                throw new ArgumentNullException(nameof(selected));

            if (all == null)
                throw new ArgumentNullException(nameof(all));

            if (key == null)
                throw new ArgumentNullException(nameof(key));

            if (value == null)
                throw new ArgumentNullException(nameof(value));

            if (equal == null)
                throw new ArgumentNullException(nameof(equal));

            return all.Select(i => new CheckableItem<TItem, TKey>(i)
                                        {
                                            Key = key.Invoke(i),
                                            Value = value.Invoke(i),
                                            Caption = caption != null ? caption.Invoke(i) : null,
                                            IsChecked = equal.Invoke(key.Invoke(selected), key.Invoke(i))
                                        });
        }

        protected override async Task LoadItemsAsync()
        {
            // Reloading always restores the full master list and drops any current filter.
            await Task.Run(() =>
                           {
                               SetItems(_AllItems);
                           });

            SetStatus(true, true);
        }

        private void OnSearch(string searchText)
        {
            if (string.IsNullOrEmpty(searchText))
            {
                SetItems(_AllItems);
                return;
            }

            // Both sides are upper-cased with invariant rules, so matching ignores case. Example:
            // "be" becomes "BE", and "Belgium" becomes "BELGIUM", which contains it.
            searchText = searchText.ToUpperInvariant();

            SetItems(_AllItems.Where(i => i.Value.ToUpperInvariant().Contains(searchText)));
        }
        private void OnCancel()
        {
            // A second Cancel while busy is ignored.
            if (!TrySetIsBusy(true))
                return;

            try
                {
                    NavigationService.Instance.Pop(this);
                }
            finally
                {
                    // The finally block clears the busy flag even if Pop throws.
                    IsBusy = false;
                }
        }
    }
}
