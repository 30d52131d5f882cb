/*
 * Lists the contacts (parties) of one shipment as a paged list of 15 per page, starting at page 1,
 * on top of PagedListViewModel. LoadItemsAsync fetches one page and passes it to the base class
 * through SetItems. A tapped contact opens its detail page. A CancellationTokenSource marks a load
 * in progress, so a call that arrives during a load cancels it instead of overlapping it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Api.Common.Sdk;
using Api.MISADEX.Sdk.Models.Shipments;
using Api.MISADEX.Sdk.Shipments;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class ShipmentDetailPartiesViewModel : PagedListViewModel<ContactSummary>
    {
        #region Fields
        /// <summary>
        /// Non-null only while LoadItemsAsync runs; disposed and cleared in its finally block.
        /// </summary>
        private CancellationTokenSource _cts;
        private IEnumerable<string> _References;
        private readonly long _Id;
        #endregion

        #region Constructor
        public ShipmentDetailPartiesViewModel(long id, IEnumerable<string> references = null)
        {
            this._Id = id;
            this._References = references;
            // The page view is tracked when the view model is built; nothing is tracked if
            // AnalyticsService.Instance is null.
            AnalyticsService.Instance?.TrackView(this.PageName);
        }
        #endregion

        #region Properties
        protected override int PageSize => 15;

        protected override int FirstPage => 1;

        public IEnumerable<string> References
        {
            get => this._References;
            private set { this.SetProperty(ref this._References, value); }
        }
        #endregion

        #region Overrides
        protected override string PageName => "shipmentdetail-parties";

        protected override async Task LoadItemsAsync(int page)
        {
            // A request that arrives mid-load cancels the running load and returns, so that page
            // is not applied; the finally block of the first call then resets _cts.
            if (_cts != null)
            {
                _cts?.Cancel();
                return;
            }

            if (!TrySetIsBusy())
                return;

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync())
                    return;

                _cts = new CancellationTokenSource();

                var list = await ApiClient.Shipments.GetShipmentContactsAsync(ApiClient.WithBearerTokenAsync, _cts.Token,
                                    this._Id, page, this.PageSize);

                // A cancelled load's result is dropped, so a stale page never reaches the list.
                if (!_cts.IsCancellationRequested)
                    this.SetItems(list, page);
            }
            catch (System.Security.SecurityException seex)
            {
                // A party authorization failure is shown as a status; other security exceptions
                // navigate to login.
                if (String.Compare(seex.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                    this.SetStatus(true, true, true);
                else
                    await ViewModelHelper.NavigateToLoginAsync();
            }
            catch (Exception e)
            {
                ViewModelHelper.SetExceptionStatus(this.Status, e);
            }
            finally
            {
                _cts?.Dispose();
                _cts = null;

                IsBusy = false;
            }
        }

        /// <summary>
        /// async void, so exceptions are not caught here; the finally block still clears IsBusy.
        /// </summary>
        protected override async void OnListViewItemTapped(ContactSummary item)
        {
            if (!TrySetIsBusy())
                return;

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync())
                    return;

                // The contact's Id and the summary itself are passed on, so the detail page can
                // show the summary before it fetches the full contact.
                await NavigationService.Instance.ShipmentDetailPartyAsync(item.Id, item);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// A non-null page is forwarded with its total and page number from PagingInfo. A null
        /// result on page 1 sets an empty list, while a null result on any later page keeps what is
        /// already loaded.
        /// </summary>
        private void SetItems(PagedList<ContactSummary> list, int page)
        {
            if (list != null)
            {
                this.SetItems(list.Items, list.PagingInfo?.TotalItems, list.PagingInfo?.PageNumber);
            }
            else if (page == this.FirstPage)
            {
                this.SetItems(Enumerable.Empty<ContactSummary>(), true);
            }
        }
        #endregion
    }
}
