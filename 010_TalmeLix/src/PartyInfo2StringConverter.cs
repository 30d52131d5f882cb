/*
 * Summarizes a list of parties as a short label or a colour. No parties give the none text and one
 * party gives its name. Several parties give as many names as fit in 30 characters, followed by a
 * count of the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Api.Inventories.Sdk.Models;
using TalmeLix.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    public class PartyInfo2StringConverter : IValueConverter
    {
        private const int MaxStringLength = 30;

        public PartyInfo2StringConverter() { }
        
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var items = value as IEnumerable<PartyInfo>;
            if (targetType == typeof(string))
            {
                return Convert2String(items);
            }

            if (targetType == typeof(Color))
            {
                // Any party selects the "Renroto" colour; a null or empty list selects "Wolf".
                return items != null && items.Any() ? ConverterHelper.Convert2Color("Renroto") : ConverterHelper.Convert2Color("Wolf");
            }
            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        private object Convert2String(IEnumerable<PartyInfo> parties)
        {
            if (parties == null || !parties.Any())
            {
                return AppResources.value_partyfilter_none;
            }

            // A single name is returned whole, even when it is longer than MaxStringLength.
            if (parties.Count() == 1)
            {
                return parties.Select(c => c.Name).First();
            }

            var stringBuilder = new StringBuilder();
            int numberOfParties = parties.Count();
            foreach (var partyInfo in parties)
            {
                // Every name after the first goes through the value_partyfilter_multiple template,
                // and the formatted length is what counts toward the limit.
                var partyToShow = stringBuilder.Length > 0 ? AppResources.value_partyfilter_multiple.Convert2MustacheString(("name", partyInfo.Name)) : partyInfo.Name;

                // The limit covers only the joined names, not the text the more template adds.
                // Example: with 17 characters joined and a next entry of 15, 32 exceeds 30, so the
                // names so far are shown with numberOfParties, the count not yet appended.
                if (stringBuilder.Length + partyToShow.Length > MaxStringLength)
                {
                    if (stringBuilder.Length > 0)
                    {
                        return AppResources.value_partyfilter_more.Convert2MustacheString(("names", stringBuilder.ToString()), ("remaining", numberOfParties));
                    }
                    // Name is too long (> MaxStringLength) and stringBuilder is empty, therefor the first name in the string will be shortened and a suffix with the amount of omitted name will be shown
                    var remaining = numberOfParties - 1;
                    if (remaining > 0)
                    {
                        // Nothing has been appended yet, so remaining is every party after the
                        // first, and the first name is cut to 30 characters.
                        return AppResources.value_partyfilter_more.Convert2MustacheString(("names", partyToShow.Length > MaxStringLength ? partyToShow.Substring(0, MaxStringLength) : partyToShow), (nameof(remaining), remaining));
                    }
                    return partyToShow;
                }
                stringBuilder.Append(partyToShow);
                numberOfParties--;
            }
            if (numberOfParties > 0)
            {
                return AppResources.value_partyfilter_more.Convert2MustacheString(("names", stringBuilder.ToString()), ("remaining", numberOfParties));
            }
            return stringBuilder.ToString();
        }
    }
}
