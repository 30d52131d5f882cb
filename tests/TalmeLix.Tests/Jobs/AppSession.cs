// Test helper: starts the backend and the app the way the launcher does (MainActivity's lifecycle),
// then acts as a user would: reads what the screen binds, runs bound commands, answers dialogs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using TalmeLix.Droid;
using Xamarin.Forms;
using Xunit;
using Looper = Android.OS.Looper;

namespace TalmeLix.Tests.Jobs
{
    internal sealed class AppSession : IDisposable
    {
        public const string Customer = "customer@example.com";
        public const string Staff = "staff@example.com";
        public const string Password = "Passw0rd!";

        static readonly string BaseData = Environment.GetEnvironmentVariable("TALMELIX_DATA");
        static readonly Recorder Console_ = Recorder.Install();
        static int _Runs;

        public readonly WebApplication Backend;
        public readonly string Url;
        public MainActivity Activity { get; private set; }

        AppSession(string[] backendArgs)
        {
            Environment.SetEnvironmentVariable("TALMELIX_DATA", Path.Combine(BaseData, "app-" + ++_Runs));
            Backend = global::Backend.Program.Start(new[] { "--urls", "http://127.0.0.1:0" }.Concat(backendArgs).ToArray());
            Url = Backend.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            Settings.LoginServerAddress = Url;
            Settings.ApiServerAddress = Url;
            Settings.GeoServerAddress = Url;
            foreach (var queue in new[] { Acr.UserDialogs.UserDialogs.Answers, Android.App.Dialog.Answers, Plugin.Fingerprint.CrossFingerprint.Answers, Plugin.Permissions.CrossPermissions.Answers })
                queue.Clear();
        }

        /// <summary>
        /// A first start on a fresh device (welcome slides off unless asked for); signed in as the
        /// given user through the login page when one is given.
        /// </summary>
        public static async Task<AppSession> StartAsync(string signIn = null, bool welcome = false, params string[] backendArgs)
        {
            var session = new AppSession(backendArgs);
            Settings.ShowWelcomeScreen = welcome;
            session.Launch();
            if (signIn != null)
                await session.SignInAsync(signIn);
            return session;
        }

        /// <summary>Ends the app and starts it again on the same device, as a new process would.</summary>
        public void Restart()
        {
            Stop();
            Launch();
        }

        void Launch()
        {
            ResetStatics();
            Console_.Clear();
            TestSetup.Fatal = null;
            Activity = new MainActivity();
            Activity.PerformCreate(null);
            Activity.PerformStart();
            Activity.PerformResume();
        }

        public async Task SignInAsync(string user, string password = Password)
        {
            var login = await ViewModelAsync<ViewModel.LoginViewModel>();
            Main(() => { login.UserName = user; login.Password = password; });
            Run(login.Login);
            await WaitForAsync(() => Top is View.MainPage, "the main tabs");
        }

        public T Main<T>(Func<T> func) => Looper.MainLooper.Invoke(func);

        public void Main(Action action) => Looper.MainLooper.Invoke(action);

        /// <summary>The page on top: the last popup, else the last modal, else the current page of the app's navigation.</summary>
        public Page Top => Main(() => (Page)Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault()
                                       ?? Unwrap(Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() ?? Application.Current.MainPage));

        static Page Unwrap(Page page) => page is NavigationPage navigation ? Unwrap(navigation.CurrentPage) : page;

        /// <summary>Waits (on the main thread's own pace) until the probe gives a value other than null or false.</summary>
        public async Task<T> WaitForAsync<T>(Func<T> probe, string what, int seconds = 20)
        {
            for (var end = DateTime.UtcNow.AddSeconds(seconds); ; await Task.Delay(50))
            {
                if (TestSetup.Fatal != null)
                    throw new InvalidOperationException("The app crashed.", TestSetup.Fatal);
                var value = Main(probe);
                if (value != null && !(value is bool b && !b))
                    return value;
                if (DateTime.UtcNow > end)
                    throw new TimeoutException($"Waited for {what}; on screen: {Top?.GetType().Name}.\n{Printed}");
            }
        }

        /// <summary>The view model of the page on top once it is one of TViewModel.</summary>
        public Task<TViewModel> ViewModelAsync<TViewModel>() where TViewModel : class
            => WaitForAsync(() => Top?.BindingContext as TViewModel, typeof(TViewModel).Name);

        /// <summary>The view model once it has loaded and is no longer busy.</summary>
        public Task<T> LoadedAsync<T>(T viewModel) where T : global::Xam.MVVM.BaseViewModel
            => WaitForAsync(() => viewModel.Status.IsLoaded && !viewModel.IsBusy ? viewModel : null, typeof(T).Name + " loaded");

        /// <summary>Runs a bound command as a tap would, on the main thread.</summary>
        public void Run(ICommand command, object parameter = null) => Main(() => command.Execute(parameter));

        /// <summary>Queues what the user answers to the next dialogs.</summary>
        public void Answer(params string[] answers)
        {
            foreach (var answer in answers)
                Acr.UserDialogs.UserDialogs.Answers.Enqueue(answer);
        }

        /// <summary>What the app and its stand-ins printed since the start.</summary>
        public string Printed => Console_.Text;

        public Task WaitForPrintedAsync(string text) => WaitForAsync(() => Printed.Contains(text), "\"" + text + "\" to be printed");

        void Stop()
        {
            if (Activity == null)
                return;
            Activity.PerformPause();
            Activity.PerformStop();
            Activity.PerformDestroy();
            Activity = null;
        }

        public void Dispose()
        {
            Stop();
            Backend.StopAsync().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("TALMELIX_DATA", BaseData);
        }

        /// <summary>
        /// A new process starts with the app's singletons, caches and subscriptions unset: these
        /// are the non-readonly statics of the app and of the stand-ins that hold app state.
        /// </summary>
        static void ResetStatics()
        {
            var assemblies = new[] { typeof(TalmeLix.App).Assembly, typeof(Microsoft.AppCenter.AppCenter).Assembly, typeof(Microsoft.AppCenter.Push.Push).Assembly, typeof(Rg.Plugins.Popup.Services.PopupNavigation).Assembly };
            foreach (var type in assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsInitOnly && !f.IsLiteral))
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            // Xamarin.Forms too (another test may have started it without the app): Forms.Init runs again and reads the [assembly: Dependency] registrations again.
            typeof(Forms).GetProperty(nameof(Forms.IsInitialized)).SetValue(null, false);
            typeof(DependencyService).GetField("s_initialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        }

        /// <summary>Keeps what is written to the console, and still writes it.</summary>
        sealed class Recorder : TextWriter
        {
            readonly TextWriter _Inner;
            readonly StringBuilder _Text = new StringBuilder();

            Recorder(TextWriter inner) => _Inner = inner;

            public static Recorder Install()
            {
                var recorder = new Recorder(Console.Out);
                Console.SetOut(recorder);
                return recorder;
            }

            public override Encoding Encoding => Encoding.UTF8;
            public string Text { get { lock (_Text) return _Text.ToString(); } }
            public void Clear() { lock (_Text) _Text.Clear(); }
            public override void Write(char value) { lock (_Text) _Text.Append(value); }
            public override void Write(string value) { lock (_Text) _Text.Append(value); }
            public override void WriteLine(string value) { lock (_Text) _Text.AppendLine(value); }
        }
    }
}
