/*
 * Checks the current and new passwords locally, then sends both to the user API behind a
 * cancellable progress dialog. It reports success, cancellation or failure with an alert or toast
 * and an analytics event. Each password field has a text, an error text, a valid flag and a
 * visibility flag. ValidatePassword can only clear the valid flags, and the property-changed
 * handlers set them back to true once the typed text is long enough. A SecurityException from the
 * request sends the user to the login page once the attempt has finished.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Api.Common.Sdk;
using Api.Users.Sdk.Models.Users;
using TalmeLix.Resources;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class ChangePasswordViewModel : Xam.MVVM.BaseViewModel
    {
        #region "Constants"

        /// <summary>
        /// Used by both fields: the new password needs at least 6 characters to pass
        /// ValidatePassword, and either field leaves its invalid state once its text reaches 6
        /// characters.
        /// </summary>
        public const int MinimumPasswordLength = 6;

        #endregion

        #region "Fields"
        
        private string _CurrentPassword;
        private string _CurrentPasswordError;
        /// <summary>
        /// The valid flags start true, so no field shows an error before the first submit.
        /// </summary>
        private bool _IsCurrentPasswordValid = true;
        private bool _IsCurrentPasswordVisible;
        
        private string _NewPassword;
        private string _NewPassswordError;
        private bool _IsNewPasswordValid = true;
        private bool _IsNewPasswordVisible;

        #endregion

        #region "Constructors"

        public ChangePasswordViewModel()
        {
            // The command only starts the async handler; request errors are caught inside
            // OnChangePasswordAsync itself.
            ChangePassword = new Command(
                async () =>
                {
                    await OnChangePasswordAsync();
                });

            ShowHideNewPassword = new Command(() =>
            {
                IsNewPasswordVisible = !IsNewPasswordVisible;
            });

            ShowHideCurrentPassword = new Command(() =>
            {
                IsCurrentPasswordVisible = !IsCurrentPasswordVisible;
            });

            // The page view is tracked once per view model instance, at construction.
            AnalyticsService.Instance?.TrackView(PageName);
        }

        #endregion

        #region "Commands"

        public ICommand ShowHideCurrentPassword { get; private set; }

        public ICommand ShowHideNewPassword { get; private set; }

        public ICommand ChangePassword { get; private set; }

        #endregion

        #region ""Properties"

        public string CurrentPassword
        {
            get => _CurrentPassword;
            set
            {
                SetProperty(ref _CurrentPassword, value, OnCurrentPasswordChanged);
            }
        }

        public string CurrentPasswordError
        {
            get => _CurrentPasswordError;
            private set => SetProperty(ref _CurrentPasswordError, value);
        }

        public bool IsCurrentPasswordValid
        {
            get => _IsCurrentPasswordValid;
            private set => SetProperty(ref _IsCurrentPasswordValid, value);
        }
    
        public bool IsCurrentPasswordVisible
        {
            get => _IsCurrentPasswordVisible;
            set => SetProperty(ref _IsCurrentPasswordVisible, value);
        }

        public string NewPassword
        {
            get => _NewPassword;
            set
            {
                SetProperty(ref _NewPassword, value, OnNewPasswordChanged);
            }
        }

        public string NewPassswordError
        {
            get => _NewPassswordError;
            private set => SetProperty(ref _NewPassswordError, value);
        }
        
        public bool IsNewPasswordValid
        {
            get => _IsNewPasswordValid;
            private set => SetProperty(ref _IsNewPasswordValid, value);
        }
        
        public bool IsNewPasswordVisible
        {
            get => _IsNewPasswordVisible;
            set => SetProperty(ref _IsNewPasswordVisible, value);
        }

        protected override string PageName => "ChangePassword";

        #endregion

        #region Methods

        private async Task OnChangePasswordAsync()
        {
            // Re-entry gate; the early returns further down are inside the try, so the finally
            // still clears IsBusy and hides the progress on every path.
            if (!TrySetIsBusy())
                return;
            try
            {
                // Set only in the SecurityException catch and read after the inner try, so
                // navigation to login runs while IsBusy is still set and before the finally hides
                // the progress.
                var reloginNeeded = false;
                // The token is tied to the cancel button of the progress dialog; the SDK throws
                // when it is cancelled, which is reported as cancelled, not as a failure.
                var cts = new CancellationTokenSource();
                try
                {

                    // Validation and the connectivity check run before the progress dialog
                    // appears, so a failed check never shows it.
                    if (!ValidatePassword())
                        return;

                    if (!await ViewModelHelper.IsConnectedAsync())
                        return;

                    // The dialog's cancel button is wired to cts, which is what the later
                    // IsCancellationRequested checks read.
                    ViewModelHelper.ShowProgress(null, cts, AppResources.button_cancel);

                    var model = new ChangePasswordModel
                    {
                        OldPassword = CurrentPassword,
                        NewPassword = NewPassword,
                    };

                    // True means the server accepted the change; false with a cancelled token
                    // counts as a cancellation, and any other false as a failure.
                    if (await ApiClient.User.UpdatePasswordAsync(ApiClient.WithBearerTokenAsync, cts.Token, model))
                    {
                        // The client's stored credentials are updated and saved only after the
                        // server has accepted the new password.
                        ApiClient.ChangePassword(NewPassword);
                        await ApiClient.SaveUserAsync();
                        // Progress is hidden before the alert is awaited, so it is not shown while
                        // the alert waits for OK; the finally calls HideProgress again.
                        ViewModelHelper.HideProgress();
                        await UserDialogs.Instance.AlertAsync(AppResources.toast_success_change_password, AppResources.toast_success_change_password_title, AppResources.button_ok);

                        AnalyticsService.Instance?.TrackEvent("ChangePassword",
                            new Dictionary<string, string> {{"Category", "Success"}});

                        // The page closes only after the user has dismissed the success alert.
                        NavigationService.Instance.Pop(this);
                    }
                    else if (cts.IsCancellationRequested)
                    {
                        UserDialogs.Instance.Toast(AppResources.toast_change_password_cancel);

                        AnalyticsService.Instance?.TrackEvent("ChangePassword",
                            new Dictionary<string, string> { { "Category", "Cancelled" } });
                    }
                    else
                    {
                        UserDialogs.Instance.Toast(AppResources.toast_error_change_password);

                        AnalyticsService.Instance?.TrackEvent("ChangePassword",
                            new Dictionary<string, string> { { "Category", "Failed" } });
                    }
                }
                catch (SecurityException)
                {
                    reloginNeeded = true;
                }
                catch (OperationCanceledException) when (cts.IsCancellationRequested)
                {
                    UserDialogs.Instance.Toast(AppResources.toast_change_password_cancel);
                    AnalyticsService.Instance?.TrackEvent("ChangePassword",
                        new Dictionary<string, string> { { "Category", "Cancelled" } });
                }
                catch (Exception e)
                {
                    UserDialogs.Instance.Toast(AppResources.toast_error_change_password);
                    AnalyticsService.Instance?.TrackException(e);
                }

                if (reloginNeeded)
                    await ViewModelHelper.NavigateToLoginAsync();
            }
            finally
            {
                IsBusy = false;
                ViewModelHelper.HideProgress();
            }
        }

        /// <summary>
        /// Both fields are checked before returning, so both errors can show at once; for example,
        /// an empty current password and a new one of "abc" mark both invalid and return false.
        /// Flags are only set false here; a field that failed earlier stays false until its change
        /// handler resets it, and the return value reads the flags.
        /// </summary>
        private bool ValidatePassword()
        {
            if (string.IsNullOrEmpty(CurrentPassword))
            {
                CurrentPasswordError = AppResources.toast_error_current_password;
                IsCurrentPasswordValid = false;
            }
            else if (!string.Equals(CurrentPassword, ApiClient.AuthService.Password, StringComparison.Ordinal))
            {
                CurrentPasswordError = AppResources.toast_error_current_password_match;
                IsCurrentPasswordValid = false;
            }

            if (string.IsNullOrEmpty(NewPassword))
            {
                NewPassswordError = AppResources.toast_error_new_password;
                IsNewPasswordValid = false;
            }
            else if (NewPassword.Length < MinimumPasswordLength)
            {
                NewPassswordError = AppResources.toast_error_password_length;
                IsNewPasswordValid = false;
            }

            return IsCurrentPasswordValid && IsNewPasswordValid;
        }

        /// <summary>
        /// Only lifts the invalid state and leaves the error text; it checks length, not equality,
        /// so "abcde" stays invalid and "abcdef" becomes valid even if wrong, and ValidatePassword
        /// checks it again on the next submit.
        /// </summary>
        private void OnCurrentPasswordChanged()
        {
            if (!IsCurrentPasswordValid && !string.IsNullOrEmpty(CurrentPassword) && 
                CurrentPassword.Length >= MinimumPasswordLength)
            {
                IsCurrentPasswordValid = true;
            }
        }

        /// <summary>
        /// Same rule for the new password: once it is non-empty and has at least 6 characters the
        /// field is no longer shown as invalid.
        /// </summary>
        private void OnNewPasswordChanged()
        {
            if (!IsNewPasswordValid && !string.IsNullOrEmpty(NewPassword) &&
                NewPassword.Length >= MinimumPasswordLength)
            {
                IsNewPasswordValid = true;
            }
        }

        #endregion
    }
}
