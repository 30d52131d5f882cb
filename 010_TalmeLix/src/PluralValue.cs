using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalmeLix
{
    /// <summary>
    /// Defines plural values.
    /// </summary>
    public class PluralValue<T> : IPluralValue where T : struct
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PluralValue{T}" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="formatted">The formatted value.</param>
        public PluralValue(T value, string formatted)
        {
            // Formatted is stored as given and is never derived from Value, so the two can
            // disagree.
            Value = value;
            Formatted = formatted;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public T Value { get; private set; }

        /// <summary>
        /// Gets the formatted value, that includes the unit of measure.
        /// </summary>
        public string Formatted { get; private set; }

        /// <summary>
        /// Gets the value represented as a <see cref="double"/>.
        /// </summary>
        /// <returns></returns>
        public double GetNumber()
        {
            // Only double and int are supported. Any other T, such as long or decimal, throws
            // InvalidCastException even though the constraint allows it.
            return Value switch
            {
                double d => d,
                int i => i,
                _ => throw new InvalidCastException()
            };
        }
    }
}
