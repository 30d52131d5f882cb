/*
 * Loads a shipment's documents 15 per page, sorted by creation date, and opens a tapped document
 * after checking connectivity and storage permission. LoadItemsAsync holds the busy flag plus a
 * _cts field that is non-null only during a fetch, so an overlapping call cancels the running
 * fetch rather than loading again. Results are wrapped as ShowMoreItem entries and handed to the
 * base paged list together with the server's total and page number.
 */
using Api.Common.Sdk;
using Api.Documents.Sdk;
using Api.Documents.Sdk.Models;
using TalmeLix.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class ShipmentDetailAttachmentsViewModel : PagedListViewModel<ShowMoreItem<DocumentSummary>>
    {
        private CancellationTokenSource _cts;

        private readonly long _Id;
        private IEnumerable<string> _References;

        public ShipmentDetailAttachmentsViewModel(long id, IEnumerable<string> references = null)
        {
            _Id = id;
            _References = references;
            AnalyticsService.Instance?.TrackView(PageName);
        }

        public IEnumerable<string> References
        {
            get => _References;
            private set => SetProperty(ref _References, value);
        }

        protected override int PageSize => 15;

        protected override int FirstPage => 1;

        protected override string PageName => "shipmentdetail-attachments";

        protected override async Task LoadItemsAsync(int page)
        {
            // Cancel previous request, if any.
            if (_cts != null)
            {
                // An overlapping call only cancels the in-flight fetch, and that fetch then skips
                // SetItems because cancellation was requested.
                _cts?.Cancel();
                return;
            }

            // Try to set this into busy state; otherwise get out of here.
            if (!TrySetIsBusy()) return;

            // Returns from inside try, such as when there is no connection, still pass through
            // finally, which releases _cts and IsBusy.
            try
            {
                // This screen needs internet connection.
                if (!await ViewModelHelper.IsConnectedAsync(true))
                    return;

                // Add this 'session' to a cancellation token.
                _cts = new CancellationTokenSource();

                // Get list.
                var sorts = new ISortCriteria[] { DocumentsSortCriteria.ForCreationDate() };
                // The single sort criterion orders the documents by creation date.
                var list = await ApiClient.Shipments.GetShipmentDocumentsAsync(ApiClient.WithBearerTokenAsync, _cts.Token, _Id, page, PageSize, sorts);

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
                    // Only this message, ignoring case, sets a status on the screen; every other
                    // SecurityException navigates to login.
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
                // Nulling the field after Dispose is what lets the next LoadItemsAsync run a
                // fetch.
                _cts = null;

                IsBusy = false;
            }
        }

        /// <summary>
        /// Opens the tapped document by its file name, extension, type description and ticket.
        /// Without storage permission, it shows a notice whose action opens the app settings
        /// instead.
        /// </summary>
        protected async override void OnListViewItemTapped(ShowMoreItem<DocumentSummary> item)
        {
            if (!TrySetIsBusy()) return;

            try
            {
                // Check for internet connection.
                if (!await ViewModelHelper.IsConnectedAsync(true))
                    return;

                if (await PermissionsService.CheckForStoragePermissionsAsync())
                {
                    await NavigationService.Instance.ShipmentDetailAttachmentAsync(item.Item.FileName, item.Item.FileExtension, item.Item.DocumentType?.Description, item.Item.Ticket, references: _References);
                }
                else
                {
                    ViewModelHelper.NotifyActionInformation(Resources.AppResources.permissions_storage, () =>
                    {
                        DependencyService.Get<IAppSettings>().OpenAppSettings();
                    }, Resources.AppResources.label_settings);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void SetItems(PagedList<DocumentSummary> list, int page)
        {            
            if (list != null)
            {
                // The page number comes from the response's paging info, so it is null when the
                // response carries none; the null branch below uses the requested page instead.
                SetItems(list.Items.Select(i => new ShowMoreItem<DocumentSummary>(i)), list.PagingInfo?.TotalItems, list.PagingInfo?.PageNumber);               
            }
            else
            {
                // A null response clears the list only on the first page; later null pages leave
                // what is loaded.
                if (page == FirstPage) SetItems(Enumerable.Empty<ShowMoreItem<DocumentSummary>>(), true);
            }
        }
    }
}
