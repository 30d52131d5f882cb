// Rules of the Xam.MVVM list view-model bases: paging, status, starting again on search/filter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xam.MVVM;
using Xunit;

namespace TalmeLix.Tests.Xam.Mvvm
{
    /// <summary>
    /// The view models run without a UI: commands are executed by hand and awaits continue inline,
    /// so state can be asserted right after each Execute.
    /// </summary>
    public class ListViewModelTests
    {
        // A server of 25 numbers in pages of 10; Gate holds a load open, Fail makes it throw.
        class Server
        {
            /// <summary>
            /// Every call is recorded, even one that later fails or is held by Gate.
            /// </summary>
            public readonly List<int> Requested = new List<int>();
            public TaskCompletionSource<bool> Gate;
            public bool Fail;
            public int Total = 25;

            public async Task<IEnumerable<int>> GetAsync(int page)
            {
                Requested.Add(page);
                if (Gate != null) await Gate.Task;
                if (Fail) throw new TimeoutException("offline");
                // Page p starts at (p - 1) * 10, so with Total 25 page 3 gives 20 to 24, and a
                // page past the end gives an empty range instead of a negative count.
                return Enumerable.Range((page - 1) * 10, Math.Max(0, Math.Min(10, Total - (page - 1) * 10)));
            }
        }

        // Loads the way the TalmeLix list view models do: busy guard, SetItems, error into Status.
        class PagedVm : PagedListViewModel<int>
        {
            public readonly Server Server = new Server();
            protected override int PageSize => 10;
            protected override int FirstPage => 1;
            protected override string PageName => "paged";

            protected override async Task LoadItemsAsync(int page)
            {
                // A load that finds the view model busy returns without requesting anything.
                if (!TrySetIsBusy()) return;
                try { SetItems(await Server.GetAsync(page), Server.Total, page); }
                catch (Exception e) { Status.ErrorMessage = e.Message; }
                finally { IsBusy = false; }
            }
        }

        class FilterVm : FilterPagedListViewModel<int, string>
        {
            public readonly Server Server = new Server();
            protected override int PageSize => 10;
            protected override int FirstPage => 1;
            protected override string PageName => "filter";

            protected override async Task LoadItemsAsync(int page)
            {
                if (!TrySetIsBusy()) return;
                try
                {
                    // Only a load of the first page rebuilds the reference filter, so later pages
                    // keep the filters of the search that started them.
                    if (page == FirstPage)
                    {
                        Filters.Remove(f => f.StartsWith("ref:"));
                        UseReferenceFilter = !string.IsNullOrEmpty(FilterReference);
                        if (UseReferenceFilter) Filters.Add("ref:" + FilterReference);
                    }
                    SetItems(await Server.GetAsync(page), Server.Total, page);
                }
                finally { IsBusy = false; }
            }
        }

        class GroupedVm : GroupedPagedListViewModel<string, int>
        {
            public readonly Server Server = new Server();
            protected override int PageSize => 10;
            protected override int FirstPage => 1;
            protected override string PageName => "grouped";

            /// <summary>
            /// The none group gets no items because the selector only yields even or odd, so it
            /// stays empty.
            /// </summary>
            protected override async Task LoadItemsAsync(int page) =>
                SetItems(new[] { "even", "odd", "none" }, await Server.GetAsync(page), i => i % 2 == 0 ? "even" : "odd", string.Equals, Server.Total, page);
        }

        /// <summary>
        /// With no SynchronizationContext, continuations after an await run on the thread that
        /// completes the task, so Gate.SetResult finishes the held load before it returns.
        /// </summary>
        public ListViewModelTests() => SynchronizationContext.SetSynchronizationContext(null);

        [Fact]
        public void NextPageLoadsWhenLastItemsAppear_OnceAtATime_UntilEndOfList()
        {
            var vm = new PagedVm();
            vm.PageAppearing.Execute(null);
            Assert.Equal(new[] { 1 }, vm.Server.Requested);

            // Item 0 appearing does not load; items 8 and 9, the last of the first page, do, and
            // while the gate holds page 2 a second trigger adds no request.
            vm.ListViewItemAppearing.Execute(0);
            Assert.Equal(new[] { 1 }, vm.Server.Requested);

            vm.Server.Gate = new TaskCompletionSource<bool>();
            vm.ListViewItemAppearing.Execute(8);
            vm.ListViewItemAppearing.Execute(9);
            Assert.Equal(new[] { 1, 2 }, vm.Server.Requested);
            Assert.True(vm.IsPagedLoading);

            vm.Server.Gate.SetResult(true);
            vm.Server.Gate = null;
            Assert.Equal(Enumerable.Range(0, 20), vm.Items);
            Assert.False(vm.IsPagedLoading || vm.IsEndReached);

            // Item 19 loads page 3, which brings only 5 items, so all 25 are in and the end is
            // reached; neither item 24 nor a new PageAppearing requests more.
            vm.ListViewItemAppearing.Execute(19);
            vm.ListViewItemAppearing.Execute(24);
            Assert.Equal(new[] { 1, 2, 3 }, vm.Server.Requested);
            Assert.Equal(25, vm.Items.Count);
            Assert.True(vm.IsEndReached);

            vm.PageAppearing.Execute(null);
            Assert.Equal(3, vm.Server.Requested.Count);
        }

        [Fact]
        public void StatusMovesThroughLoadingLoadedNoDataAndError()
        {
            var vm = new PagedVm();
            vm.Server.Gate = new TaskCompletionSource<bool>();
            vm.PageAppearing.Execute(null);
            // While the first load is held, the status is already success but not loaded.
            Assert.True(vm.Status.IsSuccess && !vm.Status.IsLoaded);

            vm.Server.Gate.SetResult(true);
            Assert.True(vm.Status.IsSuccess && vm.Status.IsLoaded && !vm.Status.HasNoData);

            vm.Server.Gate = null;
            vm.Server.Total = 0;
            vm.Refresh.Execute(null);
            // An empty result counts as loaded with no data, and not as the end of the list.
            Assert.True(vm.Status.IsLoaded && vm.Status.HasNoData && !vm.IsEndReached && !vm.IsRefreshing);

            vm.Server.Fail = true;
            vm.Refresh.Execute(null);
            Assert.False(vm.Status.IsSuccess);
            // The exception's message becomes the status error, and a later PageAppearing loads
            // page 1 again.
            Assert.Equal("offline", vm.Status.ErrorMessage);

            vm.Server.Fail = false;
            vm.Server.Total = 25;
            vm.PageAppearing.Execute(null);
            Assert.True(vm.Status.IsSuccess && vm.Status.IsLoaded && vm.Items.Count == 10);
        }

        [Fact]
        public void SearchOrFilterChangeStartsAgainFromTheFirstPage()
        {
            var vm = new FilterVm();
            vm.PageAppearing.Execute(null);
            vm.ListViewItemAppearing.Execute(9);
            Assert.Equal(20, vm.Items.Count);
            Assert.False(((FilterListViewModelStatus)vm.Status).HasFilters);

            // Search starts again at page 1, so the 20 items shrink to 10 and the request log
            // gains a 1.
            vm.Filters.ReplaceRange(new[] { "status:open" });
            vm.Search.Execute(null);
            Assert.Equal(new[] { 1, 2, 1 }, vm.Server.Requested);
            Assert.Equal(Enumerable.Range(0, 10), vm.Items);
            Assert.True(((FilterListViewModelStatus)vm.Status).HasFilters);

            // A reference adds its ref: filter after the existing ones.
            vm.FilterReference = "A1";
            vm.Search.Execute(null);
            Assert.Equal(new[] { "status:open", "ref:A1" }, vm.Filters);

            vm.ListViewItemAppearing.Execute(9);
            // ClearFilterReference empties the reference, drops its filter and reloads from page
            // 1.
            vm.ClearFilterReference.Execute(null);
            Assert.Equal(new[] { 1, 2, 1, 1, 2, 1 }, vm.Server.Requested);
            Assert.Equal(new[] { "status:open" }, vm.Filters);
            Assert.Null(vm.FilterReference);
        }

        [Fact]
        public void GroupedPagesFillTheirGroups()
        {
            var vm = new GroupedVm();
            vm.PageAppearing.Execute(null);
            var groups = vm.Items.ToArray();
            // Groups are made in the order of the given keys, the empty none group included.
            Assert.Equal(new[] { "even", "odd", "none" }, groups.Select(g => g.Key));

            vm.ListViewItemAppearing.Execute(9);
            // The next page adds to the same group objects instead of replacing them, so evens 0
            // to 18 end up in one group.
            Assert.Same(groups[0], vm.Items[0]);
            Assert.Equal(Enumerable.Range(0, 10).Select(i => i * 2), vm.Items[0]);
            Assert.Empty(vm.Items[2]);
        }
    }
}
