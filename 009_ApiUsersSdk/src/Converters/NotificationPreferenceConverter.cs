/*
 * Picks the concrete class when reading notification preference JSON. An object with a deviceId,
 * UUID or platform key becomes a NotificationPushPreference, and anything else becomes a plain
 * NotificationPreference. CanWrite is false, so writing uses Json.NET's normal handling.
 */
using System;
using Api.Users.Sdk.Models.Users.NotificationPreferences;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Api.Users.Sdk.Converters
{
    public class NotificationPreferenceConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(NotificationPreference).IsAssignableFrom(objectType);
        }
 
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jObject = JObject.Load(reader);
            var target = typeof(NotificationPreference);
            // Only the presence of a key counts: a key whose value is JSON null still matches,
            // because the JObject indexer returns a null-typed JValue rather than null.
            if (jObject["deviceId"] != null || jObject["UUID"] != null || jObject["platform"] != null)
            {
                target = typeof(NotificationPushPreference);
            }
 
            var result = Activator.CreateInstance(target);
            // Populate fills the new instance without passing the root object back through this
            // converter, so the class-level JsonConverter attribute does not cause endless
            // recursion.
            serializer.Populate(jObject.CreateReader(), result);
 
            return result;
        }
 
        public override bool CanWrite => false;
 
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
