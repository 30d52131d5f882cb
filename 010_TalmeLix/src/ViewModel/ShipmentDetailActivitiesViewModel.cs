/*
 * Loads a shipment's event feed from the shipments API, 15 events per page. Each event becomes an
 * activity item whose tap handler opens the attached document, or else the shipment's attachment
 * list. LoadItemsAsync fetches one page while holding the busy flag and a per-call cancellation
 * source. It then hands the result to the private SetItems, which marks the first and last items
 * before passing them to the base paged list. The _cts field is the shared state: while it is
 * non-null, a fetch is in flight.
 */
using Api.Common.Sdk;
using Api.MISADEX.Sdk.Models.Shipments;
using TalmeLix.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xam.MVVM;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class ShipmentDetailActivitiesViewModel : PagedListViewModel<ActivityItem<EventSummary>>
    {
        /// <summary>
        /// Non-null only while a fetch runs, because LoadItemsAsync disposes and clears it in
        /// finally, so its presence marks an active request.
        /// </summary>
        private CancellationTokenSource _cts;

        private readonly long _Id;
        /// <summary>
        /// Reference strings passed on to the attachment screen; may be null when the constructor
        /// gets none.
        /// </summary>
        private IEnumerable<string> _References;

        public ShipmentDetailActivitiesViewModel(long id, IEnumerable<string> references = null)
        {
            _Id = id;
            _References = references;
            AnalyticsService.Instance?.TrackView(PageName);
        }

        public ICommand OpenAttachment { get; private set; }

        public IEnumerable<string> References
        {
            get => _References;
            private set => SetProperty(ref _References, value);
        }

        protected override int PageSize => 15;

        protected override int FirstPage => 1;

        protected override string PageName => "shipmentdetail-activity-feed";

        protected override async Task LoadItemsAsync(int page)
        {
            // Cancel previous request, if any.
            if (_cts != null)
            {
                // A call that arrives while a fetch is running cancels that fetch and returns
                // without loading anything. The running call then sees IsCancellationRequested and
                // drops its result.
                _cts?.Cancel();
                return;
            }

            // Try to set this into busy state; otherwise get out of here.
            if (!TrySetIsBusy()) return;

            // Early returns inside try, such as when offline, still reach finally, so IsBusy is
            // cleared. A failed TrySetIsBusy above returns before the flag is taken.
            try
            {
                // This screen needs internet connection.
                if (!await ViewModelHelper.IsConnectedAsync(true))
                    return;

                // Add this 'session' to a cancellation token.
                _cts = new CancellationTokenSource();

                // Get list.
                var list = await ApiClient.Shipments.GetShipmentEventsAsync(ApiClient.WithBearerTokenAsync, _cts.Token, _Id, page, PageSize);

                // If required, update internals.
                if (!_cts.IsCancellationRequested)
                {
                    SetItems(list, page);
                }
            }
            catch (SecurityException ex)
            {
                // If security token has expired then redirect to Login.
                if (string.Compare(ex.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Only this exact message, compared ignoring case, keeps the user here with a
                    // status; any other SecurityException sends them to login.
                    SetStatus(true, true, true);
                }
                else await ViewModelHelper.NavigateToLoginAsync(true);
            }
            catch (Exception ex)
            {
                ViewModelHelper.SetExceptionStatus(Status, ex);
            }
            finally
            {
                _cts?.Dispose();
                // Clearing the field lets the next LoadItemsAsync call start a fetch instead of
                // only cancelling.
                _cts = null;

                IsBusy = false;
            }
        }

        protected async Task OnOpenAttachmentAsync(EventSummary item)
        {
            if (!TrySetIsBusy()) return;

            try
            {
                var fileName = item.TemplateVariables?.FirstOrDefault(o => o.Name == "fileName")?.Value; // Name of file. Example: "Sea_Way_Bill_21080601.pdf"
                // Takes the text after the last dot: for "a.b.pdf", LastIndexOf gives 3, so
                // Substring(4) is "pdf". A name with no dot gives -1 + 1 = 0, so the whole name
                // comes back; a null fileName gives null.
                var fileExtension = fileName?.Substring(fileName.LastIndexOf(".") + 1); // Example: "pdf"
                var documentType = item.TemplateVariables?.FirstOrDefault(o => o.Name == "documentType")?.Value; // This property contains the kind of document that has been posted and sent to mail. Example: "SEA WAY BILL"
                var ticket = item.TemplateVariables?.FirstOrDefault(o => o.Name == "docTicket")?.Resource?.Identifier; // Identifier of file. Example: "12345"

                // A missing ticket or the value "-1" means there is no single file to open, so the
                // shipment's whole attachment list is shown instead.
                if (!string.IsNullOrEmpty(ticket) && ticket != "-1")
                {
                    if (await PermissionsService.CheckForStoragePermissionsAsync())
                    {
                        await NavigationService.Instance.ShipmentDetailAttachmentAsync(fileName, fileExtension, documentType, ticket, references: References);
                    }
                    else
                    {
                        ViewModelHelper.NotifyActionInformation(Resources.AppResources.permissions_storage, () =>
                        {
                            DependencyService.Get<IAppSettings>().OpenAppSettings();
                        }, Resources.AppResources.label_settings);
                    }
                }
                else
                {
                    await NavigationService.Instance.ShipmentDetailAttachmentsAsync(_Id, null);
                }
            }
            finally
            {
                // There is no catch here, so errors from the permission check or navigation
                // propagate once the busy flag is reset.
                IsBusy = false;
            }

        }

        private void SetItems(PagedList<EventSummary> list, int page)
        {            
            if (list != null)
            {
                var items = list.Items.Select(i => new ActivityItem<EventSummary>(i, OnOpenAttachmentAsync)).ToArray();
                // The first item is marked when the response has no page number or this is page 1.
                if (list.PagingInfo?.PageNumber == null || page == FirstPage)
                {
                    var first = items.FirstOrDefault();
                    if (first != null) first.IsFirst = true;
                }
                // The last item is marked when paging info is missing or the count reaches the
                // total. With ItemCount 30 and a 2-item page against TotalItems 32, 30 + 2 = 32
                // marks it.
                if (list.PagingInfo == null || ItemCount + items.Count() == list.PagingInfo.TotalItems)
                {
                    var last = items.LastOrDefault();
                    if (last != null) last.IsLast = true;
                }

                SetItems(items, list.PagingInfo?.TotalItems, page);
            }
            else
            {
                // A null response empties the list only on the first page; a null later page
                // leaves the loaded items as they are.
                if (page == FirstPage) SetItems(Enumerable.Empty<ActivityItem<EventSummary>>(), true);
            }
        }

        private ActivityItem<EventSummary> CreateActivityItem(EventSummary i)
        {
            return new ActivityItem<EventSummary>(i, OnOpenAttachmentAsync);
        }
    }
}
