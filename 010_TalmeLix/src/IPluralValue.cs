namespace TalmeLix {
    /// <summary>
    /// Interface to convert value to a plural translated string.
    /// </summary>
    public interface IPluralValue {
        /// <summary>
        /// Get the formatted plural string with the current value and locale.
        /// </summary>
        string Formatted { get; }

        /// <summary>
        /// Get the value as double.
        /// </summary>
        /// <returns>The value as double.</returns>
        double GetNumber();
    }
}
