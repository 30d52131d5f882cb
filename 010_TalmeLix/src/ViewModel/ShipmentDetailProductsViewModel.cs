/*
 * Loads a shipment's product lines page by page for display, wrapping each line in a ShowMoreItem.
 * LoadItemsAsync fetches the shipment first if none was given to the constructor, then the
 * requested page, and passes the result to SetItems. The _cts field is non-null only while a load
 * runs and is cleared in finally.
 */
using System;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using static Api.Common.Sdk.BaseClient;
using Api.MISADEX.Sdk.Models.Shipments;
using Xam.MVVM;

namespace TalmeLix.ViewModel
{
    public class ShipmentDetailProductsViewModel : PagedListViewModel<ShowMoreItem<ProductLineSummary>>
    {
        private CancellationTokenSource _cts = null;
        private readonly long _Id;
        private Shipment _Shipment;


        public ShipmentDetailProductsViewModel(long id, Shipment shipment = null)
        {
            _Id = id;
            Shipment = shipment;

            AnalyticsService.Instance?.TrackView(PageName);
        }

        public Shipment Shipment
        {
            get { return _Shipment; }
            private set { SetProperty(ref _Shipment, value); }
        }

        /// <summary>
        /// Pages sent to the API start at 1, with 15 lines requested per page.
        /// </summary>
        protected override int PageSize { get { return 15; } }
        protected override int FirstPage { get { return 1; } }

        protected override string PageName => "shipmentdetail-products";

        protected override async Task LoadItemsAsync(int page)
        {
            // A call made while a load is running cancels that load and returns without loading
            // this page; the running load then skips SetItems.
            if (_cts != null)
            {
                _cts?.Cancel();
                return;
            }

            if (!TrySetIsBusy()) return;

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(false)) return;

                _cts = new CancellationTokenSource();

                // The shipment is fetched at most once per load; after that, later pages reuse it.
                if (Shipment == null)
                {
                    Shipment = await ApiClient.Shipments.GetShipmentAsync(ApiClient.WithBearerTokenAsync, _cts.Token, _Id, Units.UserDefault);
                }

                var r = await ApiClient.Shipments.GetShipmentProductLinesAsync(ApiClient.WithBearerTokenAsync, _cts.Token, _Id, page, PageSize);
                if (!_cts.IsCancellationRequested)
                {
                    SetItems(r, page);
                }
            }
            catch (SecurityException ex)
            {
                // Only this exact message, compared ignoring case, sets a status; any other
                // SecurityException goes to login.
                if (string.Compare(ex.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SetStatus(true, true, true);
                    return;
                }

                await ViewModelHelper.NavigateToLoginAsync(true);
            }
            catch (Exception ex)
            {
                ViewModelHelper.SetExceptionStatus(Status, ex);
            }
            finally
            {
                // Clearing _cts here lets the next call start a load instead of cancelling.
                _cts?.Dispose();
                _cts = null;
                IsBusy = false;
            }
        }

        private void SetItems(Api.Common.Sdk.PagedList<ProductLineSummary> list, int page)
        {
            // A null result clears the items only on the first page; on later pages it leaves the
            // loaded items unchanged.
            if (list != null)
                SetItems(list.Items.Select(i => new ShowMoreItem<ProductLineSummary>(i)), list.PagingInfo?.TotalItems, list.PagingInfo?.PageNumber);
            else if (page == FirstPage)
                SetItems(Enumerable.Empty<ShowMoreItem<ProductLineSummary>>());
        }
    }
}
