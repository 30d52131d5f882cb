/*
 * Shows a distance with its unit as text, formatted as a whole number. For boolean targets it
 * reports whether any distance info is bound.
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
    public class Distance2StringConverter : IValueConverter
    {
        /// <summary>
        /// Only the initializer assigns it, so distances are always formatted with N0.
        /// </summary>
        protected string Format { get; private set; } = "N0";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var info = value as DistanceInfo;
            if (targetType == typeof(string))
            {
                return ConvertToString(info);
            }

            if (targetType == typeof(bool))
                // value.Distance could be 0 and could be false. See Wolf/414. So let us return if the value is not null.
                return info != null;

            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private string ConvertToString(DistanceInfo value)
        {
            // If either part is missing, the result is an empty string rather than a half-built
            // label.
            if (value == null ||
                value.Unit == null ||
                value.Distance == null)
            {
                return string.Empty;
            }

            // Both Distance and Unit are present here.
            var distanceValue = (double)value.Distance.Value;
            var distance = ConverterHelper.Convert2DoubleString(distanceValue, Format);

            switch (value.Unit.Value)
            {
                case Api.Common.Sdk.Models.DistanceUnitCode.SMI:
                    // Statute miles go through a plural-aware ICU message that receives both the
                    // raw number and its formatted text.
                    return ConverterHelper.Convert2ICUString("label_mile", ("miles", new PluralValue<double>(distanceValue, distance)));
                // Any other unit code is labelled kilometers by a plain space join, without
                // pluralization.
                default:
                    return distance + " " + InvariantResources.distance_kilometers;
            }
        }
    }
}
