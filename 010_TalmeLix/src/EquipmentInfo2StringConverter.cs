/*
 * Turns an EquipmentInfo into display text or a visibility flag for data binding, with the binding
 * parameter naming which part is wanted. Convert reads the parameter first, then routes by target
 * type: string requests go to the equipment or seal-number formatter, and bool requests ask
 * whether that same part has anything to show. A value that is not an EquipmentInfo is treated as
 * null, so it yields null text or false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Api.MISADEX.Sdk.Models.Shipments;

namespace TalmeLix
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class EquipmentInfo2StringConverter : Xamarin.Forms.IValueConverter
    {
        public enum ConversionType
        {
            Equipment = 0,
            SealNumber = 1,
        }

        /// <summary>
        /// Only string and bool targets are handled; any other target type throws, so the binding
        /// must request one of them.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var conversionType = GetConversionType(parameter);
            if (targetType == typeof(string))
            {
                return Convert2String(value as EquipmentInfo, conversionType);
            }
            if (targetType == typeof(bool))
            {
                return Convert2Boolean(value as EquipmentInfo, conversionType);
            }
            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private object Convert2String(EquipmentInfo value, ConversionType conversionType)
        {
            if (value == null)
            {
                return default(string);
            }

            switch (conversionType)
            {
                case ConversionType.Equipment: return ConvertEquipment(value);
                case ConversionType.SealNumber: return ConvertSealNumber(value);
                default: return default(string);
            }
        }

        /// <summary>
        /// Number and type are joined with " | " and fitting codes follow the type; e.g. Number
        /// "N1", Type "T1" with Insulation and Flexitank gives "N1 | T1 INS FLX", while an empty
        /// Type returns just "N1".
        /// </summary>
        private object ConvertEquipment(EquipmentInfo value)
        {
            if (string.IsNullOrEmpty(value.Type)) return value.Number;
            if (string.IsNullOrEmpty(value.Number)) return $"{value.Type} {ConvertFittings(value.Fittings)}";
            return $"{value.Number} | {value.Type} {ConvertFittings(value.Fittings)}";
        }

        /// <summary>
        /// Only the first seal number is shown; a null or empty list gives null.
        /// </summary>
        private object ConvertSealNumber(EquipmentInfo value)
        {
            return value?.SealNumbers?.FirstOrDefault();
        }

        private object ConvertFittings(IEnumerable<EquipmentFitting> value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var result = new StringBuilder();
            foreach (var item in value)
            {
                // Fittings other than these two add nothing, and a repeated fitting is appended
                // once per occurrence.
                if (item == EquipmentFitting.Insulation)
                {
                    result.Append("INS ");
                }
                else if (item == EquipmentFitting.Flexitank)
                {
                    result.Append("FLX ");
                }
            }
            // Trim drops the space left after the last code; an empty or unmatched list gives an
            // empty string.
            return result.ToString().Trim();
        }

        private object Convert2Boolean(EquipmentInfo value, ConversionType conversionType)
        {
            switch (conversionType)
            {
                case ConversionType.Equipment:
                    {
                        // True when either part is non-empty, which are the cases where
                        // ConvertEquipment produces some text.
                        return !string.IsNullOrEmpty(value?.Number) || !string.IsNullOrEmpty(value?.Type);
                    }
                case ConversionType.SealNumber:
                    {
                        return value != null && value.SealNumbers != null && value.SealNumbers.Any();
                    }
                default: return false;
            }
        }

        private ConversionType GetConversionType(object parameter)
        {
            // Enum.IsDefined on a string matches member names exactly and case-sensitively, so
            // "SealNumber" is accepted while "sealnumber" or "1" fall back to Equipment.
            if (parameter is string enumString && Enum.IsDefined(typeof(ConversionType), parameter))
            {
                if (Enum.TryParse(enumString, out ConversionType enumValue))
                {
                    return enumValue;
                }
            }
            return ConversionType.Equipment;
        }
    }
}
