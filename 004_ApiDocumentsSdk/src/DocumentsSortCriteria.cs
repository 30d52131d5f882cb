/*
 * Factory methods for documents sort criteria. Each one gives SortBy a field name, the chosen
 * SortOrder and that field's ascending and descending values. The results are passed as sortBy to
 * DocumentsClient.GetDocumentsAsync.
 */
using Api.Common.Sdk;

namespace Api.Documents.Sdk
{
	/// <summary>
	/// Provides a set of static properties and methods for creating Api SortCriteria for GET of Documents.
	/// </summary>
	public sealed class DocumentsSortCriteria
	{
		public const string DocumentTypeCode = "documentTypeCode";
		public const string User = "user";
		public const string CreationDate = "creationDate";

		public const string DocumentTypeCode_Ascending = "documentTypeCode_ascending";
		public const string DocumentTypeCode_Descending = "documentTypeCode_descending";
		public const string User_Ascending = "user_ascending";
		public const string User_Descending = "user_descending";
		public const string CreationDate_Ascending = "creationDate_ascending";
		public const string CreationDate_Descending = "creationDate_descending";

		/// <summary>
		/// The private constructor means the class is used only through its static members.
		/// </summary>
		private DocumentsSortCriteria()
		{
		}

		/// <summary>
		/// Sorts on the documentTypeCode field.
		/// </summary>
		public static ISortCriteria ForProductCode(SortOrder order, string description = null) => new SortBy(DocumentTypeCode, order, DocumentTypeCode_Ascending, DocumentTypeCode_Descending, description);

		public static ISortCriteria ForUser(SortOrder order, string description = null) => new SortBy(User, order, User_Ascending, User_Descending, description);

		/// <summary>
		/// This is the only factory with a default order: Descending when the caller omits it.
		/// </summary>
		public static ISortCriteria ForCreationDate(SortOrder order = SortOrder.Descending, string description = null) => new SortBy(CreationDate, order, CreationDate_Ascending, CreationDate_Descending, description);
	}
}
