/*
 * Chooses between two configured strings by a boolean. Depending on the binding's target type, it
 * resolves the chosen one as a resource string or as a color, or hands it back unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class Boolean2ResourceConverter : IValueConverter
    {
        public Boolean2ResourceConverter()
        {}

        /// <summary>
        /// Both strings are kept as given; whether they act as resource keys or color names depends
        /// on the target type requested at conversion.
        /// </summary>
        public Boolean2ResourceConverter(string trueResult, string falseResult)
        {
            TrueResult = trueResult;
            FalseResult = falseResult;
        }

        public string TrueResult { get; private set; }

        public string FalseResult { get; private set; }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(string))
            {
                // The unboxing cast throws on null or on a non-bool value, so the bound source
                // must be a bool.
                return ConverterHelper.Convert2ResourceString((bool) value ? TrueResult : FalseResult);
            }
            if (targetType == typeof(Color))
            {
                return ConverterHelper.Convert2Color((bool) value ? TrueResult : FalseResult);
            }
            if (targetType != typeof(FileImageSource) ||
                targetType != typeof(ImageSource))
            {
                return (bool) value ? TrueResult : FalseResult;
            }
            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
