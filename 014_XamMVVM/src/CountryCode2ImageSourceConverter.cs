/*
 * Turns a two-letter country code into a flag image address by filling a URL template with the
 * code and an icon size. Converting back recovers the code from such an address. The size comes
 * from the constructor and defaults to 24, and a numeric string parameter overrides it for a
 * single binding.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM {
    [Preserve(AllMembers = true)]
    public class CountryCode2ImageSourceConverter : IValueConverter {
        internal const string countryFlagUrl = "http://www.countryflags.io/{0}/flat/{1}.png";
        /// <summary>
        /// These are the sizes the sized constructor accepts; for example, 20 throws an
        /// ArgumentException.
        /// </summary>
        readonly List<int> availableSizes = new List<int>() { 16, 24, 32, 48, 64 };

        public int Size { get; private set; } = 24;

        public CountryCode2ImageSourceConverter() {
        }

        public CountryCode2ImageSourceConverter(int iconSize) {
            if (availableSizes.Contains(iconSize)) {
                Size = iconSize;
                return;
            }
            throw new ArgumentException("The icon size is not supported, we only support (16, 24, 32, 48 or 64).", nameof(iconSize));
        }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (targetType != typeof(FileImageSource) &&
                targetType != typeof(ImageSource)) {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            int size = Size;
            // A parameter that is not a string or does not parse, such as "large", leaves the
            // constructor size in place.
            if (parameter is string && int.TryParse(parameter as string, out int parameterSize)) {
                size = parameterSize;
            }

            var formCode = value as string;

            // Only the length is checked, so any two characters, such as "us" or "12", pass and
            // are inserted as given.
            if (string.IsNullOrEmpty(formCode) ||
                formCode.Length != 2) {
                throw new ArgumentException("The value should be a country code", nameof(value));
            }

            return string.Format(countryFlagUrl, formCode, size);
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            if (targetType != typeof(FileImageSource) &&
                targetType != typeof(ImageSource)) {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            // Returns null unless the text contains "io/" somewhere after its first character.
            if (string.IsNullOrEmpty(value.ToString())
                || value.ToString().IndexOf("io/") <= 0) {
                return null;
            }

            // Takes the text after "io/" up to the next slash; an address ending in
            // "io/fr/flat/24.png" yields "fr".
            var result = value.ToString().Substring(value.ToString().IndexOf("io/") + 3);
            if (result.IndexOf("/") > 0)
                result = result.Substring(0, result.IndexOf("/"));

            return result;
        }
    }
}
