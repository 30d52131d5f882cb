/*
 * Formats a Shipment's gross weight or package count for display, and the binding parameter
 * selects which one. Convert checks the parameter, then passes the work to ConvertWeight or
 * ConvertTotalPackages, and each of those checks the requested target type. Numbers are formatted
 * with the culture from CultureService rather than with the binding's culture argument.
 */
using System;
using System.Globalization;
using Api.Common.Sdk.Models;
using Api.MISADEX.Sdk.Models.Shipments;
using TalmeLix.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
	[Preserve(AllMembers = true)]
	public class ShipmentConverter : IValueConverter
	{
		private const string WeightFormat = "{0:N0} {1}";
		private const string TotalPackagesFormat = "N0";

		public enum TargetType
		{
			Weight,
			TotalPackages
		};

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{

			// IsDefined on a string matches enum names case-sensitively, so "Weight" passes but
			// "weight" fails. The numeric string "0" also fails, although TryParse alone would
			// accept it. Any parameter that fails falls through to the ArgumentException below.
			if (parameter is string targetTypeString && Enum.IsDefined(typeof(TargetType), parameter) && Enum.TryParse(targetTypeString, out TargetType convertTo))
			{
				var shipment = value as Shipment;

				switch (convertTo)
				{
					case TargetType.Weight:
						return ConvertWeight(shipment, targetType);
					case TargetType.TotalPackages:
						return ConvertTotalPackages(shipment?.TotalPackages, targetType);
				}
			}

			throw new ArgumentException(string.Format("The target type {0} is not supported", targetType), nameof(targetType));
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		private object ConvertWeight(Shipment value, Type targetType)
		{
			if (targetType == typeof(string))
			{
				// Both weight and unit must be present. A unit other than KGM or LBR also falls
				// through to null.
				if (value != null && value.GrossWeight.HasValue && value.GrossWeightUnit.HasValue)
				{
					switch (value.GrossWeightUnit.Value)
					{
						case WeightUnitCode.KGM:
							// N0 rounds to a whole number with group separators, so 1234.6 becomes
							// "1,235" under an en-US culture, followed by a space and the unit
							// label.
							return string.Format(CultureService.Instance.CurrentCulture, WeightFormat, value.GrossWeight.Value, InvariantResources.weight_kilogram);
						case WeightUnitCode.LBR:
							return string.Format(CultureService.Instance.CurrentCulture, WeightFormat, value.GrossWeight.Value, InvariantResources.weight_pound);
					}
				}

				return null;
			}

			if (targetType == typeof(bool))
			{
				// For a bool target this repeats the presence check but not the unit switch, so an
				// unlisted unit gives true here while the string target gives null.
				return value != null && value.GrossWeight.HasValue && value.GrossWeightUnit.HasValue;
			}

			throw new ArgumentException(string.Format("The target type {0} is not supported", targetType), nameof(targetType));
		}

		private object ConvertTotalPackages(int? value, Type targetType)
		{
			if (targetType == typeof(string))
			{
				if (!value.HasValue)
					return null;

				// A missing package count gives null above; otherwise 1200 is rendered as "1,200"
				// under an en-US culture.
				return value.Value.ToString(TotalPackagesFormat, CultureService.Instance.CurrentCulture);
			}

			throw new ArgumentException(string.Format("The target type {0} is not supported", targetType), nameof(targetType));
		}
	}
}
