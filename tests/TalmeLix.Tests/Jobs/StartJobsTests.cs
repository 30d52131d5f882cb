// Jobs 1-11 and 42-44: start, sign in and the session, through the app as MainActivity starts it.
using System.Linq;
using System.Threading.Tasks;
using TalmeLix.View;
using TalmeLix.ViewModel;
using Xunit;

namespace TalmeLix.Tests.Jobs
{
    public class StartJobsTests
    {
        [Fact]
        public async Task Job01_LaunchShowsLoginAndASignedInUserGetsTheTabsAtTheNextStart()
        {
            using var app = await AppSession.StartAsync();
            await app.ViewModelAsync<LoginViewModel>();

            await app.SignInAsync(AppSession.Customer);
            app.Restart();
            await app.WaitForAsync(() => app.Top is MainPage, "the main tabs after a restart");
        }
    }
}
