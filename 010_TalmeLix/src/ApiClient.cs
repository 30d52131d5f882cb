/*
 * Holds one lazily created instance that owns a single HttpClient, which it passes to every SDK
 * client exposed through the static properties; each client is created on first access.
 * Credentials and tokens move between Xamarin.Essentials SecureStorage and the AuthService.
 * LoadUserAsync reads them at start-up and subscribes once to TokenChanged. After that,
 * OnTokenChangedAsync persists each new token, and SaveUserAsync or ClearUser write or wipe the
 * whole set. Impersonation state follows the impersonate token: a timer due at its expiry shows a
 * popup and ends impersonation, and while a token is present WithBasicClientAsync sends only GET
 * requests.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AppCenter;
using TalmeLix.Resources;
using Xam.MVVM;

namespace TalmeLix
{
    public sealed class ApiClient : ObservableObject, IDisposable
    {
        public const string ImpersonateTokenScope = "impersonate";
        /// <summary>
        /// Message name sent through Xamarin.Forms MessagingCenter, with the singleton as sender,
        /// when OnIsImpersonatingChanged runs after LoadUserAsync has finished its first pass.
        /// </summary>
        internal const string MessageNameImpersonateChanged = "ImpersonateChanged";
        /// <summary>
        /// SecureStorage keys; LoadUserAsync, SaveUserAsync, ClearUser and OnTokenChangedAsync must
        /// use the same key for a value to round-trip.
        /// </summary>
        private const string UserNameKey = "UserName";
        private const string PasswordKey = "Password";
        private const string RefreshTokenKey = "RefreshToken";
        private const string AccessTokenKey = "AccessToken";
        private const string ImpersonateTokenKey = "ImpersonateToken";
        #region Singleton

        /// <summary>
        /// Volatile so that IsDisposed, read from any thread, sees the flag set by Dispose.
        /// </summary>
        private volatile bool _Disposed = false;

        private static ApiClient _Instance;

        /// <summary>
        /// Created once per ApiClient and handed to every SDK client and the AuthService, so
        /// Dispose releases the connection they all share.
        /// </summary>
        private readonly HttpClient _HttpClient;

        private Api.MISADEX.Sdk.ShipmentsClient _Shipments;
        private Api.MISADEX.Sdk.PartiesClient _Parties;
        private Api.MISADEX.Sdk.InvoicesClient _Invoices;
        private Api.MISADEX.Sdk.CountriesClient _Countries;
        private Api.MISADEX.Sdk.ContactsClient _Contacts;
        private Api.Application.Sdk.ApplicationClient _Application;
        private Api.Users.Sdk.UserClient _User;
        private Api.Documents.Sdk.DocumentsClient _Documents;
        private Api.Inventories.Sdk.InventoriesClient _Inventories;
        private Api.Notifications.Sdk.NotificationsClient _Notifications;
        private Api.Authentication.Sdk.AuthService _AuthService;
        /// <summary>
        /// Backing value for IsImpersonating; it is only changed through SetIsImpersonating, so the
        /// change callback runs.
        /// </summary>
        private bool _IsImpersonating;

        /// <summary>
        /// Static flag that LoadUserAsync sets the first time it runs. It keeps TokenChanged from
        /// being subscribed twice, and until it is set OnIsImpersonatingChanged neither sends
        /// messages nor arms the timer.
        /// </summary>
        private static Boolean _IsInitialized = false;

        /// <summary>
        /// Timer due when the impersonate token expires; SetImpersonateTimer disposes and replaces
        /// it each time it is armed.
        /// </summary>
        private Timer _ImpersonateTimer;

        private ApiClient()
        {
            _HttpClient = new HttpClient();
        }

        ~ApiClient()
        {
            Dispose(false);
        }

        public bool IsDisposed
        {
            get
            {
                return _Disposed;
            }
        }

        /// <summary>
        /// If two threads race here, both may build an ApiClient, but CompareExchange stores only
        /// the first, and both callers return that stored instance.
        /// </summary>
        private static ApiClient Instance
        {
            get
            {
                if (_Instance == null)
                {
                    Interlocked.CompareExchange(ref _Instance, new ApiClient(), null);
                }

                return _Instance;
            }
        }
        #endregion

        public static Api.MISADEX.Sdk.ShipmentsClient Shipments
        {
            get
            {
                return Instance.GetShipments();
            }
        }
        public static Api.MISADEX.Sdk.PartiesClient Parties
        {
            get
            {
                return Instance.GetParties();
            }
        }
        public static Api.MISADEX.Sdk.InvoicesClient Invoices
        {
            get
            {
                return Instance.GetInvoices();
            }
        }
        public static Api.MISADEX.Sdk.CountriesClient Countries
        {
            get
            {
                return Instance.GetCountries();
            }
        }
        public static Api.MISADEX.Sdk.ContactsClient Contacts
        {
            get
            {
                return Instance.GetContacts();
            }
        }
        public static Api.Application.Sdk.ApplicationClient Application
        {
            get
            {
                return Instance.GetApplication();
            }
        }
        public static Api.Users.Sdk.UserClient User
        {
            get
            {
                return Instance.GetUser();
            }
        }
        public static Api.Documents.Sdk.DocumentsClient Documents
        {
            get
            {
                return Instance.GetDocuments();
            }
        }
        public static Api.Inventories.Sdk.InventoriesClient Inventories
        {
            get
            {
                return Instance.GetInventories();
            }
        }
        public static Api.Notifications.Sdk.NotificationsClient Notifications
        {
            get
            {
                return Instance.GetNotificationsClient();
            }
        }
        public static Api.Authentication.Sdk.AuthService AuthService
        {
            get
            {
                return Instance.GetAuthService();
            }
        }
        /// <summary>
        /// The private setter goes through the instance so that OnIsImpersonatingChanged runs; only
        /// LoadUserAsync and OnTokenChangedAsync assign it.
        /// </summary>
        public static Boolean IsImpersonating
        {
            get
            {
                return Instance._IsImpersonating;
            }
            private set
            {
                Instance.SetIsImpersonating(value);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);  // Destructor is called or Dispose is called, there is no need to call destructor again
        }
        /// <summary>
        /// Only forwards the base address and timeout to BaseClient.Init, passing the default of
        /// 7000 through unchanged.
        /// </summary>
        public static void Init(string baseAddress, double timeout = 7000)
        {
            Api.Common.Sdk.BaseClient.Init(baseAddress, timeout);
        }

        #region SecureStorage
        /// <summary>
        /// Restores the stored credentials into AuthService and tags AppCenter with the user ID
        /// taken from the access token. A storage failure is tracked, not thrown.
        /// </summary>
        public static async Task LoadUserAsync()
        {
            try
            {

                // Fetch UserName, Strore refreshToken in to te AuthService                
                string userName = await Xamarin.Essentials.SecureStorage.GetAsync(UserNameKey);
                string password = await Xamarin.Essentials.SecureStorage.GetAsync(PasswordKey);
                string accessToken = await Xamarin.Essentials.SecureStorage.GetAsync(AccessTokenKey);
                string refreshToken = await Xamarin.Essentials.SecureStorage.GetAsync(RefreshTokenKey);
                string impersonateToken = await Xamarin.Essentials.SecureStorage.GetAsync(ImpersonateTokenKey);
                // On the first call this runs while _IsInitialized is still false, so restoring a
                // saved impersonate token sets the flag without sending ImpersonateChanged or
                // arming the timer.
                IsImpersonating = !String.IsNullOrEmpty(impersonateToken);
                // Every value is passed as read, so keys that were never stored reach AuthService
                // as null.
                AuthService.SetUser(userName, password, accessToken, refreshToken, impersonateToken);
                AppCenter.SetUserId(AuthService.ExtractUserID(accessToken));
            }
            catch (Exception x)
            {
                ///Possible that device doesn't support secure storage on device.
                AnalyticsService.Instance?.TrackException(x);
            }

            //Handle changes that occure with the security tokens after the app is set up
            if (!_IsInitialized)
            {
                // Placed outside the try, so the handler is attached even when reading storage
                // threw. It runs after SetUser, so restoring the tokens above does not re-persist
                // them through this handler.
                AuthService.TokenChanged += async (tokenType, token) => await OnTokenChangedAsync(tokenType, token);
                _IsInitialized = true;
            }
        }
        /// <summary>
        /// Writes the current AuthService credentials to SecureStorage. With no user name it wipes
        /// every key instead, including the user name, because ClearUser is called without
        /// rememberUsername.
        /// </summary>
        public static async Task SaveUserAsync()
        {
            if (String.IsNullOrEmpty(AuthService.UserName))
            {
                // No user logged in
                ClearUser();
                return;
            }

            // While setting/getting the Secure store refresh token it triggers the OnTokenchangedAsync
            try
            {
                // Each empty value deletes its key through SetSecureStorageValueAsync. For
                // example, saving after impersonation ends removes the stale ImpersonateToken
                // entry.
                await SetSecureStorageValueAsync(UserNameKey, AuthService.UserName);
                await SetSecureStorageValueAsync(PasswordKey, AuthService.Password);
                await SetSecureStorageValueAsync(AccessTokenKey, AuthService.AccessToken);
                await SetSecureStorageValueAsync(RefreshTokenKey, AuthService.RefreshToken);
                await SetSecureStorageValueAsync(ImpersonateTokenKey, AuthService.ImpersonateToken);
                AppCenter.SetUserId(AuthService.ExtractUserID(AuthService.AccessToken));
            }
            catch (Exception x)
            {
                ///Possible that device doesn't support secure storage on device.
                AnalyticsService.Instance?.TrackException(x);
            }
        }
        /// <summary>
        /// Removes only the stored copies; AuthService keeps its in-memory credentials. With
        /// rememberUsername true, just the UserName key survives for the next login.
        /// </summary>
        public static void ClearUser(bool rememberUsername = false)
        {            
            try
            {
                if (!rememberUsername)
                {
                    Xamarin.Essentials.SecureStorage.Remove(UserNameKey);
                }
                Xamarin.Essentials.SecureStorage.Remove(PasswordKey);
                Xamarin.Essentials.SecureStorage.Remove(AccessTokenKey);
                Xamarin.Essentials.SecureStorage.Remove(RefreshTokenKey);
                Xamarin.Essentials.SecureStorage.Remove(ImpersonateTokenKey);
            }
            catch (Exception e)
            {
                AnalyticsService.Instance?.TrackException(e);
            }
        }
        #endregion
        /// <summary>
        /// Replaces only the password in AuthService and keeps the existing tokens. Nothing is
        /// written to storage here; SaveUserAsync persists it.
        /// </summary>
        public static void ChangePassword(string password)
        {
            AuthService.SetUser(AuthService.UserName, password, AuthService.AccessToken, AuthService.RefreshToken, AuthService.ImpersonateToken);
        }
        /// <summary>
        /// Sends a request authenticated with a Basic header instead of the bearer token, wrapping
        /// cancellation and timeout handling around HttpClient.SendAsync.
        /// </summary>
        public static Task<HttpResponseMessage> WithBasicClientAsync(HttpClient client, HttpRequestMessage request, HttpCompletionOption completionOption, CancellationToken cancellationToken)
        {
            // The outer method is not async, so these argument errors throw at call time instead
            // of faulting the returned task; the work runs in the local async function.
            if (client == null) throw new ArgumentNullException(nameof(client));
            if (request == null) throw new ArgumentNullException(nameof(request));

            // Do not sent client requests when impersonifacted ( except for gettings )
            if (!String.IsNullOrEmpty(AuthService.ImpersonateToken) &&
                request.Method != HttpMethod.Get)
            {
                // While impersonating, any non-GET request is answered locally with an empty 204
                // response and never reaches the server.
                return Task.FromResult(new HttpResponseMessage(System.Net.HttpStatusCode.NoContent));
            }

            return SendBasicRequest();

            async Task<HttpResponseMessage> SendBasicRequest()
            {
                if (client != null)
                {
                    string auth = Convert.ToBase64String(System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes("CLIENT_ID:CLIENT_SECRET"));
                    // Set on the client's DefaultRequestHeaders, so the Basic header stays on
                    // later requests sent through the same HttpClient.
                    client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", auth);
                }
                try
                {
                    return await client.SendAsync(request, completionOption, cancellationToken);
                }
                catch (TaskCanceledException t)
                {
                    // HttpClient reports both caller cancellation and its own timeout as
                    // TaskCanceledException; the caller's token is what tells them apart.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        // Handle as explicit user cancellation 
                        System.Console.WriteLine("ApiClient.WithBasicClientAsync - Cancelled: " + t.Message);
                        // Rethrown as OperationCanceledException carrying the caller's token, so
                        // callers can match it to their own cancellation.
                        throw new OperationCanceledException(t.Message, t, cancellationToken);
                    }
                    else
                    {
                        // Handle as timeout exception
                        System.Console.WriteLine("ApiClient.WithBasicClientAsync - Timeout: " + t.Message);
                        // A timeout rethrows the original TaskCanceledException unchanged.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Bearer-token requests are handled entirely by AuthService.
        /// </summary>
        public static Task<HttpResponseMessage> WithBearerTokenAsync(HttpClient client, HttpRequestMessage request, HttpCompletionOption completionOption, CancellationToken cancellationToken)
        {
            return AuthService.WithBearerTokenAsync(client, request, completionOption, cancellationToken);
        }

        /// <summary>
        /// Returns true when there is nothing to check, when the token is still valid (and the
        /// expiry timer is re-armed), or when an expired token was revoked after telling the user.
        /// Returns false after sending the user to login. A token with no expiry counts as valid.
        /// </summary>
        public static async Task<bool> VerifyImpersonation(CancellationToken ct)
        {
            // Check if the token is expired ?
            // Verify by client call.
            if (String.IsNullOrEmpty(AuthService.ImpersonateToken) ||
                !AuthService.ImpersonateTokenExpiry.HasValue)
            {
                // There is no impersonification defined.
                return true;
            }

            // First Verify by timer, it might be easier to handle
            if (AuthService.ImpersonateTokenExpiry.HasValue &&
                AuthService.ImpersonateTokenExpiry.Value >= DateTime.UtcNow)
            {
                // There is an impersonification defined. It is not yet expired
                Instance.SetImpersonateTimer();
                // For example, expiry at 10:30 UTC checked at 10:20 lands here, and the timer is
                // set to fire in ten minutes.
                return true;
            }

            // Verify by client call
            if (await AuthService.RevokeTokenAsync(Api.Authentication.Sdk.TokenType.ImpersonateAccess, ct))
            {
                // the token was revoked, notify the user
                await NotifyImpersonationExpired();
                // The popup is awaited before returning, so the caller continues only after the
                // user has dismissed it.
                return true;
            }

            // No longer impersonifing - the user likely logged out by another action.
            await NavigationService.Instance.LoginAsync(NavigationService.NavigationType.MainNavigation);
            // Revocation failed, so the session is treated as gone and the main login navigation
            // is started before false is returned.
            return false;
        }

        /// <summary>
        /// The finalizer path passes false and only sets the flag, leaving managed members alone
        /// because they may already have been finalized.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_Disposed)
            {
                return;
            }

            if (disposing)
            {
                _HttpClient?.Dispose();                
                _ImpersonateTimer?.Dispose();
                _ImpersonateTimer = null;
            }

            // Indicate that the instance has been disposed.
            _Disposed = true;
        }

        /// <summary>
        /// Lazy creation on the shared HttpClient; a racing second instance is discarded by
        /// CompareExchange. Each getter below follows this pattern.
        /// </summary>
        private Api.MISADEX.Sdk.ShipmentsClient GetShipments()
        {
            if (_Shipments == null)
            {
                Interlocked.CompareExchange(ref _Shipments, new Api.MISADEX.Sdk.ShipmentsClient(_HttpClient), null);
            }
            return _Shipments;
        }

        private Api.MISADEX.Sdk.PartiesClient GetParties()
        {
            if (_Parties == null)
            {
                Interlocked.CompareExchange(ref _Parties, new Api.MISADEX.Sdk.PartiesClient(_HttpClient), null);
            }
            return _Parties;
        }

        private Api.MISADEX.Sdk.InvoicesClient GetInvoices()
        {
            if (_Invoices == null)
            {
                Interlocked.CompareExchange(ref _Invoices, new Api.MISADEX.Sdk.InvoicesClient(_HttpClient), null);
            }
            return _Invoices;
        }

        private Api.MISADEX.Sdk.CountriesClient GetCountries()
        {
            if (_Countries == null)
            {
                Interlocked.CompareExchange(ref _Countries, new Api.MISADEX.Sdk.CountriesClient(_HttpClient), null);
            }
            return _Countries;
        }

        private Api.MISADEX.Sdk.ContactsClient GetContacts()
        {
            if (_Contacts == null)
            {
                Interlocked.CompareExchange(ref _Contacts, new Api.MISADEX.Sdk.ContactsClient(_HttpClient), null);
            }
            return _Contacts;
        }

        private Api.Application.Sdk.ApplicationClient GetApplication()
        {
            if (_Application == null)
            {
                Interlocked.CompareExchange(ref _Application, new Api.Application.Sdk.ApplicationClient(_HttpClient), null);
            }
            return _Application;
        }

        private Api.Users.Sdk.UserClient GetUser()
        {
            if (_User == null)
            {
                Interlocked.CompareExchange(ref _User, new Api.Users.Sdk.UserClient(_HttpClient), null);
            }
            return _User;
        }

        private Api.Documents.Sdk.DocumentsClient GetDocuments()
        {
            if (_Documents == null)
            {
                Interlocked.CompareExchange(ref _Documents, new Api.Documents.Sdk.DocumentsClient(_HttpClient), null);
            }
            return _Documents;
        }

        private Api.Inventories.Sdk.InventoriesClient GetInventories()
        {
            if (_Inventories == null)
            {
                Interlocked.CompareExchange(ref _Inventories, new Api.Inventories.Sdk.InventoriesClient(_HttpClient), null);
            }
            return _Inventories;
        }

        private Api.Notifications.Sdk.NotificationsClient GetNotificationsClient()
        {
            if (_Notifications == null)
            {
                Interlocked.CompareExchange(ref _Notifications, new Api.Notifications.Sdk.NotificationsClient(_HttpClient), null);
            }
            return _Notifications;
        }

        /// <summary>
        /// The same AuthService instance backs every static member that reads tokens or user data,
        /// so state set through one is seen by all.
        /// </summary>
        private Api.Authentication.Sdk.AuthService GetAuthService()
        {
            if (_AuthService == null)
            {
                Interlocked.CompareExchange(ref _AuthService, new Api.Authentication.Sdk.AuthService(_HttpClient), null);
            }
            return _AuthService;
        }

        private void SetIsImpersonating(bool value)
        {
            // Assignment goes through SetProperty, with OnIsImpersonatingChanged passed as the
            // change callback.
            SetProperty(ref _IsImpersonating, value, OnIsImpersonatingChanged);
        }

        private void OnIsImpersonatingChanged()
        {
            // Skipped before the first LoadUserAsync completes, so start-up restoration raises no
            // UI message.
            if (!_IsInitialized)
            {
                return;
            }
            // Notify any changes to the impersonification
            Xamarin.Forms.MessagingCenter.Send(this, MessageNameImpersonateChanged);
            // Ensure the timer is set to verify that the impersonification has not expired.
            SetImpersonateTimer();
        }

        /// <summary>
        /// Handler for AuthService.TokenChanged. It persists the new token under the key for its
        /// type, and an empty token deletes that key.
        /// </summary>
        private static async Task OnTokenChangedAsync(Api.Authentication.Sdk.TokenType tokenType, string token)
        {

            //Set the user id of the token for Microsoft AppCenter
            try
            {
                // Runs for every token type, so a refresh-token change also resets the AppCenter
                // user ID from that token.
                AppCenter.SetUserId(AuthService.ExtractUserID(token));
                switch (tokenType)
                {
                    case Api.Authentication.Sdk.TokenType.Refresh:
                        await SetSecureStorageValueAsync(RefreshTokenKey, token);
                        break;

                    case Api.Authentication.Sdk.TokenType.Access:
                        await SetSecureStorageValueAsync(AccessTokenKey, token);
                        break;

                    case Api.Authentication.Sdk.TokenType.ImpersonateAccess:
                        await SetSecureStorageValueAsync(ImpersonateTokenKey, token);
                        // Turning impersonation on or off here runs OnIsImpersonatingChanged,
                        // which sends the message and re-arms the timer.
                        IsImpersonating = !String.IsNullOrEmpty(token);
                        break;

                    default:
                        break;
                }
            }
            catch (Exception x)
            {
                //Possible that device doesn't support secure storage on device.
                AnalyticsService.Instance?.TrackException(x);
            }
        }

        /// <summary>
        /// Any previous timer is always disposed first; without an expiry nothing new is armed.
        /// </summary>
        private void SetImpersonateTimer()
        {
            StopImpersonateTimer();
            if (!AuthService.ImpersonateTokenExpiry.HasValue)
            {
                return;
            }
            // Set to trigger the callback when the token expires.
            var offset = AuthService.ImpersonateTokenExpiry.Value - DateTime.UtcNow;
            // A past expiry gives a negative offset, which is clamped to zero so the callback
            // fires at once instead of the constructor rejecting the due time. The callback
            // disposes the timer on its first run.
            _ImpersonateTimer = new Timer(OnImpersonateTimer, null, offset > TimeSpan.Zero ? offset : TimeSpan.Zero, new TimeSpan(-1));
        }

        private void StopImpersonateTimer()
        {
            _ImpersonateTimer?.Dispose();
            _ImpersonateTimer = null;
        }

        /// <summary>
        /// Runs on a timer thread. If the token was cleared before expiry, it only disposes the
        /// timer.
        /// </summary>
        private void OnImpersonateTimer(object state)
        {
            StopImpersonateTimer();
            if (String.IsNullOrEmpty(AuthService.ImpersonateToken))
            {
                return;
            }
            // The UI work is posted to the UI thread, so the timer thread does not wait on the popup.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                await NotifyImpersonationExpired();
                await NavigationService.Instance.StopImpersonationAsync();
            });
        }

        /// <summary>
        /// Shows the expired-impersonation popup and completes when the popup task does; both the
        /// timer path and VerifyImpersonation use it.
        /// </summary>
        private static async Task NotifyImpersonationExpired()
        {
            await NavigationService.Instance.InfoPopupAsync(
                AppResources.info_impersonationexpired_title, 
                new MustacheText(AppResources.info_impersionationexpired_text)
                );
        }

        /// <summary>
        /// A null or empty value removes the key instead of storing it, so LoadUserAsync later
        /// reads null for that entry.
        /// </summary>
        private static async Task SetSecureStorageValueAsync(string key, string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                Xamarin.Essentials.SecureStorage.Remove(key);
            }
            else
            {
                await Xamarin.Essentials.SecureStorage.SetAsync(key, value);
            }
        }
    }
}
