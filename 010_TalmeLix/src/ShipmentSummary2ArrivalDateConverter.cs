/*
 * Produces either a color or an arrival-date string for a ShipmentSummary, depending on the
 * binding's target type; any other target throws.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Shipments;
using TalmeLix.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
	[Preserve(AllMembers = true)]
	public class ShipmentSummary2ArrivalDateConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var item = value as ShipmentSummary;

			if (targetType == typeof(Color))
				return ConverterHelper.Convert2Color(item != null && item.ShipToLocationStatus >= LocationStatus.KnownByProvider ? "Renroto" : "Wolf");

			if (targetType == typeof(string))
			{
				if (item == null)
					return null;

				// The actual date takes precedence over the estimate. With neither date, the
				// localized unknown text is returned.
				if (item.ActualArrivalDate.HasValue)
					return ConverterHelper.Convert2DateTimeString(item.ActualArrivalDate.Value, "M");

				if (item.EstimatedArrivalDate.HasValue)
					return ConverterHelper.Convert2DateTimeString(item.EstimatedArrivalDate.Value, "M");

				return AppResources.value_shipmentlist_unknown;
			}

			throw new ArgumentException(string.Format("The target type {0} is not supported", targetType), nameof(targetType));
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
