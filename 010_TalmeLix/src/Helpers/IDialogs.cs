namespace TalmeLix.Helpers
{
    /// <summary>
    /// Display native dialogs.
    /// </summary>
    public interface IDialogs
    {
        /// <summary>
        /// Display a date picker dialog.
        /// </summary>
        /// <param name="config">The dialog configuration.</param>
        void OpenDatePickerDialog(DatePromptConfig config);
    }
}
