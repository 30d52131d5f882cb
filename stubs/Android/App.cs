// Stand-in for Android.App of Mono.Android: the application context, activities with their lifecycle, fragments and dialogs (answered from a queue, as there is no user).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        public Activity()
        {
            if (Content.Res.Resources.AppAssembly == null && GetType().Assembly != typeof(Activity).Assembly)
                Content.Res.Resources.AppAssembly = GetType().Assembly;
            FragmentManager = new FragmentManager(this);
        }

        public Intent Intent { get; set; } = new Intent("android.intent.action.MAIN");
        public FragmentManager FragmentManager { get; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        public virtual void OnBackPressed() => Finish();

        public void Finish()
        {
            HostLog.Write("finish " + GetType().Name);
            Looper.MainLooper.Post(() => { PerformPause(); PerformStop(); PerformDestroy(); });
        }

        // What Android's activity thread does, on the main thread; a launcher or a test drives these.
        public void PerformCreate(Bundle savedInstanceState) => Perform("onCreate", () => OnCreate(savedInstanceState));
        public void PerformStart() => Perform("onStart", OnStart);
        public void PerformRestart() => Perform("onRestart", OnRestart);
        public void PerformResume() => Perform("onResume", OnResume);
        public void PerformPause() => Perform("onPause", OnPause);
        public void PerformStop() => Perform("onStop", OnStop);
        public void PerformDestroy() => Perform("onDestroy", OnDestroy);
        public void PerformNewIntent(Intent intent) => Perform("onNewIntent " + intent, () => OnNewIntent(intent));
        public void PerformBackPressed() => Perform("onBackPressed", OnBackPressed);

        void Perform(string step, Action action)
        {
            HostLog.Write(GetType().Name + "." + step);
            Looper.MainLooper.Invoke(action);
        }
    }

    /// <summary>
    /// In this stub the manager only holds its activity and keeps no fragments, unlike Android's
    /// FragmentManager.
    /// </summary>
    public class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(Activity activity) { Activity = activity; }
        internal Activity Activity { get; }
    }

    public class DialogFragment : Java.Lang.Object, IDialogInterface
    {
        public Activity Activity { get; private set; }
        public Dialog Dialog { get; private set; }
        public bool ShowsDialog { get; set; } = true;

        public virtual void OnCreate(Bundle savedInstanceState) { }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public virtual Views.View OnCreateView(Views.LayoutInflater inflater, Views.ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnDismiss(IDialogInterface dialog) { }

        /// <summary>
        /// This stub runs OnCreate, OnCreateDialog and the dialog's Show at once. On Android, show
        /// commits a fragment transaction that takes effect later on the main thread.
        /// </summary>
        public void Show(FragmentManager manager, string tag)
        {
            Activity = manager.Activity;
            OnCreate(null);
            if (!ShowsDialog) return;
            Dialog = OnCreateDialog(null);
            Dialog.View = OnCreateView(Views.LayoutInflater.From(Activity), null, null);
            Dialog.Dismissed += () => OnDismiss(Dialog);
            Dialog.Show();
        }

        /// <summary>
        /// In this stub Dismiss only closes the dialog. On Android it also removes the fragment
        /// from its manager.
        /// </summary>
        public void Dismiss() => Dialog?.Dismiss();

        public void DismissAllowingStateLoss() => Dismiss();
    }

    /// <summary>A dialog on screen. With no user, each shown dialog takes the next line of Answers (a button text, "ok", "cancel", or a dialog's own value such as a date); with none it is cancelled.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public static readonly ConcurrentQueue<string> Answers = new ConcurrentQueue<string>();

        public Dialog(Context context) { }

        public string Title { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public bool IsShowing { get; private set; }
        internal Views.View View { get; set; }
        internal bool AnswersFromQueue = true;
        internal event Action Dismissed;

        public void SetCancelable(bool flag) => Cancelable = flag;
        public void SetTitle(string title) => Title = title;

        public void Show()
        {
            IsShowing = true;
            HostLog.Write($"dialog {GetType().Name} title=\"{Title}\"{Describe()}");
            // With no user, this stub answers each shown dialog later on the main looper with the
            // next queued answer, or with null if the queue is empty. A dialog dismissed before
            // then takes no answer.
            if (AnswersFromQueue) Looper.MainLooper.Post(() => { if (IsShowing) Answer(Answers.TryDequeue(out var a) ? a : null); });
        }

        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            HostLog.Write($"dialog {GetType().Name} dismissed");
            Dismissed?.Invoke();
        }

        protected virtual string Describe() => "";

        /// <summary>What the user does; null: presses back.</summary>
        protected virtual void Answer(string answer)
        {
            if (answer != null || Cancelable) Dismiss();
        }
    }

    public class AlertDialog : Dialog
    {
        readonly SortedDictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new SortedDictionary<int, (string, EventHandler<DialogClickEventArgs>)>();

        public AlertDialog(Context context) : base(context) { }

        public void SetButton(int whichButton, Java.Lang.ICharSequence text, EventHandler<DialogClickEventArgs> handler) =>
            buttons[whichButton] = (text?.ToString(), handler);

        protected override string Describe() => " buttons=[" + string.Join("|", buttons.Values.Select(b => b.Text)) + "]";

        protected override void Answer(string answer)
        {
            var which = answer == null || answer.Equals("cancel", StringComparison.OrdinalIgnoreCase) ? (int)DialogButtonType.Negative
                : answer.Equals("ok", StringComparison.OrdinalIgnoreCase) ? (int)DialogButtonType.Positive
                : buttons.FirstOrDefault(b => string.Equals(b.Value.Text, answer, StringComparison.OrdinalIgnoreCase)).Key;
            if (buttons.TryGetValue(which, out var button)) Click(which, button.Text, button.Handler);
            else base.Answer(answer);
        }

        protected void Click(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            HostLog.Write($"dialog {GetType().Name} click \"{text}\"");
            handler?.Invoke(this, new DialogClickEventArgs(which));
            Dismiss();
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        /// <summary>
        /// themeResId is ignored in this stub.
        /// </summary>
        public DatePickerDialog(Context context, int themeResId, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            DatePicker = new Widget.DatePicker(context);
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
            SetButton((int)DialogButtonType.Positive, new Text.SpannableString("OK"), delegate { callBack?.Invoke(this, new DateSetEventArgs(DatePicker.DateTime)); });
            SetButton((int)DialogButtonType.Negative, new Text.SpannableString("Cancel"), null);
        }

        public Widget.DatePicker DatePicker { get; }

        protected override string Describe() =>
            $" date={DatePicker.DateTime:yyyy-MM-dd} min={Widget.DatePicker.ToDate(DatePicker.MinDate):yyyy-MM-dd} max={Widget.DatePicker.ToDate(DatePicker.MaxDate):yyyy-MM-dd}" + base.Describe();

        /// <summary>A date (yyyy-MM-dd) is picked, then OK pressed.</summary>
        protected override void Answer(string answer)
        {
            if (DateTime.TryParseExact(answer, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out var date))
            {
                DatePicker.UpdateDate(date.Year, date.Month - 1, date.Day);
                answer = "ok";
            }
            base.Answer(answer);
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DateTime date) { Date = date; }
            public DateTime Date { get; }
        }

        public interface IOnDateSetListener
        {
            void OnDateSet(Widget.DatePicker view, int year, int month, int dayOfMonth);
        }
    }

    /// <summary>
    /// In this stub the attribute only holds its values. In Xamarin.Android the build turns these
    /// attributes into manifest entries.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Content.PM.LaunchMode LaunchMode { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public bool AutoVerify { get; set; }
    }
}
