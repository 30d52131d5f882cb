/*
 * Models a user's notification preferences: each entry has a channel type, an id and event
 * settings for shipment, billing and payment, and push entries add device details. The class-level
 * converter attribute sends every NotificationPreference that is read, including items of a
 * NotificationPreferences list, through NotificationPreferenceConverter. That converter chooses
 * the push subclass from the keys present. Push entries can be matched by UUID alone through a
 * shared comparer.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Api.Users.Sdk.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Api.Users.Sdk.Models.Users.NotificationPreferences
{
    /// <summary>
    /// Values start at 1, so a property left at its default of 0, for example when type is missing,
    /// holds no named member.
    /// </summary>
    public enum TypeEnum
    {
        [EnumMember(Value = "web")] Web = 1,
        [EnumMember(Value = "email")] Email = 2,
        [EnumMember(Value = "sms")] Sms = 3,
        [EnumMember(Value = "push")] Push = 4
    }

    public enum StateEnum
    {
        [EnumMember(Value = "all")] All = 1,
        [EnumMember(Value = "flagged")] Flagged = 2,
        [EnumMember(Value = "none")] None = 3
    }

    public enum Platform
    {
        [EnumMember(Value = "android")] Android = 1,
        [EnumMember(Value = "ios")] IOS = 2
    }

    /// <summary>
    /// Type and State have no string converter of their own, so unless the serializer settings add
    /// one they travel as numbers, not their EnumMember names.
    /// </summary>
    [JsonConverter(typeof(NotificationPreferenceConverter))]
    public class NotificationPreference
    {
        [JsonProperty("type")]
        public TypeEnum Type { get; set; }
        /// <summary>
        /// DisallowNull lets id be absent, but an explicit JSON null makes deserialization fail.
        /// </summary>
        [JsonProperty("id", Required = Required.DisallowNull)]
        public string Id { get; set; }
        [JsonProperty("shipment")]
        public NotificationPreferenceEvents Shipment { get; set; }
        [JsonProperty("billing")]
        public NotificationPreferenceEvents Billing { get; set; }
        [JsonProperty("payment")]
        public NotificationPreferenceEvents Payment { get; set; }
    }

    public class NotificationPreferenceEvents
    {
        /// <summary>
        /// An omitted enabled key leaves the value false; only a JSON null is rejected.
        /// </summary>
        [JsonProperty("enabled", Required = Required.DisallowNull)]
        public bool Enabled { get; set; }
        [JsonProperty("state")]
        public StateEnum State { get; set; }
        [JsonProperty("events")]
        public string[] Events { get; set; }
    }

    public class NotificationPreferences
    {
        [JsonProperty("items")]
        public System.Collections.Generic.List<NotificationPreference> Items { get; set; }
    }

    public class NotificationPushPreference : NotificationPreference
    {
        [JsonProperty("deviceId", Required = Required.DisallowNull)]
        public string DeviceId { get; set; }
        [JsonProperty("UUID", Required = Required.DisallowNull)]
        public string UUID { get; set; }
        [JsonProperty("deviceName")]
        public string DeviceName { get; set; }
        [JsonProperty("os")]
        public string OS { get; set; }
        /// <summary>
        /// Platform alone is read and written by its EnumMember names, android or ios.
        /// </summary>
        [JsonProperty("platform", Required = Required.DisallowNull)]
        [JsonConverter(typeof(StringEnumConverter))]
        public Platform Platform { get; set; }
        [JsonProperty("lastSeen")]
        public System.DateTime LastSeen { get; set; }

        [JsonIgnore]
        public static readonly IEqualityComparer<NotificationPushPreference> UUIDComparer = new UUIDEqualityComparer();

        private class UUIDEqualityComparer : IEqualityComparer<NotificationPushPreference>
        {
            public bool Equals(NotificationPushPreference x, NotificationPushPreference y)
            {
                // The same reference, including two nulls, is equal, while one null against a
                // non-null is not.
                if (ReferenceEquals(x, y))
                {
                    return true;
                }
                if (x == null || y == null)
                {
                    return false;
                }
                // Ordinal, case-sensitive comparison; a non-null entry whose UUID is null throws
                // here.
                return x.UUID.Equals(y.UUID);
            }

            public int GetHashCode(NotificationPushPreference obj)
            {
                // Hashes on the UUID alone to stay consistent with Equals; a null UUID throws.
                return obj.UUID.GetHashCode();
            }
        }

    }
}
