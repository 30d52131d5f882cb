/*
 * Colors the arrival and departure markers of a shipment timeline item, and the converter
 * parameter names which one. Only Color targets are accepted. An unrecognized parameter gives
 * Transparent, and each helper compares the item's location status against its own threshold.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Shipments;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
	[Preserve(AllMembers = true)]
	public class TimelineItem2ColorConverter : Boolean2ResourceConverter
	{
		public enum ConversionType
		{
			IsArrived,
			IsDeparted
		}

		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (targetType != typeof(Color))
				throw new ArgumentException(string.Format("The target type {0} is not supported", targetType), nameof(targetType));

			// Overrides the base class Convert, so the parameter must match a ConversionType name
			// exactly; anything else ends at the Transparent fallback.
			if (parameter is string conversionType && Enum.IsDefined(typeof(ConversionType), parameter) && Enum.TryParse(conversionType, out ConversionType result))
			{
				switch (result)
				{
					case ConversionType.IsArrived:
						return ConvertIsArrived(value as TimelineItem);
					case ConversionType.IsDeparted:
						return ConvertIsDeparted(value as TimelineItem);
				}
			}

			return Color.Transparent;
		}

		private object ConvertIsArrived(TimelineItem value)
		{
			// The first item, a null item and an item without a location all get Transparent
			// instead of a status color.
			if (value == null || value.Location == null || value.IsFirst)
				return Color.Transparent;

			return ConverterHelper.Convert2Color(value.Location.Status >= LocationStatus.KnownByProvider ? "Renroto" : "Wolf");
		}

		private object ConvertIsDeparted(TimelineItem value)
		{
			// Works like ConvertIsArrived, but here the last item stays Transparent and the
			// threshold is Confirmed rather than KnownByProvider.
			if (value == null || value.Location == null || value.IsLast)
				return Color.Transparent;

			return ConverterHelper.Convert2Color(value.Location.Status >= LocationStatus.Confirmed ? "Renroto" : "Wolf");
		}
	}
}
