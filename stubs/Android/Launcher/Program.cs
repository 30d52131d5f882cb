// Stand-in for Android starting the app: points the app's server settings at the given address, runs MainActivity's lifecycle, prints each page that comes on screen, and feeds stdin lines to the answer queues until end of input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android.Content;
using Android.OS;

// Usage: Launcher [server address, default http://127.0.0.1:5080] < answers
// Each input line is "queue: answer" (dialog, android, fingerprint, permission, location, place; no known prefix: dialog),
// "link: URL" (an app link intent), "back" (the back button), "set: Name=text" or "tap: Name" (on the page on top's view model);
// commands wait until the app is quiet.
static class Launcher
{
    static readonly QuietWriter output = new QuietWriter(Console.Out);

    static readonly Dictionary<string, ConcurrentQueue<string>> queues = new Dictionary<string, ConcurrentQueue<string>>
    {
        ["dialog"] = Acr.UserDialogs.UserDialogs.Answers,
        ["android"] = Android.App.Dialog.Answers,
        ["fingerprint"] = Plugin.Fingerprint.CrossFingerprint.Answers,
        ["permission"] = Plugin.Permissions.CrossPermissions.Answers,
        ["location"] = Xamarin.Essentials.Geolocation.Answers,
        ["place"] = Xamarin.Essentials.Geocoding.Answers,
    };

    static void Main(string[] args)
    {
        Console.SetOut(output);
        var server = args.Length > 0 ? args[0] : "http://127.0.0.1:5080";
        TalmeLix.Settings.LoginServerAddress = server;
        TalmeLix.Settings.ApiServerAddress = server;
        TalmeLix.Settings.GeoServerAddress = server;

        var activity = new TalmeLix.Droid.MainActivity();
        activity.PerformCreate(null);
        Xamarin.Forms.Application.Current.PageAppearing += (s, page) => Console.WriteLine($"[page] {page.GetType().Name} \"{page.Title}\"");
        activity.PerformStart();
        activity.PerformResume();

        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            var colon = line.IndexOf(':');
            var kind = (colon < 0 ? line : line.Substring(0, colon)).Trim().ToLowerInvariant();
            var value = colon < 0 ? line.Trim() : line.Substring(colon + 1).Trim();
            if (kind == "link") { WaitQuiet(); activity.PerformNewIntent(new Intent(Intent.ActionView).SetData(Android.Net.Uri.Parse(value))); }
            else if (kind == "back") { WaitQuiet(); activity.PerformBackPressed(); }
            else if (kind == "set" || kind == "tap") { WaitQuiet(); Looper.MainLooper.Invoke(() => Act(kind, value)); }
            else if (queues.TryGetValue(kind, out var queue)) queue.Enqueue(value);
            else queues["dialog"].Enqueue(line.Trim());
        }

        WaitQuiet();
        activity.PerformPause();
        activity.PerformStop();
        activity.PerformDestroy();
        WaitQuiet();
    }

    /// <summary>What a person does on the page on top (on the tabs, the tab shown): "set: Name=text" types into the entry bound to Name, "tap: Name" taps the button bound to the command Name, or else the button with that text.</summary>
    static void Act(string kind, string value)
    {
        var page = (Xamarin.Forms.Page)Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault()
                   ?? Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() ?? Xamarin.Forms.Application.Current.MainPage;
        while (page is Xamarin.Forms.NavigationPage || page is Xamarin.Forms.TabbedPage)
            page = page is Xamarin.Forms.NavigationPage navigation ? navigation.CurrentPage : ((Xamarin.Forms.TabbedPage)page).CurrentPage;
        var name = kind == "set" ? value.Split('=')[0].Trim() : value;
        var property = page.BindingContext?.GetType().GetProperty(name);
        var button = page.Descendants().OfType<Xamarin.Forms.Button>().FirstOrDefault(b => b.IsVisible && b.Text == name);
        if (property == null && kind == "tap" && button != null) ((Xamarin.Forms.IButtonController)button).SendClicked();
        else if (property == null) Console.WriteLine($"[launcher] {page.GetType().Name} has no {name}");
        else if (kind == "set") property.SetValue(page.BindingContext, value.Substring(value.IndexOf('=') + 1).Trim());
        else ((System.Windows.Input.ICommand)property.GetValue(page.BindingContext)).Execute(null);
    }

    /// <summary>Waits until the main thread is idle and nothing was printed for two seconds (at most a minute).</summary>
    static void WaitQuiet()
    {
        var end = DateTime.UtcNow.AddMinutes(1);
        do
        {
            Thread.Sleep(200);
            Looper.MainLooper.Invoke(() => { });
        }
        while (DateTime.UtcNow - output.LastWrite < TimeSpan.FromSeconds(2) && DateTime.UtcNow < end);
    }

    sealed class QuietWriter : TextWriter
    {
        readonly TextWriter inner;
        public QuietWriter(TextWriter inner) { this.inner = inner; }
        public DateTime LastWrite { get; private set; } = DateTime.UtcNow;
        public override Encoding Encoding => inner.Encoding;
        public override void Write(char value) { LastWrite = DateTime.UtcNow; inner.Write(value); }
        public override void Write(string value) { LastWrite = DateTime.UtcNow; inner.Write(value); }
        public override void WriteLine(string value) { LastWrite = DateTime.UtcNow; inner.WriteLine(value); }
    }
}
