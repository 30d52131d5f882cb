using System;
using System.Globalization;
using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// True for null or the default of a value type; Inverse turns it into "is set".
    /// </summary>
    [Preserve(AllMembers = true)]
    public class IsDefault2BooleanConverter : IValueConverter
    {
        public IsDefault2BooleanConverter(bool inverse)
        {
            Inverse = inverse;
        }

        public bool Inverse { get; private set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Inverse ^ (value == null || (value.GetType().GetTypeInfo().IsValueType && value.Equals(Activator.CreateInstance(value.GetType()))));

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
