using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    [Preserve(AllMembers = true)]
    public abstract class BaseListViewModel<TItem> : BaseViewModel, IListViewModel
    {
        bool _IsRefreshing;
        /// <summary>
        /// Public so the ListView's two-way binding can set it when the user pulls to refresh.
        /// </summary>
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }
        }

        public ObservableRangeCollection<TItem> Items { get; } = new ObservableRangeCollection<TItem>();

        public ICommand ListViewItemTapped { get; protected set; }

        public ICommand Refresh { get; }

        public ICommand PageAppearing { get; }

        protected abstract int ItemCount { get; }

        protected BaseListViewModel()
        {
            Items.CollectionChanged += (s, e) => OnItemsChanged();
            Refresh = new Command(async () => await OnRefreshAsync());
            PageAppearing = new Command(async () => await OnPageAppearingAsync());
        }

        protected abstract Task LoadItemsAsync();

        /// <summary>
        /// Loads only while nothing is loaded yet (first time or after an error), so coming back to
        /// the page keeps the list.
        /// </summary>
        protected virtual async Task OnPageAppearingAsync()
        {
            if (!Status.IsLoaded) await OnSearchAsync();
        }

        /// <summary>
        /// Starts again: the list is emptied, the status goes back to loading and the first load
        /// runs.
        /// </summary>
        protected virtual async Task OnSearchAsync()
        {
            ClearItems();
            await LoadItemsAsync();
        }

        async Task OnRefreshAsync()
        {
            try
            {
                IsRefreshing = true;
                await OnSearchAsync();
            }
            finally { IsRefreshing = false; }
        }

        protected virtual void ClearItems()
        {
            SetStatus(true, false);
            Items.Clear();
        }

        /// <summary>
        /// A plain list shows the given items; paged lists append a page unless reset.
        /// </summary>
        protected virtual void SetItems(IEnumerable<TItem> collection, bool reset = false)
        {
            try
            {
                BeginUpdateStatus();
                Items.ReplaceRange(collection);
                SetStatus(true, true);
            }
            finally { EndUpdateStatus(); }
        }

        protected virtual void OnItemsChanged() => Status.HasNoData = ItemCount == 0;

        /// <summary>
        /// Puts each item in the group keySelector gives, creating groups as needed: first those
        /// listed in groups (in that order, even if empty), then any other key met. reset replaces
        /// the groups, otherwise the items go into the existing ones.
        /// </summary>
        protected static void SetGroupedItems<TGroup, TGroupItem>(
            ObservableRangeCollection<ObservableGroupCollection<TGroup, TGroupItem>> items,
            IEnumerable<TGroup> groups,
            IEnumerable<TGroupItem> collection,
            Func<TGroupItem, TGroup> keySelector,
            Func<TGroup, TGroup, bool> equal,
            bool reset)
        {
            var existing = reset ? new List<ObservableGroupCollection<TGroup, TGroupItem>>() : items.ToList();
            var created = new List<ObservableGroupCollection<TGroup, TGroupItem>>();

            ObservableGroupCollection<TGroup, TGroupItem> GroupOf(TGroup key)
            {
                var group = existing.Concat(created).FirstOrDefault(g => equal(g.Key, key));
                if (group == null) created.Add(group = new ObservableGroupCollection<TGroup, TGroupItem>(key));
                return group;
            }

            foreach (var key in groups ?? Enumerable.Empty<TGroup>()) GroupOf(key);
            foreach (var item in collection) GroupOf(keySelector(item)).Add(item);

            if (reset) items.ReplaceRange(created);
            else items.AddRange(created);
        }
    }
}
