/*
 * Binding converter that flattens a sequence of ProductCodeInfo into one comma-separated string of
 * distinct, non-empty product codes, for string targets only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Api.Inventories.Sdk.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    /// <summary>
    /// Shows the distinct product codes of an inventory joined by ", "; no codes give an empty string.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ProductCodeInfo2StringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            // Null elements and null or empty codes are skipped, then duplicates are removed, so
            // codes A, A, B become "A, B".
            var codes = (value as IEnumerable<ProductCodeInfo>)?.Select(c => c?.ProductCode).Where(c => !string.IsNullOrEmpty(c)).Distinct();
            // codes is null only when value is not an IEnumerable<ProductCodeInfo>; an empty
            // sequence still reaches Join, which also gives an empty string.
            return codes == null ? string.Empty : string.Join(", ", codes);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
