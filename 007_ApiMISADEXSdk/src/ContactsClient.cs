namespace Api.MISADEX.Sdk
{
    using System;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using Api.Common.Sdk;
    using Api.MISADEX.Sdk.Models.Contacts;

    /// <summary>
    /// The contacts Api client.
    /// </summary>
    public sealed class ContactsClient : BaseClient
    {
        /// <summary>
        /// Version segment placed first in every request path.
        /// </summary>
        private const string Version = "v1";
        private static ContactsClient instance;

        /// <summary>
        /// Used only by Default, so the shared instance is built without an HttpClient argument.
        /// </summary>
        private ContactsClient()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactsClient"/> class.
        /// </summary>
        /// <param name="httpClient">The http client.</param>
        public ContactsClient(HttpClient httpClient) : base(httpClient)
        {
        }

        /// <summary>
        /// Gets the instance of the contacts client.
        /// </summary>
        public static ContactsClient Default
        {
            get
            {
                if (instance == null)
                {
                    // Racing threads may each build a client, but only the first one stored is
                    // kept; the others are discarded, so every caller then sees the same instance.
                    Interlocked.CompareExchange(ref instance, new ContactsClient(), null);
                }

                return instance;
            }
        }

        /// <summary>
        /// Gets the contact by contact id async.
        /// </summary>
        /// <param name="func">A function that generates the authentication header.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="id">The contact id.</param>
        /// <returns>
        /// The task that provides the contact.
        /// </returns>
        public Task<Contact> GetContactAsync(
            WithAuthenticationFunction func,
            CancellationToken cancellationToken,
            string id)
        {
            // These checks run before the local async function is called, so a missing address or
            // bad id throws at the call itself instead of inside the returned task.
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // An id that is null, empty or only whitespace would build a request to the contact
            // collection rather than to one contact.
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentException("Invalid contact id", nameof(id));
            }

            return GetContactCoreAsync();

            async Task<Contact> GetContactCoreAsync()
            {
                // Example: with version v1 and id 42 the path appended to the base address is
                // v1/contacts/42.
                var uri = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "contacts", id);

                return await this.GetAsync<Contact>(uri, func, cancellationToken);
            }
        }
    }
}
