/*
 * Lists the resources attached to one notification, leaving out quotes, and opens the invoice or
 * shipment detail page when an entry is tapped. Each appearance tracks the view and replaces the
 * list contents, so showing the page again does not duplicate entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.MISADEX.Sdk.Models.Invoices;
using Api.Notifications.Sdk.Models;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class NotificationDetailListViewModel : BaseViewModel
    {
        #region Fields

        private NotificationSummary _Notification;

        #endregion

        #region Constructors

        public NotificationDetailListViewModel(NotificationSummary notification)
        {
            _Notification = notification;

            this.Items = new ObservableRangeCollection<ResourceInfo>();

            PageAppearing = new Command(OnPageAppearing);

            ListViewItemTapped = new Command<ResourceInfo>(async (ResourceInfo item) =>
            {
                await OnListViewItemTappedAsync(item);
            });
        }

        #endregion

        #region Overrides

        protected override string PageName => "notification-detail-list";

        #endregion

        #region Properties

        public NotificationSummary Notification { get => _Notification; private set => SetProperty(ref _Notification, value); }
        public ICommand PageAppearing { get; protected set; }
        public ICommand ListViewItemTapped { get; protected set; }

        #endregion

        #region Collections

        public ObservableRangeCollection<ResourceInfo> Items { get; private set; }

        #endregion

        #region Collection Helpers

        protected virtual void OnPageAppearing()
        {
            AnalyticsService.Instance?.TrackView(PageName);

            // Passing reset true makes SetItems call ReplaceRange instead of AddRange, so each
            // appearance rebuilds the list from the notification's resources.
            SetItems(Notification.Resources.ToList()?.Where(o => o.Type != ResourceInfoType.Quote), true);
        }

        protected async Task OnListViewItemTappedAsync(ResourceInfo item)
        {
            if (!TrySetIsBusy(true))
            {
                return;
            }

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(true))
                {
                    return;
                }

                // Only Invoice and Shipment navigate; any other type does nothing. The Id goes
                // through Convert.ToInt64, and a conversion error leaves the command after the
                // finally block has cleared IsBusy.
                switch (item.Type)
                {
                    case ResourceInfoType.Invoice:
                        await NavigationService.Instance.InvoiceDetailAsync(Convert.ToInt64(item.Id), null, true);
                        break;
                    case ResourceInfoType.Shipment:
                        await NavigationService.Instance.ShipmentDetailAsync(Convert.ToInt64(item.Id), true, true);
                        break;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// With reset the collection's contents are swapped for the new sequence; without it the
        /// sequence is appended to what is already shown.
        /// </summary>
        protected virtual void SetItems(IEnumerable<ResourceInfo> collection, bool reset = false)
        {
            if (reset)
            {
                Items.ReplaceRange(collection);
            }
            else
            {
                Items.AddRange(collection);
            }
        }

        #endregion
    }
}
