/*
 * Paged list view model over a flat list: appearing rows are mapped to their index to decide when
 * to request the next page, and SetItems replaces or appends each page's items, then records the
 * total and end state.
 */
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    [Preserve(AllMembers = true)]
    public abstract class PagedListViewModel<TItem> : BasePagedListViewModel<TItem>
    {
        protected override int ItemCount => Items.Count();

        protected PagedListViewModel()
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
            try
            {
                BeginUpdateStatus();
                // A null page or FirstPage starts over; any other page number is appended after
                // the items already loaded.
                if (page is null || page == FirstPage) Items.ReplaceRange(collection);
                else Items.AddRange(collection);

                if (count != null)
                {
                    TotalItems = count.Value;
                    UpdateIsEndReached();
                }
                else
                {
                    TotalItems = ItemCount;
                    // With no count, the total tracks what is loaded and IsEndReached is set false
                    // after the setter's update.
                    IsEndReached = false;
                }
                SetStatus(true, true);
            }
            finally { EndUpdateStatus(); }
        }
    }
}
