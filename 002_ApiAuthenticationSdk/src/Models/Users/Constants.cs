/*
 * Holds a shared default application name as a read-only static field.
 */
namespace Api.Authentication.Sdk.Models.Users
{
	public static class Constants
	{
        public static readonly string DefaultApplicationName = "talmelix";
	}
}
