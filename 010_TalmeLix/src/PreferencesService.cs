/*
 * Caches the signed-in user's notification preferences from the user API and picks out the push
 * preference whose device id matches this device. Public methods either reuse that cache or reload
 * it through GetNotificationPreferencesAsync, then patch, update or add preferences on the server.
 * Most of them return false when offline or when a call fails, but they rethrow SecurityException.
 * UnsubscribeEvents keeps the previous event list in PreviousShipmentEventsSettings or
 * PreviousBillingEventsSettings so that RollbackEventChanges can send it back. One shared instance
 * holds this state, and its cache is emptied on logoff and when ApiClient sends
 * "ImpersonateChanged".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Api.Common.Sdk;
using Api.Users.Sdk.Models.Users.NotificationPreferences;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Push;
using Plugin.DeviceInfo;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
  /// <summary>
  /// AllMembers = true asks the Xamarin linker to keep every member of this class when the app is
  /// linked.
  /// </summary>
  [Preserve(AllMembers = true)]
  public class PreferencesService
  {
    private static PreferencesService _Instance;
    public static PreferencesService Instance
    {
      get
      {
        if (_Instance == null)
        {
          // CompareExchange stores the new instance only if _Instance is still null, so threads
          // racing past the null check all return the same stored instance.
          Interlocked.CompareExchange(ref _Instance, new PreferencesService(), null);
        }
        return _Instance;
      }
    }

    public NotificationPushPreference CurrentDeviceNotification { get; private set; }
    public NotificationPreferences NotificationPreferences { get; set; }

    private PreferencesService()
    {
      // Cached preferences belong to the user in effect before the switch, so they are dropped and
      // the next read reloads them.
      MessagingCenter.Subscribe<ApiClient>(this, "ImpersonateChanged", source =>
      {
        ClearCache();
      });

      // Maps each shipment event code to the codes that are unsubscribed with it. A standalone
      // code maps to itself. The loops below map each member of a group to the whole group, so
      // "shpairdepcnf" maps to {"shpprtdepcnf", "shpairdepcnf"}. Dictionary.Add throws on a
      // duplicate key, so a code must not appear in two groups.
      AllShipmentEvents = new Dictionary<string, string[]> {
        { CargoReadyEvents, new [] { CargoReadyEvents } },
        { PickupOriginEvent, new [] { PickupOriginEvent } },
        { DeliveryDestinationEvent, new [] { DeliveryDestinationEvent } },
        { AttachmentEvent, new [] { AttachmentEvent } },
        { PlannedDepartOriginEvent, new [] { PlannedDepartOriginEvent } }
      };

      DisruptionsEvents.ForEach(o => AllShipmentEvents.Add(o, DisruptionsEvents));
      DeparturePortEvents.ForEach(o => AllShipmentEvents.Add(o, DeparturePortEvents));
      ArrivalPortEvents.ForEach(o => AllShipmentEvents.Add(o, ArrivalPortEvents));
      PlannedDepartPortEvents.ForEach(o => AllShipmentEvents.Add(o, PlannedDepartPortEvents));
      PlannedArrivePortEvents.ForEach(o => AllShipmentEvents.Add(o, PlannedArrivePortEvents));
      PlannedArriveDestinationEvents.ForEach(o => AllShipmentEvents.Add(o, PlannedArriveDestinationEvents));
    }

    /// <summary>
    /// The device's push preference is disabled on the server first, and only then is the cache
    /// emptied, so the previous user's data does not stay in memory.
    /// </summary>
    async public Task LogoffUserAsync()
    {
      await DisableCurrentNotificationPushPreferencesAsync();
      ClearCache();
    }

    public void ClearCache()
    {
      NotificationPreferences = null;
      CurrentDeviceNotification = null;
    }

    public static string[] DisruptionsEvents { get; } = new[]
    {
      "shpprtarrplndel", "shpcusarrplndel", "shpprtarrcnfdel", "shpcusarrcnfdel"
    };

    public static string[] DeparturePortEvents { get; } = new[]
    {
      "shpprtdepcnf", "shpairdepcnf"
    };

    public static string[] ArrivalPortEvents { get; } = new[]
    {
      "shpprtarrcnf", "shpairarrcnf", "shpprtarrdue"
    };

    public static string[] PlannedDepartPortEvents { get; } = new[]
    {
      "shpprtdeppln", "shpairdeppln"
    };

    public static string[] PlannedArrivePortEvents { get; } = new[]
    {
      "shpprtarrpln", "shpairarrpln", "shpprtarrplnupd"
    };

    public static string CargoReadyEvents { get; } = "shprdy";

    public static string PickupOriginEvent { get; } = "shpsupdepcnf";

    public static string DeliveryDestinationEvent { get; } = "shpcusarrcnf";

    public static string AttachmentEvent { get; } = "docupl";

    public static string PlannedDepartOriginEvent { get; } = "shpsupdeppln";

    public static string[] PlannedArriveDestinationEvents { get; } = new[]
    {
      "shpcusarrpln", "shpcusarrplnupd"
    };

    public static string[] AllBillingEvents { get; } = new[]
    {
      "invnew", "invovd", "paysuc"
    };

    public static Dictionary<string, string[]> AllShipmentEvents { get; set; }

    public string[] PreviousShipmentEventsSettings { get; set; }
    public string[] PreviousBillingEventsSettings { get; set; }

    /// <summary>
    /// For a shipment code, removes that code's whole group from this device's push shipment
    /// events. For a billing code, turns billing off for both "web" and "email". A code that is
    /// neither billing nor a key of AllShipmentEvents makes the lookup throw KeyNotFoundException,
    /// and the general catch turns that into false.
    /// </summary>
    public async Task<bool> UnsubscribeEvents(string eventCode)
    {
      if (!await ViewModelHelper.IsConnectedAsync())
      {
        return false;
      }

      // The local function reads AllShipmentEvents[eventCode] each time Where calls it, so the
      // lookup happens inside the try block.
      bool options(string o) => !AllShipmentEvents[eventCode].Contains(o);

      try
      {
        var cts = new CancellationTokenSource();
        await GetNotificationPreferencesAsync(cts.Token);

        if (!AllBillingEvents.Contains(eventCode))
        {
          // The snapshot is taken before the patch, and the billing slot is nulled, so a rollback
          // restores only this last change.
          PreviousShipmentEventsSettings = this.CurrentDeviceNotification.Shipment.Events;
          PreviousBillingEventsSettings = null;

          // Keeps every event outside the group. Example: with device events {"shprdy",
          // "shpprtdepcnf", "shpairdepcnf"} and eventCode "shpprtdepcnf", the result is
          // {"shprdy"}.
          var disabledEvents = this.CurrentDeviceNotification.Shipment.Events.Where(options).ToArray();
          Console.WriteLine("Events: " + string.Join(", ", disabledEvents.ToArray()));

          // This goes through the all-preferences patch endpoint, not the per-id update.
          await PatchAllNotificationPreferenceAsync(
              new { Shipment = new { Events = disabledEvents } },
              cts.Token);
        }
        else
        {
          // Only the web preference's billing events are saved. The email preference's own list is
          // not kept.
          var currentDevicePreferences = NotificationPreferences.Items?
              .FirstOrDefault(o => o.Type == TypeEnum.Web);

          // With no web preference there is nothing to snapshot, and the call still counts as
          // success.
          if (currentDevicePreferences == null)
          {
            return true;
          }

          PreviousBillingEventsSettings = currentDevicePreferences.Billing.Events;
          PreviousShipmentEventsSettings = null;

          // If the cache has no preference with this id, UpdateNotificationPreferencesAsync
          // creates one first, then applies this billing section.
          await UpdateNotificationPreferencesAsync("web", new
          {
            Billing = new NotificationPreferenceEvents
            {
              Enabled = false,
              State = StateEnum.None,
              Events = Array.Empty<string>()
            }
          }, cts.Token);

          await UpdateNotificationPreferencesAsync("email", new
          {
            Billing = new NotificationPreferenceEvents
            {
              Enabled = false,
              State = StateEnum.None,
              Events = Array.Empty<string>()
            }
          }, cts.Token);
        }

        return true;
      }
      catch (System.Security.SecurityException)
      {
        throw;
      }
      catch (Exception ex)
      {
        AnalyticsService.Instance?.TrackException(ex);
        return false;
      }
    }

    /// <summary>
    /// Restores whichever snapshot exists and nulls each restored snapshot, so a second call sends
    /// nothing more. The cache is then reloaded.
    /// </summary>
    public async Task<bool> RollbackEventChanges()
    {
      if (!await ViewModelHelper.IsConnectedAsync()) return false;

      try
      {
        var cts = new CancellationTokenSource();

        if (PreviousShipmentEventsSettings != null)
        {
          await PatchAllNotificationPreferenceAsync(
              new { Shipment = new { Events = PreviousShipmentEventsSettings } },
              cts.Token);

          this.PreviousShipmentEventsSettings = null;
        }

        if (PreviousBillingEventsSettings != null)
        {
          var currentDevicePreferences = NotificationPreferences.Items?
              .FirstOrDefault(o => o.Type == TypeEnum.Web);

          // Without a web preference the billing snapshot is still discarded and nothing is
          // restored.
          if (currentDevicePreferences != null)
          {
            // Restores with State All, whatever the state was before the unsubscribe.
            await UpdateNotificationPreferencesAsync("web", new
            {
              Billing = new NotificationPreferenceEvents
              {
                Enabled = true,
                State = StateEnum.All,
                Events = PreviousBillingEventsSettings
              }
            }, cts.Token);

            await UpdateNotificationPreferencesAsync("email", new
            {
              Billing = new NotificationPreferenceEvents
              {
                Enabled = true,
                State = StateEnum.All,
                Events = PreviousBillingEventsSettings
              }
            }, cts.Token);
          }

          this.PreviousBillingEventsSettings = null;
        }

        // The reload makes the cache and CurrentDeviceNotification reflect what the server holds
        // after the restore.
        await GetNotificationPreferencesAsync(cts.Token);

        return true;
      }
      catch (System.Security.SecurityException)
      {
        throw;
      }
      catch (Exception ex)
      {
        AnalyticsService.Instance?.TrackException(ex);

        return false;
      }
    }

    /// <summary>
    /// This should be invoked to know if the user has enabled notification or must enable them.
    /// </summary>
    public async Task<NotificationPushPreference> GetPushNotificationPreferenceAsync(bool refresh = false)
    {
      // Offline this returns null, which looks the same as having no preference for this device.
      if (!(await ViewModelHelper.IsConnectedAsync())) return null;

      var cts = new CancellationTokenSource();

      try
      {
        // The server is queried only on request or when nothing is cached yet. Otherwise the
        // cached device preference is returned.
        if (refresh || NotificationPreferences == null)
        {
          await GetNotificationPreferencesAsync(cts.Token);
        }

        return CurrentDeviceNotification;
      }
      catch (System.Security.SecurityException)
      {
        throw;
      }
      catch (Exception ex)
      {
        AnalyticsService.Instance?.TrackException(ex);
        // On failure this returns whatever was cached before, which may be null.
        return CurrentDeviceNotification;
      }
    }

    /// <summary>
    /// Returns the cached preference of that type, or a newly built default that is not saved or
    /// cached. Asking for Push with nothing cached throws ArgumentException from
    /// GetDefaultNotificationPreference.
    /// </summary>
    public NotificationPreference GetNotificationPreference(TypeEnum targetType)
    {
      var preferences = NotificationPreferences?.Items?.FirstOrDefault(i => i.Type == targetType);
      
      return preferences != null ? preferences : GetDefaultNotificationPreference(targetType);
    }

    /// <summary>
    /// Unlike most public methods here, this does not catch exceptions, so reload and API failures
    /// reach the caller. With no notification given, the cached device push preference is sent.
    /// </summary>
    public async Task<bool> UpdateNotificationPreferenceAsync(string id, object notification = null, bool refresh = true)
    {
      if (!(await ViewModelHelper.IsConnectedAsync())) return false;

      var cts = new CancellationTokenSource();

      if (refresh)
      {
        await GetNotificationPreferencesAsync(cts.Token);
      }

      return await UpdateNotificationPreferencesAsync(
          id,
          notification ?? CurrentDeviceNotification,
          cts.Token);
    }

    public async Task<bool> PatchAllNotificationPreferenceAsync(object notification, CancellationToken ct = default(CancellationToken))
    {
      if (!(await ViewModelHelper.IsConnectedAsync())) return false;

      // Returns the API's result directly, with no local cache change.
      return await ApiClient.User.UpdateAllNotificationPreferencesAsync(ApiClient.WithBearerTokenAsync, ct, notification);
    }

    /// <summary>
    /// Gets the notifications associated with a one equal to the current device
    /// </summary>
    async Task GetNotificationPreferencesAsync(CancellationToken ct = default(CancellationToken))
    {
      // Replaces the whole cache. If the response has no items, CurrentDeviceNotification keeps
      // its previous value.
      NotificationPreferences = await ApiClient.User.GetNotificationPreferencesAsync(ApiClient.WithBearerTokenAsync, ct);
      if (NotificationPreferences?.Items != null)
      {
        // Matches the device id without regard to case. The result is null when no push preference
        // belongs to this device.
        CurrentDeviceNotification = NotificationPreferences.Items.OfType<NotificationPushPreference>()
            .FirstOrDefault(o => string.Equals(o.DeviceId, CrossDeviceInfo.Current.Id, StringComparison.OrdinalIgnoreCase));
      }
    }

    /// <summary>
    /// Updates the preference in place if the cache has this id, and returns that call's result.
    /// Otherwise it adds a new preference first. The new preference is the notification itself when
    /// it is a NotificationPreference, or otherwise a default built from the id.
    /// </summary>
    async Task<bool> UpdateNotificationPreferencesAsync(string id, object notification, CancellationToken ct = default(CancellationToken))
    {
      if (notification == null || string.IsNullOrWhiteSpace(id))
      {
        return false;
      }

      if (NotificationPreferences?.Items != null && NotificationPreferences.Items.Any(i => string.Equals(i.Id, id, StringComparison.OrdinalIgnoreCase)))
      {
        return await ApiClient.User.UpdateNotificationPreferenceAsync(ApiClient.WithBearerTokenAsync, ct, id, notification);
      }

      var notificationPreference = notification as NotificationPreference;

      if (notificationPreference == null)
      {
        // The id is read as an enum name without regard to case: "web" becomes Web and "email"
        // becomes Email. A per-device id such as "push-" plus the device id is not an enum name,
        // so it fails and returns false.
        if (!Enum.TryParse<TypeEnum>(id, true, out var targetType))
        {
          return false;
        }

        if (targetType == TypeEnum.Push)
        {
          notificationPreference = await GetDefaultPushNotificationPreferencesAsync();
        }
        else
        {
          notificationPreference = GetDefaultNotificationPreference(targetType);
        }
      }

      await ApiClient.User.AddNotificationPreferencesAsync(ApiClient.WithBearerTokenAsync, ct, new List<NotificationPreference> { notificationPreference });
      

      // A partial payload, such as an anonymous object with only Billing, is applied on top of the
      // default that was just added. A full preference was already sent whole by the add.
      if (!(notification is NotificationPreference))
      {
        await ApiClient.User.UpdateNotificationPreferenceAsync(ApiClient.WithBearerTokenAsync, ct, id, notification);
      }
    
      // Update cache
      if (NotificationPreferences?.Items != null && !NotificationPreferences.Items.Any(i => string.Equals(i.Id, id, StringComparison.OrdinalIgnoreCase)))
      {
        NotificationPreferences.Items.Add(notificationPreference);
      }

      // With no cache to extend, the whole set is reloaded from the server.
      if (NotificationPreferences?.Items == null)
      {
        await GetNotificationPreferencesAsync(ct);
      }

      return true;
    }

    NotificationPreferenceEvents GetDefaultShipmentNotificationPreferenceEvents(bool enabled)
    {
      // Defaults are copied from the first cached preference's shipment section when one exists.
      // Otherwise every known shipment code is used with State All. In both cases Enabled comes
      // from the caller.
      if (NotificationPreferences?.Items == null || !NotificationPreferences.Items.Any() ||
        NotificationPreferences.Items[0]?.Shipment == null)
      {
        return new NotificationPreferenceEvents
        {
          Enabled = enabled,
          State = StateEnum.All,
          Events = new[] { "shpsupdeppln", "shpsupdepcnf", "shpprtdeppln", "shpprtdepcnf", "shpprtarrpln", "shpprtarrcnf", "shpcusarrpln",
            "shpcusarrcnf", "shpairdeppln", "shpairarrpln", "shpairdepcnf", "shpairarrcnf", "shpprtarrplnupd", "shpcusarrplnupd", "shpprtarrdue", "docupl", "shprdy",
            "shpprtarrplndel", "shpcusarrplndel", "shpprtarrcnfdel", "shpcusarrcnfdel" }
        };
      }

      return new NotificationPreferenceEvents
      {
        Enabled = enabled,
        State = NotificationPreferences.Items[0].Shipment.State,
        Events = NotificationPreferences.Items[0].Shipment.Events
      };
    }

    NotificationPreferenceEvents GetDefaultPaymentNotificationPreferenceEvents(TypeEnum targetType)
    {
      // Only Email gets a default payment section, subscribed to "paysuc". Every other type gets
      // null.
      if(targetType == TypeEnum.Email)
      {
        return new NotificationPreferenceEvents
        {
          Enabled = true,
          State = StateEnum.All,
          Events = new[] { "paysuc" }
        };
      }

      return null;
    }

    NotificationPreference GetDefaultNotificationPreference(TypeEnum targetType)
    {
      // Push preferences need device fields, so GetDefaultPushNotificationPreferencesAsync builds
      // them instead.
      if (targetType == TypeEnum.Push)
      {
        throw new ArgumentException("Type can not be push!", nameof(targetType));
      }

      return new NotificationPreference
      {
        Type = targetType,
        Id = GetNotificationPreferenceId(targetType),
        Shipment = GetDefaultShipmentNotificationPreferenceEvents(targetType == TypeEnum.Web),
        Billing = new NotificationPreferenceEvents
        {
          Enabled = false,
          State = StateEnum.None,
          Events = Array.Empty<string>()
        },
        Payment= GetDefaultPaymentNotificationPreferenceEvents(targetType)
      };
    }

    public async Task<NotificationPushPreference> GetDefaultPushNotificationPreferencesAsync()
    {
      return new NotificationPushPreference
      {
        DeviceId = CrossDeviceInfo.Current.Id,
        DeviceName = CrossDeviceInfo.Current.Model,
        LastSeen = DateTime.UtcNow,
        OS = CrossDeviceInfo.Current.Version,
        Platform = CrossDeviceInfo.Current.Platform == Plugin.DeviceInfo.Abstractions.Platform.Android ? Api.Users.Sdk.Models.Users.NotificationPreferences.Platform.Android : Api.Users.Sdk.Models.Users.NotificationPreferences.Platform.IOS,
        UUID = (await AppCenter.GetInstallIdAsync())?.ToString(),
        Type = TypeEnum.Push,
        Id = GetNotificationPreferenceId(TypeEnum.Push),
        Shipment = GetDefaultShipmentNotificationPreferenceEvents(true),
        Billing = new NotificationPreferenceEvents
        {
          Enabled = false,
          State = StateEnum.None,
          Events = Array.Empty<string>()
        },
        Payment= GetDefaultPaymentNotificationPreferenceEvents(TypeEnum.Push)
      };
    }

    async Task DisableCurrentNotificationPushPreferencesAsync()
    {
      if (!await ViewModelHelper.IsConnectedAsync(true)) return;

      var cts = new CancellationTokenSource();

      await GetNotificationPreferencesAsync(cts.Token);

      // With no device preference there is nothing to disable.
      if (CurrentDeviceNotification?.Shipment == null) return;

      // The cached object is changed before sending, so the cache matches what the server is told.
      // Its id came from the reloaded items, so the update path is taken.
      CurrentDeviceNotification.Shipment.Enabled = false;
      await UpdateNotificationPreferencesAsync(CurrentDeviceNotification.Id, CurrentDeviceNotification, cts.Token);
    }

    string GetNotificationPreferenceId(TypeEnum targetType)
    {
      // Email, Sms and Web have fixed ids. A push id is per device, such as "push-" followed by
      // the device id, so each device holds its own preference. Other values throw
      // ArgumentOutOfRangeException.
      switch (targetType)
      {
        case TypeEnum.Email:
          return "email";

        case TypeEnum.Sms:
          return "sms";

        case TypeEnum.Web:
          return "web";

        case TypeEnum.Push:
          return $"push-{CrossDeviceInfo.Current.Id}";

        default:
          throw new ArgumentOutOfRangeException(nameof(targetType));
      }
    }
  }
}
