/*
 * Shared UI helpers for view models: toasts for information and errors, one progress dialog,
 * connectivity checks, opening links in a browser, sending the user back to login, and turning
 * exceptions into messages plus analytics reports. ExecuteAsync ties the progress dialog to a
 * piece of work: it shows the dialog, awaits the work, and hides the dialog in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Api.Common.Sdk;
using TalmeLix.Resources;
using Plugin.Connectivity;
using Xam.MVVM;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using static TalmeLix.Extensions;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    static class ViewModelHelper
    {
        /// <summary>
        /// Only one dialog reference is kept, so a second ShowProgress overwrites the first, and
        /// HideProgress hides only the latest dialog.
        /// </summary>
        static IProgressDialog _ProgressDialog;

        internal static async Task OpenUriAsync(string uri, BrowserLaunchMode launchMode = BrowserLaunchMode.SystemPreferred)
        {
            // Null or empty URIs are ignored without any message.
            if (string.IsNullOrEmpty(uri))
                return;

            await NavigationService.BeginInvokeOnMainThreadAsync(() =>
            {
                return Xamarin.Essentials.Browser.OpenAsync(new Uri(uri), launchMode);
            });
        }

        /// <summary>
        /// Runs in order: toast, then logoff, then navigation to the login page.
        /// </summary>
        internal static async Task NavigateToLoginAsync(bool notify = true)
        {
            if (notify)
                NotifyError(AppResources.toast_badcredentials);

            // Logoff current user (onwards)
            await CurrentUser.LogoffAsync(true);
            // Navigate to login page
            await NavigationService.Instance.LoginAsync();
        }

        internal static void NotifyCachedData()
        {
            NotifyError(AppResources.toast_alert_no_internet);
        }

        internal static async Task<bool> IsConnectedAsync(bool notify = true)
        {
            // A two-step check: the OS must report Internet access, and then the API host must
            // answer within 3 seconds. Failing either step returns false, with an optional toast.
            if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                var remote = await CrossConnectivity.Current.IsRemoteReachable(new Uri(Settings.ApiServerAddress), TimeSpan.FromSeconds(3));
                if (remote)
                    return true;
            }

            if (notify)
                NotifyError(AppResources.toast_alert_no_internet);

            return false;
        }

        /// <summary>
        /// A TaskCanceledException gets the timeout message and any other exception gets the
        /// generic one; both are also written to the console and sent to analytics.
        /// </summary>
        internal static void SetExceptionStatus(ViewModelStatus status, Exception ex)
        {
            if (status == null)
                throw new ArgumentNullException(nameof(status));

            if (ex is TaskCanceledException)
                status.ErrorMessage = AppResources.toast_alert_timeout;
            else
                status.ErrorMessage = AppResources.label_error_secondary;

            Console.WriteLine($"Exception ({ex?.GetType()}): {ex?.Message}");
            AnalyticsService.Instance?.TrackException(ex);
        }

        internal static void SetNoCachedDataStatus(ViewModelStatus status)
        {
            if (status == null)
                throw new ArgumentNullException(nameof(status));

            status.ErrorMessage = AppResources.toast_alert_no_internet;
        }

        internal static void NotifyException(Exception ex, string message = null, IDictionary<string, string> properties = null)
        {
            // An explicit message overrides every other branch. TaskCanceledException derives from
            // OperationCanceledException, so it must be tested first to get the timeout toast
            // instead of no toast. A ProcessException's status code is filled into the statuscode
            // placeholder. The exception is reported to analytics in every branch, including the
            // silent cancellation branch.
            if (!string.IsNullOrEmpty(message))
                NotifyError(message);
            else if (ex is TaskCanceledException)
                NotifyError(AppResources.toast_alert_timeout);
            else if (ex is OperationCanceledException)
            {
                // Do nothing here for now
            }
            else if (ex is System.Security.SecurityException)
                NotifyError(AppResources.toast_badcredentials);
            else if (ex is ProcessException pEx)
                NotifyError(AppResources.ResourceManager.GetMustacheString("toast_unexpected_error_with_statuscode", ("statuscode", pEx.StatusCode)));
            else
                NotifyError();

            AnalyticsService.Instance?.TrackException(ex, properties);
        }

        /// <summary>
        /// A bottom toast shown for 5 seconds; a background colour is set only when one is given.
        /// </summary>
        internal static void NotifyInformation(string message, System.Drawing.Color? color = null)
        {
            if (color is null)
                UserDialogs.Instance.Toast(new ToastConfig(message)
                {
                    Position = ToastPosition.Bottom,
                    Duration = new TimeSpan(0, 0, 0, 5)
                });
            else
                UserDialogs.Instance.Toast(new ToastConfig(message)
                {
                    Position = ToastPosition.Bottom,
                    Duration = new TimeSpan(0, 0, 0, 5),
                    BackgroundColor = color.Value
                });
        }

        internal static void NotifyActionInformation(string message, Action action, string actionText = null)
        {
            // Without an action, nothing is shown at all, not even the message.
            if (action is null)
                return;

            // The button text defaults to the OK resource string when actionText is null.
            UserDialogs.Instance.Toast(new ToastConfig(message)
            {
                Position = ToastPosition.Bottom,
                Duration = new TimeSpan(0, 0, 0, 5)
            }.SetAction(x => x.SetText(actionText ?? AppResources.button_ok).SetAction(action)));
        }

        internal static void NotifyError(string message = null)
        {
            // A null or empty message becomes the generic unexpected-error text, shown on an
            // opaque red background (ARGB 255, 211, 47, 47) for 5 seconds.
            UserDialogs.Instance.Toast(new ToastConfig(string.IsNullOrEmpty(message) ? AppResources.toast_unexpected_error : message)
            {
                Position = ToastPosition.Bottom,
                BackgroundColor = System.Drawing.Color.FromArgb(255, 211, 47, 47),
                Duration = new TimeSpan(0, 0, 0, 5)
            });
        }

        internal static void NotifyActionError(string message, Action action, string actionText = null)
        {
            UserDialogs.Instance.Toast(new ToastConfig(string.IsNullOrEmpty(message) ? AppResources.toast_unexpected_error : message)
            {
                Position = ToastPosition.Bottom,
                BackgroundColor = System.Drawing.Color.FromArgb(255, 211, 47, 47),
                Duration = new TimeSpan(0, 0, 0, 5)
            }.SetAction(x => x.SetText(actionText ?? AppResources.button_ok).SetAction(action)));
        }

        /// <summary>
        /// A null title becomes empty. A cancel button appears only when a token source is given,
        /// and its label defaults to the cancel resource string.
        /// </summary>
        internal static void ShowProgress(string title = "", CancellationTokenSource cts = default, string cancelText = "")
        {
            if (title is null)
                title = string.Empty;

            Action cancel = null;
            if (cts != null)
            {
                cancel = () => cts?.Cancel();
                if (string.IsNullOrEmpty(cancelText))
                    cancelText = AppResources.button_cancel;
            }

            try
            {
                // If creating or showing the dialog fails, the error is only logged and the caller
                // carries on.
                _ProgressDialog = UserDialogs.Instance.Loading(title, cancel, cancelText, true, MaskType.Black);
                _ProgressDialog.Show();
            }
            catch (Exception ex)
            {
                AnalyticsService.Instance?.TrackException(ex);
            }
        }

        internal static void HideProgress()
        {
            try
            {
                _ProgressDialog?.Hide();
            }
            catch (Exception ex)
            {
                AnalyticsService.Instance?.TrackException(ex);
            }
        }

        /// <summary>
        /// The finally block hides the dialog even when func throws, and the exception still
        /// reaches the caller. The token source only drives the cancel button and is not passed to
        /// func.
        /// </summary>
        internal static async Task<TResult> ExecuteAsync<TResult>(Func<Task<TResult>> func, string title = null, CancellationTokenSource cts = default, string cancelText = "")
        {
            try
            {
                ShowProgress(title, cts, cancelText);
                return await func();
            }
            finally
            {
                HideProgress();
            }
        }
    }
}
