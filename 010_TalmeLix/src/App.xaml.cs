/*
 * Sets up the Xamarin.Forms application. The constructor configures the auth and API clients,
 * loads the stored user and shows a loading page. OnStart then starts App Center, initializes the
 * Akavache cache, checks for updates, and navigates to an event page, the main page or the login
 * page. Push notifications that arrive while a user is logged in are routed to a group tab or to a
 * notification detail page. Static helpers build app link entries and register or deregister them
 * with the running application.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Akavache;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Push;

using TalmeLix.View;
using TalmeLix.Controls;

using Xamarin.Forms;

namespace TalmeLix
{
    /// <inheritdoc />
    public partial class App : Application
    {
        /// <summary>
        /// OnResume sends MessageNameOnResume through MessagingCenter with this App as the sender.
        /// </summary>
        internal const string MessageNameOnResume = "OnResume";
        internal const string MessageNameOnSleep = "OnSleep";

        /// <inheritdoc />
        public App()
        {
            InitializeComponent();

            // The "impersonate" scope requested here is checked again in OnStart when deciding
            // whether to open the main page directly.
            ApiClient.AuthService.Init(
                Settings.LoginServerAddress,
                "<authorization-server-id>",
                "<client-id>",
                "<client-secret>",
                20000,
                new[] { "offline_access", "impersonate" }
            );

            ApiClient.Init(
                Settings.ApiServerAddress,
                20000
            );

            // Blocks the constructor until the user load finishes, so it is complete before the
            // loading page is assigned and OnStart runs.
            ApiClient.LoadUserAsync().GetAwaiter().GetResult();

            MainPage = NavigationService.Instance.LoadingPage();
        }

        /// <summary>
        /// Opens the application link from external.
        /// </summary>
        /// <param name="url">The URL.</param>
        public void OpenAppLinkFromExternal(string url)
        {
            // A null or empty url is ignored; any other string goes to new Uri, which throws if
            // the string is not an absolute URI.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            OnAppLinkRequestReceived(new Uri(url));
        }

        /// <inheritdoc />
        protected override async void OnStart()
        {
            base.OnStart();

            // The handler is attached only while App Center is not yet configured, so a later
            // OnStart call does not attach it a second time.
            if (!AppCenter.Configured)
            {
                Push.PushNotificationReceived += OnPushNotificationReceivedAsync;
            }

            AppCenter.Start(
                "android=<android-app-secret>;" +
                "ios=<ios-app-secret>",
                typeof(Analytics),
                typeof(Crashes),
                typeof(Push)
            );

            BlobCache.EnsureInitialized();

            // The update check is awaited and finishes before any navigation below.
            await VersionService.Instance.CheckForUpdates(CancellationToken.None);

            // Event
            if (NavigationService.Instance.HasEventPage)
            {
                await NavigationService.Instance.EventAsync(false, NavigationService.NavigationType.Main);
            }
            // Main
            else if (CurrentUser.IsLoggedIn && ApiClient.AuthService.HasScope("impersonate") && !Settings.EnableFingerprint)
            {
                // All three conditions are needed to open the main page; for example, a logged-in
                // user with fingerprint enabled is sent to the login page instead.
                await NavigationService.Instance.MainPageAsync();
            }
            // Login
            else
            {
                await NavigationService.Instance.LoginAsync(NavigationService.NavigationType.MainNavigation);
            }
        }

        /// <summary>
        /// Ignores null event args and notifications received while no user is logged in.
        /// </summary>
        private static async void OnPushNotificationReceivedAsync(object sender, PushNotificationReceivedEventArgs e)
        {
            if (e == null || !CurrentUser.IsLoggedIn)
            {
                return;
            }
            
            // Add the notification message and title to the message
            // Check if a title is included
            if (!string.IsNullOrEmpty(e.Title))
            {
                // A titled notification is shown as an in-app message whose open action navigates
                // only when tapped; an untitled one navigates at once.
                ViewModelHelper.NotifyActionInformation($"{e.Title}: {e.Message}", async () => { await NavigationToDetail(e); }, TalmeLix.Resources.AppResources.label_open);
            }

            else
            {
                await NavigationToDetail(e);
            }

        }

        /// <inheritdoc />
        protected override void OnResume()
        {
            base.OnResume();

            MessagingCenter.Send(this, MessageNameOnResume);

            BlobCache.EnsureInitialized();
        }

        /// <inheritdoc />
        protected override async void OnAppLinkRequestReceived(Uri uri)
        {
            // The link is handled and awaited before the base implementation runs.
            await NavigationService.HandleUrlAsync(uri);

            base.OnAppLinkRequestReceived(uri);
        }

        private static async Task NavigationToDetail(PushNotificationReceivedEventArgs e)
        {
            //This is needed as a startup delay to prevent issues after pulling from background
            await Task.Delay(100);

            // Only custom data whose "type" equals "Group" selects the group tab at index 2;
            // anything else leads to the notification detail page.
            if (e.CustomData != null && e.CustomData.TryGetValue("type", out var type) && type != null && type == "Group")
            {
                if (Application.Current.MainPage is NavigationPage nav &&
                    nav.CurrentPage is BottomTabbedPage tabPage)
                {
                    // The tab switch is posted to the main thread because it changes UI from a
                    // push handler.
                    Device.BeginInvokeOnMainThread(() => tabPage.CurrentPage = tabPage.Children[2]);
                }
                else
                {
                    // When the tabbed page is not the current page, the index is stored in
                    // NavigationService.MainPageDefaultIndex instead.
                    NavigationService.MainPageDefaultIndex = 2;
                }
            }
            else
            {
                if (Application.Current.MainPage is NavigationPage nav &&
                    nav.CurrentPage is LoginPage login)
                {
                    // On the login page, the detail page is stored as RedirectPage rather than
                    // opened over the login page.
                    NavigationService.Instance.RedirectPage =
                        NavigationService.GetNotificationDetailPage(e);
                }
                else
                {
                    await NavigationService.OpenNotificationDetailPage(e);
                }
            }
        }

        /// <summary>
        /// AddAppLink and RemoveAppLink both build their entry through GetAppLink, so the same
        /// arguments produce the same link for registering and for deregistering.
        /// </summary>
        public static void AddAppLink(long id, string title, string description, string type = "shipments")
        {
            AppLinkEntry entry = GetAppLink(id, title, description, type);

            if (entry != null)
            {
                Application.Current.AppLinks.RegisterLink(entry);
            }
        }

        public static void RemoveAppLink(long id, string title, string description, string type = "shipments")
        {
            AppLinkEntry entry = GetAppLink(id, title, description, type);

            if (entry != null)
            {
                Application.Current.AppLinks.DeregisterLink(entry);
            }
        }

        private static AppLinkEntry GetAppLink(long id, string title, string description, string type = "shipments")
        {
            // The link path is formatted as type/id. For example, the default type "shipments"
            // with id 42 ends in "/shipments/42".
            return new AppLinkEntry
            {
                Title = title,
                Description = description,
                AppLinkUri = new Uri(string.Format("https://my.freight-portal.example/{0}/{1}", type, id), UriKind.RelativeOrAbsolute),
                IsLinkActive = true,
                Thumbnail = ImageSource.FromFile("navigation_account_notifications.png"),
                KeyValues =
                {
                    { "contentType", "Shipment" },
                    { "appName", "talmeLix" },
                    { "companyName", "Renroto IT BV" }
                }
            };
        }
    }
}
