/*
 * Holds the users API permission names as compile-time string constants.
 */
namespace Api.Users.Sdk.Helpers
{
    public static class UsersPermissions
    {
        public const string UsersRead = "users.read";
        public const string UsersWrite = "users.write";
        public const string Impersonate = "impersonate";
    }
}
