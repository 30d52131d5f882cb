/*
 * Declares dotted resource.action strings as shared constants: read and write for shipments and
 * invoices, and read only for events.
 */
namespace Api.MISADEX.Sdk.Helpers
{
    public static class MisadexPermissions
    {
        public const string ShipmentsRead = "shipments.read";
        public const string ShipmentsWrite = "shipments.write";
        public const string InvoicesRead = "invoices.read";
        public const string InvoicesWrite = "invoices.write";
        public const string EventsRead = "events.read";
    }
}
