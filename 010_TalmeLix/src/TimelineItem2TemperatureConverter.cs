using System;
using System.Globalization;
using System.Linq;
using Api.Common.Sdk.Helpers;
using Api.MISADEX.Sdk.Models.Shipments;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
	/// <summary>
	/// Converter that converts a <see cref="TimelineItem"/> to a representation of its location's <see cref="TemperatureInfo"/>.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class TimelineItem2TemperatureConverter : IValueConverter
	{
		/// <summary>
		/// Format to use to format the temperature value.
		/// </summary>
		protected string Format { get; private set; } = "F0";

		/// <summary>
		/// Uses "F0", so 21.6 degrees is shown as "22".
		/// </summary>
		public TimelineItem2TemperatureConverter()
		{
		}

		public TimelineItem2TemperatureConverter(string format)
		{
			Format = format;
		}

		public TimelineItem2TemperatureConverter(string hotImage, string mildImage, string coldImage)
		{
			HotImage = hotImage;
			MildImage = mildImage;
			ColdImage = coldImage;
		}

		public TimelineItem2TemperatureConverter(string format, string hotImage, string mildImage, string coldImage)
		{
			Format = format;
			HotImage = hotImage;
			MildImage = mildImage;
			ColdImage = coldImage;
		}

		public string HotImage { get; private set; }
		public string MildImage { get; private set; }
		public string ColdImage { get; private set; }

		/// <summary>
		/// Convert a <see cref="TimelineItem"/> to a text, visibility flag, image or color for its temperature.
		/// </summary>
		/// <returns>The convert.</returns>
		/// <param name="value">Value.</param>
		/// <param name="targetType">Target type.</param>
		/// <param name="parameter">Parameter.</param>
		/// <param name="culture">Culture.</param>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var timelineItem = value as TimelineItem;
			// An object target also gets the text form.
			if (targetType == typeof(string) || targetType == typeof(object))
			{
				return ConvertToString(timelineItem?.Location);
			}
			else if (targetType == typeof(bool))
			{
				// True only when the location has a Degrees value; a null item gives false.
				return timelineItem != null ? timelineItem.Location?.TemperatureInfo?.Degrees != null && timelineItem.Location.TemperatureInfo.Degrees != null : false;
			}
			else if (targetType == typeof(FileImageSource) || targetType == typeof(ImageSource))
			{
				return ConvertToImage(timelineItem?.Location);
			}
			else if (targetType == typeof(Color))
			{
				return ConvertToColor(timelineItem?.Location);
			}
			else
			{
				throw new ArgumentException(string.Format("The target type {0} is not supported", targetType), nameof(targetType));
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		private string ConvertToString(Api.MISADEX.Sdk.Models.Shipments.LocationSummary value)
		{
			if (value?.TemperatureInfo?.Degrees == null)
			{
				return null;
			}

			var degrees = value.TemperatureInfo.Degrees.Value;
			var unit = value.TemperatureInfo.Unit;
			// An unknown unit is labelled as Celsius.
			switch (unit)
			{
				case Api.Common.Sdk.Models.TemperatureUnitCode.CEL:
					// ToString(Format) formats with the current culture.
					return degrees.ToString(Format) + " " + Resources.InvariantResources.temperature_celcius;
				case Api.Common.Sdk.Models.TemperatureUnitCode.FAH:
					return degrees.ToString(Format) + " " + Resources.InvariantResources.temperature_fahrenheit;
				default:
					return degrees.ToString(Format) + " " + Resources.InvariantResources.temperature_celcius;
			}
		}

		private object ConvertToImage(Api.MISADEX.Sdk.Models.Shipments.LocationSummary value)
		{
			// Without temperature info the result is an empty string, not one of the configured
			// images.
			if (value?.TemperatureInfo == null)
			{
				return string.Empty;
			}

			// Bands other than VeryCold, Cold, Hot and VeryHot get MildImage, which is null unless it was
			// set in a constructor.
			switch (value.TemperatureInfo.Band)
			{
			case TemperatureBand.Bands.Cold:
			case TemperatureBand.Bands.VeryCold:
					return ColdImage;

			case TemperatureBand.Bands.Hot:
			case TemperatureBand.Bands.VeryHot:
					return HotImage;

			default:
					return MildImage;
			}
		}

		private object ConvertToColor(Api.MISADEX.Sdk.Models.Shipments.LocationSummary value)
		{
			// Colours come from the first merged dictionary nested in the application's first
			// merged dictionary.
			var colors = Application.Current.Resources.MergedDictionaries.FirstOrDefault().MergedDictionaries.FirstOrDefault();
			if (colors == null)
			{
				// The fixed fallback is used only when that nested dictionary is absent.
				return Color.FromHex("#A9B0BA");
			}

			if (value?.TemperatureInfo == null)
			{
				return (Color)colors["Wolf"];
			}

			// VeryCold and Cold use "Cold", Hot and VeryHot use "Hot"; every other band uses "Wolf".
			switch (value.TemperatureInfo.Band)
			{
				case TemperatureBand.Bands.Cold:
				case TemperatureBand.Bands.VeryCold:
					return (Color)colors["Cold"];

				case TemperatureBand.Bands.Hot:
				case TemperatureBand.Bands.VeryHot:
					return (Color)colors["Hot"];

				default:
					return (Color)colors["Wolf"];
			}
		}
	}
}
