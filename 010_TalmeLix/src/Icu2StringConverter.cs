using System;
using System.Globalization;
using Xamarin.Forms;

namespace TalmeLix
{
    /// <summary>
    /// A type to convert some ICU source type to string type.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class Icu2StringConverter : IValueConverter
    {
        /// <summary>
        /// A describing type for the source value.
        /// </summary>
        public enum IcuValueType
        {
            /// <summary>
            /// An integer value.
            /// </summary>
            Integer = 0,
        }

        /// <summary>
        /// Set only through the constructor; the parameterless constructor leaves Key null.
        /// </summary>
        protected string Key { get; private set; }
        protected IcuValueType ValueType { get; private set; } = IcuValueType.Integer;

        /// <summary>
        /// Initializes a new instance of the <see cref="Icu2StringConverter"/> class.
        /// </summary>
        public Icu2StringConverter() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Icu2StringConverter"/> class.
        /// </summary>
        /// <param name="key">The key to use when constructing an ICU string.</param>
        /// <param name="valueType">A <see cref="IcuValueType"/>.</param>
        public Icu2StringConverter(string key, string valueType)
        {
            Key = key;
            // The type name must match a member exactly, for example "Integer"; anything else
            // throws.
            if (!Enum.IsDefined(typeof(IcuValueType), valueType) || !Enum.TryParse(valueType, out IcuValueType icuType))
            {
                throw new ArgumentOutOfRangeException(nameof(valueType));
            }
            ValueType = icuType;
        }

        /// <summary>
        /// Converts a source value to target value
        /// </summary>
        /// <param name="value">The value coming from the source.</param>
        /// <param name="targetType">Requested type of the coversion result.</param>
        /// <param name="parameter">Should be a template string expected for the ICU conversion.</param>
        /// <param name="culture">Current culture info.</param>
        /// <exception cref="ArgumentException"><paramref name="targetType"/> is not valid</exception>
        /// <returns>Converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            // The binding parameter carries the ICU template; without one the result is null.
            if (parameter is string template)
            {
                return Convert(value, template);
            }
            return default(string);
        }

        /// <summary>
        ///  Converts a target value back to source value
        /// </summary>
        /// <param name="value">The target value.</param>
        /// <param name="targetType">The source value's type.</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="culture">Current culture info.</param>
        /// <exception cref="NotSupportedException">From current, there is no way to convert the <paramref name="value"/> to its source.</exception>
        /// <returns>Source value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private string Convert(object value, string name)
        {
            switch (ValueType)
            {
                case IcuValueType.Integer:
                {
                    // The cast throws if the bound value is null or not a boxed int.
                    var count = (int)value;
                    // The count drives plural selection, while the text shows it grouped with no
                    // decimals, for example 1234 as "1,234" in English.
                    var target = new PluralValue<int>(count, ConverterHelper.Convert2IntegerString(count, "N0"));
                    return ConverterHelper.Convert2ICUString(name, (Key, (object)target));
                }
            }
            return default(string);
        }
    }
}
