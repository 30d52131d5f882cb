/*
 * Drives the main page. On its first appearance it sets the status bar color, loads the profile
 * and marks the page loaded, then fetches the activity count in the background. Each OnResume
 * message fetches the count again. If the profile has not accepted the terms of use and the client
 * is not impersonating, an accept or decline popup appears. Declining returns to login, while
 * accepting saves the flag and then refreshes the count and the push preferences. A
 * SecurityException on these paths leads back to login.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.Common.Sdk;
using Api.Notifications.Sdk;
using Api.Notifications.Sdk.Models;
using Api.Users.Sdk.Models.Users;
using Api.Users.Sdk.Models.Users.NotificationPreferences;
using TalmeLix.Resources;
using Xam.Controls;
using Xam.MVVM;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
	public class MainViewModel : BaseViewModel
	{
		int _ActivityBadge;

		public MainViewModel()
		{
			AnalyticsService.Instance?.TrackView(PageName);
			PageAppearing = new Command(async () => await OnPageAppearingAsync());
			// Every OnResume message sent by App refreshes the activity badge, whichever app
			// instance sent it.
			MessagingCenter.Subscribe(this, "OnResume", (App app) => OnResume());
		}

		protected override string PageName => "mainpage";

		public ICommand PageAppearing { get; private set; }

		public int ActivityBadge { get => _ActivityBadge; set => SetProperty(ref _ActivityBadge, value); }

		async Task OnPageAppearingAsync()
		{
			// Later appearances skip all setup, so only resume messages keep the badge current.
			if (Status.IsLoaded)
			{
				return;
			}
			try
			{
				DependencyService.Get<IStatusBar>()?.SetColor("#003153");
				await GetProfileAsync();
				// The page is marked loaded before the badge fetch starts, so the fetch does not
				// hold up the page.
				SetStatus(true);
				GetEvents();
			}
			catch (SecurityException)
			{
				await ViewModelHelper.NavigateToLoginAsync(true);
			}
			catch (Exception e)
			{
				ViewModelHelper.SetExceptionStatus(Status, e);
			}
		}

		void OnResume()
		{
			GetEvents();
		}

		void GetEvents()
		{
			// This runs on the thread pool and is not awaited. Errors other than SecurityException
			// are only tracked.
			Task.Run(async () =>
			{
				try
				{
					await CheckNewEventsAsync();
				}
				catch (SecurityException)
				{
					await ViewModelHelper.NavigateToLoginAsync(true);
				}
				catch (Exception ex)
				{
					AnalyticsService.Instance?.TrackException(ex);
				}

			});
		}

		async Task GetProfileAsync()
		{
			// When offline, neither the terms check nor the preference updates happen.
			if (!await ViewModelHelper.IsConnectedAsync(false))
			{
				return;
			}
			var profile = await ProfileService.Instance.GetProfileAsync();
			// A null profile, an unset flag or a false flag all count as not accepted. When
			// impersonating, the code goes on to the preferences instead.
			if (profile == null || 
			    !profile.TermsOfUseAccepted.HasValue || 
			    !profile.TermsOfUseAccepted.Value)
			{
				// We should not be able to remove the terms of use flag for the profile without the user helping us.
				if (!ApiClient.IsImpersonating)
				{
					await ShowTermsOfUseDialogAsync();
					// In this case the preferences are handled after the user confirms the popup.
					return;
				}
			}
			await HandleUserPreferencesAsync();
		}

		async Task ShowTermsOfUseDialogAsync()
        {
			var popupPage = new ConfirmPopupConfig()
			{
				Title = AppResources.dialog_terms_of_use_link,
				Message = new MustacheText(AppResources.dialog_terms_of_use_message)
				{
					Data = new Dictionary<string, object>()
					{
						{ "link", AppResources.dialog_terms_of_use_link }
					},
					LinkCommand = new Command<string>(async (url) => await ViewModelHelper.OpenUriAsync(url, BrowserLaunchMode.SystemPreferred)),
					LinkCommandParameter = "https://www.logistics-portal.example/legal/terms"
				},
				CancelText = AppResources.button_decline,
				ConfirmText = AppResources.button_accept,
			};
			popupPage.Confirmed += OnTermsConfirmedAsync;
			await NavigationService.Instance.ConfirmPopupAsync(popupPage);
        }

        /// <summary>
        /// This is an async void event handler, so it catches its own exceptions. Declining leaves
        /// the profile unchanged.
        /// </summary>
        async void OnTermsConfirmedAsync(object sender, bool result)
        {
            if (!result)
            {
                await ViewModelHelper.NavigateToLoginAsync();
                return;
            }
			try
            {
                // A false result shows a generic error and skips both the count and the
                // preferences.
                if (!await ProfileService.Instance.UpdateTermsOfUseAcceptedAsync(true))
				{
                    ViewModelHelper.NotifyError(AppResources.toast_unexpected_error);
                    return;
				}
				// The count fetch and the preference updates run at the same time.
				await Task.WhenAll(CheckNewEventsAsync(), HandleUserPreferencesAsync());
            }
			catch (SecurityException)
			{
				await ViewModelHelper.NavigateToLoginAsync(true);
			}
			catch (Exception ex)
			{
                AnalyticsService.Instance?.TrackException(ex);
			}
        }
        
        async Task HandleUserPreferencesAsync()
        {
            if (!await ViewModelHelper.IsConnectedAsync(false))
            {
                return;
            }
            await UpdateMobileDevicePreferencesAsync();
			await CheckMobileNotificationSettingsAsync();
        }
        
        async Task CheckNewEventsAsync()
		{
			// Setting -1 before the checks means that being offline or getting a null count leaves
			// -1 rather than an old count.
			ActivityBadge = -1;
			if (!await ViewModelHelper.IsConnectedAsync(false))
			{
				return;
			}
            await SharedStateService.Instance.LoadSharedStates();
			var filters = new List<IFilter>();
			var lastNotificationDateTime = SharedStateService.Instance.GetLastNotificationDateTime();
			// With no stored value, the request is sent with no filters.
			if (lastNotificationDateTime.HasValue)
			{
	            filters.Add(NotificationsFilter.ForLastUpdateAfter(lastNotificationDateTime.Value+1));
			}
			var notification = await ApiClient.Notifications.GetNotificationCountAsync(ApiClient.WithBearerTokenAsync, new CancellationTokenSource().Token, filters);
			if (notification != null)
			{
                ActivityBadge = notification.Count;
			}
		}

		static async Task UpdateMobileDevicePreferencesAsync()
		{
			try
			{
				var pushPreference = await PreferencesService.Instance.GetPushNotificationPreferenceAsync();
                // When there is no preference, the defaults are fetched and saved. Otherwise
                // LastSeen is stamped with the current UTC time before saving.
                if (pushPreference == null)
                {
                    pushPreference = await PreferencesService.Instance.GetDefaultPushNotificationPreferencesAsync();
                }
                else
                {
				    pushPreference.LastSeen = DateTime.UtcNow;
                }
                await PreferencesService.Instance.UpdateNotificationPreferenceAsync(pushPreference.Id, pushPreference);
			}
			catch (SecurityException)
			{
				await ViewModelHelper.NavigateToLoginAsync(true);
			}
			catch (Exception ex)
			{
				AnalyticsService.Instance?.TrackException(ex);
			}
		}

		/// <summary>
		/// Turns shipment push notifications back on whenever they are found disabled. It does
		/// nothing when the preference or its Shipment part is null. Exceptions reach the caller.
		/// </summary>
		static async Task CheckMobileNotificationSettingsAsync()
		{
			var pushPreference = await PreferencesService.Instance.GetPushNotificationPreferenceAsync(false);
			if (pushPreference?.Shipment != null && !pushPreference.Shipment.Enabled)
			{
				pushPreference.Shipment.Enabled = true;
				await PreferencesService.Instance.UpdateNotificationPreferenceAsync(pushPreference.Id, pushPreference, true);
			}
		}
    }
}
