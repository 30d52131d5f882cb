/*
 * Drives the shipment notification screen. It is built from the user's push preference and a
 * callback that saves each change, and it shows that preference as a master switch, a
 * flagged-or-all choice, a switch per delivery channel and a switch per shipment event group.
 * InitValues writes backing fields directly, so building the screen triggers no saves. After that,
 * each event switch rebuilds and sends the full event list, and the master switch applies a preset
 * of events and channels while _SendUpdates holds back the per-event saves. Event lists and state
 * go through _Callback with all true; channel flags go with all false under each channel's own
 * preference id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.Users.Sdk.Models.Users.NotificationPreferences;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class NotificationShipmentSettingsViewModel : BaseViewModel
    {
        public ICommand ToggleChannel { get; private set; }
        public ICommand SetState { get; private set; }

        /// <summary>
        /// Matches OnNotificationSettingsChangedAsync on the settings page, which is what that page
        /// passes in. There, all true patches every preference and ignores id, and refresh true
        /// reloads the settings afterwards.
        /// </summary>
        public delegate Task CallbackDelegate(string id, object notification, bool all, bool refresh = true);
        private readonly CallbackDelegate _Callback;

        public NotificationPushPreference CurrentNotification { get; set; }
        public NotificationPreference EmailNotification { get; set; }
        public NotificationPreference SmsNotification { get; set; }
        public NotificationPreference WebNotification { get; set; }

        private bool _AllowNotifications;
        /// <summary>
        /// Its change action runs OnAllowNotificationsChangedAsync, which rewrites every channel
        /// and event switch; InitValues sets the backing field instead so construction does not do
        /// that.
        /// </summary>
        public bool AllowNotifications { get => _AllowNotifications; set => SetProperty(ref _AllowNotifications, value, () => OnAllowNotificationsChangedAsync()); }
        private bool _IsFlagged;
        public bool IsFlagged { get => _IsFlagged; set => SetProperty(ref _IsFlagged, value); }

        private bool _IsChannelEmail;
        public bool IsChannelEmail { get => _IsChannelEmail; set => SetProperty(ref _IsChannelEmail, value); }
        private bool _IsChannelSms;
        public bool IsChannelSms { get => _IsChannelSms; set => SetProperty(ref _IsChannelSms, value); }
        private bool _IsChannelPush;
        public bool IsChannelPush { get => _IsChannelPush; set => SetProperty(ref _IsChannelPush, value); }

        private bool _CargoReadyEnabled;
        /// <summary>
        /// Each event switch has OnEventChanged as its change action, so turning one on or off
        /// sends the whole event list, not only that event.
        /// </summary>
        public bool CargoReadyEnabled { get => _CargoReadyEnabled; set => SetProperty(ref _CargoReadyEnabled, value, OnEventChanged); }
        private bool _PickupOriginEnabled;
        public bool PickupOriginEnabled { get => _PickupOriginEnabled; set => SetProperty(ref _PickupOriginEnabled, value, OnEventChanged); }
        private bool _DeparturePortEnabled;
        public bool DeparturePortEnabled { get => _DeparturePortEnabled; set => SetProperty(ref _DeparturePortEnabled, value, OnEventChanged); }
        private bool _PlannedArriveDestinationEnabled;
        public bool PlannedArriveDestinationEnabled { get => _PlannedArriveDestinationEnabled; set => SetProperty(ref _PlannedArriveDestinationEnabled, value, OnEventChanged); }
        private bool _ArrivalPortEnabled;
        public bool ArrivalPortEnabled { get => _ArrivalPortEnabled; set => SetProperty(ref _ArrivalPortEnabled, value, OnEventChanged); }
        private bool _DeliveryDestinationEnabled;
        public bool DeliveryDestinationEnabled { get => _DeliveryDestinationEnabled; set => SetProperty(ref _DeliveryDestinationEnabled, value, OnEventChanged); }
        private bool _AttachmentEnabled;
        public bool AttachmentEnabled { get => _AttachmentEnabled; set => SetProperty(ref _AttachmentEnabled, value, OnEventChanged); }
        private bool _PlannedDepartOriginEnabled;
        public bool PlannedDepartOriginEnabled { get => _PlannedDepartOriginEnabled; set => SetProperty(ref _PlannedDepartOriginEnabled, value, OnEventChanged); }
        private bool _PlannedDepartPortEnabled;
        public bool PlannedDepartPortEnabled { get => _PlannedDepartPortEnabled; set => SetProperty(ref _PlannedDepartPortEnabled, value, OnEventChanged); }
        private bool _PlannedArrivePortEnabled;
        public bool PlannedArrivePortEnabled { get => _PlannedArrivePortEnabled; set => SetProperty(ref _PlannedArrivePortEnabled, value, OnEventChanged); }
        private bool _DisruptionsEnabled;
        public bool DisruptionsEnabled { get => _DisruptionsEnabled; set => SetProperty(ref _DisruptionsEnabled, value, OnEventChanged); }

        /// <summary>
        /// While false, OnEventChanged sends nothing. OnAllowNotificationsChangedAsync clears it so
        /// that its many switch changes end in a single save.
        /// </summary>
        private bool _SendUpdates = true;

        public NotificationShipmentSettingsViewModel(NotificationPushPreference settings, CallbackDelegate callback)
        {
            // The handler is synchronous despite its name; the save it starts through the callback
            // is not awaited.
            SetState = new Command<SettingsType>((type) => OnSetStateAsync(type));
            ToggleChannel = new Command<ChannelType>(async (channel) => await OnToggleChannelAsync(channel));
            _Callback = callback;
            AnalyticsService.Instance?.TrackView(PageName);
            InitValues(settings);
        }

        protected override string PageName => "notificationshipmentsettingspage";

        /// <summary>
        /// Rebuilds the list from the backing fields of all eleven event switches. Some switches
        /// stand for one code (Add) and some for a group (AddRange). For example, with only
        /// CargoReady and Disruptions on, the list is CargoReadyEvents followed by every code in
        /// DisruptionsEvents. The callback gets all true, and refresh is left at its default of
        /// true.
        /// </summary>
        private void OnEventChanged()
        {
            if (!_SendUpdates) return;
            var events = new List<string>();
            if (_CargoReadyEnabled) events.Add(PreferencesService.CargoReadyEvents);
            if (_PickupOriginEnabled) events.Add(PreferencesService.PickupOriginEvent);
            if (_DeparturePortEnabled) events.AddRange(PreferencesService.DeparturePortEvents);
            if (_PlannedArriveDestinationEnabled) events.AddRange(PreferencesService.PlannedArriveDestinationEvents);
            if (_ArrivalPortEnabled) events.AddRange(PreferencesService.ArrivalPortEvents);
            if (_DeliveryDestinationEnabled) events.Add(PreferencesService.DeliveryDestinationEvent);
            if (_PlannedDepartOriginEnabled) events.Add(PreferencesService.PlannedDepartOriginEvent);
            if (_PlannedDepartPortEnabled) events.AddRange(PreferencesService.PlannedDepartPortEvents);
            if (_PlannedArrivePortEnabled) events.AddRange(PreferencesService.PlannedArrivePortEvents);
            if (_DisruptionsEnabled) events.AddRange(PreferencesService.DisruptionsEvents);
            if (_AttachmentEnabled) events.Add(PreferencesService.AttachmentEvent);
            // Turning the last event off also turns the master switch off, whose handler sends its
            // own save; the empty list below is still sent as well.
            if (events.Count <= 0) AllowNotifications = false;
            _Callback?.Invoke(CurrentNotification.Id, new
            {
                Shipment = new
                {
                    Events = events
                }
            }, true);
        }

        public enum ChannelType { Email, Sms, Push, Web }
        /// <summary>
        /// With specificValue null a channel flips its current flag; with a value it is set to that
        /// value. Web has no switch of its own, so without a value it is always set to false. A
        /// channel whose preference lacks a Shipment section only updates its switch, except push,
        /// which falls back to default preferences.
        /// </summary>
        private async Task OnToggleChannelAsync(ChannelType channel, bool? specificValue = null)
        {
            // Channel changes without an explicit value are ignored while notifications are off.
            // The master switch handler passes explicit values, which always go through.
            if (!AllowNotifications && specificValue == null) return;
            switch (channel)
            {
                case ChannelType.Web:
                    if (WebNotification?.Shipment == null) return;
                    WebNotification.Shipment.Enabled = specificValue ?? false;
                    await _Callback?.Invoke(WebNotification.Id, new { Shipment = new { Enabled = WebNotification.Shipment.Enabled } }, false);
                    break;
                case ChannelType.Sms:
                    IsChannelSms = specificValue ?? (!IsChannelSms);
                    // The switch is changed before this check, so with no SMS shipment section the
                    // screen shows the new value but nothing is saved; email behaves the same.
                    if (SmsNotification?.Shipment == null) return;
                    SmsNotification.Shipment.Enabled = IsChannelSms;
                    await _Callback?.Invoke(SmsNotification.Id, new { Shipment = new { Enabled = SmsNotification.Shipment.Enabled } }, false);
                    break;
                case ChannelType.Email:
                    IsChannelEmail = specificValue ?? (!IsChannelEmail);
                    if (EmailNotification?.Shipment == null) return;
                    EmailNotification.Shipment.Enabled = IsChannelEmail;
                    await _Callback?.Invoke(EmailNotification.Id, new { Shipment = new { Enabled = EmailNotification.Shipment.Enabled } }, false);
                    break;
                case ChannelType.Push:
                    IsChannelPush = specificValue ?? (!IsChannelPush);
                    if (CurrentNotification?.Shipment != null)
                    {
                        CurrentNotification.Shipment.Enabled = IsChannelPush;
                        await _Callback?.Invoke(CurrentNotification.Id, new { Shipment = new { Enabled = CurrentNotification.Shipment.Enabled } }, false);
                    }
                    else
                    {
                        // With no shipment section, the default push preferences replace
                        // CurrentNotification and are saved in full under their own id.
                        CurrentNotification = await PreferencesService.Instance.GetDefaultPushNotificationPreferencesAsync();
                        await _Callback?.Invoke(CurrentNotification.Id, CurrentNotification, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes backing fields rather than properties, so no change actions fire and nothing is
        /// saved while the screen is built. For example, State Flagged with Enabled true gives
        /// master on, flagged on and push on; State None with Enabled true gives all three off.
        /// </summary>
        private void InitValues(NotificationPushPreference settings)
        {
            CurrentNotification = settings;
            if (CurrentNotification?.Shipment != null)
            {
                _AllowNotifications = CurrentNotification.Shipment.State != StateEnum.None;
                _IsFlagged = CurrentNotification.Shipment.State == StateEnum.Flagged;
                // A None state shows push off even when Enabled is true on the server.
                _IsChannelPush = CurrentNotification.Shipment.State != StateEnum.None && CurrentNotification.Shipment.Enabled;
                if (CurrentNotification?.Shipment?.Events != null)
                {
                    _CargoReadyEnabled = CurrentNotification.Shipment.Events.Contains(PreferencesService.CargoReadyEvents);
                    _PickupOriginEnabled = CurrentNotification.Shipment.Events.Contains(PreferencesService.PickupOriginEvent);
                    _DeliveryDestinationEnabled = CurrentNotification.Shipment.Events.Contains(PreferencesService.DeliveryDestinationEvent);
                    _AttachmentEnabled = CurrentNotification.Shipment.Events.Contains(PreferencesService.AttachmentEvent);
                    _PlannedDepartOriginEnabled = CurrentNotification.Shipment.Events.Contains(PreferencesService.PlannedDepartOriginEvent);
                    // A grouped event counts as on when its first code is present; the other codes
                    // of that group are not checked.
                    _DeparturePortEnabled = CurrentNotification.Shipment.Events.Contains(PreferencesService.DeparturePortEvents[0]);
                    _PlannedArriveDestinationEnabled = CurrentNotification.Shipment.Events.Contains(PreferencesService.PlannedArriveDestinationEvents[0]);
                    _ArrivalPortEnabled = CurrentNotification.Shipment.Events.Contains(PreferencesService.ArrivalPortEvents[0]);
                    _PlannedDepartPortEnabled = CurrentNotification.Shipment.Events.Contains(PreferencesService.PlannedDepartPortEvents[0]);
                    _PlannedArrivePortEnabled = CurrentNotification.Shipment.Events.Contains(PreferencesService.PlannedArrivePortEvents[0]);
                    _DisruptionsEnabled = CurrentNotification.Shipment.Events.Contains(PreferencesService.DisruptionsEvents[0]);
                }
            }
            // SMS, email and web preferences come from PreferencesService, not from the settings
            // passed in. Their switches keep their defaults when a preference has no Shipment
            // section.
            SmsNotification = PreferencesService.Instance.GetNotificationPreference(TypeEnum.Sms);
            EmailNotification = PreferencesService.Instance.GetNotificationPreference(TypeEnum.Email);
            WebNotification = PreferencesService.Instance.GetNotificationPreference(TypeEnum.Web);
            if (SmsNotification?.Shipment != null)
            {
                _IsChannelSms = SmsNotification.Shipment.State != StateEnum.None && SmsNotification.Shipment.Enabled;
            }
            if (EmailNotification?.Shipment != null)
            {
                _IsChannelEmail = EmailNotification.Shipment.State != StateEnum.None && EmailNotification.Shipment.Enabled;
            }
        }

        /// <summary>
        /// Turning on applies a preset: push, email and web on, SMS off, and every event on except
        /// the four planned ones. Turning off clears every channel and event. The switches are set
        /// through their properties so the screen updates, but _SendUpdates is false, so none of
        /// them saves, and the list and state are sent once at the end.
        /// </summary>
        private async Task OnAllowNotificationsChangedAsync()
        {
            try
            {
                _SendUpdates = false;
                var enabledEvents = new List<string>();
                if (AllowNotifications)
                {
                    IsChannelPush = true;
                    IsChannelEmail = true;
                    IsChannelSms = false;

                    // This list is what gets saved, so it has to match the switches set true
                    // below; the planned groups are in neither.
                    enabledEvents.Add(PreferencesService.CargoReadyEvents);
                    enabledEvents.Add(PreferencesService.PickupOriginEvent);
                    enabledEvents.AddRange(PreferencesService.DeparturePortEvents);
                    enabledEvents.AddRange(PreferencesService.ArrivalPortEvents);
                    enabledEvents.Add(PreferencesService.DeliveryDestinationEvent);
                    enabledEvents.Add(PreferencesService.AttachmentEvent);
                    enabledEvents.AddRange(PreferencesService.DisruptionsEvents);

                    CargoReadyEnabled = true;
                    PickupOriginEnabled = true;
                    DeparturePortEnabled = true;
                    PlannedArriveDestinationEnabled = false;
                    ArrivalPortEnabled = true;
                    DeliveryDestinationEnabled = true;
                    AttachmentEnabled = true;
                    PlannedDepartOriginEnabled = false;
                    PlannedDepartPortEnabled = false;
                    PlannedArrivePortEnabled = false;
                    DisruptionsEnabled = true;

                    // Explicit values get past the AllowNotifications check in
                    // OnToggleChannelAsync and save each channel's Enabled flag under its own id.
                    await OnToggleChannelAsync(ChannelType.Web, true);
                    await OnToggleChannelAsync(ChannelType.Push, true);
                    await OnToggleChannelAsync(ChannelType.Email, true);
                    await OnToggleChannelAsync(ChannelType.Sms, false);
                }
                else
                {
                    IsChannelPush = false;
                    IsChannelEmail = false;
                    IsChannelSms = false;

                    CargoReadyEnabled = false;
                    PickupOriginEnabled = false;
                    DeparturePortEnabled = false;
                    PlannedArriveDestinationEnabled = false;
                    ArrivalPortEnabled = false;
                    DeliveryDestinationEnabled = false;
                    AttachmentEnabled = false;
                    PlannedDepartOriginEnabled = false;
                    PlannedDepartPortEnabled = false;
                    PlannedArrivePortEnabled = false;
                    DisruptionsEnabled = false;

                    await OnToggleChannelAsync(ChannelType.Web, false);
                    await OnToggleChannelAsync(ChannelType.Push, false);
                    await OnToggleChannelAsync(ChannelType.Email, false);
                    await OnToggleChannelAsync(ChannelType.Sms, false);
                }
                // The preset always covers all shipments. The State sent next is All or
                // None, never Flagged.
                IsFlagged = false;
                _Callback?.Invoke(CurrentNotification.Id, new
                {
                    Shipment = new { Events = enabledEvents, State = AllowNotifications ? StateEnum.All : StateEnum.None }
                }, true);
            }
            finally
            {
                // Reset in finally so that a failed channel save does not leave later event switch
                // changes unsent.
                _SendUpdates = true;
            }
        }

        public enum SettingsType { Flagged, All }
        /// <summary>
        /// Ignored while notifications are off, so State cannot become Flagged or All without the
        /// master switch. SettingsType.Flagged sets IsFlagged and All clears it.
        /// </summary>
        private void OnSetStateAsync(SettingsType type)
        {
            if (!AllowNotifications) return;
            IsFlagged = (type != SettingsType.All);
            SetCurrentNotificationState();
        }
        /// <summary>
        /// Creates an empty Shipment section if there is none, then sends only State: None when the
        /// master switch is off, Flagged when flagged, otherwise All. For example, master on
        /// followed by SetState(Flagged) sends Flagged.
        /// </summary>
        private void SetCurrentNotificationState()
        {
            if (CurrentNotification.Shipment == null) CurrentNotification.Shipment = new NotificationPreferenceEvents();
            if (!_AllowNotifications) CurrentNotification.Shipment.State = StateEnum.None;
            else if (IsFlagged) CurrentNotification.Shipment.State = StateEnum.Flagged;
            else CurrentNotification.Shipment.State = StateEnum.All;
            _Callback?.Invoke(CurrentNotification.Id, new { Shipment = new { CurrentNotification.Shipment.State } }, true);
        }
    }
}
