using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace TalmeLix
{
    /// <summary>
    /// Extension methods the app shares.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Removes accents, so "Élan" becomes "Elan".
        /// </summary>
        public static string RemoveDiacritics(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            var chars = text.Normalize(NormalizationForm.FormD).Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark);
            return new string(chars.ToArray()).Normalize(NormalizationForm.FormC);
        }

        public static string ToUpperFirstCharacter(this string text)
            => string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0], CultureInfo.CurrentCulture) + text.Substring(1);

        /// <summary>
        /// Looks a key up in the dictionary and then in its merged dictionaries, depth first.
        /// </summary>
        public static bool TryGetValueDeep(this ResourceDictionary dictionary, string key, out object value)
        {
            value = null;
            if (dictionary is null)
                return false;
            if (dictionary.TryGetValue(key, out value))
                return true;

            foreach (var merged in dictionary.MergedDictionaries)
            {
                if (merged.TryGetValueDeep(key, out value))
                    return true;
            }

            return false;
        }

        public static bool Contains(this string text, string value, StringComparison comparison)
            => text.IndexOf(value, comparison) >= 0;

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        public static IEnumerable<T> ToEnumerable<T>(this T item)
        {
            yield return item;
        }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC, the unit Android's date pickers take.
        /// </summary>
        public static long ToUnixTimeStamp(this DateTime date) => new DateTimeOffset(date).ToUnixTimeMilliseconds();
    }
}
