/*
 * Builds rich text and visibility flags for an EventSummary in data bindings. For FormattedString
 * targets the event code picks a localized Mustache template from one of two resource sets, the
 * summary's template variables are formatted by their declared data type and format, and the
 * rendered pieces become Spans, bold for primary variables. Bool targets only report whether the
 * chosen part has content. When there are no variables or rendering fails, the event's own Text is
 * returned instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using Api.Events.Helpers;
using Api.MISADEX.Sdk.Models.Shipments;
using TalmeLix.Resources;
using Mustache;
using Xamarin.Forms;

namespace TalmeLix
{
    /// <summary>
    /// Convert an <see cref="EventSummary"/>
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class EventSummary2FormattedStringConverter : IValueConverter
    {
        /// <summary>
        /// A describing type for the conversion to execute.
        /// </summary>
        public enum ConversionType
        {
            /// <summary>
            /// Default type.
            /// </summary>
            Default = 0,

            /// <summary>
            /// Converts the comment message.
            /// </summary>
            Comment = 1,

            /// <summary>
            /// Converts the last event message (concatenate event template +  summary).
            /// </summary>
            LastEvent = 2,

            /// <summary>
            /// Converts the uploaded documents message.
            /// </summary>
            Uploaded = 3
        }

        /// <summary>
        /// Both resource managers are static and built on first use, so every converter instance
        /// shares them; this one holds detail-event templates and the next holds last-event
        /// templates, both keyed by event code name.
        /// </summary>
        private static readonly Lazy<ResourceManager> _Manager = new Lazy<ResourceManager>(() => new ResourceManager(typeof(DetailEventsResources).FullName, typeof(DetailEventsResources).GetTypeInfo().Assembly));
        private static readonly Lazy<ResourceManager> _LastEventManager = new Lazy<ResourceManager>(() => new ResourceManager(typeof(LastEventsTypesResources).FullName, typeof(LastEventsTypesResources).GetTypeInfo().Assembly));

        /// <summary>
        /// Converts a source value to target value
        /// </summary>
        /// <param name="value">The value coming from the source.</param>
        /// <param name="targetType">Requested type of the coversion result.</param>
        /// <param name="parameter">A <see cref="ConversionType"/> expected.</param>
        /// <param name="culture">Current culture info.</param>
        /// <exception cref="ArgumentException"><paramref name="targetType"/> is not valid</exception>
        /// <returns>Converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is parsed before the target type check, and a value that is not an
            // EventSummary becomes null, giving null text or false.
            var conversionType = GetConversionType(parameter);
            if (targetType == typeof(FormattedString))
            {
                return Convert2String(value as EventSummary, conversionType);
            }
            if (targetType == typeof(bool))
            {
                return Convert2Boolean(value as EventSummary, conversionType);
            }
            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        /// <summary>
        ///  Converts a target value back to source value
        /// </summary>
        /// <param name="value">The target value.</param>
        /// <param name="targetType">The source value's type.</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="culture">Current culture info.</param>
        /// <exception cref="NotSupportedException">From current, there is no way to convert the <paramref name="value"/> to its source.</exception>
        /// <returns>Source value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private object Convert2String(EventSummary value, ConversionType conversionType)
        {
            if (value == null)
            {
                return default(string);
            }

            // The Comment result is the formatted value of the first string variable named
            // "comment" in any case, not a FormattedString, and is null when there is none.
            if (conversionType == ConversionType.Comment)
            {
                return ConvertVariable(value.TemplateVariables?.FirstOrDefault(tv => string.Equals(tv.Name, "comment", StringComparison.OrdinalIgnoreCase) && tv.DataType == JsonDataType.DataType.String));
            }
            else
            {
                // Default, LastEvent and Uploaded all take the template path; only LastEvent
                // changes which resource set supplies the template.
                return ConvertTemplate(type: conversionType, code: value.Code, txt: value.Text, templateVariables: value.TemplateVariables);
            }
        }

        private object Convert2Boolean(EventSummary value, ConversionType conversionType)
        {
            switch (conversionType)
            {
                case ConversionType.Comment:
                    {
                        // Needs a non-empty "comment" string variable, matching the case where the
                        // Comment conversion has text.
                        return value != null && value.TemplateVariables != null && value.TemplateVariables.Any(tv => string.Equals(tv.Name, "comment", StringComparison.OrdinalIgnoreCase) && tv.DataType == JsonDataType.DataType.String && !string.IsNullOrEmpty(tv.Value));
                    }
                case ConversionType.Uploaded:
                    {
                        // Uploaded is visible only when a non-empty "user" string variable exists.
                        return value != null && value.TemplateVariables != null && value.TemplateVariables.Any(tv => string.Equals(tv.Name, "user", StringComparison.OrdinalIgnoreCase) && tv.DataType == JsonDataType.DataType.String && !string.IsNullOrEmpty(tv.Value));
                    }
                // Default and LastEvent are true for any EventSummary.
                default: return value != null;
            }
        }

        private object ConvertTemplate(ConversionType type, EventTypeCode code, string txt, IEnumerable<TemplateVariable> templateVariables)
        {
            // With no variables there is nothing to fill in, so the plain event text is shown
            // without looking up a template.
            if (templateVariables == null || !templateVariables.Any())
            {
                return txt;
            }

            // The lookup key is the enum member name of the code, and the culture comes from
            // CultureService rather than the binding's culture argument.
            var template = type == ConversionType.LastEvent
                 ? _LastEventManager.Value.GetString(code.ToString(), CultureService.Instance.CurrentCulture)
                 : _Manager.Value.GetString(code.ToString(), CultureService.Instance.CurrentCulture);
            try
            {
                var renderer = new CollectionRenderer<Xamarin.Forms.Span>(Template.Compile(template));
                // ToDictionary throws on two variables with the same name, which lands in the
                // catch below and returns the plain text.
                var variables = templateVariables.ToDictionary(tv => tv.Name, tv => FormatData(tv.Value, tv.DataType, tv.DataTypeFormat));

                // The callback receives each rendered piece with its key; pieces whose key matches
                // a Primary variable, compared ignoring case, become bold Spans and all others
                // plain Spans.
                var list = renderer.Render(variables, (key, text) =>
                {
                    if (templateVariables.Any(tv => string.Equals(tv.Name, key, StringComparison.OrdinalIgnoreCase) && tv.Primary))
                    {
                        return new Xamarin.Forms.Span { Text = text, FontAttributes = FontAttributes.Bold };
                    }
                    return new Xamarin.Forms.Span { Text = text };
                }); 
                var formattedString = new Xamarin.Forms.FormattedString();
                foreach (var span in list)
                {
                    formattedString.Spans.Add(span);
                }

                return formattedString;
            }
            catch (Exception e)
            {
                // The template is reported with the exception so the failing resource can be
                // identified; with no analytics instance the report is skipped.
                AnalyticsService.Instance?.TrackException(e, new Dictionary<string, string> { { "template", template } });
                return txt;
            }
        }

        private object ConvertVariable(TemplateVariable templateVariable)
        {
            if (templateVariable == null)
            {
                return default(object);
            }

            return FormatData(templateVariable.Value, templateVariable.DataType, templateVariable.DataTypeFormat);
        }

        private static object FormatData(string value, JsonDataType.DataType dataType, JsonDataType.DataTypeFormat? format)
        {
            // Null, empty or whitespace values pass through unchanged without any parsing.
            if (string.IsNullOrWhiteSpace(value))
            {
                return value;
            }
            switch (dataType)
            {
                case JsonDataType.DataType.Integer: return FormatInteger(value, format);
                case JsonDataType.DataType.Number: return FormatNumber(value, format);
                case JsonDataType.DataType.String: return FormatString(value, format);
                // bool.TryParse accepts "true" or "false" in any case and returns a boxed bool;
                // other text comes back as the original string.
                case JsonDataType.DataType.Boolean: return bool.TryParse(value, out var result) ? result : (object)value;
                default: return value;
            }
        }

        private static object FormatInteger(string value, JsonDataType.DataTypeFormat? format)
        {
            // A format other than Int32 or Int64, or a value that does not fit, returns the raw
            // string; e.g. "3000000000" with Int32 fails to parse and is shown as is.
            if (format == JsonDataType.DataTypeFormat.Int32 && int.TryParse(value, out var i32Value))
            {
                return i32Value.ToString(CultureService.Instance.CurrentCulture);
            }
            if (format == JsonDataType.DataTypeFormat.Int64 && long.TryParse(value, out var i64Value))
            {
                return i64Value.ToString(CultureService.Instance.CurrentCulture);
            }

            return value;
        }

        private static object FormatNumber(string value, JsonDataType.DataTypeFormat? format)
        {
            // Parsing uses the invariant culture and allows only a decimal point, so "1234.5" with
            // Double becomes "1234,5" under a French culture, while a signed value such as "-1.5"
            // or one with an exponent fails and is returned unchanged.
            if (format == JsonDataType.DataTypeFormat.Float && float.TryParse(value, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var floatVal))
            {
                return floatVal.ToString(CultureService.Instance.CurrentCulture);
            }
            if (format == JsonDataType.DataTypeFormat.Double && double.TryParse(value, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var doubleVal))
            {
                return doubleVal.ToString(CultureService.Instance.CurrentCulture);
            }

            return value;
        }

        private static object FormatString(string value, JsonDataType.DataTypeFormat? format) 
        {
            // DateTime.TryParse reads the text with the thread's current culture; Date values go
            // to ConverterHelper with the "D" pattern, while Datetime values use the culture's
            // default date and time form.
            if (format == JsonDataType.DataTypeFormat.Date && DateTime.TryParse(value, out var outDate))
            {
                return ConverterHelper.Convert2DateTimeString(outDate, "D");
            }
            if (format == JsonDataType.DataTypeFormat.Datetime && DateTime.TryParse(value, out var outDateTime))
            {
                return outDateTime.ToString(CultureService.Instance.CurrentCulture);
            }

            return value;
        }

        private ConversionType GetConversionType(object parameter)
        {
            // Names must match the enum members exactly and case-sensitively; anything else,
            // including numeric strings, gives Default.
            if (parameter is string enumString && Enum.IsDefined(typeof(ConversionType), parameter))
            {
                if (Enum.TryParse(enumString, out ConversionType enumValue))
                {
                    return enumValue;
                }
            }
            return ConversionType.Default;
        }
    }
}
