/*
 * Renders a notification summary as a formatted string whose spans bold any text matching a
 * referenced resource, or as plain text joined from those spans. Convert reads Title or Text from
 * the parameter and hands either a NotificationItem wrapper or a bare NotificationSummary to an
 * overload. That overload picks a localized mustache template by the summary's Code and resource
 * count, then fills it with formatted variables, resource references and a count. Templates come
 * from three lazily created resource managers shared by all instances. An exception while building
 * the text is reported to AnalyticsService and becomes empty text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Api.Notifications.Sdk.Models;
using TalmeLix.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static TalmeLix.CultureService;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class NotificationSummary2FormattedStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(FormattedString) && targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            if (!TryGetConversionType(parameter, out var type))
            {
                // An unknown or missing parameter gives empty text for either target type, without
                // looking at the value.
                return string.Empty;
            }

            var result = default(FormattedString);

            if (value is NotificationItem<NotificationSummary> notificationItem)
            {
                result = Convert(notificationItem, type);
            }
            else if (value is NotificationSummary notificationSummary)
            {
                result = Convert(notificationSummary, type);
            }

            // For a value of neither notification type, result stays null and the string branch
            // yields empty text.
            return targetType == typeof(FormattedString) ? (object)result : (result == null ? string.Empty : string.Concat(result.Spans.Select(o => o.Text).ToArray()));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each manager is built on first access and then reused. The single manager serves Text
        /// for a summary with exactly one non-document resource, the combined manager serves Text
        /// for any other count, and the title manager serves every Title.
        /// </summary>
        private static readonly Lazy<System.Resources.ResourceManager> _SingleManager = new Lazy<System.Resources.ResourceManager>(() => new System.Resources.ResourceManager(typeof(EventsResources).FullName, typeof(EventsResources).GetTypeInfo().Assembly));
        private static readonly Lazy<System.Resources.ResourceManager> _CombinedManager = new Lazy<System.Resources.ResourceManager>(() => new System.Resources.ResourceManager(typeof(Combined2EventsResources).FullName, typeof(Combined2EventsResources).GetTypeInfo().Assembly));
        private static readonly Lazy<System.Resources.ResourceManager> _CombinedTitleManager = new Lazy<System.Resources.ResourceManager>(() => new System.Resources.ResourceManager(typeof(CombinedTitleEventsResources).FullName, typeof(CombinedTitleEventsResources).GetTypeInfo().Assembly));

        public enum ConversionType
        {
            Title,
            Text
        }

        private bool TryGetConversionType(object parameter, out ConversionType result)
        {
            result = default;

            // Enum.IsDefined compares names case-sensitively, so only "Title" or "Text" pass, and
            // TryParse then yields the matching value.
            if (parameter is string stringParameter && Enum.IsDefined(typeof(ConversionType), parameter))
            {
                return Enum.TryParse(stringParameter, out result);
            }
            return false;
        }

        private static FormattedString Convert(NotificationItem<NotificationSummary> value, ConversionType visibleTargetType)
        {
            // Dummy items, and items whose summary has no resources, show the wrapper's DummyText
            // instead of a rendered template.
            if (value.IsDummy || value.Item?.Resources == null || !value.Item.Resources.Any())
            {
                return value?.DummyText;
            }

            // The template is declared outside the try so that a failure during rendering is
            // reported with its text; if the lookup itself throws, an empty template is reported.
            var mustache = string.Empty;
            try
            {
                mustache = GetTranslationString(value.Item, visibleTargetType);
                return FormatNotificationSummary(value.Item, mustache);
            }
            catch (Exception e)
            {
                AnalyticsService.Instance?.TrackException(e, new Dictionary<string, string> { { "template", mustache } });
                return string.Empty;
            }
        }

        private static FormattedString Convert(NotificationSummary value, ConversionType visibleTargetType)
        {
            // A bare summary has no dummy text to fall back on, so with no resources it yields an
            // empty formatted string.
            if (value.Resources == null || !value.Resources.Any())
            {
                return string.Empty;
            }

            var mustache = string.Empty;
            try
            {
                mustache = GetTranslationString(value, visibleTargetType);
                return FormatNotificationSummary(value, mustache);
            }
            catch (Exception e)
            {
                AnalyticsService.Instance?.TrackException(e, new Dictionary<string, string> { { "template", mustache } });
                return string.Empty;
            }
        }

        private static string GetTranslationString(NotificationSummary item, ConversionType visibleTargetType)
        {
            if (item?.Resources == null)
            {
                return null;
            }
            else if (item.Resources.Count(r => r.Type != ResourceInfoType.Document) == 1)
            {
                return visibleTargetType == ConversionType.Text ?
                    _SingleManager.Value.GetString(item.Code.ToString().ToLower(), CultureService.Instance.CurrentCulture)
                    : _CombinedTitleManager.Value.GetString(item.Code.ToString().ToLower(), CultureService.Instance.CurrentCulture);
            }
            return visibleTargetType == ConversionType.Text ?
                _CombinedManager.Value.GetString(item.Code.ToString().ToLower(), CultureService.Instance.CurrentCulture)
                : _CombinedTitleManager.Value.GetString(item.Code.ToString().ToLower(), CultureService.Instance.CurrentCulture);
        }

        private static FormattedString FormatNotificationSummary(NotificationSummary data, string mustache)
        {
            // A key missing from the resource set makes GetString return null, which ends here as
            // empty text.
            if (string.IsNullOrEmpty(mustache))
            {
                return string.Empty;
            }

            var template = Mustache.Template.Compile(mustache);
            var renderer = new Mustache.CollectionRenderer<Span>(template, null);

            var formatData = new Dictionary<string, object>();
            if (data.Variables != null)
            {
                // Variables become the first entries, keyed by name; duplicate names make
                // ToDictionary throw, and the calling Convert catches that.
                formatData = data.Variables.ToDictionary(tv => tv.Name, tv => FormatData(tv.Value, tv.DataType, tv.DataTypeFormat));
            }

            if (data.Resources.Any())
            {
                // Each resource adds its reference under its lowercase type name, unless a
                // variable or an earlier resource of the same type already holds that key.
                foreach (var value in data.Resources)
                {
                    var key = value.Type.ToString().ToLower();
                    if (!formatData.ContainsKey(key))
                    {
                        formatData.Add(key, value.Reference);
                    }
                }
            }
            if (!formatData.ContainsKey("count"))
            {
                // count is the number of non-document resources beyond the first: three resources,
                // one of them a document, give 1.
                formatData.Add("count", data.Resources.Count(r => r.Type != ResourceInfoType.Document) - 1);
            }

            var fragment = new FormattedString();

            // A rendered piece is bold when its text, cut at the first comma, equals some resource
            // reference ignoring case; for example "r1, more" is tested as "r1".
            var spans = renderer.Render(
                formatData,
                (key, text) => data.Resources.Any(tv => string.Equals(tv.Reference, text.IndexOf(",") >= 0 ? text.Substring(0, text.IndexOf(",")) : text, StringComparison.OrdinalIgnoreCase))
                    ? new Span { Text = text, FontAttributes = FontAttributes.Bold }
                    : new Span { Text = text });

            foreach (var s in spans)
            {
                fragment.Spans.Add(s);
            }
            return fragment;
        }

        private static object FormatData(string value, DataTypeEnum dataType, DataTypeFormatEnum? format)
        {
            // Blank or null values pass through unchanged, and each formatter below falls back to
            // the raw string when parsing fails.
            if (string.IsNullOrWhiteSpace(value))
            {
                return value;
            }
            switch (dataType)
            {
                default:
                    return value;
                case DataTypeEnum.Integer:
                    return FormatInteger(value, format);
                case DataTypeEnum.Number:
                    return FormatNumber(value, format);
                case DataTypeEnum.String:
                    return FormatString(value, format);
                case DataTypeEnum.Boolean:
                    // Booleans are passed as bool values rather than text; one that does not parse
                    // stays a string.
                    if (bool.TryParse(value, out var boolValue))
                    {
                        return boolValue;
                    }
                    return value;
            }
        }

        private static object FormatInteger(string value, DataTypeFormatEnum? format)
        {
            // Integers are reformatted only when the format names Int32 or Int64; any other
            // format, or none, keeps the raw text.
            if (format.HasValue && format.Value == DataTypeFormatEnum.Int32 && int.TryParse(value, out var intValue))
            {
                return intValue.ToString(CultureService.Instance.CurrentCulture);
            }
            else if (format.HasValue && format.Value == DataTypeFormatEnum.Int64 && long.TryParse(value, out var longValue))
            {
                return longValue.ToString(CultureService.Instance.CurrentCulture);
            }
            return value;
        }

        private static object FormatNumber(string value, DataTypeFormatEnum? format)
        {
            // Numbers are parsed in the invariant culture with only a decimal point allowed. So
            // "1.5" prints as "1,5" under a comma-decimal culture, while "-1.5" or "1,000" fail to
            // parse and stay as given.
            if (format.HasValue && format.Value == DataTypeFormatEnum.Float && float.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out var floatValue))
            {
                return floatValue.ToString(CultureService.Instance.CurrentCulture);
            }
            else if (format.HasValue && format.Value == DataTypeFormatEnum.Double && double.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out var doubleValue))
            {
                return doubleValue.ToString(CultureService.Instance.CurrentCulture);
            }
            return value;
        }

        private static object FormatString(string value, DataTypeFormatEnum? format)
        {
            // A Date value goes through Convert2DateTimeString with the "D" pattern, while a
            // DateTime value uses the current culture's default date and time text.
            if (format.HasValue && format.Value == DataTypeFormatEnum.Date && DateTime.TryParse(value, out var dateValue))
            {
                return dateValue.Convert2DateTimeString("D");
            }
            else if (format.HasValue && format.Value == DataTypeFormatEnum.DateTime && DateTime.TryParse(value, out var dateTimeValue))
            {
                return dateTimeValue.ToString(CultureService.Instance.CurrentCulture);
            }
            return value;
        }
    }
}
