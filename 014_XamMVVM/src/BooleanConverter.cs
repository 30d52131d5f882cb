/*
 * Maps a bool binding value to one of two strings given at construction, for image-source, string
 * or color targets; any other target type throws, and converting back is not supported.
 */
using System;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM {
    [Preserve(AllMembers = true)]
    public class BooleanConverter : IValueConverter {
        public BooleanConverter() {
        }

        public BooleanConverter(string trueResult, string falseResult) {
            TrueResult = trueResult;
            FalseResult = falseResult;
        }

        public string TrueResult { get; private set; }
        public string FalseResult { get; private set; }

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) {
            if (targetType == typeof(FileImageSource) ||
                targetType == typeof(ImageSource) ||
                targetType == typeof(string) ||
                targetType == typeof(Color)) {
                // The cast unboxes directly, so the value must be a boxed bool. With the default
                // constructor both results are null.
                return ((bool)value) ? TrueResult : FalseResult;
            }

            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
