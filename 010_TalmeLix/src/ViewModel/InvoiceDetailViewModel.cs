/*
 * Shows one invoice and its lines as a paged list. A load first fetches the invoice header by id
 * if none is cached, and only when that succeeds requests the given page of lines, wrapping each
 * in a ShowMoreItem. A single cancellation source guards the line request: a load started while
 * one is in flight cancels it instead of starting. Clearing the list also drops the cached
 * invoice, so the next load refetches it, and each invoice assigned copies its type into
 * InvoiceType.
 */
using System;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using Api.Common.Sdk;
using Api.MISADEX.Sdk.Models.Invoices;
using Xam.MVVM;

namespace TalmeLix.ViewModel {
    public class InvoiceDetailViewModel : PagedListViewModel<ShowMoreItem<InvoiceLineSummary>> {
        CancellationTokenSource _cts = null;
        readonly long _Id;
        Invoice _Invoice;
        InvoiceType? _InvoiceType;
        /// <summary>
        /// The type passed here is shown until an invoice arrives; OnInvoiceChanged then replaces
        /// it with the invoice's own type.
        /// </summary>
        public InvoiceDetailViewModel(long id, InvoiceType? type = null) {
            _Id = id;
            InvoiceType = type;
            AnalyticsService.Instance?.TrackView(PageName);
        }
        public InvoiceType? InvoiceType {
            get { return _InvoiceType; }
            private set { SetProperty(ref _InvoiceType, value); }
        }
        public Invoice Invoice {
            get { return _Invoice; }
            set { SetProperty(ref _Invoice, value, OnInvoiceChanged); }
        }
        protected override int PageSize => 15;
        protected override int FirstPage => 1;
        protected override string PageName => "invoicedetails";
        protected override async Task LoadItemsAsync(int page) {
            // A second call while _cts exists cancels the running line request and returns without
            // loading; the first call's finally block then disposes and clears _cts.
            if (_cts != null) {
                _cts?.Cancel();
                return;
            }
            else if (!TrySetIsBusy(true)) {
                return;
            }
            try {
                if (Invoice == null) {
                    await LoadInvoiceDetailsAsync();
                }
                // Status.IsSuccess comes from LoadInvoiceDetailsAsync, so a null invoice or a
                // caught error there skips fetching lines.
                if (Invoice != null && Status.IsSuccess) {
                    _cts = new CancellationTokenSource();
                    var results = await ApiClient.Invoices.GetInvoiceLinesAsync(ApiClient.WithBearerTokenAsync, _cts.Token, _Id, page, PageSize);
                    // Checked after the await so a page cancelled by a later call is discarded
                    // rather than shown.
                    if (results != null && !_cts.IsCancellationRequested) {
                        SetItems(results, page);
                    }
                }
            }
            catch (SecurityException exc) {
                // This message leads to a status being set instead of a login redirect; any other
                // security error sends the user to login.
                if (string.Compare(exc.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0) {
                    SetStatus(true, true, true);
                }
                else {
                    await ViewModelHelper.NavigateToLoginAsync(true);
                }
            }
            catch (Exception exc) {
                ViewModelHelper.SetExceptionStatus(Status, exc);
            }
            finally {
                // Runs on every path, so a later load is not mistaken for one still in flight.
                _cts?.Dispose();
                _cts = null;
                IsBusy = false;
            }
        }
        protected override void ClearItems() {
            Invoice = null;
            base.ClearItems();
        }
        void SetItems(PagedList<InvoiceLineSummary> list, int page) {
            if (list != null) {
                var items = list.Items.Select(i => new ShowMoreItem<InvoiceLineSummary>(i));
                SetItems(items, list.PagingInfo?.TotalItems, list.PagingInfo?.PageNumber);
            }
            else if (page == FirstPage) {
                SetItems(Enumerable.Empty<ShowMoreItem<InvoiceLineSummary>>(), true);
            }
        }
        async Task LoadInvoiceDetailsAsync() {
            // This token is never cancelled, so the header request runs until the API call
            // completes or throws.
            using (var cts = new CancellationTokenSource()) {
                try {
                    Invoice = await ApiClient.Invoices.GetInvoiceAsync(ApiClient.WithBearerTokenAsync, cts.Token, _Id);
                    Status.IsSuccess = Invoice != null;
                }
                catch (SecurityException exc) {
                    if (string.Compare(exc.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0) {
                        SetStatus(true, true, true);
                    }
                    else {
                        await ViewModelHelper.NavigateToLoginAsync(true);
                    }
                }
                catch (Exception exc) {
                    ViewModelHelper.SetExceptionStatus(Status, exc);
                }
            }
        }
        void OnInvoiceChanged() {
            if (Invoice != null) {
                InvoiceType = Invoice.Type;
            }
        }
    }
}
