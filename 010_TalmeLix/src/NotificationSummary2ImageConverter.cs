/*
 * Picks a bundled icon file name for a notification summary by its Code, on top of the image
 * converter it extends, which also receives the optional icon size.
 */
using System;
using Api.Notifications.Sdk.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class NotificationSummary2ImageConverter : CountryCode2ImageSourceConverter
    {
        public NotificationSummary2ImageConverter()
        {
        }

        public NotificationSummary2ImageConverter(int iconSize) : base(iconSize) { }

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var item = value as NotificationSummary;
            // A value that is not a NotificationSummary yields null for image targets, while any
            // other target type throws regardless of the value.
            if (targetType == typeof(FileImageSource) || targetType == typeof(ImageSource))
            {
                return Convert2Image(item);
            }
            else
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }
        }

        private object Convert2Image(NotificationSummary value)
        {
            if (value == null)
            {
                return null;
            }

            // ShipmentDelivering, ShipmentClosed and Invnew share the invoice icon, Docupl gets
            // the attachment icon, and every other code gets the shipment icon.
            switch (value.Code)
            {
                case CodeEnum.ShipmentDelivering:
                case CodeEnum.ShipmentClosed:
                case CodeEnum.Invnew:
                    return "notification_invoice.png";
                case CodeEnum.Docupl:
                    return "notification_attachment.png";
                default:
                    return "notification_shipment.png";
            }
        }
    }
}
