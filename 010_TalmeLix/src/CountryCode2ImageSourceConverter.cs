/*
 * Builds a flag image address for a two-letter country code. The icon size comes from the base
 * converter unless the binding parameter supplies one.
 */
using Xam.MVVM;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class CountryCode2ImageSourceConverter : Xam.MVVM.CountryCode2ImageSourceConverter
    {
        /// <summary>
        /// Placeholder 0 is the service base, 1 the key, 2 the country code and 3 the icon size.
        /// </summary>
        internal const string countryFlagUrl = "{0}/v1/countryflags/{2}/flat/{3}.png?apikey={1}";

        public CountryCode2ImageSourceConverter()
        {}

        public CountryCode2ImageSourceConverter(int iconSize)
            : base(iconSize)
        {}

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(FileImageSource) &&
                targetType != typeof(ImageSource))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            var size = Size;
            // A parameter such as "48" overrides the size for that binding only; non-numeric text
            // keeps Size.
            if (parameter is string &&
                int.TryParse(parameter as string, out var iconSize))
            {
                size = iconSize;
            }

            // Null, non-string values and codes such as "USA" are rejected.
            if (!(value is string countryCode) ||
                countryCode.Length != 2)
            {
                throw new ArgumentException("The value should be a country code", nameof(value));
            }
            var uri = string.Format(countryFlagUrl, "https://api.freight.example", "YOUR_API_KEY", countryCode, size);
            return uri;
        }
    }
}
