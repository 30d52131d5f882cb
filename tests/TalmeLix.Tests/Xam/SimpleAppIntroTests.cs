using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xam.Plugin.SimpleAppIntro;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace TalmeLix.Tests.Xam
{
    public class SimpleAppIntroTests : IDisposable
    {
        // The platform a started app installed, put back afterwards for the tests that follow.
        readonly IPlatformServices _Platform = Forms.IsInitialized ? Device.PlatformServices : null;
        readonly ISystemResourcesProvider _Resources = Forms.IsInitialized ? DependencyService.Get<ISystemResourcesProvider>() : null;

        public SimpleAppIntroTests() => TestPlatform.Init();

        public void Dispose()
        {
            Device.PlatformServices = _Platform;
            if (_Resources != null) DependencyService.RegisterSingleton(_Resources);
        }

        static AnimatedSimpleAppIntro NewIntro() => new AnimatedSimpleAppIntro(
            Enumerable.Range(1, 3).Select(i => new Slide(new SlideConfig($"title {i}", $"description {i}", $"{i}.json"))));

        [Fact]
        public async Task NextPastTheLastSlideFinishesAndSkipLeavesEarly_EachClosingTheModalIntroOnce()
        {
            var host = new NavigationPage(new ContentPage());
            new Application { MainPage = host };

            var intro = NewIntro();
            int done = 0, skipped = 0;
            intro.OnDoneButtonClicked = () => done++;
            intro.OnSkipButtonClicked = () => skipped++;
            await host.Navigation.PushModalAsync(intro);

            await intro.NextAsync();
            await intro.NextAsync();
            Assert.Equal(2, intro.Position);
            Assert.Equal(0, done);
            Assert.Same(intro, host.Navigation.ModalStack.Single());

            await intro.NextAsync();
            await intro.DoneAsync();
            Assert.Equal((1, 0), (done, skipped));
            Assert.Empty(host.Navigation.ModalStack);

            intro = NewIntro();
            intro.OnDoneButtonClicked = () => done++;
            intro.OnSkipButtonClicked = () => skipped++;
            await host.Navigation.PushModalAsync(intro);
            await intro.SkipAsync();
            Assert.Equal((1, 1), (done, skipped));
            Assert.Empty(host.Navigation.ModalStack);
        }

        /// <summary>Headless Xamarin.Forms platform for tests: main-thread calls run inline, no system resources.</summary>
        private sealed class TestPlatform : IPlatformServices, ISystemResourcesProvider
        {
            public static void Init()
            {
                Device.PlatformServices = new TestPlatform();
                DependencyService.Register<ISystemResourcesProvider, TestPlatform>();
            }

            public bool IsInvokeRequired => false;
            public string RuntimePlatform => "Test";
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => throw new NotSupportedException();
            public Assembly[] GetAssemblies() => new Assembly[0];
            public string GetHash(string input) => input;
            public string GetMD5Hash(string input) => input;
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public void QuitApplication() { }
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
