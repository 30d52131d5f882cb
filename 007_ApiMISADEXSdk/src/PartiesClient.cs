/*
 * Wraps the parties endpoints of an HTTP API. Each public method checks the base address and its
 * arguments at once, then returns a local async function that builds the request path under the
 * version segment and calls the inherited GetAsync with the caller's authentication function and
 * cancellation token. Instances come from a shared, lazily created default or from a
 * caller-supplied HttpClient.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;
using Api.Common.Sdk;
using Api.MISADEX.Sdk.Models.Parties;

namespace Api.MISADEX.Sdk
{
    public sealed class PartiesClient : BaseClient
    {
        /// <summary>
        /// Leading path segment for every request, so each URI starts with base/v1/parties.
        /// </summary>
        private const string Version = "v1";

        private static PartiesClient instance;

        private PartiesClient()
        {
        }

        public PartiesClient(System.Net.Http.HttpClient httpClient) : base(httpClient)
        {
        }
        public static PartiesClient Default
        {
            get
            {
                if (instance == null)
                {
                    // If two threads race here, only the first instance created is stored; the
                    // other is discarded and both return the stored one.
                    Interlocked.CompareExchange(ref instance, new PartiesClient(), null);
                }
                return instance;
            }
        }

        public Task<Party> GetPartyAsync(WithAuthenticationFunction func, CancellationToken cancellationToken, int id)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }
            // Zero is accepted; only negative ids are rejected.
            if (id < 0)
            {
                throw new ArgumentOutOfRangeException("id", "Invalid party id");
            }

            // The checks above run synchronously, so bad input throws on the call itself rather
            // than inside the returned task.
            return GetPartyInternalAsync();

            async Task<Party> GetPartyInternalAsync()
            {
                var uriBuilder = FluentUriBuilder
                    .WithBaseUri(BaseAddress)
                    .AppendPath(Version, "parties")
                    .AppendPath(id);
                return await GetAsync<Party>(uriBuilder, func, cancellationToken);
            }
        }

        public Task<AddressTypes> GetShipmentPickupAddressesAsync(WithAuthenticationFunction func, CancellationToken cancellationToken, long id, AddressTypeEnum [] taskTypes)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            return GetShipmentPickupAddressesInternalAsync();

            async Task<AddressTypes> GetShipmentPickupAddressesInternalAsync()
            {
                // For id 42 the path becomes base/v1/parties/42/address, followed by the taskTypes
                // query parameter.
                var uriBuilder = FluentUriBuilder
                    .WithBaseUri(BaseAddress)
                    .AppendPath(Version, "parties")
                    .AppendPath(id)
                    .AppendPath("address")
                    .AddQueryParameter("taskTypes", taskTypes?.ToList())
                    ;
                return await GetAsync<AddressTypes>(uriBuilder, func, cancellationToken);
            }
        }
    }
}
