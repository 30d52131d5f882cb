using Api.Common.Sdk;
using Api.Notifications.Sdk.Models;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Api.Notifications.Sdk
{
    /// <summary>
    /// Talks to version v1 of the notifications endpoints. Every call needs a base address and a
    /// function that supplies the auth token.
    /// </summary>
    public sealed class NotificationsClient : BaseClient
    {
        private const string Version = "v1";

        private NotificationsClient() { }
        public NotificationsClient(HttpClient httpClient) : base(httpClient)
        {}

        private static NotificationsClient instance;
        public static NotificationsClient Default
        {
            get
            {
                if (instance == null)
                {
                    // Lazy singleton. If two threads race, only one instance is kept and the other
                    // is discarded, so Default always returns the same object.
                    Interlocked.CompareExchange(ref instance, new NotificationsClient(), null);
                }
                return instance;
            }
        }

        /// <summary>
        ///     Gets a paged summary list of notifications
        /// </summary>
        /// <param name="pageNumber">page number that starts with 1 for the first page</param>
        /// <param name="pageSize">amount of records per page</param>
        /// <param name="func">function that will be invoked to retrieve auth token</param>
        /// <param name="filters">Filters to get notifications</param>
        /// <param name="sortBy">Sorting to get notifications</param>
        /// <param name="cancellationToken">cancellation token</param>
        /// <returns>A list of notifications summaries</returns>
        public Task<PagedList<NotificationSummary>> GetNotificationsAsync(WithAuthenticationFunction func,
            CancellationToken cancellationToken, int pageNumber = 1, int pageSize = 10,IEnumerable<IFilter> filters = null,
            IEnumerable<ISortCriteria> sortBy = null)
        {
            // These checks run before the local async function is started, so bad arguments throw
            // straight to the caller instead of surfacing inside the returned task.
            if (BaseAddress == null)
            {
                throw new System.InvalidOperationException("No Api base address specified in the SDK");
            }
            // Rejects sizes below zero and above 50.
            if (pageSize < 0 || pageSize > 50)
            {
                throw new System.ArgumentOutOfRangeException(nameof(pageSize), "Pagesize must be between 1 and 50.");
            }
            if (pageNumber <= 0)
                throw new System.ArgumentOutOfRangeException(nameof(pageNumber), "Pagenumber must be 1 or greater.");

            return GetNotificationsInternalAsync();

            async Task<PagedList<NotificationSummary>> GetNotificationsInternalAsync()
            {
                // Builds a URL such as base/v1/notifications?pageNumber=2&pageSize=10, followed by
                // any filter and sort parameters. A null filters or sortBy is passed through to
                // the builder as given.
                var uriBuilder = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(Version, "notifications")
                    .AddQueryParameter("pageNumber", pageNumber)
                    .AddQueryParameter("pageSize", pageSize)
                    .AddQueryParameters(filters)
                    .AddQueryParameters(sortBy);

                return await GetAsync<PagedList<NotificationSummary>>(uriBuilder, func, cancellationToken);
            }
        }

        /// <summary>
        ///     Add a notification
        /// </summary>
        /// <param name="func">function that will be invoked to retrieve auth token</param>
        /// <param name="cancellationToken">cancellation token</param>
        /// <param name="notification">notification</param>
        /// <returns>task result is true (success) or false (failure)</returns>
        public Task<bool> AddNotificationAsync(WithAuthenticationFunction func, 
            CancellationToken cancellationToken, Notification notification)
        {
            if (BaseAddress == null)
            {
                throw new System.InvalidOperationException("No Api base address specified in the SDK");
            }

            // Returning the local function's task keeps the base address check synchronous, in the
            // same way as the get methods.
            return AddNotificationInternalAsync();

            async Task<bool> AddNotificationInternalAsync()
            {
                var uriBuilder = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(Version, "notifications");

                // The result is the boolean reported by PostAsync, not the created notification.
                return await PostAsync(uriBuilder, func, notification, cancellationToken);
            }
        }

        /// <summary>
        ///     Get a notification
        /// </summary>
        /// <param name="func">function that will be invoked to retrieve auth token</param>
        /// <param name="cancellationToken">cancellation token</param>
        /// <param name="id">id that identifies the notification</param>
        /// <returns>a complete notification</returns>
        public Task<Notification> GetNotificationAsync(WithAuthenticationFunction func, 
            CancellationToken cancellationToken, long id)
        {
            if (BaseAddress == null)
            {
                throw new System.InvalidOperationException("No Api base address specified in the SDK");
            }

            return GetNotificationInternalAsync();

            async Task<Notification> GetNotificationInternalAsync()
            {
                // The id becomes its own path segment, for example base/v1/notifications/42.
                var uriBuilder = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(Version, "notifications")
                    .AppendPath(id);

                return await GetAsync<Notification>(uriBuilder, func, cancellationToken);
            }
        }

        /// <summary>
        ///     Gets the count of notifications that match the filters
        /// </summary>
        /// <param name="func">function that will be invoked to retrieve auth token</param>
        /// <param name="cancellationToken">cancellation token</param>
        /// <param name="filters">filters to specify the type of notifications that should be counted</param>
        /// <returns>a Task with a result that describes the count of notifications</returns>
        public Task<CountNotifications> GetNotificationCountAsync(WithAuthenticationFunction func,
            CancellationToken cancellationToken, IEnumerable<IFilter> filters = null)
        {
            if (BaseAddress == null)
            {
                throw new System.InvalidOperationException("No Api base address specified in the SDK");
            }

            return GetNotificationCountInternalAsync();

            async Task<CountNotifications> GetNotificationCountInternalAsync()
            {
                // Counting uses the same filters as listing but takes no paging or sorting. The
                // URL path ends in notifications/count.
                var uriBuilder = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(Version, "notifications", "count")
                    .AddQueryParameters(filters);

                return await GetAsync<CountNotifications>(uriBuilder, func, cancellationToken);
            }
        }

        /// <summary>
        ///     Delete a notifications
        /// </summary>
        /// <param name="func">function that will be invoked to retrieve auth token</param>
        /// <param name="cancellationToken">cancellation token</param>
        /// <param name="id">id of the notification</param>
        /// <returns>true (success) or false (failure)</returns>
        public Task<bool> DeleteNotificationAsync(WithAuthenticationFunction func,
            CancellationToken cancellationToken, long id)
        {
            if (BaseAddress == null)
            {
                throw new System.InvalidOperationException("No Api base address specified in the SDK");
            }

            return DeleteNotificationInternalAsync();

            async Task<bool> DeleteNotificationInternalAsync()
            {
                // Uses the same URL shape as fetching a single notification; only the HTTP method
                // differs.
                var uriBuilder = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(Version, "notifications")
                    .AppendPath(id);

                return await DeleteAsync(uriBuilder, func, cancellationToken);
            }
        }

        /// <summary>
        ///     Updates a notification
        /// </summary>
        /// <param name="func">function that will be invoked to retrieve auth token</param>
        /// <param name="ct">cancellation token</param>
        /// <param name="id">identifies the notification</param>
        /// <param name="notification">notification</param>
        /// <returns>true (success) or false (failure)</returns>
        public async Task<bool> UpdateNotificationAsync(WithAuthenticationFunction func, CancellationToken ct, 
            long id, object notification)
        {
            if (BaseAddress == null)
            {
                throw new System.InvalidOperationException("No Api base address specified in the SDK");
            }
            var uriBuilder = FluentUriBuilder.WithBaseUri(BaseAddress)
                .AppendPath(Version, "notifications")
                .AppendPath(id);

            // The HTTP method is chosen by GetUpdateMethod from the type of the notification
            // argument, which is declared as object so it can accept more than a full
            // Notification.
            var updatesucceeded = await SendAsync(uriBuilder, GetUpdateMethod<Notification>(notification), func, notification, ct);

            return updatesucceeded;
        }
    }
}
