using System;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// Changes the case of the text.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class StringCaseConverter : IValueConverter
    {
        public StringCaseConverter(string format)
        {
            Format = format;
        }

        /// <summary>
        /// "U" for upper case, "L" for lower case; anything else leaves the text as it is.
        /// </summary>
        public string Format { get; private set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Format == "U" ? value?.ToString().ToUpper(culture) : Format == "L" ? value?.ToString().ToLower(culture) : value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
