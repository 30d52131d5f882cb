// Stand-in for Android.OS, Android.Net, Android.Provider and Android.Text of Mono.Android: the calls TalmeLix.Droid makes, and the main looper.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.Runtime;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    public interface IParcelable { }

    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;

        // The host is not killed: the request is recorded, as a run has to go on to report it.
        public static void KillProcess(int pid) => HostLog.Write($"killProcess {pid}");
    }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(HostLog.DataFolder("external"));
    }

    public static class StrictMode
    {
        public static void SetVmPolicy(VmPolicy policy) => HostLog.Write("strictMode vmPolicy=" + policy.Name);

        public sealed class VmPolicy
        {
            internal string Name = "LAX";

            public sealed class Builder
            {
                public VmPolicy Build() => new VmPolicy();
            }
        }
    }

    /// <summary>The app's main (UI) thread: one thread running posted calls in order.</summary>
    public sealed class Looper
    {
        static readonly Lazy<Looper> main = new Lazy<Looper>(() => new Looper("main"));
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        Looper(string name)
        {
            Thread = new Thread(Loop) { IsBackground = true, Name = name };
            Thread.Start();
        }

        public static Looper MainLooper => main.Value;

        /// <summary>Set by a host that outlives the app (a test run): it gets the exception instead of the process ending.</summary>
        public static Action<Exception> UncaughtExceptionHandler;

        public Thread Thread { get; }

        internal void Post(Action action) => queue.Add(action);

        /// <summary>Runs the call on this looper's thread and waits for it; its exception is thrown to the caller.</summary>
        public void Invoke(Action action) => Invoke<object>(() => { action(); return null; });

        public T Invoke<T>(Func<T> func)
        {
            if (Thread.CurrentThread == Thread) return func();
            T result = default;
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            error?.Throw();
            return result;
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperContext(this));
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // As on a device, an exception escaping to the main loop ends the app.
                    HostLog.Write("FATAL EXCEPTION: main " + e);
                    if (UncaughtExceptionHandler != null) UncaughtExceptionHandler(e);
                    else System.Environment.Exit(1);
                }
            }
        }

        sealed class LooperContext : SynchronizationContext
        {
            readonly Looper looper;
            public LooperContext(Looper looper) { this.looper = looper; }
            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => looper.Invoke(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;
        public Handler(Looper looper) { this.looper = looper; }
        public bool Post(Action action) { looper.Post(action); return true; }

        public bool PostDelayed(Action action, long delayMillis)
        {
            System.Threading.Tasks.Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => looper.Post(action));
            return true;
        }
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromParts(string scheme, string ssp, string fragment) =>
            new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));
        public override string ToString() => text;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
    }
}

namespace Android.Text
{
    public class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence
    {
        readonly string text;
        public SpannableString(string text) { this.text = text ?? ""; }
        public override string ToString() => text;
    }
}
