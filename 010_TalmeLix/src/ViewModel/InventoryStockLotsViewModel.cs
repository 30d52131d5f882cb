/*
 * Loads, page by page, the lot summaries of the inventory identified at construction. The
 * PagedListViewModel base supplies page numbers to LoadItemsAsync. That method checks the busy
 * flag and connectivity, fetches the page with a bearer token and passes it on to the private
 * SetItems overload. Lots are shown as plain items, with no command attached to each row.
 */
using System;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

using Api.Common.Sdk;
using static Api.Common.Sdk.BaseClient;
using Api.Inventories.Sdk.Models;

using Xam.MVVM;

namespace TalmeLix.ViewModel
{
    public class InventoryStockLotsViewModel : PagedListViewModel<LotSummary>
    {
        /// <summary>
        /// Inventory id used for every lot request; it is set once in the constructor.
        /// </summary>
        readonly long _Id;

        string _Reference;



        public InventoryStockLotsViewModel(long id, string reference)
        {
            _Id = id;
            _Reference = reference;
        }



        public string Reference { get => _Reference; set => SetProperty(ref _Reference, value); }

        protected override int PageSize => 15;

        protected override int FirstPage => 1;

        protected override string PageName => "inventory-stocklots";



        protected override async Task LoadItemsAsync(int page)
        {
            if (!TrySetIsBusy())
                return;

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync())
                    return;

                var cts = new CancellationTokenSource();

                var pagedList = await ApiClient.Inventories.GetInventoryLotsAsync(ApiClient.WithBearerTokenAsync, cts.Token, _Id, page, PageSize);

                if (!cts.IsCancellationRequested)
                    SetItems(pagedList, page);
            }
            catch (SecurityException ex)
            {
                // Only this message, ignoring case, keeps the user on the page with a status.
                // Other security exceptions open login.
                if (string.Compare(ex.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SetStatus(true, true, true);
                    return;
                }

                await ViewModelHelper.NavigateToLoginAsync();
            }
            catch (Exception ex) 
            {
                ViewModelHelper.SetExceptionStatus(Status, ex);
            }
            finally
            {
                // Always clears the busy flag, whether the load succeeds, fails or returns early.
                IsBusy = false;
            }
        }


        void SetItems(PagedList<LotSummary> list, int page)
        {
            if (list != null)
            {
                // A missing PagingInfo yields null for both total and page number.
                SetItems(list.Items, list.PagingInfo?.TotalItems, list.PagingInfo?.PageNumber);
                return;
            }

            // An empty list replaces a null result only on page 1. Later pages keep what is
            // already loaded.
            if (page == FirstPage)
            {
                SetItems(Enumerable.Empty<LotSummary>());
            }
        }
    }
}
