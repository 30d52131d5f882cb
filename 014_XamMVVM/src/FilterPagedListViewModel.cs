/*
 * Paged list view model for filtered results in a flat list. Appearing rows are mapped to their
 * index for the next-page check, and SetItems replaces the items for the first page or no page and
 * appends them for later pages, then sets TotalItems and IsEndReached.
 */
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    [Preserve(AllMembers = true)]
    public abstract class FilterPagedListViewModel<TItem, TFilter>
        : BaseFilterPagedListViewModel<TItem, TFilter>
    {
        protected override int ItemCount => Items.Count();

        protected FilterPagedListViewModel()
        {
            ListViewItemTapped = new Command<TItem>(OnListViewItemTapped);
            ListViewItemAppearing = new Command<TItem>(OnListViewItemAppearing);
        }

        protected virtual void OnListViewItemTapped(TItem item) { }

        protected virtual async void OnListViewItemAppearing(TItem item)
        {
            if (IsRefreshing) return;
            await base.OnListViewItemAppearing(Items.IndexOf(item));
        }

        protected void SetItems(IEnumerable<TItem> collection, int? count, int? page)
        {
            // Example: with FirstPage 1, a page 2 result that arrives while ItemCount is 0 is
            // ignored.
            if (page != null && page.Value > FirstPage && ItemCount == 0) return;

            try
            {
                BeginUpdateStatus();
                if (page is null || page == FirstPage) Items.ReplaceRange(collection);
                else Items.AddRange(collection);

                if (count != null)
                {
                    TotalItems = count.Value;
                    // Called explicitly so IsEndReached is recomputed against the new items as
                    // well as the new total.
                    UpdateIsEndReached();
                }
                else
                {
                    TotalItems = ItemCount;
                    IsEndReached = false;
                }
                SetStatus(true, true);
            }
            finally { EndUpdateStatus(); }
        }
    }
}
