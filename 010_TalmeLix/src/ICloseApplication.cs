namespace TalmeLix {
    /// <summary>
    /// Interface for close application.
    /// </summary>
    public interface ICloseApplication {
        /// <summary>
        /// Close the app.
        /// </summary>
        void Close();
    }
}
