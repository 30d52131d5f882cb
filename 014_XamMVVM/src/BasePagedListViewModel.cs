/*
 * Adds page-by-page loading to a list view model: when a row near the end of the loaded items
 * appears, the next page is requested and appended. CurrentPage advances on each load and returns
 * to FirstPage when ClearItems runs, while TotalItems and the item count decide IsEndReached.
 * Derived classes supply PageSize, FirstPage and the per-page LoadItemsAsync, and report results
 * through SetItems.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    [Preserve(AllMembers = true)]
    public abstract class BasePagedListViewModel<TItem> : BaseListViewModel<TItem>, IPagedListViewModel
    {
        public ICommand ListViewItemAppearing { get; protected set; }

        bool _IsEndReached;
        public bool IsEndReached
        {
            get { return _IsEndReached; }
            protected set { SetProperty(ref _IsEndReached, value); }
        }

        bool _IsPagedLoading;
        public bool IsPagedLoading
        {
            get { return _IsPagedLoading; }
            protected set { SetProperty(ref _IsPagedLoading, value); }
        }

        /// <summary>
        /// Copied from PageSize only in ClearItems; LoadNextPage uses it for the look-ahead
        /// threshold.
        /// </summary>
        protected int CurrentPageSize { get; private set; }

        protected int CurrentPage { get; private set; }

        int _TotalItems;
        protected int TotalItems
        {
            get { return _TotalItems; }
            // Each assignment passes UpdateIsEndReached to SetProperty so the end flag follows the
            // total.
            set { SetProperty(ref _TotalItems, value, UpdateIsEndReached); }
        }

        protected abstract int PageSize { get; }

        protected abstract int FirstPage { get; }

        protected BasePagedListViewModel()
        {
            CurrentPage = FirstPage;
        }

        protected override void ClearItems()
        {
            base.ClearItems();

            CurrentPage = FirstPage;
            CurrentPageSize = PageSize;
            IsPagedLoading = false;
        }

        protected override async Task LoadItemsAsync() => await LoadItemsAsync(CurrentPage);

        protected abstract Task LoadItemsAsync(int page);

        protected async Task OnListViewItemAppearing(int index)
        {
            // IsRefreshing is checked first and stays set for the whole load, so rows appearing
            // while a page is loading start no second request.
            if (IsRefreshing || !LoadNextPage(index)) return;

            try
            {
                IsRefreshing = true;
                IsPagedLoading = true;
                await LoadItemsAsync(++CurrentPage);
            }
            finally
            {
                IsPagedLoading = false;
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// Example: with 20 items loaded and a page size of 20, the threshold is 20 - 6 = 14, so
        /// any row at index 14 or later asks for more while fewer than TotalItems are loaded.
        /// </summary>
        protected virtual bool LoadNextPage(int index) =>
            Items != null && ItemCount < TotalItems && !IsBusy && index >= ItemCount - (int)(CurrentPageSize * .3);

        protected override void SetItems(IEnumerable<TItem> collection, bool reset = false)
        {
            try
            {
                BeginUpdateStatus();
                if (reset) Items.ReplaceRange(collection);
                else Items.AddRange(collection);
                TotalItems = ItemCount;
                SetStatus(true, true);
            }
            finally { EndUpdateStatus(); }
        }

        protected override void OnItemsChanged()
        {
            base.OnItemsChanged();

            UpdateIsEndReached();
        }

        protected virtual void UpdateIsEndReached()
        {
            var count = ItemCount;
            // A count of zero keeps IsEndReached false even when TotalItems is also zero.
            IsEndReached = count == TotalItems && count > 0;
        }
    }
}
