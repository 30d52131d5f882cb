/*
 * Runs a value through an ordered list of converters, with each output feeding the next. The
 * converters are supplied as XAML content through the Converters collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM {
    [ContentProperty(nameof(Converters))]
    [Preserve(AllMembers = true)]
    public class ChainConverter : IValueConverter {
        private readonly ValueConverterCollection _converters = new ValueConverterCollection();

        public ValueConverterCollection Converters => _converters;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Aggregate is seeded with the input, so an empty list returns the value unchanged.
            // Every converter receives the same targetType and parameter.
            return Converters.Aggregate(value, (current, converter) => converter.Convert(current, targetType, parameter, culture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            // The list is walked in reverse, so the last converter applied is the first one
            // undone.
            return Converters.Reverse().Aggregate(value, (current, converter) => converter.ConvertBack(current, targetType, parameter, culture));
        }
    }

    public sealed class ValueConverterCollection : Collection<IValueConverter> { }
}
