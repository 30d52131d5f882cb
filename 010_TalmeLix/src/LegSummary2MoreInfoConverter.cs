/*
 * Derives three views of one shipment leg, chosen by target type: a caption string, a flag for
 * whether SelreVel handles the leg, and a color from application resources when it does.
 * Convert2Color reuses Convert2Boolean, so the flag and the color agree.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Shipments;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    
    public class LegSummary2MoreInfoConverter : IValueConverter
    {
        public LegSummary2MoreInfoConverter()
        {
        }

        /// <summary>
        /// TrueResult is the resource key looked up for the color; the parameterless constructor
        /// leaves it null.
        /// </summary>
        public LegSummary2MoreInfoConverter(string trueResult)
        {
            TrueResult = trueResult;
        }

        /// <summary>
        /// Specify the Resource Name.
        /// </summary>
        public string TrueResult { get; private set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value passes this cast and each helper handles it, but a value of another
            // type throws InvalidCastException before the target type is checked.
            var item = (LegSummary)value;
            if (targetType == typeof(string))
            {
                return Convert2String(item);
            }

            if (targetType == typeof(bool))
            {
                return Convert2Boolean(item);
            }

            if (targetType == typeof(Color))
            {
                return Convert2Color(item);
            }

            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private object Convert2String(LegSummary value)
        {
            if (value == null)
            {
                return null;
            }

            // Order matters: legs handled by another party get the not-involved label even when
            // they are maritime with a vessel name.
            if (value.HandledBy != HandledBy.SelreVel)
            {
                return Resources.AppResources.label_shipment_notinvolved;
            }

            if (value.Modality == Modality.Maritime && !string.IsNullOrEmpty(value.Vessel?.Name))
            {
                return value.Vessel.Name;
            }

            return Resources.AppResources.label_shipment_moreinfo;
        }

        private bool Convert2Boolean(LegSummary value)
        {
            return value != null && value.HandledBy == HandledBy.SelreVel;
        }

        private object Convert2Color(LegSummary value)
        {
            // When the key is not found in the application resources, or the leg is not handled by
            // SelreVel, Color.Default is returned.
            if (Convert2Boolean(value) && Application.Current.Resources.TryGetValueDeep(TrueResult, out object result))
            {
                return result;
            }
            return Color.Default;
        }
    }
}
