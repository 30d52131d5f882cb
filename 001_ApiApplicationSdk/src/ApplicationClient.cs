/*
 * Sends versioned REST requests that read, create, replace and delete named shared states
 * belonging to an application. Each public method first validates its arguments and throws
 * synchronously, then returns the task of a local async function. That function builds the request
 * URI from BaseAddress, Version and the names, and hands it, with the caller's authentication
 * function and cancellation token, to an inherited GetAsync, PostAsync, PutAsync or DeleteAsync.
 * Default lazily creates one process-wide instance through the private constructor. Other
 * instances come from the public constructor with a caller-supplied HttpClient.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Api.Common.Sdk;
using Api.Common.Sdk.Helpers;

namespace Api.Application.Sdk
{
    public sealed class ApplicationClient : BaseClient
    {
        /// <summary>
        /// Version is the first path segment of every URI built here, so changing it moves all five
        /// operations to another API version together.
        /// </summary>
        private const string Version = "v1";

        /// <summary>
        /// Backing field for Default; it stays null until Default is first read, and after that it
        /// keeps the instance that won the first store.
        /// </summary>
        private static ApplicationClient instance = null;

        /// <summary>
        /// The parameterless constructor is reachable only through Default, so outside code must
        /// supply an HttpClient to get its own instance.
        /// </summary>
        private ApplicationClient()
        {
        }

        /// <summary>
        /// Instances built here are separate from the one held by Default and share nothing with it
        /// but the class.
        /// </summary>
        public ApplicationClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public static ApplicationClient Default
        {
            get
            {
                if (instance == null)
                {
                    // CompareExchange stores the new client only if the field is still null. Two
                    // threads racing here may each construct a client, but only the first one
                    // stored is kept, and every caller reads back that same instance.
                    Interlocked.CompareExchange(ref instance, new ApplicationClient(), null);
                }

                return instance;
            }
        }

        /// <summary>
        /// Gets a shared state within an application
        /// </summary>
        /// <typeparam name="TItem"></typeparam>
        /// <param name="func"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="applicationName"></param>
        /// <param name="sharedStateName"></param>
        /// <returns></returns>
        public Task<JsonWrapper<TItem>> GetSharedState<TItem>(WithAuthenticationFunction func, CancellationToken cancellationToken, string applicationName, string sharedStateName)
        {
            // The public method is not async, so these checks throw at call time, before a Task
            // exists, instead of surfacing later when the task is awaited. Whitespace-only names
            // are rejected just like null or empty ones.
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(applicationName))
            {
                throw new InvalidOperationException("No application specified");
            }

            if (string.IsNullOrWhiteSpace(sharedStateName))
            {
                throw new InvalidOperationException("No shared state name specified");
            }

            // The returned task comes from the local function, which captures the validated
            // arguments and does the awaiting.
            return GetSharedStateAsync();

            async Task<JsonWrapper<TItem>> GetSharedStateAsync()
            {
                // For example, applicationName "orders" and sharedStateName "cart" give the
                // segments v1, applications, orders, sharedstates, cart after BaseAddress. The
                // names are passed to AppendPath exactly as received.
                var requestUri = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(new[] {Version, "applications", applicationName, "sharedstates", sharedStateName});

                // The inherited GetAsync receives the target type JsonWrapper<TItem> together with
                // the authentication function.
                var item = await GetAsync<JsonWrapper<TItem>>(requestUri, func, cancellationToken);
                return item;
            }
        }

        /// <summary>
        /// Adds a shared state to an application
        /// </summary>
        /// <typeparam name="TItem"></typeparam>
        /// <param name="func"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="applicationName"></param>
        /// <param name="sharedStateName"></param>
        /// <param name="sharedStateValue"></param>
        /// <returns></returns>
        public Task<bool> AddSharedStates<TItem>(WithAuthenticationFunction func, CancellationToken cancellationToken, string applicationName, string sharedStateName, JsonWrapper<TItem> sharedStateValue)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(applicationName))
            {
                throw new InvalidOperationException("No application specified");
            }

            if (string.IsNullOrWhiteSpace(sharedStateName))
            {
                throw new InvalidOperationException("No shared state name specified");
            }

            // Only a null wrapper is rejected here; whatever the wrapper holds is passed through
            // without being checked.
            if (sharedStateValue == null)
            {
                throw new InvalidOperationException("No shared state value specified");
            }

            return AddSharedStatesAsync();

            async Task<bool> AddSharedStatesAsync()
            {
                // This URI is identical to the one GetSharedState builds, so creating and reading
                // a state address the same resource.
                var requestUri = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(new[] { Version, "applications", applicationName, "sharedstates", sharedStateName });

                // The boolean result is whatever the inherited PostAsync reports for this request.
                return await PostAsync(requestUri, func, sharedStateValue, cancellationToken);
            }
        }

        /// <summary>
        /// Updates a shared state within an application
        /// </summary>
        /// <typeparam name="TItem"></typeparam>
        /// <param name="func"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="applicationName"></param>
        /// <param name="sharedStateName"></param>
        /// <param name="sharedStateValue"></param>
        /// <returns></returns>
        public Task<bool> UpdateSharedStates<TItem>(WithAuthenticationFunction func, CancellationToken cancellationToken, string applicationName, string sharedStateName, JsonWrapper<TItem> sharedStateValue)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(applicationName))
            {
                throw new InvalidOperationException("No application specified");
            }

            if (string.IsNullOrWhiteSpace(sharedStateName))
            {
                throw new InvalidOperationException("No shared state name specified");
            }

            if (sharedStateValue == null)
            {
                throw new InvalidOperationException("No shared state value specified");
            }

            return UpdateSharedStatesAsync();

            async Task<bool> UpdateSharedStatesAsync()
            {
                var requestUri = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(new[] { Version, "applications", applicationName, "sharedstates", sharedStateName });

                // This method differs from AddSharedStates only in calling PutAsync instead of
                // PostAsync; the validation and the URI are the same.
                return await PutAsync(requestUri, func, sharedStateValue, cancellationToken);
            }
        }

        /// <summary>
        /// Removes all shared states
        /// </summary>
        /// <param name="func"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="applicationName"></param>
        /// <returns></returns>
        public Task<bool> DeleteAllSharedStates(WithAuthenticationFunction func, CancellationToken cancellationToken, string applicationName)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // No shared state name is needed here, because the request targets the whole
            // collection.
            if (string.IsNullOrWhiteSpace(applicationName))
            {
                throw new InvalidOperationException("No application specified");
            }

            return DeleteAllSharedStatesAsync();

            async Task<bool> DeleteAllSharedStatesAsync()
            {
                // The path ends at the sharedstates collection with no name segment, so this one
                // request addresses every shared state of the application at once.
                var requestUri = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(new[] { Version, "applications", applicationName, "sharedstates" });

                return await DeleteAsync(requestUri, func, cancellationToken);
            }
        }

        /// <summary>
        /// Removes a shared state from an application
        /// </summary>
        /// <param name="func"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="applicationName"></param>
        /// <param name="sharedStateName"></param>
        /// <returns></returns>
        public Task<bool> DeleteSharedState(WithAuthenticationFunction func, CancellationToken cancellationToken, string applicationName, string sharedStateName)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(applicationName))
            {
                throw new InvalidOperationException("No application specified");
            }

            if (string.IsNullOrWhiteSpace(sharedStateName))
            {
                throw new InvalidOperationException("No shared state name specified");
            }

            return DeleteSharedStateAsync();

            async Task<bool> DeleteSharedStateAsync()
            {
                var requestUri = FluentUriBuilder.WithBaseUri(BaseAddress)
                    .AppendPath(new[] { Version, "applications", applicationName, "sharedstates", sharedStateName });

                // The request is sent to the same single-state URI used by the get and update
                // calls, through DeleteAsync.
                return await DeleteAsync(requestUri, func, cancellationToken);
            }
        }
    }
}
