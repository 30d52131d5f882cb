/*
 * Drives a region picker whose rows are grouped by the first letter of their display value, with
 * the checked row sorted ahead of the others. Tapping a row checks it and unchecks every other row
 * in the full list. The ChangeRegion command reads the checked row from the shown groups. If that
 * row matches the region the page opened with, it only closes the page. Otherwise it hands the
 * chosen culture to the callback, and it closes the page only when the callback reports success.
 * Searching matches the English or the native region name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TalmeLix.Resources;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class SelectRegionViewModel : SelectGroupedListViewModel<CurrentItem<string>, SelectRegionItem, CultureInfo, string>
    {
        public delegate Task<bool> CallbackDelegate(CultureInfo result);

        /// <summary>
        /// The key of the first row checked at construction, or null when no row is checked. It
        /// lets ChangeRegion tell whether the choice differs from the start.
        /// </summary>
        private readonly string _CurrentRegion;
        private readonly CallbackDelegate _Callback;

        public SelectRegionViewModel(IEnumerable<SelectRegionItem> items, CallbackDelegate callback)
            : base(items, true)
        {
            _CurrentRegion = items?.Where(i => i.IsChecked).Select(i => i.Key).FirstOrDefault();

            // A null callback is allowed; ChangeRegion then treats any change as successful.
            _Callback     = callback;
            ChangeRegion = new Command(async () => { await OnChangeRegionAsync(); });

            SetItems(AllItems);

            SetStatus(true, true);
        }

        public ICommand ChangeRegion { get; set; }

        protected override string PageName
        {
            get { return "select-region"; }
        }

        public static IEnumerable<SelectRegionItem> CheckableItems(CultureInfo selected, IEnumerable<CultureInfo> all)
        {
            if (selected == null)
                throw new ArgumentNullException(nameof(selected));

            if (all == null)
                throw new ArgumentNullException(nameof(all));

            // The comparison is ordinal and case-sensitive. With "fr-BE" selected, only a culture
            // whose Name is exactly "fr-BE" is checked.
            return all.Select(i => new SelectRegionItem(i, CultureService.Instance.GetRegionEnglishName(i), CultureService.Instance.GetRegionNativeName(i))
                                   {
                                       IsChecked = string.Equals(selected.Name, i.Name, StringComparison.Ordinal)
                                   });
        }

        protected override void SetItems(IEnumerable<SelectRegionItem> items)
        {
            // Updating the items is queued on the UI thread, so it finishes after this method
            // returns rather than inside it.
            Device.BeginInvokeOnMainThread(() =>
                                           {
                                               base.SetItems(null,
                                                             items.OrderBy(i => i,
                                                                           Comparer<SelectRegionItem>.Create((i1, i2) =>
                                                                                                             {
                                                                                                                 // Example: with i1 checked and i2 not,
                                                                                                                 // true.CompareTo(false) is 1, so the comparer
                                                                                                                 // returns -1 and i1 sorts first. Two rows in the
                                                                                                                 // same state fall through to a comparison of their
                                                                                                                 // Value.
                                                                                                                 int check = i1.IsChecked.CompareTo(i2.IsChecked);
                                                                                                                 if (check != 0) // not the same state
                                                                                                                     return -check; // checked items first

                                                                                                                 return string.Compare(i1?.Value, i2?.Value);
                                                                                                             })),
                                                             GetGroupKey,
                                                             (x, y) => Equals(x, y),
                                                             true);
                                           });
        }

        /// <summary>
        /// Gives single selection: every row in the full list, including rows hidden by a search,
        /// is unchecked except those whose Key equals the tapped row's Key.
        /// </summary>
        protected override void OnListViewItemTapped(SelectRegionItem item)
        {
            AllItems.ForEach(i => i.IsChecked = i.Key == item.Key);
        }

        protected override void OnSearch(string searchText)
        {
            if (string.IsNullOrEmpty(searchText))
                {
                    SetItems(AllItems);
                    return;
                }

            // The search text is not upper-cased here; both names are matched with an
            // invariant-culture, case-ignoring Contains, so "deu" matches a native name such as
            // "Deutschland".
            SetItems(AllItems.Where(i => i.EnglishName.Contains(searchText, StringComparison.InvariantCultureIgnoreCase) ||
                                         i.NativeName.Contains(searchText, StringComparison.InvariantCultureIgnoreCase)));
        }

        private async Task OnChangeRegionAsync()
        {
            // Only the shown groups are searched. If a search hides the checked row, newRegion is
            // null and the command does nothing.
            SelectRegionItem newRegion = Items.SelectMany(group => group.Where(i => i.IsChecked)).FirstOrDefault();
            if (newRegion == null)
                return;

            if (!TrySetIsBusy(true))
                return;

            // Choosing the starting region again closes the page without calling the callback.
            if (string.Equals(newRegion.Item.Name, _CurrentRegion, StringComparison.Ordinal))
                {
                    NavigationService.Instance.Pop(this);
                }
            else
                {
                    // A false result keeps the page open and clears the busy flag, so the user can
                    // pick again.
                    bool success = _Callback == null || await _Callback.Invoke(newRegion.Item);
                    if (success)
                        {
                            NavigationService.Instance.Pop(this);
                        }
                    else
                        {
                            IsBusy = false;
                        }
                }
        }

        private static CurrentItem<string> GetGroupKey(SelectRegionItem item)
        {
            // A row with a null or empty Value goes into a group keyed by the empty string.
            // Otherwise the key is the first character of the Value after RemoveDiacritics. The
            // key also carries the row's checked state.
            return string.IsNullOrEmpty(item?.Value) ? new CurrentItem<string>(string.Empty, item?.IsChecked ?? false) : new CurrentItem<string>(item.Value.RemoveDiacritics()[0].ToString(), item.IsChecked);
        }
    }
}
