/*
 * Picks an arrival date for a shipment location, preferring the actual date over the estimated
 * one. It returns the date formatted, its localized description, or a fallback label, and a
 * boolean target reports whether that text is non-empty.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Shipments;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    
    public class LocationSummary2ArrivalDateConverter : IValueConverter
    {
        public enum ReturnType
        {
            Value,
            Description
        }

        public LocationSummary2ArrivalDateConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(string))
            {
                return ConvertToString(value as LocationSummary, parameter);
            }
            if (targetType == typeof(bool))
            {
                var item = value as LocationSummary;
                // Because a missing date yields the unknown-timeline label, the flag is false only
                // for a non-location value or when the produced text itself is empty.
                return item != null && !string.IsNullOrEmpty(ConvertToString(item, parameter));
            }

            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private string ConvertToString(LocationSummary item, object parameter)
        {
            if (item == null)
            {
                return string.Empty;
            }

            // Starts with no description and no date, so when neither an actual nor an estimated
            // date exists, the unknown label below is returned.
            var arrivalDate = (description: string.Empty, date: default(DateTime?));
            if (item.ArrivalDates?.ActualDate != null)
            {
                arrivalDate = (Resources.AppResources.label_actual_arrivaldate, item.ArrivalDates.ActualDate);
            }
            else if (item.ArrivalDates?.EstimatedDate != null)
            {
                arrivalDate = (Resources.AppResources.label_estimated_arrivaldate, item.ArrivalDates.EstimatedDate);
            }

            if (arrivalDate.date == null)
            {
                return Resources.AppResources.value_shipmentdetail_timeline_unknown;
            }

            // Only a ReturnType value selects the description.
            if (parameter is ReturnType returnType && returnType == ReturnType.Description)
            {
                return arrivalDate.description;
            }
            // A string parameter is used as the date format, so the text "Description" is passed
            // as a format rather than matched to the enum; ReturnType.Value, or no parameter,
            // falls through to the "M" format.
            if (parameter is string parameterValue)
            {
                return ConverterHelper.Convert2DateTimeString(arrivalDate.date.Value, parameterValue);
            }

            return ConverterHelper.Convert2DateTimeString(arrivalDate.date.Value, "M");
        }
    }
}
