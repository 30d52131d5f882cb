namespace Api.MISADEX.Sdk
{
    #region Using Directives

    using Api.Common.Sdk;
    using Api.Documents.Sdk.Models;
    using Api.MISADEX.Sdk.Models.Shipments;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    #endregion

    /// <summary>
    /// Wraps the Shipment HTTP API endpoints in a convenient .NET class that
    /// provides intellisense along with .NET model classes
    /// </summary>
    public sealed class ShipmentsClient : BaseClient
    {
        #region Private Members

        /// <summary>
        /// The first path segment of every endpoint. Changing it retargets all requests at once.
        /// </summary>
        private const string Version = "v2";
        private static ShipmentsClient instance;

        #endregion

        #region Constructors

        /// <summary>
        /// Used only by Default. It does not pass an HttpClient, so whatever BaseClient does
        /// without one applies to the shared instance.
        /// </summary>
        private ShipmentsClient()
        {
        }

        /// <summary>
        /// Callers that supply their own HttpClient get a separate instance that is independent of
        /// Default.
        /// </summary>
        public ShipmentsClient(HttpClient httpClient)
            : base(httpClient)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Retrieves a default implementation of the ShipmentsClient class.
        /// </summary>
        public static ShipmentsClient Default
        {
            // Lazy creation without a lock. Two threads can both see null and each build a
            // ShipmentsClient, but CompareExchange stores only the first one. Every caller then
            // reads the same instance and the extra one is discarded.
            get
            {
                if (instance == null)
                {
                    // CompareExchange writes only while the field is still null, so a stored
                    // instance is never replaced.
                    Interlocked.CompareExchange(ref instance, new ShipmentsClient(), null);
                }

                return instance;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a list of shipments.
        /// </summary>
        /// <param name="pageNumber">Page number to return.</param>
        /// <param name="pageSize">Size of the returned page. Must be between 1 and 50.</param>
        /// <param name="units">Unit of measure that should be used to calculate measures.</param>
        /// <param name="filters">The filters to apply to the data. Use the <see cref="Filter.On(string)"/> extension method to configure filters. Only the shipment fields Direction and Status can be used.</param>
        /// <param name="sortBy">The sort criteria to apply to the data.</param>
        /// <param name="func">The Authentication function</param>
        /// <param name="cancellationToken">Cancellation token for the asynchronous operation</param>
        public Task<PagedList<ShipmentSummary>> GetShipmentsAsync(
            BaseClient.WithAuthenticationFunction func,
            CancellationToken cancellationToken,
            int pageNumber = 1,
            int pageSize = 10,
            Units units = Units.Metric,
            IEnumerable<IFilter> filters = null,
            IEnumerable<ISortCriteria> sortBy = null)
        {
            // This check runs before the local async function is created, so a missing base
            // address throws synchronously from the call itself. The exception is not stored in
            // the returned Task, and callers see it even without awaiting.
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // Inclusive range: pageSize 1 and 50 pass, 0 and 51 throw. Like the base address
            // check, this throws when the method is called, not when it is awaited.
            if (pageSize < 1 || pageSize > 50)
            {
                throw new ArgumentOutOfRangeException(nameof(pageSize), "Pagesize must be between 1 and 50.");
            }

            // Pages are numbered from 1, so pageNumber 0 throws.
            if (pageNumber < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(pageNumber), "Pagenumber must be 1 or greater.");
            }

            // A local async function keeps the argument checks above synchronous. If the outer
            // method were async itself, these exceptions would only surface on await.
            async Task<PagedList<ShipmentSummary>> GetShipmentsInternal()
            {
                // Null filters or sortBy are passed straight to AddQueryParameters. The order of
                // the builder calls sets the order of the query parameters.
                var endpoint =
                    FluentUriBuilder.WithBaseUri(BaseAddress)
                                    .AppendPath(Version, "shipments")
                                    .AddQueryParameter("pageNumber", pageNumber)
                                    .AddQueryParameter("pageSize", pageSize)
                                    .AddQueryParameter("units", 
                                        units.ToEnumMemberAttrValue())
                                    .AddQueryParameters(filters)
                                    .AddQueryParameters(sortBy);

                var result = await this.GetAsync<PagedList<ShipmentSummary>>(endpoint, func, cancellationToken);
                
                return result;
            }

            // Returns the running task without awaiting it. Request and deserialization errors
            // come through that task.
            return GetShipmentsInternal();
        }

        /// <summary>
        /// Returns a shipment.
        /// </summary>
        /// <param name="id">The unique id of the shipment.</param>
        /// <param name="units">Unit of measure that should be used to calculate measures.</param>
        /// <param name="func">The Authentication function</param>
        /// <param name="cancellationToken">Cancellation token for the asynchronous operation</param>
        public Task<Shipment> GetShipmentAsync(
            BaseClient.WithAuthenticationFunction func,
            CancellationToken cancellationToken,
            long id,
            Units units = Units.Metric)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            async Task<Shipment> GetShipmentInternal()
            {
                var endpoint =
                    FluentUriBuilder.WithBaseUri(BaseAddress)
                                    .AppendPath(Version, "shipments")
                                    .AppendPath(id)
                                    .AddQueryParameter("units",
                                        units.ToEnumMemberAttrValue());

                var result = await this.GetAsync<Shipment>(endpoint, func, cancellationToken);

                return result;
            }

            return GetShipmentInternal();
        }

        ///<summary>
        /// Returns a list of shipments related to this shipment. Related shipments are defined according to the value of the relationship fields in the shipment object.
        ///</summary>
        ///<param name="pageNumber">Page number to return.</param>
        ///<param name="pageSize">Size of the returned page. Must be between 1 and 50.</param>
        ///<param name="units">Unit of measure that should be used to calculate measures.</param>
        ///<param name="filters">The filters to apply to the data. Use the <see cref="Filter.On(string)"/> extension method to configure filters. Only the shipment fields Direction and Status can be used.</param>
        ///<param name="func">The Authentication function</param>
        ///<param name="cancellationToken">Cancellation token for the asynchronous operation</param>
        public Task<PagedList<ShipmentSummary>> GetRelatedShipmentsAsync(
            BaseClient.WithAuthenticationFunction func,
            CancellationToken cancellationToken,
            long id,
            int pageNumber = 1,
            int pageSize = 10,
            Units units = Units.Metric,
            IEnumerable<IFilter> filters = null)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // These are the same limits as the shipment list: pageSize 1 to 50 and pageNumber at
            // least 1, checked before any request is made.
            if (pageSize < 1 || pageSize > 50)
            {
                throw new ArgumentOutOfRangeException(nameof(pageSize), "Pagesize must be between 1 and 50.");
            }

            if (pageNumber < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(pageNumber), "Pagenumber must be 1 or greater.");
            }

            async Task<PagedList<ShipmentSummary>> GetRelatedShipmentsInternal()
            {
                var endpoint =
                    FluentUriBuilder.WithBaseUri(BaseAddress)
                                    .AppendPath(Version, "shipments")
                                    .AppendPath(id)
                                    .AppendPath("related")
                                    .AddQueryParameter("pageNumber", pageNumber)
                                    .AddQueryParameter("pageSize", pageSize)
                                    .AddQueryParameter("units", 
                                        units.ToEnumMemberAttrValue())
                                    .AddQueryParameters(filters);

                var result = await this.GetAsync<PagedList<ShipmentSummary>>(endpoint, func, cancellationToken);

                return result;
            }

            return GetRelatedShipmentsInternal();
        }

        ///<summary>
        /// Returns a list of documents associated with a shipment.
        ///</summary>
        ///<param name="id">The unique id of the shipment.</param>
        ///<param name="pageNumber">Page number to return.</param>
        ///<param name="pageSize">Size of the returned page. Must be between 1 and 50.</param>
        ///<param name="sortBy">The sort criteria to apply to the data.</param>
        ///<param name="func">The Authentication function</param>
        ///<param name="cancellationToken">Cancellation token for the asynchronous operation</param>
        public Task<PagedList<DocumentSummary>> GetShipmentDocumentsAsync(
            BaseClient.WithAuthenticationFunction func,
            CancellationToken cancellationToken,
            long id,
            int pageNumber = 1,
            int pageSize = 10,
            IEnumerable<ISortCriteria> sortBy = null)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // Document paging is held to the same 1 to 50 page size and a page number of 1 or
            // more.
            if (pageSize < 1 || pageSize > 50)
            {
                throw new ArgumentOutOfRangeException(nameof(pageSize), "Pagesize must be between 1 and 50.");
            }

            if (pageNumber < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(pageNumber), "Pagenumber must be 1 or greater.");
            }

            async Task<PagedList<DocumentSummary>> GetShipmentDocumentsInternal()
            {
                var endpoint =
                    FluentUriBuilder.WithBaseUri(BaseAddress)
                                    .AppendPath(Version, "shipments")
                                    .AppendPath(id)
                                    .AppendPath("documents")
                                    .AddQueryParameter("pageNumber", pageNumber)
                                    .AddQueryParameter("pageSize", pageSize)
                                    .AddQueryParameters(sortBy);

                var result = await this.GetAsync<PagedList<DocumentSummary>>(endpoint, func, cancellationToken);

                return result;
            }

            return GetShipmentDocumentsInternal();
        }

        ///<summary>
        /// Returns the number of documents associated with a shipment.
        ///</summary>
        ///<param name="id">The unique id of the shipment.</param>
        ///<param name="func">The Authentication function</param>
        ///<param name="cancellationToken">Cancellation token for the asynchronous operation</param>
        public Task<CountDocuments> GetShipmentDocumentsCountAsync(
            BaseClient.WithAuthenticationFunction func,
            CancellationToken cancellationToken,
            long id)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            async Task<CountDocuments> GetShipmentDocumentsCountInternal()
            {
                var endpoint =
                    FluentUriBuilder.WithBaseUri(BaseAddress)
                                    .AppendPath(Version, "shipments")
                                    .AppendPath(id)
                                    .AppendPath("documents", "count");

                var result = await this.GetAsync<CountDocuments>(endpoint, func, cancellationToken);

                return result;
            }

            return GetShipmentDocumentsCountInternal();
        }

        ///<summary>
        /// Locations are entities the shipment is moved to / from. A location may represent a city, a country, a state, or a specific address.
        ///</summary>
        ///<param name="id">The unique id of the shipment.</param>
        ///<param name="pageNumber">Page number to return.</param>
        ///<param name="pageSize">Size of the returned page. Must be between 1 and 50.</param>
        ///<param name="units">Unit of measure that should be used to calculate measures.</param>
        ///<param name="func">The Authentication function</param>
        ///<param name="cancellationToken">Cancellation token for the asynchronous operation</param>
        public Task<PagedList<LocationSummary>> GetShipmentLocationsAsync(
            BaseClient.WithAuthenticationFunction func,
            CancellationToken cancellationToken,
            long id,
            int pageNumber = 1,
            int pageSize = 10,
            Units units = Units.Metric)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // Location paging follows the same bounds as the other list calls.
            if (pageSize < 1 || pageSize > 50)
            {
                throw new ArgumentOutOfRangeException(nameof(pageSize), "Pagesize must be between 1 and 50.");
            }

            if (pageNumber < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(pageNumber), "Pagenumber must be 1 or greater.");
            }

            async Task<PagedList<LocationSummary>> GetShipmentLocationsInternal()
            {
                var endpoint =
                    FluentUriBuilder.WithBaseUri(BaseAddress)
                                    .AppendPath(Version, "shipments")
                                    .AppendPath(id)
                                    .AppendPath("locations")
                                    .AddQueryParameter("pageNumber", pageNumber)
                                    .AddQueryParameter("pageSize", pageSize)
                                    .AddQueryParameter("units", 
                                        units.ToEnumMemberAttrValue());

                var result = await this.GetAsync<PagedList<LocationSummary>>(endpoint, func, cancellationToken);

                return result;
            }

            return GetShipmentLocationsInternal();
        }

        ///<summary>
        /// Returns a location.
        ///</summary>
        ///<param name="id">The unique id of the shipment.</param>
        ///<param name="sequenceNumber">The unique sequence number of the location within the shipment.</param>
        ///<param name="units">Unit of measure that should be used to calculate measures.</param>
        ///<param name="func">The Authentication function</param>
        ///<param name="cancellationToken">Cancellation token for the asynchronous operation</param>
        public Task<Location> GetShipmentLocationAsync(
            BaseClient.WithAuthenticationFunction func,
            CancellationToken cancellationToken,
            long id,
            int sequenceNumber,
            Units units = Units.Metric)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            async Task<Location> GetShipmentLocationInternal()
            {
                var endpoint =
                    FluentUriBuilder.WithBaseUri(BaseAddress)
                                    .AppendPath(Version, "shipments")
                                    .AppendPath(id)
                                    .AppendPath("locations")
                                    .AppendPath(sequenceNumber)
                                    .AddQueryParameter("units",
                                        units.ToEnumMemberAttrValue());

                var result = await this.GetAsync<Location>(endpoint, func, cancellationToken);

                return result;
            }

            return GetShipmentLocationInternal();
        }

        ///<summary>
        /// Returns a list of shipment contacts.
        ///</summary>
        ///<param name="id">The unique id of the shipments.</param>
        ///<param name="pageNumber">Page number to return.</param>
        ///<param name="pageSize">Size of the returned page. Must be between 1 and 50.</param>
        ///<param name="filters">The filters to apply to the data, see <see cref="Filter.On(string)"/>.</param>
        ///<param name="func">The Authentication function</param>
        ///<param name="cancellationToken">Cancellation token for the asynchronous operation</param>
        public Task<PagedList<ContactSummary>> GetShipmentContactsAsync(
            BaseClient.WithAuthenticationFunction func,
            CancellationToken cancellationToken,
            long id,
            int pageNumber = 1,
            int pageSize = 10,
            IEnumerable<IFilter> filters = null)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // Contact paging follows the same bounds. Contacts take filters but no units or sort.
            if (pageSize < 1 || pageSize > 50)
            {
                throw new ArgumentOutOfRangeException(nameof(pageSize), "Pagesize must be between 1 and 50.");
            }

            if (pageNumber < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(pageNumber), "Pagenumber must be 1 or greater.");
            }

            async Task<PagedList<ContactSummary>> GetShipmentContactsInternal()
            {
                var endpoint =
                    FluentUriBuilder.WithBaseUri(BaseAddress)
                                    .AppendPath(Version, "shipments")
                                    .AppendPath(id)
                                    .AppendPath("contacts")
                                    .AddQueryParameter("pageNumber", pageNumber)
                                    .AddQueryParameter("pageSize", pageSize)
                                    .AddQueryParameters(filters);

                var result = await this.GetAsync<PagedList<ContactSummary>>(endpoint, func, cancellationToken);

                return result;
            }

            return GetShipmentContactsInternal();
        }

        ///<summary>
        /// Returns a list of the product lines of a shipment.
        ///</summary>
        ///<param name="id">The unique id of the shipments.</param>
        ///<param name="pageNumber">Page number to return.</param>
        ///<param name="pageSize">Size of the returned page. Must be between 1 and 50.</param>
        ///<param name="func">The Authentication function</param>
        ///<param name="cancellationToken">Cancellation token for the asynchronous operation</param>
        public Task<PagedList<ProductLineSummary>> GetShipmentProductLinesAsync(
            BaseClient.WithAuthenticationFunction func,
            CancellationToken cancellationToken,
            long id,
            int pageNumber = 1,
            int pageSize = 10)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // Product line paging follows the same bounds. Only paging parameters are sent for
            // this endpoint.
            if (pageSize < 1 || pageSize > 50)
            {
                throw new ArgumentOutOfRangeException(nameof(pageSize), "Pagesize must be between 1 and 50.");
            }

            if (pageNumber < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(pageNumber), "Pagenumber must be 1 or greater.");
            }

            async Task<PagedList<ProductLineSummary>> GetShipmentProductLinesInternal()
            {
                var endpoint =
                    FluentUriBuilder.WithBaseUri(BaseAddress)
                                    .AppendPath(Version, "shipments")
                                    .AppendPath(id)
                                    .AppendPath("productlines")
                                    .AddQueryParameter("pageNumber", pageNumber)
                                    .AddQueryParameter("pageSize", pageSize);

                var result = await this.GetAsync<PagedList<ProductLineSummary>>(endpoint, func, cancellationToken);

                return result;
            }

            return GetShipmentProductLinesInternal();
        }

        ///<summary>
        /// Returns a list of shipment events.
        ///</summary>
        ///<param name="id">The unique id of the shipment.</param>
        ///<param name="pageNumber">Page number to return.</param>
        ///<param name="pageSize">Size of the returned page. Must be between 1 and 50.</param>
        ///<param name="filters">The filters to apply to the data.</param>
        ///<param name="func">The Authentication function</param>
        ///<param name="cancellationToken">Cancellation token for the asynchronous operation</param>
        public Task<PagedList<EventSummary>> GetShipmentEventsAsync(
            BaseClient.WithAuthenticationFunction func,
            CancellationToken cancellationToken,
            long id,
            int pageNumber = 1,
            int pageSize = 10,
            IEnumerable<IFilter> filters = null)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // Event paging is checked here, before the custom serializer settings are built inside
            // the local function.
            if (pageSize < 1 || pageSize > 50)
            {
                throw new ArgumentOutOfRangeException(nameof(pageSize), "Pagesize must be between 1 and 50.");
            }

            if (pageNumber < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(pageNumber), "Pagenumber must be 1 or greater.");
            }

            async Task<PagedList<EventSummary>> GetShipmentEventsInternal()
            {
                var endpoint =
                    FluentUriBuilder.WithBaseUri(BaseAddress)
                                    .AppendPath(Version, "shipments")
                                    .AppendPath(id)
                                    .AppendPath("events")
                                    .AddQueryParameter("pageNumber", pageNumber)
                                    .AddQueryParameter("pageSize", pageSize)
                                    .AddQueryParameters(filters);

                // These settings route code errors to HandleCodeDeserializationError, so an event
                // code the enum cannot hold is marked uncastable. Other endpoints deserialize with
                // default settings, so a bad value there fails the request.
                var settings = new JsonSerializerSettings
                               {
                                   Error = HandleCodeDeserializationError
                               };

                // This is the only call here that passes custom serializer settings to GetAsync.
                var result = await this.GetAsync<PagedList<EventSummary>>(endpoint, func, cancellationToken, settings);

                return result;
            }

            return GetShipmentEventsInternal();
        }

        ///<summary>
        /// Provides routing information for a shipment.
        ///</summary>
        ///<param name="id">The unique id of the shipment.</param>
        ///<param name="filters">The filters to apply to the data. Use the <see cref="Filter.On(string)"/> extension method to configure filters. Only the routing sequence number filter can be used.</param>
        ///<param name="sortBy">The sort criteria to apply to the data.</param>
        ///<param name="func">The Authentication function</param>
        ///<param name="cancellationToken">Cancellation token for the asynchronous operation</param>
        public Task<ItemList<RouteSummary>> GetShipmentRoutesAsync(
            BaseClient.WithAuthenticationFunction func,
            CancellationToken cancellationToken,
            long id,
            IEnumerable<IFilter> filters = null,
            IEnumerable<ISortCriteria> sortBy = null)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // Routes return an ItemList, so there are no page checks here; only the base
            // address is validated.
            async Task<ItemList<RouteSummary>> GetShipmentRoutesInternal()
            {
                var endpoint =
                    FluentUriBuilder.WithBaseUri(BaseAddress)
                                    .AppendPath(Version, "shipments")
                                    .AppendPath(id)
                                    .AppendPath("routes")
                                    .AddQueryParameters(filters)
                                    .AddQueryParameters(sortBy);

                var result = await this.GetAsync<ItemList<RouteSummary>>(endpoint, func, cancellationToken);

                return result;
            }

            return GetShipmentRoutesInternal();
        }

        ///<summary>
        /// Returns the list of origin countries for the shipments created by the current user.
        ///</summary>
        ///<param name="filters">The filters to apply to the data. Use the <see cref="Filter.On(string)"/> extension method to configure filters. Only filters with the Site type are supported for this query.</param>
        ///<param name="func">The Authentication function</param>
        ///<param name="cancellationToken">Cancellation token for the asynchronous operation</param>
        public Task<IEnumerable<CountrySummary>> GetShipmentCountriesAsync(
            BaseClient.WithAuthenticationFunction func,
            CancellationToken cancellationToken,
            IEnumerable<IFilter> filters = null)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            async Task<IEnumerable<CountrySummary>> GetShipmentCountriesInternal()
            {
                // There is no shipment id in this path: v2/shipments/countries.
                var endpoint =
                    FluentUriBuilder.WithBaseUri(BaseAddress)
                                    .AppendPath(Version, "shipments", "countries")
                                    .AddQueryParameters(filters);

                // The response is deserialized as a List and returned as IEnumerable, so the
                // declared return type hides the concrete list.
                var result = await this.GetAsync<List<CountrySummary>>(endpoint, func, cancellationToken);

                return result;
            }

            return GetShipmentCountriesInternal();
        }

        ///<summary>
        /// Returns a list of the legs in a multi-leg shipment.
        ///</summary>
        ///<param name="id">The unique id of the shipment.</param>
        ///<param name="fromSequenceNumber">The starting routing sequence number to return records for. You may set one or both of the From and To values.</param>
        ///<param name="toSequenceNumber">The ending routing sequence number to return records for. You may set one or both of the From and To values.</param>
        ///<param name="units">Unit of measure that should be used to calculate measures.</param>
        ///<param name="func">The Authentication function</param>
        ///<param name="cancellationToken">Cancellation token for the asynchronous operation</param>
        public Task<PagedList<LegSummary>> GetShipmentLegsAsync(
            BaseClient.WithAuthenticationFunction func,
            CancellationToken cancellationToken,
            long id,
            int? fromSequenceNumber = null,
            int? toSequenceNumber = null,
            Units units = Units.Metric)
        {
            // Legs are returned as a PagedList, but no pageNumber or pageSize is sent and no
            // paging check is made.
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // The local function name repeats the one in GetShipmentsAsync. That is allowed
            // because each local function is scoped to its own method.
            async Task<PagedList<LegSummary>> GetShipmentsInternal()
            {
                var endpoint =
                    FluentUriBuilder.WithBaseUri(BaseAddress)
                                    .AppendPath(Version, "shipments")
                                    .AppendPath(id)
                                    .AppendPath("legs")
                                    .AddQueryParameter("fromSequenceNumber", fromSequenceNumber)
                                    .AddQueryParameter("toSequenceNumber", toSequenceNumber)
                                    .AddQueryParameter("units",
                                        units.ToEnumMemberAttrValue());

                var result = await this.GetAsync<PagedList<LegSummary>>(endpoint, func, cancellationToken);

                return result;
            }

            return GetShipmentsInternal();
        }

        #endregion

        /// <summary>
        /// Newtonsoft.Json error callback for the events request. Only failures on a member named
        /// "code" are handled; any other deserialization error is left unhandled and still surfaces
        /// from the call.
        /// </summary>
        private static void HandleCodeDeserializationError(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs args)
        {
            // ErrorContext.Member is an object, so it is compared with static Equals rather than
            // ==. A string value equal to "code" matches, and a null member does not.
            if (Equals(args.ErrorContext.Member, "code"))
            {
                // unknown value, override default new EventTypeCode() behaviour and set code to `uncastable`
                var eventSummary = args.CurrentObject as EventSummary;
                // CurrentObject is the object being populated when the error occurred. When the
                // failure is inside some other type, the cast yields null and only the Handled
                // flag is set below.
                if (eventSummary != null)
                {
                    eventSummary.Code = EventTypeCode.uncastable;
                }

                // Marking the error as handled makes the serializer skip the bad value and
                // continue. One unreadable code then leaves the rest of the page intact instead of
                // failing the whole request.
                args.ErrorContext.Handled = true;
            }
        }
    }
}
