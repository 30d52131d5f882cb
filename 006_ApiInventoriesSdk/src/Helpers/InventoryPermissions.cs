/*
 * Defines the two string constants naming the inventory read and write permissions.
 */
namespace Api.Inventories.Sdk.Helpers
{
    public static class InventoryPermissions
    {
        /// <summary>
        /// As const values these are compiled into callers, so changing them requires rebuilding
        /// those callers.
        /// </summary>
        public const string Read = "inventories.read";
        public const string Write = "inventories.write";
    }

}
