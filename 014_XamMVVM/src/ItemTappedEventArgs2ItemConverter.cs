/*
 * Takes the item out of a ListView's ItemTapped event arguments, so a bound command gets the item
 * itself. Any other value gives null, and converting back throws.
 */
using System;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// Gives the tapped item of an ItemTapped event.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ItemTappedEventArgs2ItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => (value as ItemTappedEventArgs)?.Item;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
