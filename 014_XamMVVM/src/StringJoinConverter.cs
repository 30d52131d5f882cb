using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// Joins the non-empty values of a list with the separator; a bool target asks whether there
    /// is any text at all.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class StringJoinConverter<T> : IValueConverter
    {
        public StringJoinConverter() : this(", ") { }

        public StringJoinConverter(string separator)
        {
            Separator = separator;
        }

        public string Separator { get; private set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = string.Join(Separator, (value as IEnumerable<T>)?.Select(i => i?.ToString()).Where(i => !string.IsNullOrEmpty(i)) ?? Enumerable.Empty<string>());
            return targetType == typeof(bool) ? (object)(text.Length > 0) : text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
