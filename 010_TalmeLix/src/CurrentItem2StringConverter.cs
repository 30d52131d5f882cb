/*
 * For a wrapped item, shows a localized label keyed by the binding parameter when the item is the
 * current one, and the wrapped item itself otherwise.
 */
using TalmeLix.Resources;
using System;
using System.Globalization;
using Xam.MVVM;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class CurrentItem2StringConverter<TItem> : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            if (value is CurrentItem<TItem> item)
            {
                if (item.IsCurrent &&
                    parameter is string selection)
                {
                    // The parameter is a resource key looked up in the app's culture, not the
                    // binding culture; an unknown key gives null.
                    var result = AppResources.ResourceManager.GetString(selection, CultureService.Instance.CurrentCulture);
                    return result;
                }

                // Returned as is, not converted to text.
                return item.Item;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
