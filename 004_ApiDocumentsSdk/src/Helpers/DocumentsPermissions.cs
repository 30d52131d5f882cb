namespace Api.Documents.Sdk.Helpers
{
    /// <summary>
    /// Contains all permissions of the documents API.
    /// </summary>
    public static class DocumentsPermissions
    {
        /// <summary>
        /// Refers to the permission to read documents.
        /// </summary>
        public const string DocumentsRead = "documents.read";

        /// <summary>
        /// Refers to the permission to write documents.
        /// </summary>
        public const string DocumentsWrite = "documents.write";

    }
}
