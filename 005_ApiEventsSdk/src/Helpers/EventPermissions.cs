/*
 * Two string constants naming the event read and write permissions.
 */
namespace Api.Events.Sdk.Helpers
{
	public static class EventPermissions
	{
		public const string Read = "events.read";
		public const string Write = "events.write";
	}
}
