/*
 * Backs the notification settings page. On first appearance it loads the push preference and the
 * web preference from PreferencesService, and sets the billing switch from whether web billing has
 * any events. Flipping that switch rewrites the billing event list and sends it to both the web
 * and the email preferences through OnNotificationSettingsChangedAsync. The same method is handed
 * to the shipment settings screen as its save callback. The base class's busy and loaded flags
 * keep changes from running during the load or overlapping each other, and a SecurityException
 * while loading or saving sends the user to login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.Users.Sdk.Models.Users.NotificationPreferences;
using Plugin.Connectivity;
using Xam.MVVM;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class NotificationSettingsViewModel : BaseViewModel
    {
        public ICommand ShareDeviceInformation { get; private set; }
        public ICommand OpenShipment { get; private set; }
        public ICommand PageAppearing { get; private set; }

        private string _DeviceID;
        public string DeviceID { get => _DeviceID; set => SetProperty(ref _DeviceID, value); }
        private string _Token;
        public string Token { get => _Token; set => SetProperty(ref _Token, value); }
        private string _GeoInfo;
        public string GeoInfo { get => _GeoInfo; set => SetProperty(ref _GeoInfo, value); }

        private NotificationPushPreference _PushNotification;
        public NotificationPushPreference NotificationPushPreference { get => _PushNotification; set => SetProperty(ref _PushNotification, value); }

        private NotificationPreference _WebNotification;
        public NotificationPreference NotificationWebPreference { get => _WebNotification; set => SetProperty(ref _WebNotification, value); }

        private bool _IsBillingEnabled;
        /// <summary>
        /// SetProperty runs OnIsBillingChangedAsync as its change action, so the assignment made
        /// while loading also reaches it. The Status.IsLoaded check there makes that first
        /// assignment send nothing.
        /// </summary>
        public bool IsBillingEnabled { get => _IsBillingEnabled; set => SetProperty(ref _IsBillingEnabled, value, () => OnIsBillingChangedAsync()); }

        /// <summary>
        /// The two event codes the billing switch adds or removes; every other code in the web
        /// billing list is kept as it is.
        /// </summary>
        private readonly string[] _BillingEvents = new[] { "invnew", "invovd" };

        public NotificationSettingsViewModel()
        {
            PageAppearing = new Command(async () => await OnPageAppearingAsync());
            ShareDeviceInformation = new Command<string>(async (info) => await OnShareDeviceInformationAsync(info));
            OpenShipment = new Command(async () => await OnOpenShipmentSettingsAsync());
            AnalyticsService.Instance?.TrackView(PageName);
        }

        protected override string PageName => "notificationsettingspage";

        private async Task OnPageAppearingAsync()
        {
            // Returns at once when Status reports the data as loaded, so a page that appears again
            // does not fetch again.
            if (Status.IsLoaded) return;
            await GetNotificationSettings();
        }

        private async Task GetNotificationSettings()
        {
            try
            {
                NotificationPushPreference = await PreferencesService.Instance.GetPushNotificationPreferenceAsync(true);
                NotificationWebPreference = PreferencesService.Instance.GetNotificationPreference(TypeEnum.Web);
                // With no web billing events list, IsBillingEnabled keeps its previous value; an
                // empty list turns it off.
                if (NotificationWebPreference?.Billing?.Events != null)
                {
                    IsBillingEnabled = NotificationWebPreference.Billing.Events.Any();
                }
                // Comes after the IsBillingEnabled assignment, so that assignment's change handler
                // still sees the page as not loaded.
                SetStatus(true);
            }
            catch (SecurityException)
            {
                await ViewModelHelper.NavigateToLoginAsync(true);
            }
            catch (Exception ex)
            {
                ViewModelHelper.SetExceptionStatus(Status, ex);
            }
        }

        private async Task OnIsBillingChangedAsync()
        {
            if (!Status.IsLoaded) return;
            // A change is dropped while another busy operation runs. Once the flag is taken, the
            // finally clears IsBusy even on the early returns below.
            if (!TrySetIsBusy()) return;
            try
            {
                if (!await ViewModelHelper.IsConnectedAsync()) return;
                if (NotificationWebPreference?.Billing == null) return;
                // Works on a copy of the current events, so the stored array changes only after
                // both saves have been sent.
                List<string> events = new List<string>();
                events.AddRange(NotificationWebPreference.Billing.Events);
                StateEnum state = StateEnum.All;
                if (IsBillingEnabled)
                {
                    events.AddRange(_BillingEvents);
                }
                else
                {
                    // Removes every copy of both billing codes. For example,
                    // ["invnew","invovd","x"] becomes ["x"], so State stays All; an empty
                    // result sets None. Turning the switch on always leaves State All.
                    events.RemoveAll(o => _BillingEvents.Contains(o));
                    if (events.Count <= 0) state = StateEnum.None;
                }
                // Web is saved without a reload; the email save passes refresh true, so the
                // settings are reloaded once, after both saves.
                await OnNotificationSettingsChangedAsync("web", new { Billing = new NotificationPreferenceEvents { Enabled = IsBillingEnabled, State = state, Events = events.ToArray() } }, false, false);
                await OnNotificationSettingsChangedAsync("email", new { Billing = new NotificationPreferenceEvents { Enabled = IsBillingEnabled, State = state, Events = events.ToArray() } }, false, true);
                NotificationWebPreference.Billing.Events = events.ToArray();
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task OnShareDeviceInformationAsync(string info)
        {
            if (string.IsNullOrWhiteSpace(info)) return;
            // Any value not equal to Token is labelled as a device ID, so both share buttons can
            // pass their raw value.
            var dataType = info == Token ? "Token" : "Device ID";
            await Share.RequestAsync(new ShareTextRequest
            {
                Subject = dataType,
                Title = dataType,
                Text = info
            });
        }

        private async Task OnOpenShipmentSettingsAsync()
        {
            if (!TrySetIsBusy()) return;
            try
            {
                if (!await ViewModelHelper.IsConnectedAsync()) return;
                // Hands over the loaded push preference and OnNotificationSettingsChangedAsync,
                // which the shipment screen calls for each change it saves.
                await NavigationService.Instance.NotificationShipmentSettingsAsync(_PushNotification, OnNotificationSettingsChangedAsync);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Saves one change and can reload afterwards. With all false the object updates the
        /// preference with this id; with all true it is patched into all preferences and id is not
        /// used. Nothing is rethrown: a SecurityException leads to the login page after the
        /// try/catch ends, and any other exception is only reported to analytics, so the caller
        /// gets no result either way.
        /// </summary>
        private async Task OnNotificationSettingsChangedAsync(string id, object notification, bool all, bool refresh = true)
        {
            int st = 0;
            try
            {
                if (!all)
                {
                    await PreferencesService.Instance.UpdateNotificationPreferenceAsync(id, notification);
                }
                else
                {
                    await PreferencesService.Instance.PatchAllNotificationPreferenceAsync(notification);
                }
                if (refresh) await GetNotificationSettings();
                return;
            }
            catch (SecurityException)
            {
                st = 1;
            }
            catch (Exception ex)
            {
                AnalyticsService.Instance?.TrackException(ex);
            }
            switch(st)
            {
                case 1:
                    await ViewModelHelper.NavigateToLoginAsync(true);
                    break;
            }
        }
    }
}
