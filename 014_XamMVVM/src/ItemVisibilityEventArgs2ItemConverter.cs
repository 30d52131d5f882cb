/*
 * Takes the item out of item-visibility event arguments, as raised by a ListView's ItemAppearing
 * event, so a bound command gets the item itself. Any other value gives null, and converting back
 * throws.
 */
using System;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// Gives the appearing item of an ItemAppearing event.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ItemVisibilityEventArgs2ItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => (value as ItemVisibilityEventArgs)?.Item;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
