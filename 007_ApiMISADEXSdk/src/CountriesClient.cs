namespace Api.MISADEX.Sdk
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using Api.Common.Sdk;
    using Api.MISADEX.Sdk.Models.Country;

    /// <summary>
    /// The countries Api client.
    /// </summary>
    public sealed class CountriesClient : BaseClient
    {
        private const string Version = "v1";
        private static CountriesClient instance;

        /// <summary>
        /// Used only by Default for the shared instance.
        /// </summary>
        private CountriesClient()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CountriesClient"/> class.
        /// </summary>
        /// <param name="httpClient">The http client.</param>
        public CountriesClient(HttpClient httpClient) : base(httpClient)
        {
        }

        /// <summary>
        /// Gets the instance of the countries client.
        /// </summary>
        public static CountriesClient Default
        {
            get
            {
                if (instance == null)
                {
                    // If two threads get here together, both may build a client, but only the one
                    // stored first is kept and returned to all callers.
                    Interlocked.CompareExchange(ref instance, new CountriesClient(), null);
                }

                return instance;
            }
        }

        /// <summary>
        /// Gets the countries async.
        /// </summary>
        /// <param name="func">A function that generates the authentication header.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The task that provides the list of countries.
        /// </returns>
        public Task<IEnumerable<Country>> GetCountriesAsync(
            WithAuthenticationFunction func,
            CancellationToken cancellationToken)
        {
            // Checked before the async function starts, so a missing address throws synchronously
            // when called rather than faulting the returned task.
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            return GetCountriesCoreAsync();

            async Task<IEnumerable<Country>> GetCountriesCoreAsync()
            {
                // Example: with version v1 the path appended to the base address is v1/countries.
                var uri = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "countries");

                // The body is read as a JSON array into a list, which is returned as an
                // enumerable.
                var response = await this.GetAsync<List<Country>>(uri, func, cancellationToken);

                return response;
            }
        }
    }
}
