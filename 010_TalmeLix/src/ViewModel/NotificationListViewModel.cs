/*
 * Drives a paged notification feed split into a last-day group and an earlier group, loading pages
 * from the notifications API and falling back to a cached copy when the device is offline. Each
 * fetched page goes through SetItemsAsync, which on the main thread merges it into the grouped
 * list through the base class and rewrites the cache with every non-placeholder item. The first
 * page also records its first item's LastUpdate in shared state, and GetFilters uses that value to
 * bound every later page. Deletions are removed locally and counted so that ItemCount still
 * matches the server's TotalItems. Loading, tapping an item and opening settings each claim IsBusy
 * through TrySetIsBusy and return early if it is already taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Api.Common.Sdk;
using Api.MISADEX.Sdk.Models.Invoices;
using Api.Notifications.Sdk;
using Api.Notifications.Sdk.Models;
using Api.Users.Sdk.Models.Users;
using TalmeLix.Resources;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class NotificationListViewModel : GroupedPagedListViewModel<NotificationListViewModel.ActivityFeedPeriod,
        NotificationItem<NotificationSummary>>
    {
        /// <summary>
        /// Group keys of the feed; ActivityDate2Period picks one for each item from its Date.
        /// </summary>
        public enum ActivityFeedPeriod
        {
            LastDay,
            Earlier
        }

        /// <summary>
        /// Items deleted since the first page was last loaded; it is reset on each first-page load
        /// and added back into ItemCount.
        /// </summary>
        private int _DeletedItemCount;
        private bool _IsOpenSettingsEnabled;
        /// <summary>
        /// Fetched at most once and reused on later appearances.
        /// </summary>
        private Profile _Profile;

        public NotificationListViewModel()
        {
            // The command can run only while IsOpenSettingsEnabled is true; this first value rests
            // on impersonation alone until UpdateIsOpenSettingsEnabledAsync also checks the
            // profile.
            OpenSettings = new Command(async () => await OnOpenSettingsAsync(), () => IsOpenSettingsEnabled);
            IsOpenSettingsEnabled = !ApiClient.IsImpersonating;

            ShowActions = new Command(item => { OnShowActions((NotificationItem<NotificationSummary>) item); });

            // An "OnResume" message from App triggers a refresh through OnResume.
            MessagingCenter.Subscribe<App>(this, "OnResume", app => { OnResume(); });
        }

        public ICommand OpenSettings { get; private set; }

        public bool IsOpenSettingsEnabled
        {
            get => _IsOpenSettingsEnabled;
            // OpenSettings is handed to SetCanExecute together with the flag, so the command's
            // enabled state follows it.
            private set => SetCanExecute(ref _IsOpenSettingsEnabled, value, OpenSettings);
        }

        protected override int PageSize => 15;
        protected override int FirstPage => 1;
        public ICommand ShowActions { get; private set; }

        /// <summary>
        /// Placeholder row shown when the first page has no item from the last day; SetItems finds
        /// it by reference equality, and its Date puts it in the LastDay group.
        /// </summary>
        public NotificationSummary NoActivitiesNotificationSummary { get; private set; } = new NotificationSummary
        {
            Category = CategoryEnum.Other,
            Date = DateTime.UtcNow
        };

        /// <summary>
        /// Deleted items still count, so comparisons with the server's TotalItems keep the position
        /// the server expects.
        /// </summary>
        protected override int ItemCount => base.ItemCount + _DeletedItemCount;

        protected override string PageName => "activity-feed";

        protected override async Task OnPageAppearingAsync()
        {
            AnalyticsService.Instance?.TrackView(PageName);

            // Refreshed before the base class loads, so the settings button state is current when
            // the list shows.
            await UpdateIsOpenSettingsEnabledAsync();

            await base.OnPageAppearingAsync();
        }

        protected override async Task LoadItemsAsync(int page)
        {
            if (!TrySetIsBusy(true))
            {
                return;
            }

            try
            {
                var cts = new CancellationTokenSource();

                // Offline means the cached list is shown instead; the finally block still clears
                // IsBusy.
                if (!await ViewModelHelper.IsConnectedAsync(true))
                {
                    await GetCachedDataAsync();

                    return;
                }

                if (page == FirstPage)
                {
                    // A fresh first page starts a new count of local deletions.
                    _DeletedItemCount = 0;
                }

                var list = await ApiClient.Notifications.GetNotificationsAsync(ApiClient.WithBearerTokenAsync,
                    cts.Token, page, PageSize,
                    GetFilters(page));

                if (!cts.IsCancellationRequested)
                {
                    await SetItemsAsync(list, page);
                }
            }
            catch (SecurityException)
            {
                await ViewModelHelper.NavigateToLoginAsync(true);
            }
            catch (Exception e)
            {
                // A failure while offline is treated as lost connectivity and the cache is shown;
                // any other failure is reported through Status.
                if (!await ViewModelHelper.IsConnectedAsync(true))
                {
                    await GetCachedDataAsync();

                    return;
                }

                ViewModelHelper.SetExceptionStatus(Status, e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Asks for the next page once the visible index nears the end. Example: CurrentPageSize 15
        /// gives (int)4.5 = 4, so with ItemCount 30 loading starts at index 26.
        /// </summary>
        protected override bool LoadNextPage(int index)
        {
            if (Items == null || ItemCount >= TotalItems || IsBusy)
            {
                return false;
            }

            return index >= ItemCount - (int) (CurrentPageSize * 0.3);
        }

        protected override void UpdateIsEndReached()
        {
            // The placeholder row is excluded; e.g. 10 real items plus the placeholder with
            // TotalItems 10 sets IsEndReached, while an empty feed never does.
            var itemCount = Items.Sum(g => g.Count(i => !i.IsDummy));
            IsEndReached = itemCount == TotalItems && itemCount > 0;
        }

        protected override async void OnListViewItemTapped(NotificationItem<NotificationSummary> item)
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

                // Marking as read runs on the thread pool and is not awaited, so navigation does
                // not wait for the server.
                Task.Run(() => item.SetReadStatus.Execute(item.Item));

                // Resources of type Latest are ignored; the result is null only when the item or
                // its Resources is null.
                var resource = item.Item?.Resources?.Where(o => o.Type != ResourceInfoType.Latest);

                if (resource == null)
                {
                    return;
                }

                // Exactly one resource opens its invoice or shipment detail, and any other type
                // does nothing; zero or several resources open the detail list instead.
                if (resource.Count() == 1)
                {
                    var info = resource.First();

                    switch (info.Type)
                    {
                        case ResourceInfoType.Invoice:
                            await NavigationService.Instance.InvoiceDetailAsync(Convert.ToInt64(info.Id));

                            return;
                        case ResourceInfoType.Shipment:
                            await NavigationService.Instance.ShipmentDetailAsync(Convert.ToInt64(info.Id));

                            return;
                    }

                    return;
                }

                await NavigationService.Instance.NotificationDetailListAsync(item.Item);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task SetItemsAsync(PagedList<NotificationSummary> list, int page)
        {
            // Queued on the main thread and not awaited, so this method may return before the
            // items are grouped; the cache is rewritten with one day of expiry after each merge.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (list != null)
                {
                    SetItems(list.Items, list.PagingInfo?.TotalItems, list.PagingInfo?.PageNumber);
                }
                else if (page == FirstPage)
                {
                    // A null result on the first page empties the feed; on later pages the current
                    // items stay, but the cache is still rewritten.
                    SetItems(Enumerable.Empty<NotificationSummary>(), 0, FirstPage);
                }

                await Cache.StoreInCacheAsync(PageName, Items.SelectMany(g => g).Where(i => !i.IsDummy).Select(i => i.Item).ToList(),
                    new DateTimeOffset(DateTime.Now).AddDays(1));
            });

            // Only the first page sets the anchor time that GetFilters applies to every following
            // page.
            if (page == FirstPage)
            {
                if (list?.Items != null && list.Items.Any())
                {
                    await SharedStateService.Instance.SetLastNotificationDateTime(list.Items.First().LastUpdate);
                }
            }
        }

        private void SetItems(IEnumerable<NotificationSummary> items, int? count = null, int? page = null)
        {
            var categories = new[]
            {
                ActivityFeedPeriod.LastDay,
                ActivityFeedPeriod.Earlier
            };

            // Applies to the first page and to the cache path, which passes no page. An empty list
            // drops the categories, and a list with no last-day item gets the placeholder
            // appended.
            if ((page.HasValue && page.Value == FirstPage) || !page.HasValue)
            {
                if (!items.Any())
                {
                    categories = null;
                }
                else if (!items.Any(i => IsLastDay(i.Date)))
                {
                    items = items.Concat(new[]
                    {
                        NoActivitiesNotificationSummary
                    });
                }
            }

            // The placeholder is built as read, flagged as a dummy and given the no-notifications
            // label, while real items keep their own ReadStatus. Group keys come from
            // ActivityDate2Period.
            SetItems(
                categories,
                items.Select(i => new NotificationItem<NotificationSummary>(i,
                    NoActivitiesNotificationSummary == i ? (NoActivitiesNotificationSummary == i) : i.ReadStatus,
                    // ReSharper disable once ArrangeLambdaBodyBraces
                    async (notification, read) => await OnSetReadStatusAsync(notification, read),
                    NoActivitiesNotificationSummary == i,
                    NoActivitiesNotificationSummary == i ? AppResources.label_no_notifications_last_24hours : null)),
                (i => ActivityDate2Period(i.Item.Date)),
                (x, y) => object.Equals(x, y),
                count,
                page);
        }

        /// <summary>
        /// Returns the server's result, or false when offline or on any error; a SecurityException
        /// also sends the user to login.
        /// </summary>
        private async Task<bool> OnSetReadStatusAsync(NotificationSummary item, bool read)
        {
            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(true))
                {
                    return false;
                }

                var cts = new CancellationTokenSource();

                var result = await ApiClient.Notifications.UpdateNotificationAsync(
                    ApiClient.WithBearerTokenAsync, cts.Token,
                    item.Id, new{read});

                return result;
            }
            catch (SecurityException)
            {
                await ViewModelHelper.NavigateToLoginAsync(true);
            }
            catch (Exception e)
            {
            }

            return false;
        }

        private void OnShowActions(NotificationItem<NotificationSummary> item)
        {
            // The sheet title is the notification text rendered by the same converter with the
            // "Text" parameter.
            var config = new ActionSheetConfig()
                .SetTitle(new NotificationSummary2FormattedStringConverter().Convert(item, typeof(string), "Text",
                    System.Globalization.CultureInfo.CurrentCulture) as string)
                .SetCancel(AppResources.button_cancel);

            // On Android, remove is a normal entry with an icon; on other platforms it is the
            // destructive button.
            if (Device.RuntimePlatform == Device.Android)
            {
                config.Add(AppResources.action_remove_notification, async () => await OnDeleteItemAsync(item.Item),
                    "actions_delete.png");
            }
            else
            {
                config.SetDestructive(AppResources.action_remove_notification,
                    async () => await OnDeleteItemAsync(item.Item));
            }

            config.SetUseBottomSheet(true);

            config.Add(AppResources.action_unsubscribe_notification,
                async () => await OnUnsubscribeItemAsync(item.Item),
                Device.RuntimePlatform == Device.Android ? "actions_unsubscribe.png" : null);

            UserDialogs.Instance.ActionSheet(config);
        }

        private async Task OnUnsubscribeItemAsync(NotificationSummary item)
        {
            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(true))
                {
                    return;
                }

                ViewModelHelper.ShowProgress();

                // The notification's event code is sent as a lower-case string. On success a toast
                // offers undo, which calls OnRollbackSettingsAsync.
                if (await PreferencesService.Instance.UnsubscribeEvents(
                    item.Code.ToString().ToLowerInvariant()))
                {
                    ViewModelHelper.NotifyActionInformation(AppResources.toast_notifications_unsubscribed,
                        async () => await OnRollbackSettingsAsync(), AppResources.button_undo);
                }
            }
            catch (SecurityException)
            {
                await ViewModelHelper.NavigateToLoginAsync(true);
            }
            catch (Exception e)
            {
                ViewModelHelper.NotifyException(e);
            }
            finally
            {
                ViewModelHelper.HideProgress();
            }
        }

        private async Task OnRollbackSettingsAsync()
        {
            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(true))
                {
                    return;
                }

                ViewModelHelper.ShowProgress();
                // Reverts the changes made by the preferences service, such as the unsubscribe
                // above.
                await PreferencesService.Instance.RollbackEventChanges();
            }
            catch (SecurityException)
            {
                await ViewModelHelper.NavigateToLoginAsync(true);
            }
            catch (Exception e)
            {
                ViewModelHelper.NotifyException(e);
            }
            finally
            {
                ViewModelHelper.HideProgress();
            }
        }

        private async Task OnDeleteItemAsync(NotificationSummary item)
        {
            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(true))
                {
                    return;
                }

                ViewModelHelper.ShowProgress();

                var cts = new CancellationTokenSource();

                // On success the item is removed from every group locally instead of reloading,
                // and _DeletedItemCount keeps paging aligned.
                if (await ApiClient.Notifications.DeleteNotificationAsync(ApiClient.WithBearerTokenAsync,
                    cts.Token, item.Id))
                {
                    _DeletedItemCount++;
                    Items.ForEach(group => group.Remove(i => i.Item.Id == item.Id));
                    ViewModelHelper.NotifyInformation(AppResources.toast_information_notification_delete);
                }
            }
            catch (SecurityException)
            {
                await ViewModelHelper.NavigateToLoginAsync(true);
            }
            catch (Exception e)
            {
                ViewModelHelper.NotifyException(e);
            }
            finally
            {
                ViewModelHelper.HideProgress();
            }
        }

        private async Task GetCachedDataAsync()
        {
            try
            {
                // Reads the list that SetItemsAsync stored under the same PageName key.
                var items = await Cache.GetObjectFromCacheAsync<List<NotificationSummary>>(PageName);

                if (items != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // No count or page is passed, so SetItems treats the cached list as a
                        // first page, placeholder included.
                        SetItems(items);
                        OnPropertyChanged(nameof(Items));
                    });
                }
                else
                {
                    ViewModelHelper.SetNoCachedDataStatus(Status);
                }
            }
            catch (Exception e)
            {
                ViewModelHelper.SetExceptionStatus(Status, e);
            }
        }

        private static bool IsLastDay(DateTime date)
        {
            // Casting truncates TotalDays: 23 hours gives 0.96, then 0, so true; 25 hours gives 1,
            // so false. Future dates give a negative value and also return true.
            return (int) (DateTime.UtcNow.Subtract(date).TotalDays) <= 0;
        }

        /// <summary>
        /// Uses the same truncation rule as IsLastDay, so placeholder insertion and grouping agree.
        /// </summary>
        private static ActivityFeedPeriod ActivityDate2Period(DateTime date)
        {
            if ((int) (DateTime.UtcNow.Subtract(date).TotalDays) <= 0)
            {
                return ActivityFeedPeriod.LastDay;
            }

            return ActivityFeedPeriod.Earlier;
        }

        /// <summary>
        /// The first page is unfiltered; later pages are limited by the anchor stored from the
        /// first page plus one, so notifications arriving after that load do not shift the pages.
        /// </summary>
        private IEnumerable<IFilter> GetFilters(int page)
        {
            if (page == FirstPage)
            {
                return Enumerable.Empty<IFilter>();
            }

            var filters = new List<IFilter>();

            var dt = SharedStateService.Instance.GetLastNotificationDateTime();

            if (dt != null)
            {
                filters.Add(NotificationsFilter.ForLastUpdateBefore(dt.Value + 1));
            }

            return filters;
        }

        /// <summary>
        /// Nothing is refreshed until a first load has finished; the search then runs on the thread
        /// pool.
        /// </summary>
        private void OnResume()
        {
            if (!Status.IsLoaded)
            {
                return;
            }

            Task.Run(async () => { await OnSearchAsync(); });
        }

        private async Task UpdateIsOpenSettingsEnabledAsync()
        {
            if (!await ViewModelHelper.IsConnectedAsync(false))
            {
                return;
            }

            // A failed or null fetch is retried on the next appearance, because only a non-null
            // profile is kept.
            _Profile = _Profile ?? await ProfileService.Instance.GetProfileAsync(CancellationToken.None);

            // Enabled only when not impersonating and the profile has a UserType other than Null;
            // while offline the flag is left as it was.
            IsOpenSettingsEnabled = !ApiClient.IsImpersonating && _Profile != null && _Profile.UserType != UserType.Null;
        }

        private async Task OnOpenSettingsAsync()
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

                // Opens the notification settings page once the connectivity check passes.
                await NavigationService.Instance.NotificationAsync();
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
