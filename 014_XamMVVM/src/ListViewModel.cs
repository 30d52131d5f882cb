/*
 * Flat, non-paged list view model; counts items directly and routes taps to an overridable handler
 * that does nothing by default.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    [Preserve(AllMembers = true)]
    public abstract class ListViewModel<TItem> : BaseListViewModel<TItem>
    {
        protected override int ItemCount => Items.Count;

        protected ListViewModel()
        {
            ListViewItemTapped = new Command<TItem>(OnListViewItemTapped);
        }

        protected virtual void OnListViewItemTapped(TItem item) { }
    }
}
