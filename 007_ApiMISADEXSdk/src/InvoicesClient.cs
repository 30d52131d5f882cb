/*
 * Wraps the API's v1 invoice endpoints as asynchronous GET calls built on BaseClient. Each public
 * method first checks that BaseAddress is set and, for paged calls, that the page arguments are in
 * range. It then returns a task from a local async function that builds the URI with
 * FluentUriBuilder and passes it, with the caller's authentication function and cancellation
 * token, to the inherited GetAsync. Callers either share the lazily created Default instance or
 * construct their own around an HttpClient they supply.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Api.Common.Sdk;
using Api.MISADEX.Sdk.Models.Invoices;

namespace Api.MISADEX.Sdk
{
	public sealed class InvoicesClient : BaseClient
	{
		/// <summary>
		/// Leading path segment of every request built here, so changing it moves all five
		/// endpoints at once.
		/// </summary>
		private const string Version = "v1";

		/// <summary>
		/// Backing field for Default, which stays null until Default is first read.
		/// </summary>
		private static InvoicesClient instance;

		private InvoicesClient() { }

		public InvoicesClient(HttpClient httpClient)
			: base(httpClient)
		{
		}

		public static InvoicesClient Default
		{
			get
			{
				if (instance == null)
				{
					// The exchange only replaces a null field, so if two threads race both may
					// construct an instance, but only the first one stored is kept and returned to
					// every caller.
					Interlocked.CompareExchange(ref instance, new InvoicesClient(), null);
				}

				return instance;
			}
		}

		// GET: v1/invoices
		public Task<PagedList<InvoiceSummary>> GetInvoicesAsync(WithAuthenticationFunction func, CancellationToken cancellationToken,
			int pageNumber = 1, int pageSize = 10, IEnumerable<IFilter> filters = null, IEnumerable<ISortCriteria> sortBy = null)
		{
			// These checks run before the local async function is created, so a missing base
			// address or a bad page argument throws directly from the call rather than inside the
			// returned task.
			if (BaseAddress == null)
			{
				throw new InvalidOperationException("No Api base address specified in the SDK");
			}

			// Page size must be from 1 to 50 inclusive, so a value of 0 or 51 throws here.
			if (pageSize < 1 || pageSize > 50)
			{
				throw new ArgumentOutOfRangeException(nameof(pageSize), "Pagesize must be between 1 and 50.");
			}

			if (pageNumber < 1)
			{
				throw new ArgumentOutOfRangeException(nameof(pageNumber), "Pagenumber must be 1 or greater.");
			}

			async Task<PagedList<InvoiceSummary>> GetInvoices()
			{
				// With pageNumber 2 and pageSize 10, the request targets v1/invoices with those
				// two query parameters, followed by any filter and sort parameters.
				var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
					.AppendPath(Version, "invoices")
					.AddQueryParameter("pageNumber", pageNumber)
					.AddQueryParameter("pageSize", pageSize)
					.AddQueryParameters(filters)
					.AddQueryParameters(sortBy);

				return await GetAsync<PagedList<InvoiceSummary>>(builder, func, cancellationToken);
			}

			return GetInvoices();
		}

		// GET: v1/invoices/{id}
		public Task<Invoice> GetInvoiceAsync(WithAuthenticationFunction func, CancellationToken cancellationToken, long id)
		{
			if (BaseAddress == null)
			{
				throw new InvalidOperationException("No Api base address specified in the SDK");
			}

			async Task<Invoice> GetInvoice()
			{
				var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
					.AppendPath(Version, "invoices")
					.AppendPath(id);

				return await GetAsync<Invoice>(builder, func, cancellationToken);
			}

			return GetInvoice();
		}

		// GET: v1/invoices/{id}/lines
		public Task<PagedList<InvoiceLineSummary>> GetInvoiceLinesAsync(WithAuthenticationFunction func, CancellationToken cancellationToken,
			long id, int pageNumber = 1, int pageSize = 10)
		{
			if (BaseAddress == null)
			{
				throw new InvalidOperationException("No Api base address specified in the SDK");
			}

			if (pageSize < 1 || pageSize > 50)
			{
				throw new ArgumentOutOfRangeException(nameof(pageSize), "Pagesize must be between 1 and 50.");
			}

			if (pageNumber < 1)
			{
				throw new ArgumentOutOfRangeException(nameof(pageNumber), "Pagenumber must be 1 or greater.");
			}

			async Task<PagedList<InvoiceLineSummary>> GetInvoiceLines()
			{
				// For id 42 the path becomes v1/invoices/42/lines before the paging parameters are
				// added.
				var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
					.AppendPath(Version, "invoices")
					.AppendPath(id)
					.AppendPath("lines")
					.AddQueryParameter("pageNumber", pageNumber)
					.AddQueryParameter("pageSize", pageSize);

				return await GetAsync<PagedList<InvoiceLineSummary>>(builder, func, cancellationToken);
			}

			return GetInvoiceLines();
		}

		// GET: v1/invoices/currencies
		public Task<IEnumerable<Currency>> GetCurrenciesAsync(WithAuthenticationFunction func, CancellationToken cancellationToken)
		{
			if (BaseAddress == null)
			{
				throw new InvalidOperationException("No Api base address specified in the SDK");
			}

			async Task<IEnumerable<Currency>> GetCurrencies()
			{
				var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
					.AppendPath(Version, "invoices", "currencies");

				// The response is read as a List<Currency> and returned through the
				// IEnumerable<Currency> result type.
				return await GetAsync<List<Currency>>(builder, func, cancellationToken);
			}

			return GetCurrencies();
		}

		// GET: v1/invoices/statuscount
		public Task<IEnumerable<CountPerInvoiceStatus>> GetInvoiceStatusCountsAsync(WithAuthenticationFunction func, CancellationToken cancellationToken,
			IEnumerable<IFilter> filters = null)
		{
			if (BaseAddress == null)
			{
				throw new InvalidOperationException("No Api base address specified in the SDK");
			}

			async Task<IEnumerable<CountPerInvoiceStatus>> GetInvoiceStatusCounts()
			{
				var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
					.AppendPath(Version, "invoices", "statuscount")
					.AddQueryParameters(filters);

				return await GetAsync<List<CountPerInvoiceStatus>>(builder, func, cancellationToken);
			}

			return GetInvoiceStatusCounts();
		}
	}
}
