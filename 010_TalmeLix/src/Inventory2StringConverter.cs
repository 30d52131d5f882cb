using System;
using System.Globalization;
using Api.Inventories.Sdk.Models;
using Xamarin.Forms;

namespace TalmeLix
{
    /// <summary>
    /// Convert an <see cref="Inventory" /> type to a string.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class Inventory2StringConverter : IValueConverter
    {
        /// <summary>
        /// A describing type for the conversion to execute.
        /// </summary>
        public enum TargetType
        {
            /// <summary>
            /// Indicates the total stock.
            /// </summary>
            Quantity,

            /// <summary>
            /// Indicates the available stock.
            /// </summary>
            QuantityAvailable,

            /// <summary>
            /// Indicates the ordered off stock.
            /// </summary>
            QuantityOrderedOut,

            /// <summary>
            /// Indicates the ordered in stock.
            /// </summary>
            QuantityOrderedIn
        }

        /// <summary>
        /// Defaults to "N0", so quantities show grouped with no decimals unless a format is given
        /// in the constructor.
        /// </summary>
        public string Format { get; private set; } = "N0";
        /// <summary>
        /// Initializes a new instance of the <see cref="Inventory2StringConverter"/> class.
        /// </summary>
        public Inventory2StringConverter() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Inventory2StringConverter"/> class.
        /// </summary>
        /// <param name="format">A string format indicating how the value should be converted to target string value.</param>
        public Inventory2StringConverter(string format) : base()
        {
            Format = format;
        }
        /// <summary>
        /// Converts a source value to target value
        /// </summary>
        /// <param name="value">The value coming from the source.</param>
        /// <param name="targetType">Requested type of the coversion result.</param>
        /// <param name="parameter">Should be a member of the <see cref="TargetType" /> enum type.</param>
        /// <param name="culture">Current culture info.</param>
        /// <exception cref="ArgumentException"><paramref name="targetType"/> is not valid</exception>
        /// <returns>Converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            // The parameter must name a TargetType member exactly; otherwise, or for a
            // non-Inventory value, the result is null.
            if (value is Inventory inventory)
            {
                if (parameter is string enumString && Enum.IsDefined(typeof(TargetType), parameter))
                {
                    if (Enum.TryParse(enumString, out TargetType member))
                    {
                        switch (member)
                        {
                            case TargetType.Quantity:
                                // The formatted number and unit are joined by a space, for example
                                // "1,200 kg"; a null unit leaves a trailing space.
                                return string.Join(" ", ConverterHelper.Convert2DoubleString(inventory.Quantity, Format), inventory.QuantityUnit);
                            case TargetType.QuantityAvailable:
                                return string.Join(" ", ConverterHelper.Convert2DoubleString(inventory.QuantityAvailable, Format), inventory.QuantityUnit);
                            case TargetType.QuantityOrderedOut:
                                return string.Join(" ", ConverterHelper.Convert2DoubleString(inventory.QuantityOrderedOut, Format), inventory.QuantityUnit);
                            case TargetType.QuantityOrderedIn:
                                return string.Join(" ", ConverterHelper.Convert2DoubleString(inventory.QuantityOrderedIn, Format), inventory.QuantityUnit);
                        }
                    }
                }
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
    }
}
