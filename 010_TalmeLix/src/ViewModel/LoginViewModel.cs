/*
 * Drives the login page. It fills in the user name from the auth service, and also the stored
 * password when fingerprint login is enabled. When the page appears, it either opens the welcome
 * screen or, if fingerprint login is on, asks for a fingerprint and goes straight to the main page
 * on success. A manual login checks the fields, checks the connection and calls the auth service
 * under a cancellable progress dialog. After that it offers fingerprint login, saves the user and
 * navigates to the main page. Each command that logs in or navigates returns early when
 * TrySetIsBusy fails, and resets IsBusy in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using TalmeLix.Resources;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
	public class LoginViewModel : BaseViewModel
	{
		string _UserName;
		string _Password;
		/// <summary>
		/// Both validity flags start true, so no field shows an error until the first login
		/// attempt.
		/// </summary>
		bool _IsUserNameValid = true;
		bool _IsPasswordValid = true;
		bool _IsPasswordVisible = false;

		public LoginViewModel()
		{
			PageAppearing = new Command(async () => await OnPageAppearingAsync());
			Login = new Command(async () => await OnLoginAsync());
			ForgotPassword = new Command(async () => await OnForgotPasswordAsync());
			OpenSignUp = new Command(async () => await OnOpenSignUpAsync());
            ShowHidePassword = new Command(() => IsPasswordVisible = !IsPasswordVisible);
			UserName = ApiClient.AuthService.UserName;
			// When fingerprint login is off, the password field starts empty.
			if (Settings.EnableFingerprint)
			{
				Password = ApiClient.AuthService.Password;
			}
			AnalyticsService.Instance?.TrackView(PageName);
		}

		public string UserName { get => _UserName; set => SetProperty(ref _UserName, value, OnUserNameChanged); }

		public bool IsUserNameValid { get => _IsUserNameValid; private set => SetProperty(ref _IsUserNameValid, value); }

		public string Password { get => _Password; set => SetProperty(ref _Password, value, OnPasswordChanged); }

		public bool IsPasswordValid { get => _IsPasswordValid; private set => SetProperty(ref _IsPasswordValid, value); }

		public bool IsPasswordVisible { get => _IsPasswordVisible; set => SetProperty(ref _IsPasswordVisible, value); }

		public ICommand Login { get; private set; }
		
		public ICommand PageAppearing { get; private set; }

		public ICommand SignUp { get; private set; }

        public ICommand ForgotPassword { get; private set; }

		public ICommand OpenSignUp { get; private set; }

		public ICommand ShowHidePassword { get; private set; }

		protected override string PageName => "login";

		async Task OnPageAppearingAsync()
		{
			try
			{
				DependencyService.Get<IStatusBar>()?.SetColor("#ffffff");
                if (Settings.ShowWelcomeScreen)
                {
                    // The welcome screen takes priority, so the fingerprint prompt is skipped on
                    // this appearance.
                    await OpenWelcomScreen();
                    return;
                }
				
				if (Settings.EnableFingerprint)
				{
					var result = await CrossFingerprint.Current.AuthenticateAsync(new AuthenticationRequestConfiguration(AppResources.title_fingerprint)
					{
						AllowAlternativeAuthentication = Device.RuntimePlatform != Device.Android,
						CancelTitle = AppResources.button_cancel,
						UseDialog = true,
						FallbackTitle = Device.RuntimePlatform != Device.Android ? AppResources.dialog_login_page : string.Empty
					});
					SetStatus(true, false);
					switch(result.Status)
					{
						case FingerprintAuthenticationResultStatus.Succeeded:
							{
								await NavigationService.Instance.MainPageAsync();
								return;
							}
						// Any result other than success, such as a cancel or a failure, clears the
						// password and logs the user off, so a manual login is needed.
						default:
							{
								Password = String.Empty;
								await CurrentUser.LogoffAsync();
								SetStatus(true, true, false);
								break;
							}
					}
					
				}
			}
			catch (Exception e)
			{
				// Errors here are only logged and tracked, and the finally block still marks the
				// page loaded.
				Console.WriteLine(e.Message);
				AnalyticsService.Instance?.TrackException(e);
			}
			finally
			{
				// This also runs after the welcome screen return and after a successful
				// navigation.
				SetStatus(true);
			}
		}

        async Task OnLoginAsync()
		{
			if (!TrySetIsBusy())
			{
				return;
			}
            try
            {
                // The progress dialog gets this token source, so its Cancel button can cancel the
                // login request.
                var cts = new CancellationTokenSource();
                ViewModelHelper.ShowProgress(null, cts, AppResources.button_cancel);
                await OnLoginRequestAsync(cts);
            }
            finally
            {
                // This runs even if the request throws. HideProgress may already have been called
                // on success.
                IsBusy = false;
                ViewModelHelper.HideProgress();
            }
		}

		/// <summary>
		/// There are four outcomes. True means success and navigation. False with cancellation
		/// shows the cancel toast. Any other false shows the credentials toast. A SecurityException
		/// also gets the credentials message.
		/// </summary>
		async Task OnLoginRequestAsync(CancellationTokenSource cts)
		{
			try
			{
				if (!ValidateLogin())
				{
					return;
				}
				if (!await ViewModelHelper.IsConnectedAsync(true))
				{
					return;
				}
				if (await ApiClient.AuthService.LoginAsync(UserName, Password, cts.Token))
				{
					// The progress is hidden before the fingerprint confirmation dialog opens.
					ViewModelHelper.HideProgress();
					await AskEnableFingerprintAsync();
					await ApiClient.SaveUserAsync();
					AnalyticsService.Instance?.TrackEvent("SignIn", new Dictionary<string, string>
					{
						{ "Category", "Success" }
					});
					await NavigationService.Instance.MainPageAsync();
					return;
				}
				else if (cts.IsCancellationRequested)
				{
					UserDialogs.Instance.Toast(AppResources.toast_login_cancel);
					AnalyticsService.Instance?.TrackEvent("SignIn", new Dictionary<string, string>
					{
						{ "Category", "Cancelled" }
					});
					return;
				}
				// This is reached only when the login returned false and no cancellation was
				// requested.
				UserDialogs.Instance.Toast(AppResources.toast_error_credentials);
				AnalyticsService.Instance?.TrackEvent("SignIn", new Dictionary<string, string>
				{
					{ "Category", "Failed" }
				});
			}
			catch (SecurityException ex)
			{
				ViewModelHelper.NotifyException(ex, AppResources.toast_error_credentials);
			}
			catch (OperationCanceledException) when (cts.IsCancellationRequested)
			{
				// The SDK throws, not returns false, when the progress dialog's Cancel cancels the login.
				UserDialogs.Instance.Toast(AppResources.toast_login_cancel);
			}
			catch (Exception ex)
			{
				ViewModelHelper.NotifyException(ex);
			}
		}

		/// <summary>
		/// Empty fields are marked invalid, then the user name error is reported first. If both
		/// fields are empty, both flags go false, only the user name toast shows, and the method
		/// returns false.
		/// </summary>
		bool ValidateLogin()
		{
			if (String.IsNullOrEmpty(UserName))
			{
				IsUserNameValid = false;
			}
			if (String.IsNullOrEmpty(Password))
			{
				IsPasswordValid = false;
			}
			if (!IsUserNameValid)
			{
				ViewModelHelper.NotifyError(AppResources.toast_error_username);
				return false;
			}
			if (!IsPasswordValid)
			{
				ViewModelHelper.NotifyError(AppResources.toast_error_password);
				return false;
			}
			return true;
		}

        /// <summary>
        /// This only clears the error once the user types a non-empty value. Only ValidateLogin
        /// sets the flag to false.
        /// </summary>
        void OnUserNameChanged()
        {
            if (!IsUserNameValid && !String.IsNullOrEmpty(UserName))
            {
                IsUserNameValid = true;
            }
        }

        void OnPasswordChanged()
        {
            if (!IsPasswordValid && !String.IsNullOrEmpty(Password))
            {
                IsPasswordValid = true;
            }
        }

		/// <summary>
		/// The user is asked only when a fingerprint sensor is available and fingerprint login is
		/// not yet enabled. The else branch covers both other cases.
		/// </summary>
		static async Task AskEnableFingerprintAsync()
		{
			if (await CrossFingerprint.Current.IsAvailableAsync(false) && !Settings.EnableFingerprint)
			{
				Settings.EnableFingerprint = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
				{
					CancelText = AppResources.button_cancel,
					OkText = AppResources.button_ok,
					Title = AppResources.title_security,
					Message = AppResources.label_enable_fingerprint
				});
				AnalyticsService.Instance?.TrackEvent("Fingerprint Usage", new Dictionary<string, string>
				{
					{"Usage", Settings.EnableFingerprint ? "Yes" : "No"}
				});
			}
			else
			{
				AnalyticsService.Instance?.TrackEvent("Fingerprint Usage", new Dictionary<string, string>
				{
					{"Usage", "Not supported"}
				});
			}
		}

        protected async Task OnOpenSignUpAsync()
        {
            if (!TrySetIsBusy())
            {
                return;
            }
            try
            {
                // The location permission check finishes before the sign-up page opens.
                await PermissionsService.CheckForLocationPermissionsAsync();
                await NavigationService.Instance.SignUpAsync();
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected async Task OnForgotPasswordAsync()
		{
			if (!TrySetIsBusy())
			{
				return;
			}
			try
			{
				// The current user name is passed along as is, and it may be null or empty.
				await NavigationService.Instance.ForgotPasswordAsync(UserName);
			}
			finally
			{
				IsBusy = false;
			}
		}

        /// <summary>
        /// If another command is busy, this returns without navigating, and the appearing handler
        /// still returns early.
        /// </summary>
        protected async Task OpenWelcomScreen()
        {
            if (!TrySetIsBusy())
            {
                return;
            }
            try
            {
                await NavigationService.Instance.WelcomeScreenAsync();
            }
            finally
            {
                IsBusy = false;
            }
        }
	}
}
