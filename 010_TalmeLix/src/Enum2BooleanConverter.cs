/*
 * Compares a bound enum value with an enum name given as the binding parameter. It turns the
 * match, optionally inverted, into a bool, a localized string or an image name.
 */
using TalmeLix.Resources;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class Enum2BooleanConverter<TEnum> : IValueConverter
        where TEnum : struct
    {
        public Enum2BooleanConverter()
        { }

        public Enum2BooleanConverter(bool inverse)
        {
            Inverse = inverse;
        }

        public Enum2BooleanConverter(string trueResult, string falseResult)
        {
            TrueResult = trueResult;
            FalseResult = falseResult;
        }

        public string TrueResult { get; private set; }

        public string FalseResult { get; private set; }

        public bool Inverse { get; private set; }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Inverse flips the match by xor. With Inverse false, a value of Active and a
            // parameter of "Active" give true; with Inverse true, the same input gives false.
            var result = Inverse; // xor
            // Equals compares boxed values, so a value must be a TEnum to match; a defined integer
            // never equals the parsed enum. Enum.IsDefined throws for a value of a different enum
            // type.
            var equal = value != null &&
                        parameter is string enumValue &&
                        Enum.IsDefined(typeof(TEnum), value) &&
                        Enum.TryParse(enumValue, out TEnum enumBaseValue)
                ? Equals(value, enumBaseValue)
                : false;
            var auxResult = result ^ equal;

            if (targetType == typeof(bool))
            {
                return auxResult;
            }

            if (targetType == typeof(string))
            {
                return Convert2String(auxResult);
            }

            if (targetType == typeof(FileImageSource) ||
                targetType == typeof(ImageSource))
            {
                // The two strings are returned unchanged for the image source to resolve.
                return auxResult
                    ? TrueResult
                    : FalseResult;
            }

            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private string Convert2String(bool value)
        {
            // TrueResult and FalseResult are resource keys here; constructors that do not take
            // them leave them null, which gives null text.
            var result = value ? TrueResult : FalseResult;
            if (!string.IsNullOrEmpty(result))
            {
                return AppResources.ResourceManager.GetString(result, CultureService.Instance.CurrentCulture);
            }

            return null;
        }
    }
}
