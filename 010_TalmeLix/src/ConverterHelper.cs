/*
 * Formats display values and renders resource texts. Dates, numbers and money use
 * CultureInfo.CurrentCulture, while resource lookups use the Culture property. Convert2ICUString
 * fetches a pattern, collects the arguments with ToData and hands both to FormatIcu. FormatIcu
 * copies text and passes each top-level brace group to FormatArgument. FormatArgument either
 * substitutes a value or picks a plural or select branch and sends it back through FormatIcu.
 * MatchingBrace finds where each group ends, and PluralCategory supplies the category used for
 * plural choices.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Text;
using Api.MISADEX.Sdk.Models.Shipments;
using Mustache;
using TalmeLix.Resources;
using Xamarin.Forms;

namespace TalmeLix
{
    /// <summary>
    /// Formats values for display in the current culture, and renders the Mustache and ICU
    /// resource texts.
    /// </summary>
    public static class ConverterHelper
    {
        /// <summary>
        /// The culture for resource lookups and plural rules: AppResources.Culture when set,
        /// otherwise the UI culture.
        /// </summary>
        static CultureInfo Culture => AppResources.Culture ?? CultureInfo.CurrentUICulture;

        public static string Convert2DateTimeString(this DateTime date, string format)
            => date.ToString(format, CultureInfo.CurrentCulture);

        public static string Convert2DoubleString(this double value, string format)
            => value.ToString(format, CultureInfo.CurrentCulture);

        public static string Convert2IntegerString(this int value, string format)
            => value.ToString(format, CultureInfo.CurrentCulture);

        /// <summary>
        /// Formats an amount with two decimals after its currency code, e.g. "EUR 1,234.50".
        /// </summary>
        public static string Convert2MoneyString(decimal amount, string currencyCode)
            => string.Format(CultureInfo.CurrentCulture, "{0} {1:N2}", currencyCode, amount);

        /// <summary>
        /// A hex text ("#ffffff") is parsed; any other text names a colour of the application
        /// resources. An unknown name gives <see cref="Color.Default"/>.
        /// </summary>
        public static Color Convert2Color(string color)
        {
            if (string.IsNullOrEmpty(color))
                return Color.Default;
            if (color.StartsWith("#", StringComparison.Ordinal))
                return Color.FromHex(color);

            // With no Application.Current, the null-conditional gives null, and null == true is
            // false, so the result is Default. A resource under the name that is not a Color also
            // gives Default.
            return Application.Current?.Resources.TryGetValueDeep(color, out object value) == true && value is Color result ? result : Color.Default;
        }

        /// <summary>
        /// A key without a resource comes back as itself, so a missing translation shows as its
        /// key.
        /// </summary>
        public static string Convert2ResourceString(string key)
            => AppResources.ResourceManager.GetString(key, Culture) ?? key;

        /// <summary>
        /// Resource key "shipmentlocationtype_{type}_{subtype}", then "shipmentlocationtype_{type}",
        /// then the type's name.
        /// </summary>
        public static string LocationType2String(LocationType type, LocationSubType subType)
        {
            // For a type A and subtype B, the lookups are "shipmentlocationtype_a_b", then
            // "shipmentlocationtype_a", and finally "A".
            var key = $"shipmentlocationtype_{type.ToString().ToLowerInvariant()}";
            return AppResources.ResourceManager.GetString($"{key}_{subType.ToString().ToLowerInvariant()}", Culture)
                ?? AppResources.ResourceManager.GetString(key, Culture)
                ?? type.ToString();
        }

        public static string Convert2MustacheString(this string template, params (string Key, object Value)[] values)
        {
            // A null or empty template is returned as is, without being compiled.
            if (string.IsNullOrEmpty(template))
                return template;

            return new StringRenderer(Template.Compile(template), null).Render(ToData(values));
        }

        /// <summary>
        /// A missing resource gives null, which the Mustache step returns unchanged. Here the
        /// result is null rather than the key.
        /// </summary>
        public static string GetMustacheString(this ResourceManager resourceManager, string key, params (string Key, object Value)[] values)
            => resourceManager.GetString(key, Culture).Convert2MustacheString(values);

        /// <summary>
        /// Renders the resource text of the key as an ICU message: "{name}" arguments and
        /// "{name, plural, =0 {...} one {# item} other {# items}}" or "{name, select, ...}" choices.
        /// </summary>
        public static string Convert2ICUString(string resourceKey, params (string Key, object Value)[] values)
        {
            var pattern = AppResources.ResourceManager.GetString(resourceKey, Culture);
            // A missing or empty pattern is returned as is, so a missing key gives null.
            if (string.IsNullOrEmpty(pattern))
                return pattern;

            return FormatIcu(pattern, ToData(values), Culture, null);
        }

        /// <summary>The values by key; a later value of a key replaces an earlier one.</summary>
        static Dictionary<string, object> ToData((string Key, object Value)[] values)
        {
            var data = new Dictionary<string, object>();
            foreach (var (key, value) in values)
                data[key] = value;
            return data;
        }

        /// <summary>
        /// hash is the text that replaces '#'. It is null outside a plural branch, so '#' is then
        /// copied literally. A '}' outside a group is copied as is. Unbalanced braces throw
        /// FormatException through MatchingBrace.
        /// </summary>
        static string FormatIcu(string pattern, IDictionary<string, object> values, CultureInfo culture, string hash)
        {
            var result = new StringBuilder();
            for (int i = 0; i < pattern.Length; i++)
            {
                if (pattern[i] == '{')
                {
                    var end = MatchingBrace(pattern, i);
                    result.Append(FormatArgument(pattern.Substring(i + 1, end - i - 1), values, culture));
                    i = end;
                }
                else if (pattern[i] == '#' && hash != null)
                    result.Append(hash);
                else
                    result.Append(pattern[i]);
            }

            return result.ToString();
        }

        static string FormatArgument(string argument, IDictionary<string, object> values, CultureInfo culture)
        {
            // The split makes at most three parts, so commas inside the branches stay in parts[2].
            // "name" and "name, number" both give only the value's text.
            var parts = argument.Split(new[] { ',' }, 3);
            // An unknown name leaves value null, which displays as an empty string.
            values.TryGetValue(parts[0].Trim(), out var value);
            var text = Display(value, culture);
            if (parts.Length < 3)
                return text;

            var options = new Dictionary<string, string>();
            var body = parts[2];
            // Reads "key {message}" pairs. A key runs from the first non-space character up to the
            // next '{'. E.g. " =0 {none} one {# item} other {# items}" gives =0, one and other,
            // and a repeated key keeps its last message.
            for (int i = 0; i < body.Length; i++)
            {
                if (char.IsWhiteSpace(body[i]))
                    continue;
                var open = body.IndexOf('{', i);
                if (open < 0)
                    break;
                var end = MatchingBrace(body, open);
                options[body.Substring(i, open - i).Trim()] = body.Substring(open + 1, end - open - 1);
                i = end;
            }

            var isPlural = parts[1].Trim() == "plural";
            var selector = text;
            if (isPlural)
            {
                var number = value is IPluralValue plural ? plural.GetNumber() : Convert.ToDouble(value ?? 0, CultureInfo.InvariantCulture);
                // An exact "=n" branch beats the category. With value 0 and branches =0, one and
                // other, "=0" is chosen. With 1 in English there is no "=1", so "one" is chosen.
                selector = options.ContainsKey("=" + number.ToString(CultureInfo.InvariantCulture)) ? "=" + number.ToString(CultureInfo.InvariantCulture) : PluralCategory(number, culture);
            }

            // A select uses the value's displayed text as its key. Without a matching branch or
            // "other", the plain text is returned.
            if (!options.TryGetValue(selector, out var message) && !options.TryGetValue("other", out message))
                return text;

            // The branch is rendered with the same values. In a plural, '#' becomes the formatted
            // value, e.g. "# items" with 3 gives "3 items".
            return FormatIcu(message, values, culture, isPlural ? text : null);
        }

        /// <summary>
        /// Formattable values use CultureInfo.CurrentCulture, not the culture passed in, while
        /// plural categories follow that culture.
        /// </summary>
        static string Display(object value, CultureInfo culture)
            => value is IPluralValue plural ? plural.Formatted : value is IFormattable formattable ? formattable.ToString(null, CultureInfo.CurrentCulture) : value?.ToString() ?? string.Empty;

        static int MatchingBrace(string text, int open)
        {
            // Starts at the opening brace and counts depth. E.g. in "{a{b}}" from 0 it returns 5.
            var depth = 0;
            for (int i = open; i < text.Length; i++)
            {
                if (text[i] == '{') depth++;
                else if (text[i] == '}' && --depth == 0) return i;
            }

            throw new FormatException($"Unbalanced braces in '{text}'");
        }

        /// <summary>
        /// The CLDR cardinal plural category of a number in the culture's language.
        /// </summary>
        static string PluralCategory(double number, CultureInfo culture)
        {
            // isInteger is true when there is no fractional part. i is the absolute integer part,
            // so -2.7 gives 2.
            var isInteger = Math.Abs(number % 1) < double.Epsilon;
            var i = (long)Math.Abs(Math.Truncate(number));
            switch (culture.TwoLetterISOLanguageName)
            {
                case "ja":
                case "ko":
                case "zh":
                    // These languages have only one cardinal category.
                    return "other";
                case "fr":
                case "pt":
                    // For fr and pt, anything below 2 is "one", including 0 and 1.5.
                    return i <= 1 ? "one" : "other";
                case "ru":
                    if (!isInteger) return "other";
                    // For ru, 21 is "one" but 11 is "many", 22 is "few" but 12 is "many", 5 is
                    // "many", and 2.5 is "other".
                    if (i % 10 == 1 && i % 100 != 11) return "one";
                    if (i % 10 >= 2 && i % 10 <= 4 && (i % 100 < 12 || i % 100 > 14)) return "few";
                    return "many";
                default:
                    // Every other language lands here, so de, es, it and nl use the English rule:
                    // only exactly 1 is "one", while 0, 2 and 1.5 are "other".
                    return isInteger && i == 1 ? "one" : "other";
            }
        }
    }
}
