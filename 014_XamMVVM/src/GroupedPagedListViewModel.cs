/*
 * Paged list view model for grouped items without a filter. Items are counted across groups,
 * appearing rows are located in the flattened sequence, and SetItems merges each page into the
 * groups, resetting on the first page, then records the total and end state.
 */
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    [Preserve(AllMembers = true)]
    public abstract class GroupedPagedListViewModel<TGroup, TItem>
        : BasePagedListViewModel<ObservableGroupCollection<TGroup, TItem>>
    {
        protected override int ItemCount => Items.Sum(i => i.Count());

        protected GroupedPagedListViewModel()
        {
            ListViewItemTapped = new Command<TItem>(OnListViewItemTapped);
            ListViewItemAppearing = new Command<TItem>(OnListViewItemAppearing);
        }

        protected virtual void OnListViewItemTapped(TItem item) { }

        protected virtual async void OnListViewItemAppearing(TItem item)
        {
            if (IsRefreshing) return;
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
            // Drops a later page when nothing is loaded, so the list never starts from a page past
            // FirstPage.
            if (page.HasValue && page > FirstPage && ItemCount == 0) return;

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
                    // No count: TotalItems equals the loaded count, and IsEndReached is forced
                    // back to false after the setter's callback.
                    IsEndReached = false;
                }
                SetStatus(true, true);
            }
            finally { EndUpdateStatus(); }
        }
    }
}
