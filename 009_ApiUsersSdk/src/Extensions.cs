using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Api.Users.Sdk
{
    public static class Extensions
    {
        /// <summary>
        /// Get the display name for a given enum value
        /// </summary>
        /// <param name="enu">The enum value to get the display name of</param>
        /// <returns>The info from the DisplayAttribute if it exists, otherwise the value of the enum as an string</returns>
        public static string GetDisplayName(this Enum enu)
        {
            // No attribute falls back to the enum name; an attribute without Name set returns null
            // instead.
            var attr = GetDisplayAttribute(enu);
            return attr == null ? enu.ToString() : attr.Name;
        }

        /// <summary>
        /// Get the description for a given enum value
        /// </summary>
        /// <param name="enu">The enum value to get the description of</param>
        /// <returns>The info from the DisplayAttribute if it exists, otherwise the value of the enum as an string</returns>
        public static string GetDescription(this Enum enu)
        {
            // Same fallback rule as GetDisplayName, but an attribute that sets no Description
            // returns null.
            var attr = GetDisplayAttribute(enu);
            return attr == null ? enu.ToString() : attr.Description;
        }

        private static DisplayAttribute GetDisplayAttribute(object value)
        {
            // A null argument fails here before the enum check.
            Type type = value.GetType();
            if (!type.IsEnum)
            {
                throw new ArgumentException($"Type {type} is not an enum");
            }

            // Combined flag values or undefined numbers format as "A, B" or digits, which match no
            // field, so the result is null.
            FieldInfo field = type.GetField(value.ToString());
            object[] attributes = field?.GetCustomAttributes(typeof(DisplayAttribute), false);

            // Only the first DisplayAttribute counts; inherited attributes are ignored because of
            // the false flag above.
            return attributes == null || attributes.Length == 0 ? null : (DisplayAttribute)attributes[0];
        }
    }
}
