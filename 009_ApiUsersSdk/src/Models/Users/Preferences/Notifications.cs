/*
 * Models stored user preferences: email and SMS notification settings for each business area,
 * mobile notification settings for each device, registered mobile devices, and a generic name plus
 * raw JSON record. Notifications<T> fixes the six areas, and each subclass chooses the type stored
 * per area. The two list types add an IsValid check that device ids are unique. Most fields use
 * Required.Always, and the enum properties are written by their string names.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Api.Users.Sdk.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Api.Users.Sdk.Models.Users.Preferences
{
    public class Notifications<T>
    {
        /// <summary>
        /// Required.Always makes Json.NET throw while reading when any of the six areas is missing
        /// or null.
        /// </summary>
        [JsonProperty("shipment", Required = Required.Always)] 
        public T Shipment { get; set; }

        [JsonProperty("invoice", Required = Required.Always)] 
        public T Invoice { get; set; }

        [JsonProperty("quote", Required = Required.Always)] 
        public T Quote { get; set; }

        [JsonProperty("shipmentException", Required = Required.Always)]
        public T ShipmentException { get; set; }

        [JsonProperty("invoiceException", Required = Required.Always)]
        public T InvoiceException { get; set; }

        [JsonProperty("quoteException", Required = Required.Always)]
        public T QuoteException { get; set; }
    }

    public class Notification
    {
        [JsonProperty("state", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public StateEnum State { get; set; }

        /// <summary>
        /// This nested enum is separate from the StateEnum in the NotificationPreferences namespace
        /// and starts at 0, so its default is All.
        /// </summary>
        public enum StateEnum
        {
            [EnumMember(Value = "all")]
            All,
            [EnumMember(Value = "flagged")]
            Flagged,
            [EnumMember(Value = "none")]
            None
        }
    }

    public class SmsNotification : Notification
    { }

    public class SmsNotifications : Notifications<SmsNotification>
    { }

    public class EmailNotification : Notification
    { }

    public class EmailNotifications : Notifications<EmailNotification>
    { }

    /// <summary>
    /// Holds one device's settings: the six required areas as plain Notification values, plus a
    /// device id and two required flags.
    /// </summary>
    public class DeviceMobileNotification: Notifications<Notification>
    {
        [JsonProperty("deviceId", Required = Required.Always)]
        public string DeviceId { get; set; }

        [JsonProperty("disabled", Required = Required.Always)]
        public bool Disabled { get; set; }

        [JsonProperty("blocked", Required = Required.Always)]
        public bool Blocked { get; set; }
    }

    public class MobileNotifications: List<DeviceMobileNotification>
    {
        /// <summary>
        /// Returns false when two entries share a DeviceId and true otherwise, including for an
        /// empty list. For example, ids a, b, a form a group of two under a, so the result is
        /// false. Two null ids also group together and fail.
        /// </summary>
        public bool IsValid()
        {
            return !
            this.GroupBy(x => x.DeviceId)
                .Any(group => group.Count() > 1);
        }
    }

    public class MobileDevice
    {
        [JsonProperty("deviceId", Required = Required.Always)]
        public string DeviceId { get; set; }

        [JsonProperty("UUID", Required = Required.Always)]
        public string UUID { get; set; }
        [JsonProperty("deviceName")]
        public string DeviceName { get; set; }

        [JsonProperty("os")]
        public string OS { get; set; }

        [JsonProperty("platform", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public Platform Platform { get; set; }

        [JsonProperty("lastSeen")]
        public System.DateTime LastSeen { get; set; }

        /// <summary>
        /// Shared comparer instance for treating devices with equal UUIDs as one, for example in
        /// Distinct.
        /// </summary>
        [JsonIgnore]
        public static readonly IEqualityComparer<MobileDevice> UUIDComparer = new UUIDEqualityComparer();

        private class UUIDEqualityComparer : IEqualityComparer<MobileDevice>
        {
            public bool Equals(MobileDevice x, MobileDevice y)
            {
                if (ReferenceEquals(x, y))
                {
                    return true;
                }
                if (x == null || y == null)
                {
                    return false;
                }
                // Ordinal comparison; a non-null device whose UUID is null throws here.
                return x.UUID.Equals(y.UUID);
            }

            public int GetHashCode(MobileDevice obj)
            {
                return obj.UUID.GetHashCode();
            }
        }
    
    }
    
    public class MobileDevices: List<MobileDevice>
    {
        /// <summary>
        /// Keys on DeviceId, not UUID, so two devices with equal UUIDs but different ids still
        /// pass.
        /// </summary>
        public bool IsValid()
        {
            return !
                this.GroupBy(x => x.DeviceId)
                    .Any(group => group.Count() > 1);
        }
    }
    
    /// <summary>
    /// Numbered from 0, unlike the Platform in the NotificationPreferences namespace, so casting
    /// between them by number maps Android (0) to no member and IOS (1) to Android.
    /// </summary>
    public enum Platform
    {
        [EnumMember(Value = "android")]
        Android = 0,

        [EnumMember(Value = "ios")]
        IOS = 1
    }

    /// <summary>
    /// Each member carries its camelCase name as both EnumMember and Display values, for example
    /// MobileDevices becomes mobileDevices.
    /// </summary>
    public enum PreferenceName
    {
        [EnumMember(Value = "mobileDevices")]
        [Display(Name = "mobileDevices")]
        MobileDevices = 0,

        [EnumMember(Value = "mobileNotifications")]
        [Display(Name = "mobileNotifications")]
        MobileNotifications = 1,

        [EnumMember(Value = "emailNotifications")]
        [Display(Name = "emailNotifications")]
        EmailNotifications = 2,

        [EnumMember(Value = "smsNotifications")]
        [Display(Name = "smsNotifications")]
        SmsNotifications = 3
    }

    public class Preferences
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Kept as an untyped JToken, so any JSON shape is accepted here without checks.
        /// </summary>
        [JsonProperty("properties")]
        public Newtonsoft.Json.Linq.JToken Properties { get; set; }
    }
}
