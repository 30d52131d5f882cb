namespace TalmeLix
{
    /// <summary>
    /// Specify the implementation for a custom Navigation Bar color in page renderer.
    /// </summary>
    public interface IStatusBar
    {
        /// <summary>
        /// Set the background color of the Navigation Bar in the specified page renderer.
        /// </summary>
        /// <param name="hexColor">The color to set in Hex.</param>
        void SetColor(string hexColor);
    }
}
