/*
 * Turns a TimelineItem into an image, a colour or a flag, chosen by the binding's target type and
 * by a "Location" or "Modality" parameter. Convert reads the parameter first, then sends image
 * targets to the location or modality image lookup, Color targets only in Location mode and bool
 * targets only in Modality mode. Location images for the first and last items come from the base
 * country-code conversion. Other images are picked by location type or leg modality, with a
 * "_todo" variant for stops that are not yet done.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Shipments;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
	/// <summary>
	/// A <see cref="IValueConverter"/> that converts between a <see cref="TimelineItem"/> and an <see cref="ImageSource"/>.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class TimelineItem2ImageConverter : CountryCode2ImageSourceConverter
	{

		/// <summary>
		/// Conversion types.
		/// </summary>
		public enum ConversionType
		{
			Location,
			Modality,
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public TimelineItem2ImageConverter()
		{
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public TimelineItem2ImageConverter(int iconSize) : base(iconSize)
		{
		}

		/// <summary>
		/// Convert the specified <see cref="TimelineItem"/> to an <see cref="ImageSource"/>.
		/// </summary>
		/// <returns>The convert.</returns>
		/// <param name="value">Value.</param>
		/// <param name="targetType">Target type.</param>
		/// <param name="parameter">Parameter.</param>
		/// <param name="culture">Culture.</param>
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A missing, misspelt or differently cased parameter falls back to Location, so that
			// mode is also what a converter without a parameter gets.
			var conversionType = GetConversionType(parameter);

			if (targetType == typeof(FileImageSource) || targetType == typeof(ImageSource))
			{
				return Convert2Image(value as TimelineItem, targetType, parameter, culture, conversionType);
			}
			else if (targetType == typeof(Color) && conversionType == ConversionType.Location)
			{
				return Convert2Color(value as TimelineItem);
			}
			else if (targetType == typeof(bool) && conversionType == ConversionType.Modality)
			{
				return Convert2Boolean(value as TimelineItem);
			}
			else
			{
				// This also throws for valid pairs used in the wrong mode, such as a Color target
				// with "Modality" or a bool target with "Location".
				throw new ArgumentException(string.Format("The target type {0} is not supported", targetType), nameof(targetType));
			}
		}

		private object Convert2Image(TimelineItem value, Type targetType, object parameter, CultureInfo culture, ConversionType conversionType)
		{
			switch (conversionType)
			{
				case ConversionType.Location:
					return Convert2LocationImage(value, targetType, parameter, culture);
				case ConversionType.Modality:
					// The modality image does not use targetType, parameter or culture; only the
					// item is passed.
					return ConvertToModalityImage(value);
				default:
					return null;
			}
		}

		private static object ConvertToModalityImage(TimelineItem value)
		{
			// The last item gets no modality image at all, even when it has a Leg.
			if (value == null || value.Location == null || value.Leg == null || value.IsLast)
			{
				return null;
			}

			// Here only a status strictly after Actual counts as done. The location images treat
			// Actual itself as reached, so a stop at Actual shows a done location icon next to a
			// "_todo" modality icon.
			var completedLeg = value.Location.Status > LocationStatus.Actual;

			// Legs not handled by Daltaro always get the unknown image, whatever their modality.
			if (value.Leg.HandledBy != HandledBy.SelreVel)
			{
				return !completedLeg ? "shipping_modality_unknown_todo.png" : "shipping_modality_unknown.png";
			}

			return ConvertToModalityImage(value.Leg.Modality, completedLeg);
		}

		private static object ConvertToModalityImage(Modality value, bool completed)
		{
			switch (value)
			{
				// Maritime and InlandWater share the ocean image.
				case Modality.Maritime:
				case Modality.InlandWater:
					return !completed ? "shipping_modality_ocean_todo.png" : "shipping_modality_ocean.png";
				case Modality.Train:
					return !completed ? "shipping_modality_railway_todo.png" : "shipping_modality_railway.png";
				case Modality.Truck:
					return !completed ? "shipping_modality_truck_todo.png" : "shipping_modality_truck.png";
				case Modality.Air:
					return !completed ? "shipping_modality_air_todo.png" : "shipping_modality_air.png";
				default:
					return !completed ? "shipping_modality_unknown_todo.png" : "shipping_modality_unknown.png";
			}
		}

		private object Convert2LocationImage(TimelineItem value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value?.Location == null)
			{
				return null;
			}

			if (value.IsFirst || value.IsLast)
			{
				// Start and end points show the country image that the base converter builds from
				// the address country code, not a stop-type icon.
				return base.Convert(value.Location.Address.CountryCode, targetType, parameter, culture);
			}

			switch (value.Location.Type)
			{
				case LocationType.Hub:
					return Convert2HubImage(value.Location.Status);
				case LocationType.Port:
					return Convert2PortImage(value.Location.Status, value.Location.SubType);
				case LocationType.Airport:
					return Convert2AirportImage(value.Location.Status, value.Location.SubType);
				case LocationType.Depot:
					return Convert2DepotImage(value.Location.Status);
				default:
					return "representation_pin_address.png";
			}
		}

		private object Convert2HubImage(LocationStatus status)
		{
			if (status < LocationStatus.Actual)
			{
				return "shipping_hub_todo.png";
			}
			return "shipping_hub.png";
		}

		private object Convert2PortImage(LocationStatus status, LocationSubType? type)
		{
			if (type.HasValue)
			{
				switch (type.Value)
				{
					case LocationSubType.Transshipment:
						if (status < LocationStatus.Actual)
						{
							return "shipping_port_transshipment_todo.png";
						}
						return "shipping_port_transshipment.png";
					case LocationSubType.Discharge:
						if (status < LocationStatus.Actual)
						{
							return "shipping_port_discharge_todo.png";
						}
						return "shipping_port_discharge.png";
				}
			}

			// A null subtype, or one that is neither Transshipment nor Discharge, is shown as a
			// loading port.
			if (status < LocationStatus.Actual)
			{
				return "shipping_port_loading_todo.png";
			}
			return "shipping_port_loading.png";
		}

		private object Convert2AirportImage(LocationStatus status, LocationSubType? type)
		{
			if (type.HasValue)
			{
				switch (type.Value)
				{
					case LocationSubType.Transshipment:
						if (status < LocationStatus.Actual)
						{
							return "shipping_airport_transshipment_todo.png";
						}
						return "shipping_airport_transshipment.png";
					// For airports a Discharge subtype uses the "arrival" image, and the fallback
					// is "departure".
					case LocationSubType.Discharge:
						if (status < LocationStatus.Actual)
						{
							return "shipping_airport_arrival_todo.png";
						}
						return "shipping_airport_arrival.png";
				}
			}

			if (status < LocationStatus.Actual)
			{
				return "shipping_airport_departure_todo.png";
			}
			return "shipping_airport_departure.png";

		}

		private object Convert2DepotImage(LocationStatus status)
		{
			if (status < LocationStatus.Actual)
			{
				return "shipping_depot_todo.png";
			}
			return "shipping_depot.png";
		}

		private Color Convert2Color(TimelineItem value)
		{
			// The first and last items get Color.Default, which matches their country images
			// carrying no status colour.
			if (value == null || value.Location == null || value.IsFirst || value.IsLast)
			{
				return Color.Default;
			}

			// A reached stop (status Actual or later) gets the "Renroto" colour; an earlier one
			// gets "Wolf".
			return ConverterHelper.Convert2Color(value.Location.Status >= LocationStatus.Actual ? "Renroto" : "Wolf");
		}

		private static object Convert2Boolean(TimelineItem value)
		{
			if (value == null || value.Leg == null || value.IsLast)
			{
				return false;
			}

			// HandledBy is not checked here, so a Truck leg handled by another party yields true
			// even though ConvertToModalityImage gives it the unknown image.
			switch (value.Leg.Modality)
			{
				case Modality.Maritime:
				case Modality.InlandWater:
				case Modality.Train:
				case Modality.Truck:
				case Modality.Air:
					return true;
				default:
					return false;
			}
		}

		private ConversionType GetConversionType(object parameter)
		{
			string stringValue = parameter as string;
			// Enum.IsDefined on a string needs an exact, case-sensitive name. "Modality" passes,
			// but "modality" fails the check and yields Location even though TryParse alone would
			// accept it.
			if (stringValue != null && Enum.IsDefined(typeof(ConversionType), parameter) &&
				Enum.TryParse(stringValue, out ConversionType oConverResult))
			{
				return oConverResult;
			}

			return ConversionType.Location;
		}
	}
}
