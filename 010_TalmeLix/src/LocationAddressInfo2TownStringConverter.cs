/*
 * Builds a place string from an address: the city, then the region code for a few countries, then
 * optionally the country name or code chosen by the converter parameter. Convert2String and
 * GetCountryFormat are protected and Convert is virtual, so derived converters can feed other
 * objects into the same formatting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Api.MISADEX.Sdk.Models.Shipments;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    
    public class LocationAddressInfo2TownStringConverter : IValueConverter
    {
        /// <summary>
        /// Country codes whose subdivision code is appended to the city; Lazy builds the list once
        /// on first use, and all instances share it.
        /// </summary>
        private static readonly Lazy<List<string>> _IncludeCountrySubEntity = new Lazy<List<string>>(() => new List<string> { "AU", "CA", "CL", "IT", "US" });

        public enum CountryFormat
        {
            None,
            CountryName,
            CountryCode,
        }
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            if (!(value is AddressInfo address))
            {
                return string.Empty;
            }

            return Convert2String(address, parameter);
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Enum.IsDefined with a string accepts only exact member names such as "CountryCode";
        /// null, numeric or misspelled parameters fall back to None.
        /// </summary>
        protected CountryFormat GetCountryFormat(object parameter)
        {
            if (parameter is string parameterValue &&
                Enum.IsDefined(typeof(CountryFormat), parameter) &&
                Enum.TryParse(parameterValue, out CountryFormat results))
            {
                return results;
            }
            return CountryFormat.None;
        }
        protected object Convert2String(AddressInfo address, object parameter)
        {
            var str = address?.CityName?.TrimEnd();
            if (TryGetCountrySubEntity(address?.CountryCode, address?.CountrySubEntityCode, out var countrySubEntity))
            {
                // Example: city "Houston ", country "US", region "TX" gives "Houston, TX"; with no
                // city it is just "TX", and an "FR" address keeps only the city.
                str = string.IsNullOrEmpty(str) ? countrySubEntity : $"{str}, {countrySubEntity}";
            }

            // With CountryCode the example becomes "Houston, TX, US"; when str is empty only the
            // country part is returned, and with no address the result is null.
            switch (GetCountryFormat(parameter))
            {
                case CountryFormat.CountryName:
                    return string.IsNullOrEmpty(str) ? address?.CountryName : $"{str}, {address?.CountryName}";
                case CountryFormat.CountryCode:
                    return string.IsNullOrEmpty(str) ? address?.CountryCode : $"{str}, {address?.CountryCode}";
                default:
                    return str;
            }
        }

        protected static bool TryGetCountrySubEntity(string countryCode, string countrySubEntityCode, out string result)
        {
            result = countrySubEntityCode?.TrimEnd();
            return IncludeCountrySubEntity(countryCode) &&
                   !string.IsNullOrEmpty(countrySubEntityCode);
        }

        protected static bool IncludeCountrySubEntity(string code)
        {
            // Matching ignores case, so "us" qualifies as well as "US".
            return !string.IsNullOrEmpty(code) && _IncludeCountrySubEntity.Value.Contains(code, StringComparer.OrdinalIgnoreCase);
        }
    }
}
