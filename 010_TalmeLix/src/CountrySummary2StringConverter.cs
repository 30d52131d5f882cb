/*
 * Summarizes selected countries for a filter label. It shows a "none" text when there are none and
 * the single name when there is one. Otherwise it lists as many names as fit in 30 characters,
 * followed by a count of the rest. Color targets get one of two named colors, depending on whether
 * any country is selected.
 */
using Api.MISADEX.Sdk.Models.Shipments;
using TalmeLix.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace TalmeLix
{
    public class CountrySummary2StringConverter : IValueConverter
    {
        /// <summary>
        /// Limit on the joined names; the first addition that would push past it stops the loop.
        /// </summary>
        private const int MaxStringLength = 30;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a country sequence becomes null and is treated as no selection.
            var countries = value as IEnumerable<CountrySummary>;
            if (targetType == typeof(string))
            {
                return Convert2String(countries);
            }

            if (targetType == typeof(Color))
            {
                return ConverterHelper.Convert2Color(countries != null &&
                                                     countries.Any()
                    ? "Renroto"
                    : "Wolf");
            }

            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private object Convert2String(IEnumerable<CountrySummary> countries)
        {
            if (countries == null ||
                !countries.Any())
            {
                return AppResources.value_countryfilter_none;
            }
            if (countries.Count() == 1)
            {
                return countries.Select(c => c.Name).First();
            }

            var countriesString = new StringBuilder();
            // Counts down as names are appended, so at an early exit it holds how many were left
            // out. For example, with five countries where the first two fit, remaining is 3 when
            // the third would overflow.
            var remaining = countries.Count();
            foreach (var country in countries)
            {
                // Only the names after the first are wrapped in the "multiple" resource text; the
                // first name is used bare.
                var additionalString = countriesString.Length > 0
                    ? ConverterHelper.Convert2MustacheString(AppResources.value_countryfilter_multiple, ("name", country.Name))
                    : country.Name;
                // If even the first name is longer than 30 characters, the result lists no names
                // and the full count.
                if (countriesString.Length + additionalString.Length > MaxStringLength)
                {
                    // we have enough
                    return ConverterHelper.Convert2MustacheString(AppResources.value_countryfilter_more, ("names", countriesString.ToString()), ("remaining", remaining));
                }

                countriesString.Append(additionalString);
                remaining--;
            }

            if (remaining <= 0)
            {
                return countriesString.ToString();
            }

            // we could not add all, mark remaining ones
            return ConverterHelper.Convert2MustacheString(AppResources.value_countryfilter_more, ("names", countriesString.ToString()), ("remaining", remaining));
        }
    }
}
