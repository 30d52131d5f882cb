using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Api.Common.Sdk;
using Api.Common.Sdk.Helpers;
using Api.Users.Sdk.Models.Users;
using Api.Users.Sdk.Models.Users.NotificationPreferences;
using Api.Users.Sdk.Models.Users.Payloads;
using Api.Users.Sdk.Models.Users.Preferences;

namespace Api.Users.Sdk
{
    /// <summary>
    /// Typed client for the signed-in user's account endpoints; every request path starts with
    /// Version, then "users", and most then add "me" so the call targets the caller identified by
    /// the authentication function. Each public method checks BaseAddress first and then its own
    /// arguments, throwing InvalidOperationException before any request is built.
    /// </summary>
    public sealed class UserClient : BaseClient
    {
        /// <summary>
        /// First path segment of every request this client builds; changing it moves every endpoint
        /// at once.
        /// </summary>
        private const string Version = "v1";

        /// <summary>
        /// Backing field for Default; set only through Interlocked.CompareExchange.
        /// </summary>
        private static UserClient instance;

        /// <summary>Initializes a new instance of the <see cref="UserClient"/> class.</summary>
        private UserClient()
        {
        }

        /// <summary>
        /// Use this constructor to supply a configured HttpClient; Default uses the private
        /// parameterless constructor instead.
        /// </summary>
        public UserClient(HttpClient httpClient) : base(httpClient)
        {
            
        }

        /// <summary>Gets the default instance.</summary>
        public static UserClient Default
        {
            get
            {
                // The null test skips building a throwaway client on every read once the instance
                // exists; the exchange below makes the actual assignment race-free.
                if (instance == null)
                {
                    // Two threads can both see null and each build a UserClient; CompareExchange
                    // stores only the first one, and the other is dropped, so every caller gets
                    // the same instance after the first assignment.
                    Interlocked.CompareExchange(ref instance, new UserClient(), null);
                }

                // Reads the field again instead of returning the local object, so a thread that
                // lost the race returns the winner's instance and not its own discarded one.
                return instance;
            }
        }

        /// <summary>Gets the profile.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a <see cref="Profile" />. The body of the task result is the profile.
        /// If unsuccessful, returns null</para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<Profile> GetProfileAsync(WithAuthenticationFunction func, CancellationToken ct)
        {
            // BaseAddress is checked before anything else in every method, so a missing
            // configuration is reported even when the other arguments are also invalid.
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // Builds {base}/v1/users/me/profile; the same path is used for reading and updating
            // the profile.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "profile");

            var users = await GetAsync<Profile>(builder, func, ct);
            return users;
        }

        /// <summary>Updates a profile to Api.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="profile">The user profile.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a <see cref="bool"/> indicating success or failure.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> UpdateProfileAsync(WithAuthenticationFunction func, CancellationToken ct, object profile)
        {
            // Same guard as every other method: with no base address no URL can be built, so the
            // call fails before any network work.
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "profile");

            // The HTTP method comes from GetUpdateMethod for the runtime profile object, and the
            // same object is then sent as the body, so the two always describe the same payload.
            var result = await SendAsync(builder, GetUpdateMethod<Profile>(profile), func, profile, ct);
            return result;
        }

        /// <summary>Asynchronously requests a new account in the CAAS/DSA systems.</summary>
        /// <param name="func">The function.</param>
        /// <param name="request">The request.</param>
        /// <param name="ct">The ct.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return an <see cref="bool" />. The body of the task result is true or false depening on succesfulness of
        /// operation. If no request is given, returns false</para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> RequestAccountAsync(WithAuthenticationFunction func, SignUpModel request, CancellationToken ct, double timeout = 7000)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // A null request returns false without throwing, unlike most other methods here, so
            // callers cannot tell it apart from a failed request by the result alone.
            if (request == null)
            {
                return false;
            }

            // This path has no "me" segment: {base}/v1/users/requestAccount.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "requestAccount");

            var result = await PostAsync(builder, func, request, ct);
            return result;
        }

        /// <summary>Gets all the favourites.</summary>
        /// <param name="func">The authorization function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="entity">the entity (shipment, invoice, quote).</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a <see cref="ItemList{TItem}" /> collection of the favourites that were publised.
        /// If unsuccessful, returns null</para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<ItemList<Favourite>> GetFavouritesAsync(WithAuthenticationFunction func, CancellationToken ct, string application, string entity)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // Application and entity both become path segments, so blank values are rejected
            // instead of producing a shorter URL that names a different resource.
            if (string.IsNullOrWhiteSpace(application))
            {
                throw new InvalidOperationException("No application specified");
            }

            if (string.IsNullOrWhiteSpace(entity))
            {
                throw new InvalidOperationException("No Favourite entity (shipment, invoice, quote) specified");
            }

            // Example: application "app" and entity "shipment" give
            // {base}/v1/users/me/favourites/app/shipment.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "favourites", application, entity);

            var favourites = await GetAsync<ItemList<Favourite>>(builder, func, ct);
            return favourites;
        }

        /// <summary>Gets the specific favourites.</summary>
        /// <param name="func">The authorization function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="entity">the entity (shipment, invoice, quote).</param>
        /// <param name="favourite">The favourite.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a <see cref="Favourite" />.
        /// If unsuccessful, returns null</para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<Favourite> GetFavouriteAsync(WithAuthenticationFunction func, CancellationToken ct, string application, string entity, Favourite favourite)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(application))
            {
                throw new InvalidOperationException("No application specified");
            }

            if (string.IsNullOrWhiteSpace(entity))
            {
                throw new InvalidOperationException("No Favourite entity (shipment, invoice, quote) specified");
            }

            // The favourite is needed only for its ResourceId, which becomes the last path
            // segment.
            if (favourite == null)
            {
                throw new InvalidOperationException("No Favourite specified");
            }

            // The resource id is appended after application and entity, giving
            // {base}/v1/users/me/favourites/{application}/{entity}/{resourceId}.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "favourites", application, entity)
                                          .AppendPath(favourite.ResourceId);

            var favourites = await GetAsync<Favourite>(builder, func, ct);
            return favourites;
        }

        /// <summary>Add a list of favourites.</summary>
        /// <param name="func">The authorization function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="entity">the entity (shipment, invoice, quote).</param>
        /// <param name="favourites">The favourite collection.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean indicating success or failure.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> AddFavouritesAsync(WithAuthenticationFunction func, CancellationToken ct, string application, string entity, List<Favourite> favourites)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(application))
            {
                throw new InvalidOperationException("No application specified");
            }

            if (string.IsNullOrWhiteSpace(entity))
            {
                throw new InvalidOperationException("No Favourite entity (shipment, invoice, quote) specified");
            }

            // Adding posts the whole list to the same collection path that GetFavouritesAsync
            // reads from.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "favourites", application, entity);

            var result = await PostAsync(builder, func, favourites, ct);
            return result;
        }

        /// <summary>Delete all favourites for a given application.</summary>
        /// <param name="func">The authorization function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean representing if deletion was successful.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> DeleteFavouritesAsync(WithAuthenticationFunction func, CancellationToken ct, string application)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(application))
            {
                throw new InvalidOperationException("No application specified");
            }

            // Stops at the application segment, so the delete covers every entity's favourites
            // under that application, not a single entity.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "favourites", application);

            var result = await DeleteAsync(builder, func, ct);
            return result;
        }

        /// <summary>Delete single favourite, by application, entity and resource id.</summary>
        /// <param name="func">The authorization function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="entity">the entity (shipment, invoice, quote).</param>
        /// <param name="favourite">The favourite to remove.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean representing if deletion was successful.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> DeleteFavouriteAsync(WithAuthenticationFunction func, CancellationToken ct, string application, string entity, Favourite favourite)
        {
            // Checks run in path order (base address, application, entity, favourite), so the
            // first missing piece is the one reported.
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(application))
            {
                throw new InvalidOperationException("No application specified");
            }

            if (string.IsNullOrWhiteSpace(entity))
            {
                throw new InvalidOperationException("No Favourite entity (shipment, invoice, quote) specified");
            }

            if (favourite == null)
            {
                throw new InvalidOperationException("No Favourite specified");
            }

            // Same URL shape as GetFavouriteAsync; only the HTTP verb differs.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "favourites", application, entity)
                                          .AppendPath(favourite.ResourceId);

            var result = await DeleteAsync(builder, func, ct);
            return result;

        }

        /// <summary>Gets the state for a specific state by state name and application.
        /// State values should be stored as strings (Json serialised without the outer wrapper, 
        /// or as strings. If state contains structured data, Json support will have to be added.</summary>
        /// <param name="func">The authorization function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="sharedStateName">The name of the state object (column name).</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous save operation. 
        ///     The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a CollectionResponse of type JsonWrapper.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<IEnumerable<JsonWrapper<TItem>>> GetSharedStateAsync<TItem>(WithAuthenticationFunction func, CancellationToken ct, string application, string sharedStateName)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(application))
            {
                throw new InvalidOperationException("No application specified");
            }

            // The state name becomes the last path segment, so a blank name is rejected rather
            // than addressing the application-wide path that DeleteAllSharedStatesAsync uses.
            if (string.IsNullOrWhiteSpace(sharedStateName))
            {
                throw new InvalidOperationException("No shared state name specified");
            }

            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "sharedstates", application, sharedStateName);

            // Deserialised as a List but returned as IEnumerable, so callers should not rely on
            // the concrete list type.
            var items = await GetAsync<List<JsonWrapper<TItem>>>(builder, func, ct);
            return items;
        
        }

        /// <summary>Add a state for a specific state by state name and application.
        /// State values should be stored as strings (Json serialised without the outer wrapper, 
        /// or as strings. If state contains structured data, Json support will have to be added.</summary>
        /// <param name="func">The authorization function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="sharedStateName">The name of the state object (column name).</param>
        /// <param name="sharedStateValue">The value of the state object, in a collection</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous save operation. 
        ///     The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean indicating success or failure.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> AddSharedStatesAsync<TItem>(WithAuthenticationFunction func, CancellationToken ct, string application, string sharedStateName, IEnumerable<JsonWrapper<TItem>> sharedStateValue)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(application))
            {
                throw new InvalidOperationException("No application specified");
            }

            if (string.IsNullOrWhiteSpace(sharedStateName))
            {
                throw new InvalidOperationException("No shared state name specified");
            }

            // A null collection is rejected; an empty one passes these checks and is sent as is.
            if (sharedStateValue == null)
            {
                throw new InvalidOperationException("No shared state value specified");
            }

            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "sharedstates", application, sharedStateName);

            // Adding uses POST to the same path that UpdateSharedStatesAsync sends to with PUT;
            // only the verb separates the two.
            var result = await PostAsync(builder, func, sharedStateValue, ct);
            return result;
        }

        /// <summary>Update a state for a specific state by state name and application.
        /// State values should be stored as strings (Json serialised without the outer wrapper, 
        /// or as strings. If state contains structured data, Json support will have to be added.</summary>
        /// <param name="func">The authorization function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="sharedStateName">The name of the state object (column name).</param>
        /// <param name="sharedStateValue">The value of the state object, in a collection</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous save operation. 
        ///     The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean indicating success or failure.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> UpdateSharedStatesAsync<TItem>(WithAuthenticationFunction func, CancellationToken ct, string application, string sharedStateName, IEnumerable<JsonWrapper<TItem>> sharedStateValue)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(application))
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

            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "sharedstates", application, sharedStateName);

            // PUT to the same path that AddSharedStatesAsync posts to.
            var result = await PutAsync(builder, func, sharedStateValue, ct);
            return result;
        }

        /// <summary>Delete all shared states for a given application.</summary>
        /// <param name="func">The authorization function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean representing if deletion was successful.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> DeleteAllSharedStatesAsync(WithAuthenticationFunction func, CancellationToken ct, string application)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(application))
            {
                throw new InvalidOperationException("No application specified");
            }

            // Omits the state name, so this targets every shared state of the application.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "sharedstates", application);

            var result = await DeleteAsync(builder, func, ct);
            return result;
        }

        /// <summary>Delete single state, by application and stateName.</summary>
        /// <param name="func">The authorization function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="sharedStateName">The name of the state to delete.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean representing if deletion was successful.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> DeleteSharedStateAsync(WithAuthenticationFunction func, CancellationToken ct, string application, string sharedStateName)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(application))
            {
                throw new InvalidOperationException("No application specified");
            }

            if (string.IsNullOrWhiteSpace(sharedStateName))
            {
                throw new InvalidOperationException("No shared state name specified");
            }            

            // Same path as the add, update and get calls for this state, deleted with the DELETE
            // verb.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "sharedstates", application, sharedStateName);

            var result = await DeleteAsync(builder, func, ct);
            return result;

        }

        /// <summary>Asynchronously updates the password of the current user.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="password">The old and the new password.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean indicating success or failure.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined
        /// or when the old or new password is missing</exception>
        public async Task<bool> UpdatePasswordAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                     ChangePasswordModel password)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // The null-conditional makes a null model fail here as a missing old password, so no
            // separate null check on password is needed.
            if (string.IsNullOrWhiteSpace(password?.OldPassword))
            {
                throw new InvalidOperationException("No old password specified");
            }

            // Checked only after the old password, so when both are missing the error names the
            // old one.
            if (string.IsNullOrWhiteSpace(password?.NewPassword))
            {
                throw new InvalidOperationException("No new password specified");
            }


            // Converted to Uri here, unlike the other methods, which pass the builder itself to
            // the send helpers.
            var builder = (Uri)FluentUriBuilder.WithBaseUri(BaseAddress)
                                               .AppendPath(Version, "users", "me", "password");

            // The whole model, both old and new password, is sent as the PUT body.
            var successFlag = await PutAsync(builder, func, password, ct);
            return successFlag;
        }

        /// <summary>Asynchronously deletes a single preference by name. Preferences are both
        /// settings and notifications.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="preferenceName">The name of the preference - see preference class.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean .
        /// If unsuccessful, returns false </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined
        /// or when there is no valid application</exception>
        /// 
        public async Task<bool> DeletePreferenceAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                      string application, PreferenceName preferenceName)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // Only the application is validated; the preference name is an enum and always yields
            // a segment through GetDisplayName.
            if (string.IsNullOrWhiteSpace(application))
            {
                throw new InvalidOperationException("No application specified");
            }

            // The last segment is the display name of the enum value, not its identifier, so
            // renaming that display name changes the URL.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "preferences", application, preferenceName.GetDisplayName());

            var successFlag = await DeleteAsync(builder, func, ct);
            return successFlag;
        }

        /// <summary>Asynchronously deletes all preferences of an application. Preferences are both
        /// settings and notifications.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean .
        /// If unsuccessful, returns false </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined
        /// or when there is no valid application</exception>
        /// 
        public async Task<bool> DeleteAllPreferencesAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                      string application)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(application))
            {
                throw new InvalidOperationException("No application specified");
            }

            // Without a preference name the delete covers every preference of the application,
            // settings and notifications alike.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "preferences", application);

            var successFlag = await DeleteAsync(builder, func, ct);
            return successFlag;
        }


        /// <summary>Asynchronously gets mobile devices.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a <see cref="MobileDevices" />.
        /// The body of the task result is the serialized <see cref="MobileDevices" />.
        /// If unsuccessful, returns null</para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined
        /// or no valid application</exception>
        public async Task<MobileDevices> GetMobileDevicesAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                               string application)
        {
            // Validation and URL building happen in GetPreferencesAsync; this wrapper only fixes
            // the type and the preference name.
            var result = await GetPreferencesAsync<MobileDevices>(func, ct, application, PreferenceName.MobileDevices);
            return result;
        }

        /// <summary>Asynchronously gets notification preferences.</summary>
        /// <param name="func">The function.</param>   
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a <see cref="EmailNotifications" />.
        /// The body of the task result is the serialized <see cref="EmailNotifications" />.
        /// If unsuccessful, returns null</para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined
        /// or no valid application</exception>
        public async Task<EmailNotifications> GetEmailNotificationsAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                                         string application)
        {
            // Same shared helper as the other preference reads; only the type and name differ.
            var result = await GetPreferencesAsync<EmailNotifications>(func, ct, application, PreferenceName.EmailNotifications);
            return result;
        }

        /// <summary>Asynchronously gets notification preferences.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a <see cref="MobileNotifications" />.
        /// The body of the task result is the serialized <see cref="MobileNotifications" />.
        /// If unsuccessful, returns null</para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined
        /// or no valid application</exception>
        public async Task<MobileNotifications> GetMobileNotificationsAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                                           string application)
        {
            // Same shared helper as the other preference reads; only the type and name differ.
            var result = await GetPreferencesAsync<MobileNotifications>(func, ct, application, PreferenceName.MobileNotifications);
            return result;
        }

        /// <summary>Asynchronously gets SMS preferences.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a <see cref="SmsNotifications" />.
        /// The body of the task result is the serialized <see cref="SmsNotifications" />.
        /// If unsuccessful, returns null</para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined
        /// or no valid application</exception>
        public async Task<SmsNotifications> GetSmsNotificationsAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                                     string application)
        {
            // Same shared helper as the other preference reads; only the type and name differ.
            var result = await GetPreferencesAsync<SmsNotifications>(func, ct, application, PreferenceName.SmsNotifications);
            return result;
        }

        /// <summary>Asynchronously adds mobile devices.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="preference">The preference.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean indicating success or failure.
        /// If unsuccessful, returns false </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> AddMobileDevicesAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                      string application, MobileDevices preference)
        {
            // Delegates to AddPreferenceAsync, which also rejects null preference data.
            var result = await AddPreferenceAsync<MobileDevices>(func, ct, application, PreferenceName.MobileDevices, preference);
            return result;
        }

        /// <summary>Asynchronously adds a notification preference.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="preference">The preference.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean indicating success or failure.
        /// If unsuccessful, returns false </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> AddEmailNotificationsAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                      string application, EmailNotifications preference)
        {
            // Delegates to AddPreferenceAsync with the email notification name; the type and name
            // must stay paired or the server receives the wrong shape.
            var result = await AddPreferenceAsync<EmailNotifications>(func, ct, application, PreferenceName.EmailNotifications, preference);
            return result;
        }

        /// <summary>Asynchronously adds a notification preference.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="preference">The preference.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean indicating success or failure.
        /// If unsuccessful, returns false </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> AddMobileNotificationsAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                      string application, MobileNotifications preference)
        {
            // Delegates to AddPreferenceAsync with the mobile notification name.
            var result = await AddPreferenceAsync<MobileNotifications>(func, ct, application, PreferenceName.MobileNotifications, preference);
            return result;
        }

        /// <summary>Asynchronously adds SMS preference.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="preference">The preference.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean indicating success or failure.
        /// If unsuccessful, returns false </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> AddSmsNotificationsAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                      string application, SmsNotifications preference)
        {
            // Delegates to AddPreferenceAsync with the SMS notification name.
            var result = await AddPreferenceAsync<SmsNotifications>(func, ct, application, PreferenceName.SmsNotifications, preference);
            return result;
        }

        /// <summary>Asynchronously updates mobile devices.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="preference">The preference.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean indicating success or failure.
        /// If unsuccessful, returns false </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> UpdateMobileDevicesAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                      string application, MobileDevices preference)
        {
            // Delegates to UpdatePreferenceAsync, which sends a PUT to the same URL the add posts
            // to.
            var result = await UpdatePreferenceAsync<MobileDevices>(func, ct, application, PreferenceName.MobileDevices, preference);
            return result;
        }

        /// <summary>Asynchronously updates a notification preference.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="preference">The preference.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean indicating success or failure.
        /// If unsuccessful, returns false </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> UpdateEmailNotificationsAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                          string application, EmailNotifications preference)
        {
            // Delegates to UpdatePreferenceAsync with the email notification name.
            var result = await UpdatePreferenceAsync<EmailNotifications>(func, ct, application, PreferenceName.EmailNotifications, preference);
            return result;
        }

        /// <summary>Asynchronously updates a notification preference.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="preference">The preference.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean indicating success or failure.
        /// If unsuccessful, returns false </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> UpdateMobileNotificationsAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                          string application, MobileNotifications preference)
        {
            // Delegates to UpdatePreferenceAsync with the mobile notification name.
            var result = await UpdatePreferenceAsync<MobileNotifications>(func, ct, application, PreferenceName.MobileNotifications, preference);
            return result;
        }

        /// <summary>Asynchronously updates SMS preference.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="preference">The preference.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean indicating success or failure.
        /// If unsuccessful, returns false </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> UpdateSmsNotificationsAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                      string application, SmsNotifications preference)
        {
            // Delegates to UpdatePreferenceAsync with the SMS notification name.
            var result = await UpdatePreferenceAsync<SmsNotifications>(func, ct, application, PreferenceName.SmsNotifications, preference);
            return result;
        }

        /// <summary>Asynchronously gets impersonated users.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="filters">The collection of filters.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a <see cref="List{User}" />.
        /// The body of the task result is the list of users the parent can impersonate.
        /// If unsuccessful, returns null</para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<IEnumerable<User>> GetImpersonateAsUsersAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                                        IEnumerable<IFilter> filters = null)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // Filters are optional and default to null; they are added as query parameters after
            // the path is built.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "impersonateAsUsers")
                                          .AddQueryParameters(filters);

            // Deserialised as a List but returned as IEnumerable.
            var users = await GetAsync<List<User>>(builder, func, ct);
            return users;
        }

        /// <summary>Asynchronously gets notification preferences.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a <see cref="NotificationPreferences" />.
        /// The body of the task result is the serialized <see cref="NotificationPreferences" />.
        /// If unsuccessful, returns null</para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<NotificationPreferences> GetNotificationPreferencesAsync(WithAuthenticationFunction func,
                                                                                      CancellationToken ct)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // This path has no application segment, unlike the per-application preferences above.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "notificationpreferences");

            var items = await GetAsync<NotificationPreferences>(builder, func, ct);
            return items;
        }

        /// <summary>Asynchronously adds a collection of notification preferences.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="preferences">The preferences.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task" /> that represents the asynchronous send operation. 
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task AddNotificationPreferencesAsync(WithAuthenticationFunction func, CancellationToken ct,
                                                          List<NotificationPreference> preferences)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // Null is rejected; an empty list passes and is posted as is.
            if (preferences == null)
            {
                throw new InvalidOperationException("No preferences specified");
            }

            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "notificationpreferences");

            // The result of the post is discarded, so callers get no success flag from this
            // method, unlike the other writes.
            await PostAsync(builder, func, preferences, ct);
        }

        /// <summary>Asynchronously gets a specific notification preference, by id.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="id">The identifier.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        ///     The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a <see cref="NotificationPreference" />.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<NotificationPreference> GetNotificationPreferenceAsync(WithAuthenticationFunction func, CancellationToken ct, string id)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // The id becomes a path segment, so a blank id is rejected instead of addressing the
            // whole collection.
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new InvalidOperationException("No notification preference id specified");
            }

            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "notificationpreferences", id);

            var item = await GetAsync<NotificationPreference>(builder, func, ct);
            return item;
        }

        /// <summary>Asynchronously updates the specific notification preference, by id.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="id">The id.</param>
        /// <param name="notificationPreferences">The notification preferences.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean indicating success or failure.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> UpdateNotificationPreferenceAsync(WithAuthenticationFunction func, CancellationToken ct, string id, object notificationPreferences)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(id))
            {
                throw new InvalidOperationException("No notification preference id specified");
            }

            if (notificationPreferences == null)
            {
                throw new InvalidOperationException("No update object provided");
            }

            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "notificationpreferences", id);

            // Uses PATCH with an untyped object, so only the fields the caller sets are meant to
            // change.
            var result = await PatchAsync(builder, func, notificationPreferences, ct);
            return result;

        }

        /// <summary>Asynchronously updates all the notification preferences.
        /// Can use filters here to change notification preferences for a specific
        /// entity type, e.g. shipments.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="notificationPreferences">The notification preferences.</param>
        /// <param name="filters">The filters.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean indicating success or failure.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> UpdateAllNotificationPreferencesAsync(WithAuthenticationFunction func, CancellationToken ct, object notificationPreferences, IEnumerable<IFilter> filters = null)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (notificationPreferences == null)
            {
                throw new InvalidOperationException("No update object provided");
            }

            // The literal "all" segment separates the bulk update from a per-id update; filters
            // can narrow which preferences it touches.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "notificationpreferences", "all")
                                          .AddQueryParameters(filters);

            // As with UpdateProfileAsync, the verb is chosen from the runtime object by
            // GetUpdateMethod, and the same object is sent as the body.
            var result = await SendAsync(builder, GetUpdateMethod<NotificationPreference>(notificationPreferences), func, notificationPreferences, ct);
            return result;

        }

        /// <summary>Asynchronously deletes all the notification preferences.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean indicating success or failure.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> DeleteNotificationPreferencesAsync(WithAuthenticationFunction func,
                                                                   CancellationToken ct)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // No id and no "all" segment: this DELETE targets the whole notification preference
            // collection.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "notificationpreferences");

            var result = await DeleteAsync(builder, func, ct);
            return result;
        }

        /// <summary>Asynchronously deletes a specific notification preference, by id.</summary>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="id">The identifier.</param>
        /// <returns>
        ///  <para>
        ///   A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///   property of the task object will return a boolean indicating success or failure.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined</exception>
        public async Task<bool> DeleteNotificationPreferenceAsync(WithAuthenticationFunction func, CancellationToken ct, string id)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // Without this check a blank id would reduce the URL to the collection path and delete
            // every notification preference.
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new InvalidOperationException("No id specified");
            }

            // The id is appended separately after the collection path; the result is the same URL
            // shape as the get and update by id.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "notificationpreferences")
                                          .AppendPath(id);

            var result = await DeleteAsync(builder, func, ct);
            return result;
        }


        /// <summary>Asynchronously retrieves preferences.</summary>
        /// <typeparam name="TItem">The type of the item.</typeparam>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="preferenceName">The name of the preference.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a <typeparamref name="TItem" />.
        /// The body of the task result is the serialized preference object.</para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined
        /// or when there is no valid application</exception>
        private async Task<TItem> GetPreferencesAsync<TItem>(WithAuthenticationFunction func, CancellationToken ct,
                                                             string application, PreferenceName preferenceName)
            where TItem : class, new()
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            // The application is the only free-form segment; the preference name always comes from
            // the enum.
            if (string.IsNullOrWhiteSpace(application))
            {
                throw new InvalidOperationException("No application specified");
            }

            // Shared by all typed preference reads:
            // {base}/v1/users/me/preferences/{application}/{display name}.
            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "preferences", application, preferenceName.GetDisplayName());

            var item = await GetAsync<TItem>(builder, func, ct);
            return item;
        }

        /// <summary>Asynchronously adds preferences.</summary>
        /// <typeparam name="TItem">The type of the item.</typeparam>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="preferenceName">The preference name.</param>
        /// <param name="preference">The preference.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}"/> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result"/>
        ///     property of the task object will return a boolean indicating success or failure.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined,
        /// no valid application or no preference data</exception>
        private async Task<bool> AddPreferenceAsync<TItem>(WithAuthenticationFunction func, CancellationToken ct,
                                                           string application, PreferenceName preferenceName, TItem preference)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(application))
            {
                throw new InvalidOperationException("No application specified");
            }

            // Rejects null data before building the URL; value types can never be null and so
            // always pass.
            if (preference == null)
            {
                throw new InvalidOperationException("No preference data specified");
            }

            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "preferences", application, preferenceName.GetDisplayName());

            // POST creates the preference at the same URL that UpdatePreferenceAsync sends to with
            // PUT.
            var result = await PostAsync(builder, func, preference, ct);
            return result;
        }

        /// <summary>Asynchronously updates preferences.</summary>
        /// <typeparam name="TItem">The type of the item.</typeparam>
        /// <param name="func">The function.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <param name="application">The application.</param>
        /// <param name="preferenceName">The preference name.</param>
        /// <param name="preference">The preference.</param>
        /// <returns>
        ///   <para>
        ///     A <see cref="Task{TResult}" /> that represents the asynchronous send operation. 
        /// The <see cref="Task{TResult}.Result" />
        ///     property of the task object will return a boolean indicating success or failure.
        /// </para>
        /// </returns>
        /// <exception cref="FluentUriException">Thrown when there is a problem with a URL or URI</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no BaseUri defined
        /// or when there is no valid application</exception>
        private async Task<bool> UpdatePreferenceAsync<TItem>(WithAuthenticationFunction func, CancellationToken ct,
                                                              string application, PreferenceName preferenceName, TItem preference)
        {
            if (BaseAddress == null)
            {
                throw new InvalidOperationException("No Api base address specified in the SDK");
            }

            if (string.IsNullOrWhiteSpace(application))
            {
                throw new InvalidOperationException("No application specified");
            }

            // Same null rule as AddPreferenceAsync, so an update never sends an empty body.
            if (preference == null)
            {
                throw new InvalidOperationException("No preference data specified");
            }

            var builder = FluentUriBuilder.WithBaseUri(BaseAddress)
                                          .AppendPath(Version, "users", "me", "preferences", application, preferenceName.GetDisplayName());

            // PUT to the URL AddPreferenceAsync posts to; only the verb differs.
            var result = await PutAsync(builder, func, preference, ct);
            return result;
        }
    }
}
