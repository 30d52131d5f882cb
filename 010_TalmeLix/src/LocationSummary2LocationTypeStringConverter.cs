/*
 * Gives a display name for a shipment location's type. Address and depot locations show the party
 * name when one is set, and other types are passed with their subtype to
 * ConverterHelper.LocationType2String.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Shipments;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    
    public class LocationSummary2LocationTypeStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            if (value is LocationSummary location)
            {
                switch (location.Type)
                {
                    case LocationType.Address:
                    case LocationType.Depot:
                        // A null or empty party name falls back to the generic address label for
                        // both address and depot locations.
                        return !string.IsNullOrEmpty(location.PartyName) ? location.PartyName : Resources.AppResources.shipmentlocationtype_address;
                    default:
                        return ConverterHelper.LocationType2String(location.Type, location.SubType);
                }
            }

            // A null or non-location value yields an empty string.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
