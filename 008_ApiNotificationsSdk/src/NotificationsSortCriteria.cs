/*
 * Sealed, memberless class; its private constructor blocks any outside instantiation.
 */
namespace Api.Notifications.Sdk
{
    public sealed class NotificationsSortCriteria
    {
        private NotificationsSortCriteria() {}
    }
}
