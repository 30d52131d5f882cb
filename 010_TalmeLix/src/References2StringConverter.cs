/*
 * Binding converter that builds display text from shipment references, given as a string sequence
 * or as sequences of ShipmentReferenceInfo or ReferenceInfo. Empty and duplicate references are
 * removed. The converter parameter can keep only the first reference, and an optional resource key
 * wraps the result in a localized template.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Api.Inventories.Sdk.Models;
using Api.MISADEX.Sdk.Models.Shipments;
using TalmeLix.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    /// <summary>
    /// Shows shipment references (plain strings or reference infos) joined by ", ". The parameter
    /// "Title" keeps only the first one; with a resource key the text fills its {{reference}}.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class References2StringConverter : IValueConverter
    {
        /// <summary>
        /// Resource key; null means the reference text is returned unwrapped.
        /// </summary>
        private readonly string _Key;

        public References2StringConverter()
        {
        }

        public References2StringConverter(string key)
        {
            _Key = key;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            // The first cast that matches wins; any unsupported value falls through to an empty
            // sequence and so ends in the empty-string result.
            var references = ((value as IEnumerable<string>)
                ?? (value as IEnumerable<ShipmentReferenceInfo>)?.Select(r => r?.Reference)
                ?? (value as IEnumerable<ReferenceInfo>)?.Select(r => r?.Reference)
                ?? Enumerable.Empty<string>()).Where(r => !string.IsNullOrEmpty(r)).Distinct().ToList();
            if (references.Count == 0)
            {
                return string.Empty;
            }

            // Only the string "Title" selects the first reference; for example, R1, R2 gives "R1"
            // with it and "R1, R2" without it.
            var text = Equals(parameter, "Title") ? references[0] : string.Join(", ", references);
            return _Key == null ? text : AppResources.ResourceManager.GetMustacheString(_Key, ("reference", text));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
