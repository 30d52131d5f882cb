using Api.Common.Sdk;
using Api.Inventories.Sdk.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Api.Inventories.Sdk
{
    /// <summary>
    /// Inventories Api HTTP Client for simple consumption of inventories related services
    /// </summary>
    public sealed class InventoriesClient : BaseClient
    {
        /// <summary>
        /// The version of the inventories API that this client supports
        /// </summary>
        private const string Version = "v1";
        /// <summary>
        /// The singleton instance of the inventories client
        /// </summary>
        private static InventoriesClient instance;
        /// <summary>
        /// This constructor is private and is used only by Default. It passes no HttpClient to the
        /// base.
        /// </summary>
        private InventoriesClient()
        {

        }

        /// <summary>
        /// Use this constructor to supply your own HttpClient instead of relying on the shared
        /// Default instance.
        /// </summary>
        public InventoriesClient(HttpClient httpClient) : base(httpClient)
        {
        }

        /// <summary>
        /// Gets the singleton instance of the inventories client
        /// </summary>
        public static InventoriesClient Default
        {
            get
            {
                if (instance == null)
                {
                    // Several threads can see null at once and each build a client.
                    // CompareExchange stores only the first one, so every caller gets the same
                    // instance and the extra ones are dropped.
                    Interlocked.CompareExchange(ref instance, new InventoriesClient(), null);
                }
                // This re-reads the field rather than returning the locally built client, so a
                // thread that lost the race returns the instance that won.
                return instance;
            }
        }

        /// <summary>
        /// Gets a paged list of inventories (containers and pallets) available to the selected party
        /// </summary>
        /// <param name="func">Function that takes an access token string and returns an authenticated request with said token attached.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="pageNumber">Page to fetch</param>
        /// <param name="pageSize">Amount of inventories to fetch per page</param>
        /// <param name="filters">Filters to apply</param>
        /// <param name="sortBy">Sort criteria to apply, in order of precedence</param>
        /// <returns>A paged list of inventories</returns>
        public Task<PagedList<InventorySummary>> GetInventoriesAsync(WithAuthenticationFunction func, CancellationToken cancellationToken, int pageNumber = 1, int pageSize = 10, IEnumerable<IFilter> filters = null, IEnumerable<ISortCriteria> sortBy = null)
        {
            // A client made with the parameterless constructor, as Default is, may have no base
            // address. This check turns that case into a clear error before any URI is built.
            if (BaseAddress == null)
                throw new InvalidOperationException("No Api base address specified in the SDK");
            // Out-of-range page sizes are rejected here, so the server never receives a page size
            // above 50 or below zero.
            if (pageSize < 0 || pageSize > 50)
                throw new ArgumentOutOfRangeException(nameof(pageSize), "Pagesize must be between 1 and 50.");
            // Pages are numbered from 1, so page 1 with size 10 covers items 1 to 10 and page 3
            // covers items 21 to 30.
            if (pageNumber <= 0)
                throw new ArgumentOutOfRangeException(nameof(pageNumber), "Pagenumber must be 1 or greater.");
            // The checks above run in this non-async method, so bad arguments throw at the call
            // itself. If they were inside the async local function, the error would only surface
            // when the returned task is awaited.
            return FetchAsync();

            // The local function captures the arguments already checked above. The URI is built
            // and the request sent only once the caller holds the task.
            async Task<PagedList<InventorySummary>> FetchAsync()
            {
                // The path segments are appended in order, giving "v1/inventories" under the base
                // address. Paging comes first, then any filters and sort criteria. Null filters or
                // sortBy are passed through to the builder as they stand.
                var uri = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(Version, "inventories")
                    .AddQueryParameter("pageNumber", pageNumber)
                    .AddQueryParameter("pageSize", pageSize)
                    .AddQueryParameters(filters)
                    .AddQueryParameters(sortBy);
                return await GetAsync<PagedList<InventorySummary>>(uri, func, cancellationToken);
            }
        }

        /// <summary>
        /// Gets a specific inventory by its id
        /// </summary>
        /// <param name="func">Function that takes an access token string and returns an authenticated request with said token attached.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="id">Id of the inventory to fetch.</param>
        /// <returns>The inventory matching the given id</returns>
        public Task<Inventory> GetInventoryAsync(WithAuthenticationFunction func, CancellationToken cancellationToken, long id)
        {
            if (BaseAddress == null)
                throw new InvalidOperationException("No Api base address specified in the SDK");
            return FetchAsync();

            async Task<Inventory> FetchAsync()
            {
                // The id becomes its own path segment, for example id 42 gives
                // "v1/inventories/42".
                var uri = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(Version, "inventories")
                    .AppendPath(id);
                return await GetAsync<Inventory>(uri, func, cancellationToken);
            }
        }

        /// <summary>
        /// Gets a paged list of lots contained by a given inventory
        /// </summary>
        /// <param name="func">Function that takes an access token string and returns an authenticated request with said token attached.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="id">Id of the inventory to fetch lots from.</param>
        /// <param name="pageNumber">Page to fetch</param>
        /// <param name="pageSize">Amount of items to fetch per page</param>
        /// <returns>A paged list of lots found in the inventory with the given id</returns>
        public Task<PagedList<LotSummary>> GetInventoryLotsAsync(WithAuthenticationFunction func, CancellationToken cancellationToken, long id, int pageNumber = 1, int pageSize = 10)
        {
            if (BaseAddress == null)
                throw new InvalidOperationException("No Api base address specified in the SDK");
            return FetchAsync();

            async Task<PagedList<LotSummary>> FetchAsync()
            {
                // This method does no page checks, so pageNumber and pageSize reach the query
                // string exactly as given.
                var uri = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(Version, "inventories")
                    .AppendPath(id)
                    .AppendPath("lots")
                    .AddQueryParameter("pageNumber", pageNumber)
                    .AddQueryParameter("pageSize", pageSize);
                return await GetAsync<PagedList<LotSummary>>(uri, func, cancellationToken);
            }
        }

        /// <summary>
        /// Fetches a paged list of all parties holding an inventory
        /// </summary>
        /// <param name="func">Function that takes an access token string and returns an authenticated request with said token attached.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="id">Id of the inventory to fetch parties for.</param>
        /// <param name="pageNumber">Page to fetch</param>
        /// <param name="pageSize">Amount of items to fetch per page</param>
        /// <returns>A paged list of parties holding the inventory with the given id</returns>
        public Task<PagedList<PartySummary>> GetInventoryPartiesAsync(WithAuthenticationFunction func, CancellationToken cancellationToken, long id, int pageNumber = 1, int pageSize = 10)
        {
            if (BaseAddress == null)
                throw new InvalidOperationException("No Api base address specified in the SDK");
            return FetchAsync();

            async Task<PagedList<PartySummary>> FetchAsync()
            {
                // The path is "v1/inventories/{id}/parties", scoped to one inventory. The overload
                // without an id uses "v1/inventories/parties" instead.
                var uri = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(Version, "inventories")
                    .AppendPath(id)
                    .AppendPath("parties")
                    .AddQueryParameter("pageNumber", pageNumber)
                    .AddQueryParameter("pageSize", pageSize);
                return await GetAsync<PagedList<PartySummary>>(uri, func, cancellationToken);
            }
        }

        /// <summary>
        /// Fetches a list of accessible inventory parties.
        /// </summary>
        /// <param name="func">Function that takes an access token string and returns an authenticated request with said token attached.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="filters">Filters to apply for this fetch.</param>
        /// <returns>A list of inventory parties</returns>
        public Task<List<PartyInfo>> GetInventoryPartiesAsync(WithAuthenticationFunction func, CancellationToken cancellationToken, IEnumerable<IFilter> filters = null)
        {
            if (BaseAddress == null)
                throw new InvalidOperationException("No Api base address specified in the SDK");
            return FetchAsync();

            async Task<List<PartyInfo>> FetchAsync()
            {
                // "parties" comes directly after "inventories" with no id segment. The result is a
                // plain list, not a PagedList, so it has no page parameters.
                var uri = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(Version, "inventories")
                    .AppendPath("parties")
                    .AddQueryParameters(filters);
                return await GetAsync<List<PartyInfo>>(uri, func, cancellationToken);
            }
        }

        /// <summary>
        /// Fetches a paged list of shipments being received in to the inventory
        /// </summary>
        /// <param name="func">Function that takes an access token string and returns an authenticated request with said token attached.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="id">Id of the inventory to fetch the incoming shipments of.</param>
        /// <param name="pageNumber">Page to fetch</param>
        /// <param name="pageSize">Amount of items to fetch per page</param>
        /// <param name="sortBy">Sort criteria to apply, in order of precedence</param>
        /// <returns>A paged list of incoming shipments to the inventory with the given id</returns>
        public Task<PagedList<ShipmentInSummary>> GetInventoryShipmentsInAsync(WithAuthenticationFunction func, CancellationToken cancellationToken, long id, int pageNumber = 1, int pageSize = 10, IEnumerable<ISortCriteria> sortBy = null)
        {
            if (BaseAddress == null)
                throw new InvalidOperationException("No Api base address specified in the SDK");
            // These checks are the same as in GetInventoriesAsync. Keep the limits in step if the
            // server's page limits change.
            if (pageSize < 0 || pageSize > 50)
                throw new ArgumentOutOfRangeException(nameof(pageSize), "Pagesize must be between 1 and 50.");
            if (pageNumber <= 0)
                throw new ArgumentOutOfRangeException(nameof(pageNumber), "Pagenumber must be 1 or greater.");
            return FetchAsync();

            async Task<PagedList<ShipmentInSummary>> FetchAsync()
            {
                // Incoming and outgoing shipments share the "shipments" path and differ only in
                // the "direction" query value. This method always sends "in".
                var uri = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(Version, "inventories")
                    .AppendPath(id)
                    .AppendPath("shipments")
                    .AddQueryParameter("direction", "in")
                    .AddQueryParameter("pageNumber", pageNumber)
                    .AddQueryParameter("pageSize", pageSize)
                    .AddQueryParameters(sortBy);
                return await GetAsync<PagedList<ShipmentInSummary>>(uri, func, cancellationToken);
            }
        }

        /// <summary>
        /// Fetches a paged list of shipments being sent out from the inventory
        /// </summary>
        /// <param name="func">Function that takes an access token string and returns an authenticated request with said token attached.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="id">Id of the inventory to fetch the outgoing shipments from.</param>
        /// <param name="pageNumber">Page to fetch</param>
        /// <param name="pageSize">Amount of items to fetch per page</param>
        /// <param name="sortBy">Sort criteria to apply, in order of precedence</param>
        /// <returns>A paged list of outgoing shipments from the inventory with the given id</returns>
        public Task<PagedList<ShipmentOutSummary>> GetInventoryShipmentsOutAsync(WithAuthenticationFunction func, CancellationToken cancellationToken, long id, int pageNumber = 1, int pageSize = 10, IEnumerable<ISortCriteria> sortBy = null)
        {
            if (BaseAddress == null)
                throw new InvalidOperationException("No Api base address specified in the SDK");
            if (pageSize < 0 || pageSize > 50)
                throw new ArgumentOutOfRangeException(nameof(pageSize), "Pagesize must be between 1 and 50.");
            if (pageNumber <= 0)
                throw new ArgumentOutOfRangeException(nameof(pageNumber), "Pagenumber must be 1 or greater.");
            return FetchAsync();

            async Task<PagedList<ShipmentOutSummary>> FetchAsync()
            {
                // This mirrors the incoming query but always sends "direction=out". The result
                // type ShipmentOutSummary must match what the server returns for that direction.
                var uri = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(Version, "inventories")
                    .AppendPath(id)
                    .AppendPath("shipments")
                    .AddQueryParameter("direction", "out")
                    .AddQueryParameter("pageNumber", pageNumber)
                    .AddQueryParameter("pageSize", pageSize)
                    .AddQueryParameters(sortBy);
                return await GetAsync<PagedList<ShipmentOutSummary>>(uri, func, cancellationToken);
            }
        }
    }
}
