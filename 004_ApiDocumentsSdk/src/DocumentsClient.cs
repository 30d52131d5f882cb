/*
 * Sends GET requests to version v2 of the documents API for paged document listings,
 * single-document metadata and raw document content. Each public method checks that BaseAddress is
 * set and that its arguments are valid, then returns a local async function that builds the URL
 * and calls the base class's GetAsync or GetStreamAsync. Paths grow from v2/documents to
 * v2/documents/{ticket} and then to v2/documents/{ticket}/content. The caller's authentication
 * function and cancellation token go unchanged to every request.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Api.Common.Sdk;
using Api.Documents.Sdk.Models;

namespace Api.Documents.Sdk
{
	public sealed class DocumentsClient : BaseClient
	{
		private const string Version = "v2";

		private static DocumentsClient instance;

		private DocumentsClient()
			: base()
		{
		}

		public DocumentsClient(HttpClient httpClient)
			: base(httpClient)
		{
		}

		/// <summary>
		/// Built with the parameterless base constructor, unlike ApiClient.DocumentsGenerated,
		/// which passes its shared HttpClient. A thread that loses the CompareExchange race throws
		/// its own new instance away.
		/// </summary>
		public static DocumentsClient Default
		{
			get
			{
				if (instance == null)
					Interlocked.CompareExchange(ref instance, new DocumentsClient(), null);

				return instance;
			}
		}

		/// <summary>
		/// The checks run before the local async function starts. So a missing BaseAddress or an
		/// out-of-range argument throws straight from this call instead of faulting the task it
		/// returns.
		/// </summary>
		public Task<PagedList<DocumentSummary>> GetDocumentsAsync(WithAuthenticationFunction func, CancellationToken cancellationToken, int pageNumber = 1, int pageSize = 10, IEnumerable<IFilter> filters = null, IEnumerable<ISortCriteria> sortBy = null)
		{
			// Check preconditions
			if (BaseAddress == null)
				throw new InvalidOperationException("No Api base address specified in the SDK");

			// Check Parameters
			if (pageSize < 0 || pageSize > 50)
				throw new ArgumentOutOfRangeException(nameof(pageSize), "Pagesize must be between 1 and 50.");

			if (pageNumber < 0)
				throw new ArgumentOutOfRangeException(nameof(pageNumber), "Pagenumber must be 1 or greater.");

			return GetDocumentsInternalAsync();

			// The paging parameters come first, then whatever query parameters each filter and
			// sort criterion adds, when any are given.
			async Task<PagedList<DocumentSummary>> GetDocumentsInternalAsync()
			{
				// Perform the actual call
				var url = FluentUriBuilder.WithBaseUri(BaseAddress)
					.AppendPath(Version, "documents")
					.AddQueryParameter("pageNumber", pageNumber)
					.AddQueryParameter("pageSize", pageSize)
					.AddQueryParameters(filters)
					.AddQueryParameters(sortBy);

				return await GetAsync<PagedList<DocumentSummary>>((Uri)url, func, cancellationToken);
			}
		}

		/// <summary>
		/// An empty or null ticket is rejected before any URL is built.
		/// </summary>
		public Task<MetaData> GetDocumentAsync(WithAuthenticationFunction func, CancellationToken cancellationToken, string ticket)
		{
			// Check preconditions
			if (BaseAddress == null)
				throw new InvalidOperationException("No Api base address specified in the SDK");

			// Check Parameters
			if (String.IsNullOrEmpty(ticket))
				throw new ArgumentOutOfRangeException(nameof(ticket), "Ticket cannot be null");

			return GetDocumentInternalAsync();

			async Task<MetaData> GetDocumentInternalAsync()
			{
				// Perform the actual call
				var url = FluentUriBuilder.WithBaseUri(BaseAddress)
					.AppendPath(Version, "documents", ticket);

				return await GetAsync<MetaData>((Uri)url, func, cancellationToken);
			}
		}

		public Task<byte[]> GetDocumentContentAsync(WithAuthenticationFunction func, CancellationToken cancellationToken, string ticket)
		{
			// Check preconditions
			if (BaseAddress == null)
				throw new InvalidOperationException("No Api base address specified in the SDK");

			// Check Parameters
			if (String.IsNullOrEmpty(ticket))
				throw new ArgumentOutOfRangeException(nameof(ticket), "Ticket cannot be null");

			return GetDocumentContentInternalAsync();

			// Content is one path segment below the metadata URL, so requesting ticket "abc" reads
			// v2/documents/abc/content.
			async Task<byte[]> GetDocumentContentInternalAsync()
			{
				// Perform the actual call
				var url = FluentUriBuilder.WithBaseUri(BaseAddress)
					.AppendPath(Version, "documents", ticket)
					.AppendPath("content");

				return await GetStreamAsync((Uri)url, func, cancellationToken);
			}
		}
	}
}
