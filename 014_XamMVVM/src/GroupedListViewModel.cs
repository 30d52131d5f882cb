/*
 * Non-paged list view model whose items are groups; ItemCount adds up the items of every group.
 */
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    [Preserve(AllMembers = true)]
    public abstract class GroupedListViewModel<TGroup, TItem> : BaseListViewModel<ObservableGroupCollection<TGroup, TItem>>
    {
        protected override int ItemCount => Items.Sum(i => i.Count);

        protected GroupedListViewModel()
        {
            ListViewItemTapped = new Command<TItem>(OnListViewItemTapped);
        }

        protected virtual void OnListViewItemTapped(TItem item) { }

        protected void SetItems(IEnumerable<TGroup> groups, IEnumerable<TItem> collection,
            System.Func<TItem, TGroup> keySelector, System.Func<TGroup, TGroup, bool> equal, bool reset = false)
        {
            try
            {
                BeginUpdateStatus();
                // The Begin/End pair around the update means listeners see one Status change after
                // the items and status are set, and forwarding is re-enabled even if
                // SetGroupedItems throws.
                SetGroupedItems(Items, groups, collection, keySelector, equal, reset);
                SetStatus(true, true);
            }
            finally { EndUpdateStatus(); }
        }
    }
}
