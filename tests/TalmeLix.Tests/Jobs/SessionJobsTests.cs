// Jobs 6-11 and 42-44: forgot password, sign up, terms, main tabs, push, app links, impersonation, sign out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AppCenter.Push;
using TalmeLix.Resources;
using TalmeLix.View;
using TalmeLix.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace TalmeLix.Tests.Jobs
{
    /// <summary>
    /// Each test builds its own AppSession in a using block, so the app and its backend are
    /// disposed when the test ends. Commands are started with app.Run, view-model state is read and
    /// set through app.Main, and most checks search app.Printed, the log of toasts, alerts, prompts
    /// and backend requests.
    /// </summary>
    public class SessionJobsTests
    {
        [Fact]
        public async Task ForgotPasswordNeedsANameAndAKnownUserGetsTheAlertAndLogin()
        {
            using var app = await AppSession.StartAsync();
            var login = await app.ViewModelAsync<LoginViewModel>();
            app.Run(login.ForgotPassword);
            var forgot = await app.ViewModelAsync<ForgotPasswordViewModel>();

            // With no user name the command only prints the username toast and leaves
            // IsUserNameValid false. Expect searches only text printed after this run, so output
            // from earlier steps cannot satisfy it.
            await Expect(app, forgot.ForgotPassword, "[toast] " + AppResources.toast_error_username);
            Assert.False(app.Main(() => forgot.IsUserNameValid));

            app.Main(() => forgot.UserName = AppSession.Customer);
            // The answer is given before the command runs, so the prompt this run raises gets
            // "cancel" and the run ends with the cancelled toast instead of the success alert.
            app.Answer("cancel");
            await Expect(app, forgot.ForgotPassword, "[toast] " + AppResources.toast_forgot_password_cancelled);
            // The next run starts only after the cancelled request has ended, so the two requests
            // do not overlap.
            await app.WaitForAsync(() => !forgot.IsBusy, "the request to end");
            // An alert is printed as "[alert] title: message", so the expected text joins the
            // success title and message with ": ". After it, Login comes back on top.
            await Expect(app, forgot.ForgotPassword, "[alert] " + AppResources.dialog_title_success_forgot_password + ": " + AppResources.toast_success_forgot_password);
            await app.WaitForAsync(() => app.Top is LoginPage, "Login");
            // This line comes from the backend, so it shows the request reached the server for the
            // entered user, not just that the app showed the alert.
            Assert.Contains("Password recovery mail sent to " + AppSession.Customer, app.Printed);
        }

        [Fact]
        public async Task SignUpWaitsForThePrivacyTickChecksEachFieldInOrderAndSendsTheRequest()
        {
            using var app = await AppSession.StartAsync();
            app.Run((await app.ViewModelAsync<LoginViewModel>()).OpenSignUp);
            var signup = await app.ViewModelAsync<SignupViewModel>();
            // Single fails the test if the page has no button bound to CreateAccount, or more than
            // one.
            var button = app.Main(() => app.Top.Descendants().OfType<Button>().Single(b => b.Command == signup.CreateAccount));

            // The button stays disabled until the privacy statement is ticked, and one toggle
            // enables it.
            Assert.False(app.Main(() => button.IsEnabled));
            app.Run(signup.TogglePrivacyStatement);
            Assert.True(app.Main(() => button.IsEnabled));

            // Each message names the first field still wrong, in the code's order.
            var steps = new (string Message, Action Fix)[]
            {
                (AppResources.toast_error_fullname, () => signup.FullName = "Jan de Vries"),
                (AppResources.toast_error_email, () => signup.WorkEmail = "jan@acme"),
                (AppResources.toast_error_prefix_phonnumber, () => signup.Prefix = 31),
                (AppResources.toast_error_phonenumber, () => signup.Number = "123"),
                (AppResources.toast_error_company, () => signup.CompanyName = "Acme"),
                (AppResources.toast_error_country, () => signup.Country = "Netherlands"),
                (AppResources.toast_error_phonenumber_valid, () => signup.Number = "612345678"),
                (AppResources.toast_error_email_valid, () => signup.WorkEmail = "jan@acme.com"),
            };
            // Each pass runs the command, expects the toast for the first field still wrong, then
            // fixes that field. The email and phone checks run in two rounds. For example,
            // WorkEmail "jan@acme" clears the presence check at step 2 but fails the validity
            // check at step 8, which passes only after the full address is set.
            foreach (var (message, fix) in steps)
            {
                await Expect(app, signup.CreateAccount, "[toast] " + message);
                // The fix sets view-model properties, so it runs through app.Main like every other
                // read and write here.
                app.Main(fix);
            }

            // Once all eight fields are fixed, the ninth run gets past every check and ends with
            // the success alert, printed as title and message.
            await Expect(app, signup.CreateAccount, "[alert] " + AppResources.toast_success_request_account_title + ": " + AppResources.toast_success_request_account);
            await app.WaitForAsync(() => app.Top is LoginPage, "Login");
            // The backend's log line shows the request carried the fixed name, email and company,
            // not the earlier wrong values.
            Assert.Contains("Account requested for Jan de Vries <jan@acme.com> of Acme", app.Printed);
        }

        [Fact]
        public async Task TermsOfUsePopupAcceptStoresTheFlagAndDeclineSignsOut()
        {
            // SeedWithoutTerms writes a copy of the seed with termsOfUseAccepted removed from
            // every user, so signing in shows the terms popup. Both sessions below start their
            // backend from this same file.
            var seed = SeedWithoutTerms();
            using (var app = await AppSession.StartAsync(backendArgs: new[] { "--seed", seed }))
            {
                var popup = await SignInToTermsAsync(app, AppSession.Customer);
                // Confirm is the popup's accept action.
                app.Run(popup.Confirm);
                // The wait needs both the tabs and a profile update answered with 200. The regex
                // accepts either PATCH or PUT.
                await app.WaitForAsync(() => app.Top is MainPage && System.Text.RegularExpressions.Regex.IsMatch(app.Printed, "(PATCH|PUT) /v1/users/me/profile -> 200"), "the tabs after Accept");
                // The profile is read back with the app's own token, so this checks what the
                // server stored, not the app's local state.
                Assert.True((bool)(await ServerAsync(app, "v1/users/me/profile"))["termsOfUseAccepted"]);
            }
            using (var app = await AppSession.StartAsync(backendArgs: new[] { "--seed", seed }))
            {
                // Android's back button on the popup declines, as the popup's own back handler says.
                await SignInToTermsAsync(app, AppSession.Customer);
                // The back press is sent to the activity while the popup is showing.
                app.Activity.PerformBackPressed();
                await app.WaitForAsync(() => app.Top is LoginPage, "Login after Back");
                // Login alone would not prove a sign-out, so CurrentUser must also report that no
                // one is logged in.
                Assert.False(CurrentUser.IsLoggedIn);
            }
        }

        [Fact]
        public async Task MainTabsShowFourTabsTheUnreadBadgeAndRegisterThePushPreference()
        {
            // Starting with a user gives a signed-in session, and the cast on the next line
            // assumes its top page is the tabs.
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var tabs = (MainPage)app.Top;
            // The tab order is fixed. Other tests rely on it: Children[0] is shipments,
            // Children[2] is notifications and Children[3] is More.
            Assert.Equal(new[] { typeof(ShipmentListPage), typeof(InvoiceListPage), typeof(NotificationsPage), typeof(MorePage) },
                app.Main(() => tabs.Children.Select(c => c.GetType()).ToArray()));

            // Four of the customer's eight notifications came after the last visit (4 days ago).
            await app.WaitForAsync(() => tabs.PageBadge.TryGetValue(tabs.Children[2].Id, out var b) && b.BadgeCount == 4, "the badge 4");
            // DefaultItem 1 selects the second tab, so CurrentPage must become the invoice list.
            app.Main(() => tabs.DefaultItem = 1);
            Assert.IsType<InvoiceListPage>(app.Main(() => tabs.CurrentPage));

            // The preference is read back only after its POST has succeeded. Reading sooner could
            // find nothing on the server.
            await app.WaitForAsync(() => app.Printed.Contains("POST /v1/users/me/notificationpreferences -> 200"), "the push preference to be saved");
            // Single fails the test unless there is exactly one preference of type "push".
            var push = (await ServerAsync(app, "v1/users/me/notificationpreferences"))["items"].AsArray().Single(p => (string)p["type"] == "push");
            // The saved deviceId must equal the device id reported by the DeviceInfo plugin.
            Assert.Equal(Plugin.DeviceInfo.CrossDeviceInfo.Current.Id, (string)push["deviceId"]);
        }

        [Fact]
        public async Task PushOpensTheShipmentOrInvoiceAndGroupOpensTheNotificationsTab()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var tabs = (MainPage)app.Top;

            // In the foreground the push shows a toast whose Open opens the shipment.
            app.Answer(AppResources.label_open);
            // The push's custom data picks the page: "type" names the kind and "id" names the
            // record, here shipment 1001.
            Push.Deliver("Shipment TLX-1001", "Arrived", new Dictionary<string, string> { ["type"] = "Shipment", ["id"] = "1001" });
            await app.WaitForAsync(() => app.Top is ShipmentDetailPage, "the shipment detail");
            // A toast with a button is printed as "[toast] title: message [button]".
            Assert.Contains($"[toast] Shipment TLX-1001: Arrived [{AppResources.label_open}]", app.Printed);

            // Without a title (tapped in the background) the invoice opens directly.
            Push.Deliver(null, null, new Dictionary<string, string> { ["type"] = "Invoice", ["id"] = "9001" });
            await app.WaitForAsync(() => app.Top is InvoiceDetailPage, "the invoice detail");

            // Popping to the root puts the tabs back on top, so the Group push can switch the tab.
            await app.Main(() => Application.Current.MainPage.Navigation.PopToRootAsync(false));
            // A Group push carries no id. It selects the notifications tab instead of pushing a
            // page.
            Push.Deliver(null, null, new Dictionary<string, string> { ["type"] = "Group" });
            await app.WaitForAsync(() => tabs.CurrentPage is NotificationsPage, "the notifications tab");

            // One without an id opens nothing.
            Push.Deliver(null, null, new Dictionary<string, string> { ["type"] = "Shipment" });
            // The delay gives the id-less push time to act. Without it, the check below would pass
            // at once and prove nothing.
            await Task.Delay(500);
            await app.WaitForAsync(() => app.Top is MainPage, "the tabs still");
        }

        [Fact]
        public async Task PushOnTheLockedLoginOpensItsDetailAfterSignIn()
        {
            using var app = await AppSession.StartAsync();
            app.Answer("ok"); // the fingerprint offer
            await app.SignInAsync(AppSession.Customer);
            // The held scan replaces the fingerprint plugin's current instance, so the restarted
            // app waits at Login until the test calls Release. The finally block puts the previous
            // instance back even if a wait fails.
            var scan = new HeldScan();
            var current = Plugin.Fingerprint.CrossFingerprint.Current;
            Plugin.Fingerprint.CrossFingerprint.Current = scan;
            try
            {
                // The earlier sign-in accepted the fingerprint offer, so after the restart Login
                // asks for a scan.
                app.Restart();
                await app.WaitForAsync(() => scan.Asked && app.Top is LoginPage, "the fingerprint prompt on Login");
                Push.Deliver(null, null, new Dictionary<string, string> { ["type"] = "Shipment", ["id"] = "1001" });
                // While Login is locked, the push is kept as the navigation service's RedirectPage
                // instead of being opened, and Login stays on top.
                await app.WaitForAsync(() => NavigationService.Instance.RedirectPage is ShipmentDetailPage, "the push to wait for sign-in");
                Assert.IsType<LoginPage>(app.Top);
                // Release completes the scan with Succeeded. Sign-in then finishes and the kept
                // page opens.
                scan.Release();
                await app.WaitForAsync(() => app.Top is ShipmentDetailPage, "the shipment detail after sign-in");
            }
            finally
            {
                Plugin.Fingerprint.CrossFingerprint.Current = current;
            }
        }

        [Fact]
        public async Task AppLinksSignedInOpenTheirPageOrTab()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            // An empty path sends an intent with an empty Uri, and the tabs stay on top.
            Link(app, "");
            Assert.IsType<MainPage>(app.Top);

            // LinkAsync pops back to the root after each page, so every link starts from the tabs.
            await LinkAsync<ShipmentDetailPage>(app, "/shipments/1001");
            await LinkAsync<InvoiceDetailPage>(app, "/invoices/9001");
            await LinkAsync<ProfilePage>(app, "/profile");
            await LinkAsync<NotificationSettingsPage>(app, "/notifications");
            // These list paths select a tab instead of pushing a page. For example, "/activities"
            // selects the notifications tab and "/settings" selects More.
            foreach (var (path, tab) in new[] { ("/invoices", typeof(InvoiceListPage)), ("/activities", typeof(NotificationsPage)), ("/settings", typeof(MorePage)), ("/shipments", typeof(ShipmentListPage)) })
            {
                Link(app, path);
                await app.WaitForAsync(() => app.Top is MainPage tabs && tabs.CurrentPage.GetType() == tab, path);
            }

            // The sign-up link also ends the current session, which IsLoggedIn confirms below.
            Link(app, "/signup");
            await app.WaitForAsync(() => app.Top is SignupPage, "sign-up");
            Assert.False(CurrentUser.IsLoggedIn);
        }

        [Fact]
        public async Task AppLinksSignedOutWaitForSignInAndSignupShowsSignUp()
        {
            using var app = await AppSession.StartAsync();
            var login = await app.ViewModelAsync<LoginViewModel>();
            // Two links arrive while signed out. The shipment link becomes the page kept for after
            // sign-in, and the invoices link's tab choice is also applied, as checked after login.
            Link(app, "/invoices");
            Link(app, "/shipments/1001");
            await app.WaitForAsync(() => NavigationService.Instance.RedirectPage is ShipmentDetailPage, "the link to wait for sign-in");
            Assert.IsType<LoginPage>(app.Top);

            app.Main(() => { login.UserName = AppSession.Customer; login.Password = AppSession.Password; });
            app.Run(login.Login);
            await app.WaitForAsync(() => app.Top is ShipmentDetailPage, "the shipment after sign-in");
            // The root of the NavigationPage is the tabs page. Its current tab must be the invoice
            // list chosen by the first link, beneath the shipment detail.
            Assert.IsType<InvoiceListPage>(app.Main(() => ((MainPage)((NavigationPage)Application.Current.MainPage).RootPage).CurrentPage));

            await app.Main(() => Application.Current.MainPage.Navigation.PopToRootAsync(false));
            Link(app, "/signup");
            await app.WaitForAsync(() => app.Top is SignupPage, "sign-up");
        }

        [Fact]
        public async Task ImpersonateShowsTheCustomersDataReadOnlyWithTheBanner()
        {
            using var app = await AppSession.StartAsync(AppSession.Staff);
            var picker = await OpenPickerAsync(app);

            // With no user selected, Impersonate only sets the no-user error message.
            app.Run(picker.Impersonate);
            Assert.Equal(AppResources.label_error_impersonate_nouser, app.Main(() => picker.ErrorMessage));

            await ImpersonateAsync(app, picker, "claire");
            // WaitForAsync returns the lambda's first non-null value: here the first tab's list
            // view model, once it holds items.
            var shipments = await app.WaitForAsync(() => ((MainPage)app.Top).Children[0].BindingContext as ShipmentListViewModel is { } vm && vm.Items.Count > 0 ? vm : null, "the customer's shipments");
            // The banner's text must name the impersonated customer.
            Assert.Contains("Claire Jansen", app.Main(() => ImpersonationViewModel.Instance.Text));

            // Unflagging the customer's shipment 1001 while impersonating never reaches the server.
            var first = app.Main(() => shipments.Items[0]);
            Assert.Equal(1001, first.Item.Id);
            app.Run(first.ToggleFavourite);
            // The app logs each API call it makes. Waiting for the DELETE line makes the server
            // check below run only after the attempt.
            await app.WaitForPrintedAsync("API Call (DELETE): " + app.Url + "/v1/users/me/favourites/talmelix/shipment/1001");
            // The favourites are read with the impersonation token, as the customer sees them, and
            // 1001 must still be listed.
            Assert.Contains(1001, (await ServerAsync(app, "v1/users/me/favourites/talmelix/shipment", ApiClient.AuthService.ImpersonateToken))["items"].AsArray().Select(f => (long)f["resourceId"]));
        }

        [Fact]
        public async Task StopImpersonatingReturnsToTheOwnDataWithoutBanner()
        {
            using var app = await AppSession.StartAsync(AppSession.Staff);
            await ImpersonateAsync(app, await OpenPickerAsync(app), "claire");

            // Stopping runs on the banner's shared instance, the same one whose IsVisible is
            // checked next.
            app.Run(ImpersonationViewModel.Instance.StopImpersonate);
            await app.WaitForAsync(() => !ApiClient.IsImpersonating && app.Top is MainPage, "the own tabs");
            Assert.False(app.Main(() => ImpersonationViewModel.Instance.IsVisible));
            // This backend line shows the impersonation token was revoked, answered with 200.
            Assert.Contains("POST /oauth2/%3Cauthorization-server-id%3E/v1/revoke -> 200", app.Printed);
            // The staff user has no shipments, so the list must finish loading and stay empty.
            await app.WaitForAsync(() => ((MainPage)app.Top).Children[0].BindingContext is ShipmentListViewModel vm && vm.Status.IsLoaded && vm.Items.Count == 0, "the staff's own (empty) shipments");

            // The customer's shipment, followed by a link, shows the empty state without the detail's rows.
            Link(app, "/shipments/1001");
            // Under the staff user's own identity, the customer's shipment loads with no data.
            await app.WaitForAsync(() => app.Top.BindingContext is ShipmentDetailViewModel vm && vm.Status.HasNoData, "the empty state");
            // In the empty state the detail rows' view is hidden.
            Assert.False(app.Main(() => app.Top.Descendants().OfType<ShipmentDetailView>().Single().IsVisible));
        }

        [Fact]
        public async Task ImpersonatingWithoutTheServerReturnsToTheTabs()
        {
            using var app = await AppSession.StartAsync(AppSession.Staff);
            var picker = await OpenPickerAsync(app);
            app.Main(() => picker.SearchText = "claire");
            // The user is selected by hand instead of through ImpersonateAsync, because the
            // backend has to be stopped between selecting and impersonating.
            app.Run(picker.ListViewItemTapped, await app.WaitForAsync(() => picker.Items.FirstOrDefault(), "a user found"));
            // The device stays online (something answers where the connection check looks) while the server is gone.
            using var online = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            online.Start();
            // The API address now points at a listener that is started but never accepts or
            // answers, and then the real backend stops.
            Settings.ApiServerAddress = "http://" + online.LocalEndpoint;
            await app.Backend.StopAsync();
            app.Run(picker.Impersonate);
            // The failed impersonation shows the unexpected-error toast, and the app returns to
            // its own tabs without the banner.
            await app.WaitForPrintedAsync("[toast] " + AppResources.toast_unexpected_error);
            await app.WaitForAsync(() => app.Top is MainPage && !ImpersonationViewModel.Instance.IsVisible, "the own tabs");
        }

        [Fact]
        public async Task AnExpiredImpersonationShowsThePopupAndStops()
        {
            // The backend gets a short token lifetime through --TokenLifetime, so the
            // impersonation expires during the test.
            using var app = await AppSession.StartAsync(AppSession.Staff, backendArgs: new[] { "--TokenLifetime", "3" });
            // wait is false because the expiry popup, not the banner, is the next thing this test
            // waits for.
            await ImpersonateAsync(app, await OpenPickerAsync(app), "claire", wait: false);

            var popup = await app.ViewModelAsync<InfoPopupViewModel>();
            Assert.Equal(AppResources.info_impersonationexpired_title, app.Main(() => popup.Config.Title));
            app.Run(popup.Close);
            // Closing the popup ends the impersonation and brings back the tabs without the
            // banner.
            await app.WaitForAsync(() => !ApiClient.IsImpersonating && app.Top is MainPage && !ImpersonationViewModel.Instance.IsVisible, "the own tabs");
        }

        [Fact]
        public async Task SignOutCancelStaysAndConfirmGivesLogin()
        {
            // The first sign-in on this device creates its push preference; the sign-out switches it off.
            using var app = await AppSession.StartAsync(AppSession.Customer);
            // The push preference must exist on the server before sign-out can switch it off.
            await app.WaitForPrintedAsync("POST /v1/users/me/notificationpreferences -> 200");
            // Children[3] is the More tab, whose binding context holds SignOut.
            var more = (MoreViewModel)app.Main(() => ((MainPage)app.Top).Children[3].BindingContext);

            // No answer is given for this confirm prompt, so the sign-out does not happen and the
            // tabs remain.
            await Expect(app, more.SignOut, "[confirm] " + AppResources.question_logoff_title);
            Assert.IsType<MainPage>(app.Top);

            // "ok" answers the next confirm, so this SignOut goes through to Login.
            app.Answer("ok");
            app.Run(more.SignOut);
            var login = await app.ViewModelAsync<LoginViewModel>();
            Assert.False(CurrentUser.IsLoggedIn);
            // Login keeps the signed-out user's name filled in.
            Assert.Equal(AppSession.Customer, app.Main(() => login.UserName));

            // The device's push is off on the server.
            var items = (await ServerAsync(app, "v1/users/me/notificationpreferences", await TokenAsync(app, AppSession.Customer)))["items"].AsArray();
            // The push entry's shipment setting must be disabled.
            Assert.False((bool)items.Single(p => (string)p["type"] == "push")["shipment"]["enabled"]);
        }

        /// <summary>Runs a command and waits for the text to be printed after it.</summary>
        static async Task Expect(AppSession app, System.Windows.Input.ICommand command, string text)
        {
            // Only text printed after mark counts. For example, if Printed holds 120 characters,
            // Substring(120) searches just the output of this run, so an identical earlier message
            // cannot match.
            var mark = app.Printed.Length;
            app.Run(command);
            await app.WaitForAsync(() => app.Printed.Substring(mark).Contains(text), text);
        }

        static void Link(AppSession app, string path)
            => app.Activity.PerformNewIntent(new Android.Content.Intent(Android.Content.Intent.ActionView).SetData(Android.Net.Uri.Parse(path == "" ? "" : "https://my.freight-portal.example" + path)));

        /// <summary>
        /// Opens the link, waits for a TPage on top, then pops to the root without animation so the
        /// next link starts from the tabs.
        /// </summary>
        static async Task LinkAsync<TPage>(AppSession app, string path)
        {
            Link(app, path);
            await app.WaitForAsync(() => app.Top is TPage, path);
            await app.Main(() => Application.Current.MainPage.Navigation.PopToRootAsync(false));
        }

        /// <summary>GETs from the backend with the app's own token: what the server now holds.</summary>
        static async Task<JsonNode> ServerAsync(AppSession app, string path, string token = null)
        {
            using var http = new HttpClient { BaseAddress = new Uri(app.Url) };
            // With no token given, the app's current access token is used, so the read sees what
            // the signed-in user would.
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token ?? ApiClient.AuthService.AccessToken);
            // GetStringAsync throws on a non-success status, which fails the test.
            return JsonNode.Parse(await http.GetStringAsync(path));
        }

        /// <summary>A token of the user's own, as another device signing in would get.</summary>
        static async Task<string> TokenAsync(AppSession app, string user)
        {
            using var http = new HttpClient { BaseAddress = new Uri(app.Url) };
            // Uses a password grant: the client is authenticated with Basic credentials, and the
            // form carries the user and the shared test password.
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("<client-id>:<client-secret>")));
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["grant_type"] = "password", ["username"] = user, ["password"] = AppSession.Password });
            // The token is read from the access_token field of the JSON reply.
            return (string)JsonNode.Parse(await (await http.PostAsync("oauth2/x/v1/token", form)).Content.ReadAsStringAsync())["access_token"];
        }

        static string SeedWithoutTerms()
        {
            // Reads seed.json from the test output directory.
            var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            foreach (var user in seed["users"].AsArray())
                user["profile"].AsObject().Remove("termsOfUseAccepted");
            // The file name includes the process id, so separate test processes do not share it.
            // Calls within one process overwrite the same file.
            var path = Path.Combine(Path.GetTempPath(), "talmelix-seed-" + Environment.ProcessId + ".json");
            File.WriteAllText(path, seed.ToJsonString());
            return path;
        }

        static async Task<ConfirmPopupViewModel> SignInToTermsAsync(AppSession app, string user)
        {
            // Signs in through the login form and returns the terms popup's view model that the
            // sign-in opens.
            var login = await app.ViewModelAsync<LoginViewModel>();
            app.Main(() => { login.UserName = user; login.Password = AppSession.Password; });
            app.Run(login.Login);
            return await app.ViewModelAsync<ConfirmPopupViewModel>();
        }

        static async Task<SelectImpersonateUserViewModel> OpenPickerAsync(AppSession app)
        {
            var tabs = (MainPage)app.Top;
            // Selects the More tab (index 3) and takes its view model.
            app.Main(() => tabs.CurrentPage = tabs.Children[3]);
            var more = (MoreViewModel)app.Main(() => tabs.CurrentPage.BindingContext);
            // Waits until the Impersonate row is shown before running its command.
            await app.WaitForAsync(() => more.ShowImpersonate, "the Impersonate row");
            app.Run(more.Impersonate);
            return await app.ViewModelAsync<SelectImpersonateUserViewModel>();
        }

        static async Task ImpersonateAsync(AppSession app, SelectImpersonateUserViewModel picker, string search, bool wait = true)
        {
            // Searches, waits for the first match, taps it, and runs Impersonate. With wait set,
            // it returns only once the customer's tabs and banner are up.
            app.Main(() => picker.SearchText = search);
            var user = await app.WaitForAsync(() => picker.Items.FirstOrDefault(), "a user found");
            app.Run(picker.ListViewItemTapped, user);
            app.Run(picker.Impersonate);
            if (wait)
                await app.WaitForAsync(() => ApiClient.IsImpersonating && app.Top is MainPage && ImpersonationViewModel.Instance.IsVisible, "the customer's tabs with the banner");
        }

        /// <summary>A fingerprint scan the person makes only when the test says so.</summary>
        sealed class HeldScan : Plugin.Fingerprint.Abstractions.IFingerprint
        {
            /// <summary>
            /// The task from this source is what every AuthenticateAsync call returns, and it stays
            /// pending until Release sets its result.
            /// </summary>
            readonly TaskCompletionSource<Plugin.Fingerprint.Abstractions.FingerprintAuthenticationResult> _Scan = new TaskCompletionSource<Plugin.Fingerprint.Abstractions.FingerprintAuthenticationResult>();
            /// <summary>
            /// Asked is set the first time the app requests a scan.
            /// </summary>
            public bool Asked { get; private set; }
            /// <summary>
            /// Always reports fingerprint as available, so the app goes on to ask for a scan.
            /// </summary>
            public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(true);
            public Task<Plugin.Fingerprint.Abstractions.FingerprintAuthenticationResult> AuthenticateAsync(Plugin.Fingerprint.Abstractions.AuthenticationRequestConfiguration config) { Asked = true; return _Scan.Task; }
            /// <summary>
            /// SetResult can complete the source only once, so Release is meant to be called once
            /// per instance.
            /// </summary>
            public void Release() => _Scan.SetResult(new Plugin.Fingerprint.Abstractions.FingerprintAuthenticationResult { Status = Plugin.Fingerprint.Abstractions.FingerprintAuthenticationResultStatus.Succeeded });
        }
    }
}
