namespace TalmeLix.Models
{
    /// <summary>
    /// Specify the notification type for a wait dialog.
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// Doesn't display any notifications.
        /// </summary>
        None,
        /// <summary>
        /// Display a notification just once.
        /// </summary>
        Once,
        /// <summary>
        /// Display a notification until dialog is hidden.
        /// </summary>
        Always
    }
}
