/*
 * Formats an int into localized text chosen by whether it is zero, using two AppResources keys
 * given to the constructor.
 */
using System;
using System.Globalization;
using TalmeLix.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class Number2ResourceConverter : IValueConverter
    {
        public Number2ResourceConverter()
        {
        }

        public Number2ResourceConverter(string zero, string other)
        {
            ZeroResult = zero;
            OtherResult = other;
        }

        /// <summary>
        /// This holds a resource key, not display text, and the looked-up string may hold a {0}
        /// placeholder; the parameterless constructor leaves both keys null.
        /// </summary>
        public string ZeroResult { get; private set; }

        public string OtherResult { get; private set; }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            // The value is unboxed, so it must be an int; a null, long or double throws. Example:
            // 0 uses ZeroResult formatted with 0, and 3 uses OtherResult formatted with 3.
            int number = (int)value;
            if (number == 0)
            {
                return string.Format(AppResources.ResourceManager.GetString(ZeroResult, CultureService.Instance.CurrentCulture), 0);
            }
            return string.Format(AppResources.ResourceManager.GetString(OtherResult, CultureService.Instance.CurrentCulture), number);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
