/*
 * Maps an EventSummary to the file name of an activity icon chosen by its event code, for bindings
 * that ask for an image source. Convert checks the target type and the value, then Convert2Image
 * picks the name from a switch in which several event codes share one icon and any code not listed
 * gets the schedule icon. The icon-size constructor only forwards its value to the base converter;
 * this override does not read it.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Shipments;
using Xamarin.Forms;

namespace TalmeLix
{
    /// <summary>
    /// Convert an <see cref="EventSummary" /> to an image.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class EventSummary2EventImageConverter : CountryCode2ImageSourceConverter
    {
        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="EventSummary2EventImageConverter" /> class.
        /// </summary>
        public EventSummary2EventImageConverter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventSummary2EventImageConverter" /> class.
        /// </summary>
        /// <param name="iconSize">Size of the icon.</param>
        public EventSummary2EventImageConverter(int iconSize)
            : base(iconSize)
        {
        }

        #endregion

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only FileImageSource and ImageSource targets are served; any other target throws
            // rather than falling back to the base converter's Convert.
            if (targetType == typeof(FileImageSource) || targetType == typeof(ImageSource))
            {
                if (value is EventSummary eventSummary)
                {
                    // The result is the icon's file name as a string, not an ImageSource instance.
                    return Convert2Image(eventSummary.Code);
                }

                // A null or non-EventSummary value yields null, so no image is shown.
                return default(FileImageSource);
            }
            else
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }
        }

        private object Convert2Image(EventTypeCode value)
        {
            // Each case returns a name directly, so a code without a case here gets the default
            // icon.
            switch (value)
            {
                // Equipment pickup, delivery, unloading and return notifications all share the
                // schedule icon.
                case EventTypeCode.MilestoneV3_EmptyEquipmentPickup:
                case EventTypeCode.MilestoneV3_EmptyEquipmentPickupScheduled:
                case EventTypeCode.MilestoneV3_FullEquipmentReadyForPickupByOwnerContainerHaulier:
                case EventTypeCode.MilestoneV3_FullEquipmentReadyForPickupBySoleContainerHaulier:
                case EventTypeCode.MilestoneV3_ContainerUnloadedAtDestination:
                case EventTypeCode.MilestoneV3_FullEquipmentEmptyDelivery:
                case EventTypeCode.MilestoneV3_OriginFullEquipmentDelivery:
                case EventTypeCode.MilestoneV3_DestinationFullEquipmentPickup:
                case EventTypeCode.MilestoneV3_NotificationEmptyEquipmentReturn:
                case EventTypeCode.MilestoneV3_NotificationEmptyEquipmentReturnScheduled:
                    return "activity_schedule.png";
                case EventTypeCode.MilestoneV3_FullOutbound:
                case EventTypeCode.MilestoneV3_InboundLcl:
                    return "activity_in_transit.png";
                case EventTypeCode.MilestoneV3_ContainerLoadedIntoVessel:
                case EventTypeCode.MilestoneV3_AwaitingCustomsClearanceUsingContainerPorts:
                    return "activity_port_of_discharge.png";
                case EventTypeCode.MilestoneV3_FullDelivery:
                case EventTypeCode.MilestoneV3_EmptyEquipmentReceive:
                    return "activity_company.png";
                case EventTypeCode.MilestoneV3_ContainerDepartureFromAirportOfLoading:
                    return "activity_airport_of_departure.png";
                case EventTypeCode.MilestoneV3_ContainerArrivalToPortOfDischarge:
                    return "activity_airport_of_arrival.png";
                case EventTypeCode.docupl:
                    return "activity_upload.png";
                case EventTypeCode.NotificationV3_EventSummary:
                    return "activity_message.png";
                // Same icon as the first group, so unmapped codes look the same as scheduled
                // equipment events.
                default:
                    return "activity_schedule.png";
            }
        }
    }
}
