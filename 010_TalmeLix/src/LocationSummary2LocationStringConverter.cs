/*
 * Formats a shipment location for a string binding by reusing the base town formatting on its
 * address, except that depots show only the country part selected by the parameter.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Shipments;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    
    public class LocationSummary2LocationStringConverter : LocationAddressInfo2TownStringConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            if (!(value is LocationSummary location))
            {
                return string.Empty;
            }

            // For a depot without a CountryName or CountryCode parameter the text is empty, and
            // city and region are never shown for depots.
            if (location.Type == LocationType.Depot)
            {
                switch (GetCountryFormat(parameter))
                {
                    case CountryFormat.CountryName:
                        return location.Address?.CountryName;
                    case CountryFormat.CountryCode:
                        return location.Address?.CountryCode;
                }

                return string.Empty;
            }

            return Convert2String(location.Address, parameter);
        }
    }
}
