// Jobs 1-11 and 42-44: start, sign in and the session, through the app as MainActivity starts it.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Plugin.Fingerprint;
using TalmeLix.Resources;
using TalmeLix.View;
using TalmeLix.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace TalmeLix.Tests.Jobs
{
    /// <summary>
    /// Each test starts the app through AppSession, disposed by its using, and checks it by the
    /// page on top and by the lines the app printed.
    /// </summary>
    public class StartJobsTests
    {
        [Fact]
        public async Task LaunchShowsLoginAndASignedInUserGetsTheTabsAtTheNextStart()
        {
            // On a first run the welcome slides are shown over a NavigationPage whose current page
            // is already LoginPage, so skipping them uncovers the login.
            using var app = await AppSession.StartAsync(welcome: true);
            var welcome = await app.WaitForAsync(() => app.Top as WelcomePage, "the welcome slides on a first run");
            Assert.IsType<LoginPage>(app.Main(() => ((NavigationPage)Application.Current.MainPage).CurrentPage));
            Tap(app, welcome, AppResources.button_skip);

            // Signing in and then restarting checks that the session outlives the restart: the
            // next start must skip login and land on the main tabs.
            await app.SignInAsync(AppSession.Customer);
            app.Restart();
            await app.WaitForAsync(() => app.Top is MainPage, "the main tabs after a restart");
        }

        [Fact]
        public async Task UpdatePromptIsForcedBelowTheMinimumOfferedOnceBelowTheLatestAndNoneForAOnePartVersion()
        {
            // With minimum 2.0 above the running app's version the prompt is the breaking one: its
            // message names the latest version 2.1, its only button is update now, and the app
            // opens the browser and kills its process.
            using (var app = await AppSession.StartAsync(backendArgs: MobileVersion("2.0", "2.1", "Once")))
            {
                await app.WaitForPrintedAsync("[android] killProcess");
                Assert.Contains($"[alert] {AppResources.dialog_version_title_breaking}: {string.Format(AppResources.dialog_version_message_breaking, "2.1")} [{AppResources.button_update_now}]", app.Printed);
                Assert.Contains("[browser] open https://", app.Printed);
            }
            // Minimum 1.0 with latest 1.1 gives the optional prompt, and with notificationType
            // Once it is shown on the first start only, so after Restart no confirm is printed.
            using (var app = await AppSession.StartAsync(backendArgs: MobileVersion("1.0", "1.1", "Once")))
            {
                await app.ViewModelAsync<LoginViewModel>();
                Assert.Contains($"[confirm] {AppResources.dialog_version_title}: Version 1.1 of the app is available. Do you want to update now? [{AppResources.button_update} | {AppResources.button_skip_version}]", app.Printed);
                app.Restart();
                await app.ViewModelAsync<LoginViewModel>();
                Assert.DoesNotContain("[confirm]", app.Printed);
            }
            // A one-part latest version such as 2 gives no prompt, even with notificationType
            // Always.
            using (var app = await AppSession.StartAsync(backendArgs: MobileVersion("1.0", "2", "Always")))
            {
                await app.ViewModelAsync<LoginViewModel>();
                Assert.DoesNotContain("[confirm]", app.Printed);
            }
        }

        [Fact]
        public async Task WelcomeSlidesGoOnWithNextCloseWithDoneOrSkipAndAreNotShownAgain()
        {
            using var app = await AppSession.StartAsync(welcome: true);
            var welcome = await app.WaitForAsync(() => app.Top as WelcomePage, "the welcome slides");
            // There are three slides: two taps on Next, the button found by a null text, reach
            // position 2, the last slide, where Done is the visible button.
            Assert.Equal(3, welcome.Slides.Count);
            Tap(app, welcome, null);
            Tap(app, welcome, null);
            Assert.Equal(2, app.Main(() => welcome.Position));
            Tap(app, welcome, AppResources.button_done);
            await app.ViewModelAsync<LoginViewModel>();

            app.Restart();
            var login = await app.ViewModelAsync<LoginViewModel>();
            await app.WaitForAsync(() => login.Status.IsLoaded, "the login page to appear");
            Assert.IsType<LoginPage>(app.Top);

            // Setting ShowWelcomeScreen back to true shows the slides at the next start, and Skip
            // clears it just as Done does.
            Settings.ShowWelcomeScreen = true;
            app.Restart();
            welcome = await app.WaitForAsync(() => app.Top as WelcomePage, "the welcome slides again");
            Tap(app, welcome, AppResources.button_skip);
            await app.ViewModelAsync<LoginViewModel>();
            Assert.False(Settings.ShowWelcomeScreen);
        }

        [Fact]
        public async Task SignInReachesTheTabsAndEachMistakeOrCancelGivesItsMessage()
        {
            using var app = await AppSession.StartAsync();
            var login = await app.ViewModelAsync<LoginViewModel>();
            // Each row sets a user name and password and expects its toast: empty user, empty
            // password, wrong password, and the right credentials with the next prompt answered
            // cancel.
            foreach (var (user, password, message) in new[] { ("", AppSession.Password, AppResources.toast_error_username), (AppSession.Customer, "", AppResources.toast_error_password),
                (AppSession.Customer, "wrong", AppResources.toast_error_credentials), (AppSession.Customer, AppSession.Password, AppResources.toast_login_cancel) })
            {
                if (message == AppResources.toast_login_cancel)
                    app.Answer("cancel");
                app.Main(() => { login.UserName = user; login.Password = password; });
                app.Run(login.Login);
                // Waiting for IsBusy to clear as well as for the toast keeps the next row from
                // starting while Login still runs, and after every row the app is still on
                // LoginPage.
                await app.WaitForAsync(() => !login.IsBusy && app.Printed.Contains("[toast] " + message), message);
                Assert.IsType<LoginPage>(app.Top);
            }
            await app.SignInAsync(AppSession.Customer);
        }

        [Fact]
        public async Task AcceptedFingerprintUnlocksTheNextStartAndAFailedScanStaysOnLogin()
        {
            using var app = await AppSession.StartAsync();
            // Answering ok ahead of time accepts the offer to enable fingerprint that follows this
            // sign-in, whose label is then checked as printed.
            app.Answer("ok");
            await app.SignInAsync(AppSession.Customer);
            Assert.Contains(AppResources.label_enable_fingerprint, app.Printed);

            app.Restart();
            // Each restart takes one queued scan result, and Succeeded lets the saved session open
            // the main tabs.
            CrossFingerprint.Answers.Enqueue("Succeeded");
            await app.WaitForAsync(() => app.Top is MainPage, "the main tabs after a good scan");

            app.Restart();
            CrossFingerprint.Answers.Enqueue("Failed");
            var login = await app.ViewModelAsync<LoginViewModel>();
            await app.WaitForAsync(() => login.Status.IsLoaded, "the scan to end");
            Assert.Contains("Failed", app.Printed);
            // A failed scan leaves the login page with an empty password and nobody signed in.
            Assert.True(app.Main(() => app.Top is LoginPage && login.Password == "" && !CurrentUser.IsLoggedIn));
        }

        /// <summary>Taps the visible button of the welcome slides' bar with the given text (the Next button has an image instead).</summary>
        static void Tap(AppSession app, WelcomePage page, string text) => app.Main(() =>
            ((IButtonController)((Grid)((Grid)page.Content).Children[1]).Children.OfType<Button>().Single(b => b.IsVisible && b.Text == text)).SendClicked());

        /// <summary>Backend arguments for a seed whose mobileVersion for Android has the given minimum and latest version.</summary>
        static string[] MobileVersion(string minimum, string latest, string notificationType)
        {
            // The base seed is read from seed.json beside the test binaries, and only its Android
            // mobileVersion node is replaced.
            var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            seed["sharedStates"]["talmelix"]["mobileVersion"]["android"] = new JsonObject { ["minimumVersion"] = minimum, ["latestVersion"] = new JsonObject { ["version"] = latest, ["notificationType"] = notificationType } };
            // The file name carries both versions, so each case writes its own seed in the app's
            // data folder, and the path goes to the backend after --seed.
            var path = Path.Combine(Android.Runtime.HostLog.DataFolder(), $"seed-{minimum}-{latest}.json");
            File.WriteAllText(path, seed.ToJsonString());
            return new[] { "--seed", path };
        }
    }
}
