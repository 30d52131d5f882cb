// The Android start: MainActivity brings the app up against the backend on its first screen.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Runtime;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using TalmeLix.Droid;
using Xamarin.Forms;
using Xunit;
using Looper = Android.OS.Looper;

namespace TalmeLix.Tests.Droid
{
    public class StartTests
    {
        [Fact]
        public async Task AFirstRunShowsTheWelcomeSlidesOverLogin()
        {
            var data = Environment.GetEnvironmentVariable("TALMELIX_DATA");
            Environment.SetEnvironmentVariable("TALMELIX_DATA", Path.Combine(data, "first-run"));
            var backend = global::Backend.Program.Start("--urls", "http://127.0.0.1:0");
            var activity = new MainActivity();
            try
            {
                var url = backend.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
                Settings.LoginServerAddress = url;
                Settings.ApiServerAddress = url;

                activity.PerformCreate(null);
                activity.PerformStart();
                activity.PerformResume();

                Page Top() => Looper.MainLooper.Invoke(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault());
                for (var i = 0; i < 150 && !(Top() is View.WelcomePage); i++)
                    await Task.Delay(100);

                Assert.IsType<View.WelcomePage>(Top());
                Assert.IsType<View.LoginPage>(Looper.MainLooper.Invoke(() => ((NavigationPage)Application.Current.MainPage).CurrentPage));
                // The login page's status bar reached MainActivity through the registered helper.
                Assert.Contains("statusBarColor #FFFFFFFF", HostLog.Lines);
            }
            finally
            {
                activity.PerformPause();
                activity.PerformStop();
                activity.PerformDestroy();
                await backend.StopAsync();
                Environment.SetEnvironmentVariable("TALMELIX_DATA", data);
            }
        }
    }
}
