/*
 * Turns a shipment status code into its display text from AppResources, for one-way bindings.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Shipments;
using TalmeLix.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    /// <summary>
    /// Shows a <see cref="ShipmentStatusCode"/> as its localized text; any other value gives an empty string.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ShipmentStatus2StringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only string targets are accepted; binding this to a property of any other type
            // throws ArgumentException instead of giving text.
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            // The nullable cast gives null for a null value or a value of any other type, so those
            // match no case.
            switch (value as ShipmentStatusCode?)
            {
                case ShipmentStatusCode.NotShipped:
                    return AppResources.shipment_status_notshipped;
                case ShipmentStatusCode.Shipped:
                    return AppResources.shipment_status_shipped;
                case ShipmentStatusCode.Delivered:
                    return AppResources.shipment_status_delivered;
            }

            // Reached for null, for values of other types and for any status code not listed
            // above.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Text is never turned back into a status, so a binding that pushes values back throws
            // here.
            throw new NotSupportedException();
        }
    }
}
