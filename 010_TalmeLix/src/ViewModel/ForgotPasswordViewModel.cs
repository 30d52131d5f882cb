/*
 * Lets a user request a password reset for a user name and then returns them to the main login
 * flow. The reset command validates the name, checks connectivity, shows a cancellable progress
 * dialog and calls the authentication SDK, reporting success, cancellation or failure through
 * dialogs, toasts and analytics events. A busy flag guards both commands against re-entry, and the
 * user-name validity flag is set false by validation and cleared again only by editing the name.
 * Every path, including early returns and exceptions, hides the progress dialog and releases the
 * busy flag in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Api.Authentication.Sdk.Models;
using TalmeLix.Helpers;
using TalmeLix.Resources;
using Xam.MVVM;
using Xamarin.Forms;
using SecurityException = System.Security.SecurityException;

namespace TalmeLix.ViewModel
{
    public class ForgotPasswordViewModel : BaseViewModel
    {
        #region Fields

        private string _UserName;
        private bool _IsUserNameValid = true;

        #endregion

        #region Constructors

        public ForgotPasswordViewModel(string user)
        {
            // Goes through the setter, so OnUserNameChanged also runs for the initial value.
            UserName = user;

            ForgotPassword = new Command(async () => await OnForgotPasswordAsync());
            SignIn = new Command(async () => await OnSignInAsync());

            // Analytics
            AnalyticsService.Instance?.TrackView(PageName);
        }

        #endregion

        #region Properties

        public string UserName
        {
            get => _UserName;
            set => SetProperty(ref _UserName, value, OnUserNameChanged);
        }

        public bool IsUserNameValid
        {
            get => _IsUserNameValid;
            private set => SetProperty(ref _IsUserNameValid, value);
        }

        public ICommand SignIn { get; private set; }

        public ICommand ForgotPassword { get; private set; }

        protected override string PageName => nameof(ForgotPassword);

        #endregion

        #region Control Events

        private async Task OnForgotPasswordAsync()
        {
            // A second tap while a request is running is ignored.
            if (!TrySetIsBusy()) return;

            // The progress dialog's cancel button cancels this token; the SDK then throws, which is
            // reported as cancelled, not as a failure.
            var cts = new CancellationTokenSource();
            try
            {
                // Validate UserName
                if (!ValidateUserName()) return;

                if (!await ViewModelHelper.IsConnectedAsync()) return;

                ViewModelHelper.ShowProgress(null, cts, AppResources.button_cancel);

                // A false result is split by whether the token was cancelled, so a cancelled
                // request is reported as cancelled, not failed.
                if (await ApiClient.AuthService.ForgotPasswordAsync(new UsernameModel { Username = UserName }, cts.Token))
                {
                    // Hidden before the modal alert so the two dialogs do not overlap.
                    ViewModelHelper.HideProgress();
                    await UserDialogs.Instance.AlertAsync(AppResources.toast_success_forgot_password, AppResources.dialog_title_success_forgot_password, AppResources.button_ok);

                    // Analytics
                    AnalyticsService.Instance?.TrackEvent("ForgotPassword", new Dictionary<string, string> { { "Category", "Success" } });

                    await NavigationService.Instance.LoginAsync(NavigationService.NavigationType.MainNavigation);
                }
                else if (cts.IsCancellationRequested)
                {
                    UserDialogs.Instance.Toast(AppResources.toast_forgot_password_cancelled);

                    // Analytics
                    AnalyticsService.Instance?.TrackEvent("ForgotPassword", new Dictionary<string, string> { { "Category", "Cancelled" } });
                }
                else
                {
                    UserDialogs.Instance.Toast(AppResources.toast_error_forgot_password);

                    // Analytics
                    AnalyticsService.Instance?.TrackEvent("ForgotPassword", new Dictionary<string, string> { { "Category", "Failed" } });
                }
            }
            catch (SecurityException e)
            {
                ViewModelHelper.NotifyException(e, AppResources.toast_error_forgot_password);
            }
            catch (OperationCanceledException) when (cts.IsCancellationRequested)
            {
                UserDialogs.Instance.Toast(AppResources.toast_forgot_password_cancelled);
                AnalyticsService.Instance?.TrackEvent("ForgotPassword", new Dictionary<string, string> { { "Category", "Cancelled" } });
            }
            catch (Exception e)
            {
                ViewModelHelper.NotifyException(e);
            }
            finally
            {
                ViewModelHelper.HideProgress();
                IsBusy = false;
            }
        }

        private async Task OnSignInAsync()
        {
            if (!TrySetIsBusy()) return;

            try
            {
                await NavigationService.Instance.LoginAsync(NavigationService.NavigationType.MainNavigation);
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion

        #region Functions

        private bool ValidateUserName()
        {
            // Only sets the flag false; once false it stays false until OnUserNameChanged sees a
            // non-empty name, so the error is repeated on every attempt until the user edits the
            // field.
            if (string.IsNullOrEmpty(UserName))
            {
                IsUserNameValid = false;
            }

            if (IsUserNameValid)
                return true;

            ViewModelHelper.NotifyError(AppResources.toast_error_username);
            return false;
        }
        
        #endregion
        
        #region Callback Events

        /// <summary>
        /// Clears the validation error as soon as the user types something; it never marks a name
        /// invalid, which is left to ValidateUserName.
        /// </summary>
        private void OnUserNameChanged()
        {
            if (!IsUserNameValid && !string.IsNullOrEmpty(UserName))
            {
                IsUserNameValid = true;
                return;
            }
        }

        #endregion
    }
}
