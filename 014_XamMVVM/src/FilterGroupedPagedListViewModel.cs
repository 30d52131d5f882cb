/*
 * Paged list view model for filtered results shown in groups: items are counted across all groups,
 * and a row's position in the flattened sequence drives the next-page check. SetItems merges each
 * page into the grouped collection, replacing it on the first page and adding to it afterwards,
 * then updates the total and end state.
 */
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    [Preserve(AllMembers = true)]
    public abstract class FilterGroupedPagedListViewModel<TGroup, TItem, TFilter>
        : BaseFilterPagedListViewModel<ObservableGroupCollection<TGroup, TItem>, TFilter>
    {
        protected override int ItemCount => Items.Sum(i => i.Count());

        protected FilterGroupedPagedListViewModel()
        {
            ListViewItemTapped = new Command<TItem>(OnListViewItemTapped);
            ListViewItemAppearing = new Command<TItem>(OnListViewItemAppearing);
        }

        protected virtual void OnListViewItemTapped(TItem item) { }

        protected virtual async void OnListViewItemAppearing(TItem item)
        {
            if (IsRefreshing) return;
            // The index is taken over all groups flattened in order, matching ItemCount, so the
            // look-ahead threshold compares like with like.
            await base.OnListViewItemAppearing(Items.SelectMany(i => i).IndexOf(item));
        }

        protected void SetItems(
            IEnumerable<TGroup> groups,
            IEnumerable<TItem> collection,
            System.Func<TItem, TGroup> keySelector,
            System.Func<TGroup, TGroup, bool> equal,
            int? count = null,
            int? page = null)
        {
            // A page after the first that arrives while the list is empty is dropped rather than
            // added to an empty list.
            if (page != null && page.Value > FirstPage && ItemCount == 0) return;

            try
            {
                BeginUpdateStatus();
                SetGroupedItems(Items, groups, collection, keySelector, equal, page is null || page == FirstPage);
                if (count != null)
                {
                    TotalItems = count.Value;
                    UpdateIsEndReached();
                }
                else
                {
                    TotalItems = ItemCount;
                    // Without a known count the total follows the loaded items and the end is not
                    // reported.
                    IsEndReached = false;
                }
                SetStatus(true, true);
            }
            finally { EndUpdateStatus(); }
        }
    }
}
