/*
 * Keeps OAuth2 tokens for one user and attaches them to outgoing HTTP calls. Init sets the server
 * address, auth server id, client credentials and scopes; SetUser or LoginAsync then fills the
 * tokens by a password grant, and RefreshTokenAsync renews them, falling back to a fresh login.
 * Each token setter parses the JWT to rebuild Permissions and the expiry and raises TokenChanged.
 * WithBearerTokenAsync checks the token under a semaphore before sending, and on 401 or 403 forces
 * a refresh and resends a clone once. Once an impersonate token is set, it is sent as the bearer
 * token in place of the access token and only GET, HEAD and TRACE requests go out. Token endpoint
 * calls share one HttpClient whose default headers are rewritten before each send.
 */
using Api.Authentication.Sdk.Models;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Api.Authentication.Sdk
{
    /// <summary>
    /// Holds both configuration and per-user token state, so one instance serves one signed-in
    /// user; Default gives a process-wide shared instance.
    /// </summary>
    public class AuthService : IDisposable
    {
        /// <summary>
        /// Seven seconds, used for the timeout of a self-created HttpClient, as the default for
        /// TimeoutInMilliseconds and so as the wait limit of the token semaphore.
        /// </summary>
        internal const double DefaultTimeoutInMilliseconds = 7000;

        /// <summary>
        /// Equals int.MaxValue, the largest value HttpClient accepts for its response buffer size.
        /// </summary>
        internal const long MaxResponseContentBufferSize = 2147483647;

        /// <summary>
        /// Sent as the password-grant scope when Init receives no scope list.
        /// </summary>
        public const string DefaultTokenScope = "offline_access";

        /// <summary>
        /// Must be in TokenScope before ImpersonateUserAsync will run, and is sent as the scope of
        /// the impersonation request.
        /// </summary>
        private const string ImpersonateTokenScope = "impersonate";

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthService"/> class.
        /// </summary>
        /// <param name="httpClient"></param>
        public AuthService(HttpClient httpClient = null)
        {
            // A caller-supplied client is kept as it is, so the timeout and buffer size apply only
            // to the client built here; Dispose(true) disposes either one.
            _HttpClient = httpClient ?? new HttpClient
            {
                MaxResponseContentBufferSize = MaxResponseContentBufferSize,
                Timeout = TimeSpan.FromMilliseconds(DefaultTimeoutInMilliseconds)
            };
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="AuthService" /> class and optionally releases the managed resources.
        /// </summary>
        ~AuthService()
        {
            // Passes false so the finalizer only marks the instance disposed and leaves the
            // HttpClient alone.
            Dispose(false);
        }

        /// <summary>
        /// Receives the new token value, which is null when a token is cleared by SetUser,
        /// LogoffAsync or a revoke.
        /// </summary>
        public delegate void OnTokenChanged(TokenType type, string token);

        /// <summary>
        /// Raised by the token setters only when the value actually changes by ordinal comparison.
        /// </summary>
        public event OnTokenChanged TokenChanged;

        public bool IsDisposed { get { return _Disposed; } }

        /// <summary>
        /// Created on first access; if two threads race, CompareExchange stores only the first
        /// instance and both return the stored one. Init must still be called on it before any
        /// request, as BaseAddress starts null.
        /// </summary>
        public static AuthService Default
        {
            get
            {
                if (_Instance == null) Interlocked.CompareExchange(ref _Instance, new AuthService(), null);
                return _Instance;
            }
        }

        public string UserName { get; private set; }

        public string Password { get; private set; }

        public IEnumerable<string> TokenScope { get; private set; }

        /// <summary>
        /// Setting an equal value returns early, so no event fires and permissions are not
        /// re-parsed.
        /// </summary>
        public string AccessToken
        {
            get { return _AccessToken; }
            internal set
            {
                if (String.Equals(_AccessToken, value, StringComparison.Ordinal)) return;
                // The expiry is cleared before parsing, so a token that is not a readable JWT ends
                // with no expiry and is never treated as expired.
                _AccessToken = value;
                _AccessTokenExpiry = null;
                // Replaces Permissions with the perm claims of the new access token, even while an
                // impersonate token is set.
                ExtractAccessToken();
                if (TokenChanged != null) TokenChanged(TokenType.Access, _AccessToken);
            }
        }

        public string RefreshToken
        {
            get { return _RefreshToken; }
            internal set
            {
                if (String.Equals(_RefreshToken, value, StringComparison.Ordinal)) return;
                _RefreshToken = value;
                if (TokenChanged != null) TokenChanged(TokenType.Refresh, _RefreshToken);
            }
        }

        public DateTime? AccessTokenExpiry
        {
            // Null means no expiry is known, which AccessTokenExpired treats as still valid.
            get { return _AccessTokenExpiry; }
            internal set
            {
                _AccessTokenExpiry = value;
                Console.WriteLine(value.HasValue ? $"AuthService: AccessToken expires at {value}" : "AuthService: AccessToken does not expire");
            }
        }

        private bool AccessTokenExpired
        {
            // Compared against UTC now; for example an expiry of 10:00 UTC at 10:01 UTC counts as
            // expired and makes CheckAccessTokenAsync refresh.
            get { return AccessTokenExpiry.HasValue ? AccessTokenExpiry.Value < DateTime.UtcNow : false; }
        }

        public string ImpersonateToken
        {
            get { return _ImpersonateToken; }
            internal set
            {
                // Same ordinal short-circuit as the other token setters, so no event and no
                // re-parse on an equal value.
                if (String.Equals(_ImpersonateToken, value, StringComparison.Ordinal)) return;
                _ImpersonateToken = value;
                _ImpersonateTokenExpiry = null;
                // Reads the property, which already holds the new value: clearing the impersonate
                // token rebuilds Permissions from the access token, setting one rebuilds them from
                // its imp_perm claims.
                if (String.IsNullOrEmpty(ImpersonateToken)) ExtractAccessToken();
                else ExtractImpersonateToken();
                if (TokenChanged != null) TokenChanged(TokenType.ImpersonateAccess, _ImpersonateToken);
            }
        }

        public DateTime? ImpersonateTokenExpiry
        {
            get { return _ImpersonateTokenExpiry; }
            internal set
            {
                _ImpersonateTokenExpiry = value;
                Console.WriteLine(value.HasValue ? $"AuthService: ImpersonateToken expires at {value}" : "AuthService: ImpersonateToken does not expire");
            }
        }

        public IEnumerable<string> Permissions
        {
            // Never null; returns the live backing list, so it reflects later token changes.
            get { return _Permissions ?? Enumerable.Empty<string>(); }
        }

        /// <summary>
        /// Until Init runs the token endpoint path is built as oauth2/default/v1/token.
        /// </summary>
        public string AuthServerId { get; private set; } = "default";

        public Uri BaseAddress { get; private set; }

        public string ClientId { get; private set; }

        public string ClientSecret { get; private set; }

        /// <summary>
        /// Set by Init but applied only to the semaphore wait in CheckAccessTokenAsync; the
        /// HttpClient timeout is not changed by it.
        /// </summary>
        public double TimeoutInMilliseconds { get; private set; } = DefaultTimeoutInMilliseconds;

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // Releases the HttpClient, then stops the finalizer since nothing is left for it to
            // do.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Init(string baseAddress, string authServerId, string clientId, string clientsecret, double timeout = DefaultTimeoutInMilliseconds, IEnumerable<string> scope = null)
        {
            // The Uri constructor rejects a malformed address before any field is changed.
            Init(new Uri(baseAddress), authServerId, clientId, clientsecret, timeout, scope);
        }

        /// <summary>
        /// Must run before any request method, since each builds its URI from BaseAddress. It
        /// leaves existing tokens untouched.
        /// </summary>
        public void Init(Uri baseAddress, string authServerId, string clientId, string clientsecret, double timeout = DefaultTimeoutInMilliseconds, IEnumerable<string> scope = null)
        {
            BaseAddress = baseAddress;
            AuthServerId = authServerId;
            ClientId = clientId;
            ClientSecret = clientsecret;
            TimeoutInMilliseconds = timeout;
            // A null scope becomes a one-item list holding offline_access; a caller-supplied list
            // is kept by reference.
            TokenScope = scope ?? new System.Collections.ObjectModel.Collection<string>() { DefaultTokenScope };
        }

        /// <summary>
        /// Every argument is assigned, so omitted tokens clear the stored ones and raise
        /// TokenChanged. ImpersonateToken is assigned last, so Permissions end up from the
        /// impersonate token when one is given, otherwise from the access token.
        /// </summary>
        public void SetUser(string userName, string password, string accessToken = null, string refreshToken = null, string impersonateToken = null)
        {
            UserName = userName;
            Password = password;
            AccessToken = accessToken;
            RefreshToken = refreshToken;
            ImpersonateToken = impersonateToken;
        }

        public async Task<bool> LoginAsync(string userName, string password, CancellationToken ct = default(CancellationToken))
        {
            // Stores the credentials and clears all tokens, so the login starts from no token
            // state.
            SetUser(userName, password);
            return await LoginAsync(ct);
        }

        /// <summary>
        /// Returns false without any request when either credential is empty. 401, 403 and 400
        /// responses throw SecurityException; other failures return false.
        /// </summary>
        public async Task<bool> LoginAsync(CancellationToken ct = default(CancellationToken))
        {
            if (String.IsNullOrEmpty(UserName) || String.IsNullOrEmpty(Password)) return false;
            var client = GetHttpClient(addClientId: true, addBearerToken: false);
            var uri = BaseAddress.AppendPath($"oauth2/{AuthServerId}/v1/token");
            Console.WriteLine("API Call (POST): " + uri.AbsoluteUri);
            var request = new HttpRequestMessage(HttpMethod.Post, uri);
            // Scopes are joined by spaces, so offline_access and impersonate become
            // "offline_access impersonate". FormUrlEncodedContent encodes each value.
            var body = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("grant_type", "password"),
                new KeyValuePair<string, string>("username", UserName),
                new KeyValuePair<string, string>("password", Password),
                new KeyValuePair<string, string>("scope", String.Join(" ", TokenScope)),
            };
            request.Content = new FormUrlEncodedContent(body);
            try
            {
                var response = await client.SendAsync(request, ct);
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    var model = JsonConvert.DeserializeObject<TokenResponseModel>(content);
                    // Stores the access token first, then the refresh token, raising TokenChanged
                    // for each that changed.
                    ExtractResponse(model);
                    return true;
                }
                // The status and body are logged before the status decides between throwing and
                // returning false.
                await WriteResposeAsync(response);
                if (response.StatusCode == HttpStatusCode.Forbidden || response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.BadRequest)
                {
                    throw new SecurityException(response.ReasonPhrase);
                }
                return false;
            }
            catch (TaskCanceledException ex)
            {
                // HttpClient reports both its own timeout and caller cancellation as
                // TaskCanceledException; only the caller's token being cancelled turns it into
                // OperationCanceledException, a timeout is rethrown as is.
                if (ct.IsCancellationRequested)
                {
                    Console.WriteLine("AuthService - Cancelled: " + ex.Message);
                    throw new OperationCanceledException(ex.Message, ex, ct);
                }
                Console.WriteLine("AuthService - Timeout: " + ex.Message);
                throw;
            }
        }

        public async Task<bool> RefreshTokenAsync(CancellationToken ct = default(CancellationToken))
        {
            // Without a refresh token this becomes a password login, which returns false when no
            // credentials are stored.
            if (String.IsNullOrEmpty(RefreshToken)) return await LoginAsync(ct);
            var client = GetHttpClient(addClientId: true, addBearerToken: false);
            var uri = BaseAddress.AppendPath($"oauth2/{AuthServerId}/v1/token");
            Console.WriteLine("API Call (POST): " + uri.AbsoluteUri);
            var request = new HttpRequestMessage(HttpMethod.Post, uri);
            var body = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("grant_type", "refresh_token"),
                new KeyValuePair<string, string>("refresh_token", HttpUtility.HtmlEncode(RefreshToken)),
            };
            request.Content = new FormUrlEncodedContent(body);
            try
            {
                var response = await client.SendAsync(request, ct);
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    var model = JsonConvert.DeserializeObject<TokenResponseModel>(content);
                    ExtractResponse(model);
                    return true;
                }
                // Any non-success refresh falls back to a full password login, so a rejected
                // refresh can still end in SecurityException from LoginAsync.
                return await LoginAsync(ct);
            }
            catch (TaskCanceledException ex)
            {
                if (ct.IsCancellationRequested)
                {
                    Console.WriteLine("AuthService - Cancelled: " + ex.Message);
                    throw new OperationCanceledException(ex.Message, ex, ct);
                }
                Console.WriteLine("AuthService - Timeout: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Revokes only the refresh token on the server; the password is always cleared and the
        /// user name is kept only when asked.
        /// </summary>
        public async Task<bool> LogoffAsync(bool rememberUserName = false, CancellationToken ct = default(CancellationToken))
        {
            // With no refresh token the private overload returns true without a request, so logoff
            // then just clears local state.
            var success = await RevokeTokenAsync(RefreshToken, "refresh_token", ct);
            // A failed revoke keeps all local tokens and credentials unchanged.
            if (!success) return false;
            SetUser(userName: rememberUserName ? UserName : null, password: null, accessToken: null, refreshToken: null, impersonateToken: null);
            return true;
        }

        /// <summary>
        /// Not async itself, so the argument and state checks throw synchronously to the caller
        /// rather than inside the returned task.
        /// </summary>
        public Task<bool> ImpersonateUserAsync(string userId, CancellationToken ct = default(CancellationToken))
        {
            if (String.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException(nameof(userId));
            }
            if (String.IsNullOrEmpty(RefreshToken))
            {
                throw new InvalidOperationException("Impersonate is only available with a valid RefreshToken.");
            }
            // TokenScope comes from Init, so impersonate must have been in the scope list used for
            // login.
            if (!TokenScope.Contains(ImpersonateTokenScope))
            {
                throw new InvalidOperationException("Impersonate is only available with the scope 'impersonate'.");
            }
            async Task<bool> doRequest()
            {
                var client = GetHttpClient(addClientId: true, addBearerToken: false);
                // The user id goes into the query string of the token endpoint as given.
                var uri = BaseAddress.AppendPath($"oauth2/{AuthServerId}/v1/token?impUser={userId}");
                Console.WriteLine("API Call (POST): " + uri.AbsoluteUri);
                var request = new HttpRequestMessage(HttpMethod.Post, uri);
                var body = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("grant_type", "refresh_token"),
                    new KeyValuePair<string, string>("refresh_token", HttpUtility.HtmlEncode(RefreshToken)),
                    new KeyValuePair<string, string>("scope", ImpersonateTokenScope),
                };
                request.Content = new FormUrlEncodedContent(body);
                try
                {
                    var response = await client.SendAsync(request, ct);
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        var model = JsonConvert.DeserializeObject<TokenResponseModel>(content);
                        // Only ImpersonateToken is replaced; the access and refresh tokens stay,
                        // and the setter switches Permissions to imp_perm claims.
                        this.ImpersonateToken = model.AccessToken;
                        // A success response without an access token still yields false.
                        return !String.IsNullOrEmpty(this.ImpersonateToken);
                    }
                    await WriteResposeAsync(response);
                    return false;
                }
                catch (TaskCanceledException ex)
                {
                    if (ct.IsCancellationRequested)
                    {
                        Console.WriteLine("AuthService - Cancelled: " + ex.Message);
                        throw new OperationCanceledException(ex.Message, ex, ct);
                    }
                    Console.WriteLine("AuthService - Timeout: " + ex.Message);
                    throw;
                }
            }
            var task = doRequest();
            return task;
        }

        /// <summary>
        /// Local tokens are cleared only after the server accepts the revocation; an unknown enum
        /// value returns false without a request.
        /// </summary>
        public async Task<bool> RevokeTokenAsync(TokenType type, CancellationToken ct = default(CancellationToken))
        {
            switch (type)
            {
                case TokenType.Access:
                    {
                        var success = await RevokeTokenAsync(AccessToken, "access_token", ct);
                        if (!success) return false;
                        // Clearing the access token also empties Permissions and raises
                        // TokenChanged.
                        this.AccessToken = null;
                    }
                    break;
                case TokenType.Refresh:
                    {
                        var success = await RevokeTokenAsync(RefreshToken, "refresh_token", ct);
                        if (!success) return false;
                        // Revoking the refresh token clears all three tokens, since the others
                        // came from it.
                        this.RefreshToken = null;
                        this.AccessToken = null;
                        this.ImpersonateToken = null;
                    }
                    break;
                case TokenType.ImpersonateAccess:
                    {
                        // The impersonate token is revoked with the access_token hint, as it was
                        // issued in the access_token field.
                        var success = await RevokeTokenAsync(ImpersonateToken, "access_token", ct);
                        if (!success) return false;
                        this.ImpersonateToken = null;
                    }
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false without a request for a null model or empty user name; the model is posted
        /// as UTF-8 JSON with the Basic client header.
        /// </summary>
        public async Task<bool> ForgotPasswordAsync(UsernameModel request, CancellationToken ct = default(CancellationToken))
        {
            if (String.IsNullOrEmpty(request?.Username)) return false;
            var client = GetHttpClient(addClientId: true, addBearerToken: false);
            var uri = BaseAddress.AppendPath($"/api/v1/authn/recovery/password");
            Console.WriteLine("API Call (POST): " + uri.AbsoluteUri);
            try
            {
                var response = await client.SendAsync(new HttpRequestMessage(HttpMethod.Post, uri)
                {
                    Content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json")
                }, ct);
                // No status is turned into an exception here, unlike LoginAsync.
                return response.IsSuccessStatusCode;
            }
            catch (TaskCanceledException ex)
            {
                if (ct.IsCancellationRequested)
                {
                    Console.WriteLine("AuthService - Cancelled: " + ex.Message);
                    throw new OperationCanceledException(ex.Message, ex, ct);
                }
                Console.WriteLine("AuthService - Timeout: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Argument checks and the impersonation method check run before any task starts; a request
        /// refused by CanSendRequest gets a locally made 204 response and is never sent.
        /// </summary>
        public Task<HttpResponseMessage> WithBearerTokenAsync(HttpClient client, HttpRequestMessage request, HttpCompletionOption completionOption, CancellationToken cancellationToken)
        {
            if (client == null) { throw new ArgumentNullException(nameof(client)); }
            if (request == null) { throw new ArgumentNullException(nameof(request)); }
            if (!CanSendRequest(request)) return Task.FromResult(new HttpResponseMessage(HttpStatusCode.NoContent));
            async Task<HttpResponseMessage> doRequest()
            {
                Console.WriteLine("API Call (" + request.Method.ToString() + "): " + request.RequestUri.AbsoluteUri);
                // Refreshes the token when it is missing or expired; skipped while impersonating.
                await CheckAccessTokenAsync(cancellationToken, forceRefresh: false);
                // This clears every default header on the caller's client before setting the
                // bearer header, and does nothing when no access token is held.
                AddBearerTokenAuthenticationHeader(client);
                try
                {
                    var response = await client.SendAsync(request, completionOption, cancellationToken);
                    Console.WriteLine($"AuthService.WithBearerTokenAsync - HTTP Status Code: {response?.StatusCode}");
                    if (response != null && response.IsSuccessStatusCode)
                    {
                        return response;
                    }
                    if (response != null)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        // An Unauthorized body mentioning insufficientParties throws
                        // SecurityException before any refresh is tried.
                        if (response.StatusCode == HttpStatusCode.Unauthorized && !String.IsNullOrEmpty(content) && content.Contains("insufficientParties"))
                        {
                            throw new SecurityException("Insufficient party authorization.");
                        }
                        if (response.StatusCode == HttpStatusCode.Forbidden || response.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            // Only a successful forced refresh leads to a retry; otherwise the
                            // first failure response is returned.
                            if (await CheckAccessTokenAsync(cancellationToken, forceRefresh: true))
                            {
                                AddBearerTokenAuthenticationHeader(client);
                                var httpClient = client;
                                // An HttpRequestMessage can be sent only once, so the retry sends
                                // a clone of the original request.
                                var req = await Api.Authentication.Sdk.Helpers.Helpers.CloneHttpRequestMessageAsync(request);
                                // The first send merged the refused token into the request's own headers.
                                req.Headers.Authorization = client.DefaultRequestHeaders.Authorization;
                                // The retry happens once and its response is returned whatever its
                                // status.
                                response = await httpClient.SendAsync(req, completionOption, cancellationToken);
                            }
                        }
                    }
                    return response;
                }
                catch (TaskCanceledException ex)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        Console.WriteLine("AuthService.WithBearerTokenAsync - Cancelled: " + ex.Message);
                        // means the operation was cancelled
                        // indicate we want to re-throw the cancellation exception so
                        // that the caller sees the expected exception
                        throw new OperationCanceledException(ex.Message, ex, cancellationToken);
                    }
                    else
                    {
                        Console.WriteLine("AuthService.WithBearerTokenAsync - Timeout: " + ex.Message);
                        throw;
                    }
                }
            }
            var task = doRequest();
            return task;

        }

        /// <summary>
        /// Sends once with the Basic client header and no token check or retry; the same 204
        /// short-circuit applies while impersonating.
        /// </summary>
        public Task<HttpResponseMessage> WithBasicClientAsync(HttpClient client, HttpRequestMessage request, HttpCompletionOption completionOption, CancellationToken cancellationToken)
        {
            if (client == null) { throw new ArgumentNullException(nameof(client)); }
            if (request == null) { throw new ArgumentNullException(nameof(request)); }
            if (!CanSendRequest(request)) return Task.FromResult(new HttpResponseMessage(HttpStatusCode.NoContent));
            async Task<HttpResponseMessage> doRequest()
            {
                Console.WriteLine("API Call (" + request.Method.ToString() + "): " + request.RequestUri.AbsoluteUri);
                // Replaces only the Authorization default header of the caller's client; other
                // default headers stay.
                AddClientIdAuthenticationHeader(client);
                try
                {
                    var response = await client.SendAsync(request, completionOption, cancellationToken);
                    return response;
                }
                catch (TaskCanceledException ex)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        Console.WriteLine("AuthService.WithBasicClientAsync - Cancelled: " + ex.Message);
                        // means the operation was cancelled
                        // indicate we want to re-throw the cancellation exception so
                        // that the caller sees the expected exception
                        throw new OperationCanceledException(ex.Message, ex, cancellationToken);
                    }
                    else
                    {
                        Console.WriteLine("AuthService.WithBasicClientAsync - Timeout: " + ex.Message);
                        throw;
                    }
                }
            }
            var task = doRequest();
            return task;
        }

        /// <summary>
        /// Decodes the JWT without validating it and returns its uid claim, or null when the input
        /// is not a readable JWT or has no uid claim.
        /// </summary>
        public string ExtractUserID(string input)
        {
            var handler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();
            if (!handler.CanReadToken(input)) return null;
            var token = handler.ReadJwtToken(input);
            var id = token.Claims.FirstOrDefault(c => c.Type == "uid")?.Value;
            return id;
        }

        /// <summary>
        /// Null returns false, but an empty argument list returns true since All over no items is
        /// true. Matching ignores case, so with Permissions read and Write, HasPermissions("WRITE")
        /// is true.
        /// </summary>
        public bool HasPermissions(params string[] permissions)
        {
            if (permissions == null) return false;
            return permissions.All(p => Permissions.Contains(p, StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Looks only at the access token, never the impersonate token, and matches any scp claim
        /// value ignoring case; a non-JWT access token returns false.
        /// </summary>
        public bool HasScope(string scope)
        {
            var handler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();
            if (!handler.CanReadToken(AccessToken)) return false;
            var token = handler.ReadJwtToken(AccessToken);
            return token.Claims.Any(c => c.Type == "scp" && String.Equals(c.Value, scope, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Safe to call repeatedly: the flag makes later calls return at once, and only the
        /// disposing path touches the HttpClient.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_Disposed)
            {
                return;
            }

            if (disposing)
            {
                _HttpClient?.Dispose();
            }
            _Disposed = true;
        }

        /// <summary>
        /// Overriders can widen or narrow the rule; a false result makes both send helpers return a
        /// local 204 response.
        /// </summary>
        protected virtual bool CanSendRequest(HttpRequestMessage request)
        {
            // With impersonation we only allow HTTP GET/HEAD/TRACE requests
            if (String.IsNullOrEmpty(ImpersonateToken)) return true;
            return (request.Method == HttpMethod.Get || request.Method == HttpMethod.Head || request.Method == HttpMethod.Trace);
        }

        /// <summary>
        /// An empty token counts as already revoked and returns true without a request; any
        /// non-success status returns false rather than throwing.
        /// </summary>
        private async Task<bool> RevokeTokenAsync(string token, string hint, CancellationToken ct = default(CancellationToken))
        {
            if (String.IsNullOrEmpty(token)) return true;
            var client = GetHttpClient(addClientId: true, addBearerToken: false);
            var uri = BaseAddress.AppendPath($"oauth2/{AuthServerId}/v1/revoke");
            Console.WriteLine("API Call (POST): " + uri.AbsoluteUri);
            var request = new HttpRequestMessage(HttpMethod.Post, uri);
            var body = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("token_type_hint", hint),
                new KeyValuePair<string, string>("token", HttpUtility.HtmlEncode(token)),
            };
            request.Content = new FormUrlEncodedContent(body);
            try
            {
                var response = await client.SendAsync(request, ct);
                return response.IsSuccessStatusCode;
            }
            catch (TaskCanceledException ex)
            {
                if (ct.IsCancellationRequested)
                {
                    Console.WriteLine("AuthService - Cancelled: " + ex.Message);
                    throw new OperationCanceledException(ex.Message, ex, ct);
                }
                Console.WriteLine("AuthService - Timeout: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Serializes token checks across callers. The semaphore starts free, so the first caller
        /// enters and every later caller waits, without blocking its thread, until Release runs.
        /// A blocked UI thread could not run the first caller's continuation and would hang.
        /// </summary>
        private async Task<bool> CheckAccessTokenAsync(CancellationToken ct, bool forceRefresh = false)
        {
            // No access token check with impersonation
            if (!String.IsNullOrEmpty(ImpersonateToken)) return true;
            // Used only to tag log lines, making it visible which caller entered the semaphore.
            var threadId = Thread.CurrentThread.ManagedThreadId;
            Console.WriteLine($"AuthService - CheckAccessTokenAsync - WaitOne ({threadId})");
            // Waits at most TimeoutInMilliseconds for the caller ahead to finish its check.
            if (await _Event.WaitAsync(TimeSpan.FromMilliseconds(TimeoutInMilliseconds)))
            {
                Console.WriteLine($"AuthService - CheckAccessTokenAsync - Entered ({threadId})");
                try
                {
                    // Checked again inside the semaphore, so callers queued behind a refresh see
                    // the new token and skip their own refresh unless forceRefresh is set.
                    if (forceRefresh || String.IsNullOrEmpty(AccessToken) || AccessTokenExpired)
                    {
                        Console.WriteLine($"AuthService - RefreshTokenAsync ({threadId})");
                        var success = await RefreshTokenAsync(ct);
                        return success;
                    }
                }
                finally
                {
                    Console.WriteLine($"AuthService - CheckAccessTokenAsync - Set ({threadId})");
                    // Release runs in finally, so the next waiter is released even when
                    // RefreshTokenAsync throws a SecurityException or a cancellation.
                    _Event.Release();
                }
            }
            // Reached when no refresh was needed.
            return true;
        }

        /// <summary>
        /// A null model changes nothing. A response without a refresh token sets RefreshToken to
        /// null, so the next RefreshTokenAsync falls back to a password login.
        /// </summary>
        private void ExtractResponse(TokenResponseModel model)
        {
            if (model == null) return;
            AccessToken = model.AccessToken;
            RefreshToken = model.RefreshToken;
        }

        private void ExtractAccessToken()
        {
            // Cleared first, so a token that cannot be read leaves Permissions empty rather than
            // holding the old token's values.
            _Permissions.Clear();
            try
            {
                var handler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();
                if (!handler.CanReadToken(AccessToken)) return;
                var token = handler.ReadJwtToken(AccessToken);
                // Each perm claim is split on commas with no trimming, so "read,write" gives read
                // and write, while "read, write" gives read and " write".
                _Permissions.AddRange(token.Claims
                    .Where(c => c.Type == "perm")
                    .SelectMany(c => c.Value?.Split(',')) ?? Enumerable.Empty<string>());
                // Set through the property, which logs the expiry.
                AccessTokenExpiry = token.ValidTo;
            }
            catch (ArgumentException)
            {
                // incompatible JWT token
            }
        }

        private void ExtractImpersonateToken()
        {
            // Impersonation permissions replace the access token's permissions rather than adding
            // to them.
            _Permissions.Clear();
            try
            {
                var handler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();
                if (!handler.CanReadToken(ImpersonateToken)) return;
                var token = handler.ReadJwtToken(ImpersonateToken);
                // Uses imp_perm claims, split on commas in the same way as perm claims.
                _Permissions.AddRange(token.Claims
                    .Where(c => c.Type == "imp_perm")
                    .SelectMany(c => c.Value?.Split(',')) ?? Enumerable.Empty<string>());
                // Only ImpersonateTokenExpiry is set; AccessTokenExpiry keeps its value.
                ImpersonateTokenExpiry = token.ValidTo;
            }
            catch (ArgumentException)
            {
                // incompatible JWT token
            }
        }

        private HttpClient GetHttpClient(bool addClientId = true, bool addBearerToken = false)
        {
            // Clears every default header of the shared client so no bearer header from an earlier
            // call leaks into a token endpoint request.
            _HttpClient.DefaultRequestHeaders.Clear();
            if (addClientId) AddClientIdAuthenticationHeader(_HttpClient);
            if (addBearerToken) AddBearerTokenAuthenticationHeader(_HttpClient);
            return _HttpClient;
        }

        private void AddClientIdAuthenticationHeader(HttpClient client)
        {
            if (client == null) return;
            // Basic credentials are the Base64 of ClientId:ClientSecret in ISO-8859-1; for example
            // app and s give "app:s", encoded as YXBwOnM=.
            var token = Convert.ToBase64String(Encoding.GetEncoding("ISO-8859-1").GetBytes($"{ClientId}:{ClientSecret}"));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", token);
        }

        private void AddBearerTokenAuthenticationHeader(HttpClient client)
        {
            // Without an access token the client's headers are left as they were, even when an
            // impersonate token is set.
            if (client == null || String.IsNullOrEmpty(AccessToken)) return;
            client.DefaultRequestHeaders.Clear();
            // A non-null impersonate token is sent in place of the access token.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", ImpersonateToken ?? AccessToken);
        }

        /// <summary>
        /// Logs only; it reads the whole body as a string and returns nothing to the caller.
        /// </summary>
        private async Task WriteResposeAsync(HttpResponseMessage response)
        {
            Console.WriteLine($"AuthService - HTTP Status Code: {response?.StatusCode}");
            if (response?.Content != null)
            {
                var content = await response.Content.ReadAsStringAsync();
                Console.WriteLine("AuthService - Response Content: " + content);
            }
        }

        /// <summary>
        /// Mutated in place by the two extract methods and handed out directly by Permissions.
        /// </summary>
        private readonly List<string> _Permissions = new List<string>();

        /// <summary>
        /// Volatile so IsDisposed sees a flag set on another thread, such as the finalizer thread.
        /// </summary>
        private volatile bool _Disposed;

        private string _RefreshToken;

        private string _AccessToken;

        private string _ImpersonateToken;

        private DateTime? _AccessTokenExpiry;

        private DateTime? _ImpersonateTokenExpiry;

        /// <summary>
        /// One client for all token endpoint calls; its default headers are rewritten before each
        /// of them.
        /// </summary>
        private readonly HttpClient _HttpClient;

        /// <summary>
        /// Backing store for Default, filled once by CompareExchange.
        /// </summary>
        private static AuthService _Instance;

        /// <summary>
        /// Starts free so that the first token check can enter.
        /// </summary>
        private readonly SemaphoreSlim _Event = new SemaphoreSlim(1, 1);
    }
}
