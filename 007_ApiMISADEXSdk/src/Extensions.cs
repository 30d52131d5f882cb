namespace Api.MISADEX.Sdk
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    using System.Runtime.Serialization;

    /// <summary>
    /// The extensions.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Converts a single item to an enumerable.
        /// </summary>
        /// <param name="item">The item to convert.</param>
        /// <typeparam name="T">The type of the items in the enumerable.</typeparam>
        /// <returns>
        /// The enumerable that contains the the items.
        /// </returns>
        [DebuggerStepThrough]
        internal static IEnumerable<T> ToEnumerable<T>(this T item)
        {
            // The iterator is lazy, so the item is yielded only when enumerated, and a null item
            // still gives one element.
            yield return item;
        }

        /// <summary>
        /// Converts an enum to it's <see cref="EnumMemberAttribute"/>.Value.
        /// </summary>
        /// <param name="enum">The enum.</param>
        /// <returns>
        /// The EnumMemberAttribute.Value.
        /// </returns>
        public static string ToEnumMemberAttrValue(this Enum @enum)
        {
            // The enum is looked up by its name; a value with no named member finds nothing, so
            // ToString is used.
            var attr =
                @enum.GetType().GetMember(@enum.ToString())
                    .FirstOrDefault()
                    ?.GetCustomAttributes(false)
                    .OfType<EnumMemberAttribute>()
                    .FirstOrDefault();
            // Falls back to the enum's own name when no EnumMemberAttribute is present; if the
            // attribute exists with no Value set, null is returned.
            return attr == null ? @enum.ToString() : attr.Value;
        }
    }
}
