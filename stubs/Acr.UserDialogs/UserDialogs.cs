// Stand-in for Acr.UserDialogs: each dialog prints what it shows on one line and takes a person's answer from UserDialogs.Answers (empty: Cancel).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        /// <summary>Answers a person would give, taken in order by the dialogs as they show.</summary>
        public static readonly ConcurrentQueue<string> Answers = new ConcurrentQueue<string>();

        public static IUserDialogs Instance { get; } = new UserDialogsImpl();

        internal static string Answer() => Answers.TryDequeue(out var answer) ? answer?.Trim() : null;

        // Takes the next answer only when it is the given one, so a toast or progress dialog leaves other answers in place.
        internal static bool AnswerIs(string text) =>
            !string.IsNullOrEmpty(text) && Answers.TryPeek(out var next) && string.Equals(next?.Trim(), text, StringComparison.OrdinalIgnoreCase) && Answers.TryDequeue(out _);

        internal static void Show(string kind, string title, string message, params string[] buttons) =>
            Console.WriteLine($"[{kind}] {(string.IsNullOrEmpty(title) ? message : $"{title}: {message}")}" +
                (buttons.Any(b => !string.IsNullOrEmpty(b)) ? $" [{string.Join(" | ", buttons.Where(b => !string.IsNullOrEmpty(b)))}]" : ""));
    }

    public interface IUserDialogs
    {
        IDisposable Toast(ToastConfig cfg);
        IDisposable Toast(string title, TimeSpan? dismissTimer = null);
        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null);
        IDisposable ActionSheet(ActionSheetConfig config);
        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
    }

    public interface IProgressDialog
    {
        void Show();
        void Hide();
    }

    public enum ToastPosition { Top, Bottom }

    public enum MaskType { None, Clear, Black, Gradient }

    public class ToastAction
    {
        public string Text { get; private set; }
        public Action Action { get; private set; }
        public ToastAction SetText(string text) { Text = text; return this; }
        public ToastAction SetAction(Action action) { Action = action; return this; }
    }

    public class ToastConfig
    {
        public ToastConfig(string message) { Message = message; }
        public string Message { get; }
        public ToastPosition Position { get; set; } = ToastPosition.Bottom;
        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(3);
        public System.Drawing.Color? BackgroundColor { get; set; }
        public ToastAction Action { get; private set; }

        public ToastConfig SetAction(Action<ToastAction> configure)
        {
            Action = new ToastAction();
            configure(Action);
            return this;
        }
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "OK";
        public string CancelText { get; set; } = "Cancel";
    }

    public class ActionSheetConfig
    {
        readonly List<(string Text, Action Action)> _Options = new List<(string, Action)>();
        string _Title;
        (string Text, Action Action) _Cancel, _Destructive;

        public ActionSheetConfig SetTitle(string title) { _Title = title; return this; }
        public ActionSheetConfig SetCancel(string text = null, Action action = null, string icon = null) { _Cancel = (text ?? "Cancel", action); return this; }
        public ActionSheetConfig SetDestructive(string text = null, Action action = null, string icon = null) { _Destructive = (text, action); return this; }
        /// <summary>
        /// Ignored in this stub, as are the icons passed to the other setters.
        /// </summary>
        public ActionSheetConfig SetUseBottomSheet(bool useBottomSheet) => this;
        public ActionSheetConfig Add(string text, Action action = null, string icon = null) { _Options.Add((text, action)); return this; }

        // Shows the sheet and runs the action of the button answered; no matching answer is the cancel button.
        internal void Show()
        {
            var buttons = _Options.Concat(new[] { _Destructive, _Cancel }).Where(b => b.Text != null).ToList();
            Console.WriteLine($"[actionsheet] {_Title} | {string.Join(" | ", buttons.Select(b => b.Text))}");
            var answer = UserDialogs.Answer();
            var chosen = buttons.FirstOrDefault(b => string.Equals(b.Text, answer, StringComparison.OrdinalIgnoreCase));
            (chosen.Text != null ? chosen.Action : _Cancel.Action)?.Invoke();
        }
    }

    class UserDialogsImpl : IUserDialogs
    {
        public IDisposable Toast(ToastConfig cfg)
        {
            UserDialogs.Show("toast", null, cfg.Message, cfg.Action?.Text);
            // A person taps the toast's action by answering its text.
            if (cfg.Action?.Action != null && UserDialogs.AnswerIs(cfg.Action.Text))
                cfg.Action.Action();
            return new Dismissal();
        }

        /// <summary>
        /// In this stub dismissTimer is ignored, unlike Acr.UserDialogs, which uses it as the
        /// toast's duration.
        /// </summary>
        public IDisposable Toast(string title, TimeSpan? dismissTimer = null) => Toast(new ToastConfig(title));

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            if (cancelToken?.IsCancellationRequested == true)
                return Task.FromCanceled(cancelToken.Value);
            UserDialogs.Show("alert", title, message, okText ?? "OK");
            // This stub returns a finished task right after printing. In Acr.UserDialogs the task
            // ends only when the user closes the alert.
            return Task.CompletedTask;
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null) =>
            ConfirmAsync(new ConfirmConfig { Message = message, Title = title, OkText = okText ?? "OK", CancelText = cancelText ?? "Cancel" }, cancelToken);

        public Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null)
        {
            if (cancelToken?.IsCancellationRequested == true)
                return Task.FromCanceled<bool>(cancelToken.Value);
            UserDialogs.Show("confirm", config.Title, config.Message, config.OkText, config.CancelText);
            var answer = UserDialogs.Answer()?.ToLowerInvariant();
            // Here only an answer of "ok" or "yes" confirms, whatever OkText says, and no answer
            // gives false. In Acr.UserDialogs the result is the button the user tapped.
            return Task.FromResult(answer == "ok" || answer == "yes");
        }

        public IDisposable ActionSheet(ActionSheetConfig config)
        {
            config.Show();
            return new Dismissal();
        }

        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            var dialog = new ProgressDialog(title, onCancel, onCancel == null ? null : cancelText ?? "Cancel");
            if (show)
                dialog.Show();
            return dialog;
        }
    }

    class Dismissal : IDisposable
    {
        /// <summary>
        /// Disposing does nothing in this stub. In Acr.UserDialogs, disposing the returned object
        /// dismisses the toast or action sheet.
        /// </summary>
        public void Dispose() { }
    }

    class ProgressDialog : IProgressDialog
    {
        readonly string _Title, _CancelText;
        readonly Action _OnCancel;
        bool _IsShowing, _Cancelled;

        public ProgressDialog(string title, Action onCancel, string cancelText) { _Title = title; _OnCancel = onCancel; _CancelText = cancelText; }

        public void Show()
        {
            if (_IsShowing || _Cancelled)
                return;
            _IsShowing = true;
            UserDialogs.Show("progress", null, _Title, _CancelText);
            // An answer "cancel" waiting when the dialog shows is its Cancel button pressed: the dialog closes for good.
            if (_OnCancel != null && UserDialogs.AnswerIs("cancel"))
            {
                _Cancelled = true;
                Hide();
                _OnCancel();
            }
        }

        public void Hide() => _IsShowing = false;
    }
}
