/*
 * Backs a "more" menu page: it decides which entries to show from the impersonation state, the
 * auth permissions and scopes, and the signed-in profile, and it exposes commands for navigation,
 * impersonation and sign-out. The constructor sets the flags before any profile is loaded, so
 * IsInternalUser starts false. The first page appearance fetches the profile and sets
 * IsInternalUser, whose change handler recomputes ShowImpersonate and ShowNotifications. Each
 * action handler returns early when TrySetIsBusy(true) fails, checks connectivity, and clears
 * IsBusy in a finally block.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class MoreViewModel : Xam.MVVM.BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Stays false until OnPageAppearingAsync reads the profile, and stays false if that fetch
        /// fails.
        /// </summary>
        private bool _IsInternalUser;
        private bool _ShowInventory;
        private bool _ShowNotifications;
        private bool _ShowImpersonate;
        private bool _IsImpersonating;

        #endregion

        #region Constructors

        public MoreViewModel() : base()
        {
            // IsImpersonating must be set before GetShowNotifications runs, because that method
            // reads this property and not ApiClient directly.
            IsImpersonating = ApiClient.IsImpersonating;
            ShowInventory = ApiClient.AuthService.HasPermissions("inventories.read");
            ShowNotifications = GetShowNotifications();
            ShowImpersonate = GetShowImpersonate();

            // Each Command wraps an async handler in an async lambda, so Execute returns at the
            // handler's first await; the busy flag, not the command, keeps handlers from
            // overlapping.
            PageAppearing = new Command(
                async () =>
                {
                    await OnPageAppearingAsync();
                });

            OpenInventory = new Command(
                async () =>
                {
                    await OnNavigateTo(NavigateToTarget.Inventory);
                });

            OpenProfile = new Command(
                async () =>
                {
                    await OnNavigateTo(NavigateToTarget.Profile);
                });

            OpenNotifications = new Command(
                async () =>
                {
                    await OnNavigateTo(NavigateToTarget.Notifications);
                });

            OpenSettings = new Command(
                async () =>
                {
                    await OnNavigateTo(NavigateToTarget.Settings);
                });

            Impersonate = new Command(
                async () =>
                {
                    await OnImpersonateAsync();
                });

            SignOut = new Command(
                async () =>
                {
                    await OnSignOutAsync();
                });

            // The view is tracked once per view-model instance, at construction, not on every
            // appearance.
            AnalyticsService.Instance?.TrackView(PageName);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The build string has its dots removed and leading zeros trimmed, so "0.1.2" becomes
        /// "012" and then "12" before it fills the "build" placeholder.
        /// </summary>
        public string Version => Resources.AppResources.ResourceManager.GetMustacheString("label_version",
                                                                                          ("version", Xamarin.Essentials.AppInfo.VersionString),
                                                                                          ("build", Xamarin.Essentials.AppInfo.BuildString.Replace(".", "").TrimStart('0')));

        public bool IsInternalUser
        {
            get => _IsInternalUser;
            // OnIsInternalUserChanged is passed as the onChanged callback, so the impersonate and
            // notification flags follow the new value.
            private set => SetProperty(ref _IsInternalUser, value, onChanged: OnIsInternalUserChanged);
        }

        public bool ShowInventory { get => _ShowInventory; private set => SetProperty(ref _ShowInventory, value); }

        public bool ShowNotifications { get => _ShowNotifications; private set => SetProperty(ref _ShowNotifications, value); }

        public bool ShowImpersonate { get => _ShowImpersonate; private set => SetProperty(ref _ShowImpersonate, value); }

        public bool IsImpersonating { get => _IsImpersonating; private set => SetProperty(ref _IsImpersonating, value); }

        #endregion

        #region Commands

        public ICommand PageAppearing { get; private set; }

        public ICommand OpenInventory { get; private set; }

        public ICommand OpenProfile { get; private set; }

        public ICommand OpenNotifications { get; private set; }

        public ICommand OpenSettings { get; private set; }

        public ICommand Impersonate { get; private set; }

        public ICommand SignOut { get; private set; }

        #endregion

        #region Overrides

        /// <summary>
        /// Used as the view name in the analytics call in the constructor.
        /// </summary>
        protected override string PageName => "morepage";

        #endregion

        #region Event Handlers

        private async Task OnPageAppearingAsync()
        {
            // SetStatus(true, true) in the finally block marks the page loaded even when the fetch
            // throws, so later appearances skip this block and a failed profile load is not
            // retried.
            if (Status.IsLoaded)
            {
                return;
            }

            try
            {
                // get any profile errors out of the way immediately
                // Note: we don't actually need the profile elsewhere
                //       as we use the profile service as a singleton
                var profile = await ProfileService.Instance.GetProfileAsync();

                // display option to impersonate
                IsInternalUser = profile != null &&
                                 profile.UserType == Api.Users.Sdk.Models.Users.UserType.Internal;
            }
            catch (Exception e)
            {
                // The error is only logged and tracked. IsInternalUser keeps its old value, so the
                // impersonate entry stays hidden unless an impersonation is already running.
                Console.WriteLine(e.Message);
                AnalyticsService.Instance?.TrackException(e);
            }
            finally
            {
                SetStatus(true, true);
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Selects the destination for the shared OnNavigateTo routine, so every menu entry uses
        /// the same busy and connectivity checks.
        /// </summary>
        private enum NavigateToTarget
        {
            Inventory,
            Profile,
            Notifications,
            Settings
        }

        /// <summary>
        /// There is no catch here, so an exception from a navigation call leaves the command after
        /// the finally block has cleared IsBusy. Returning early when offline also passes through
        /// the finally block.
        /// </summary>
        private async Task OnNavigateTo(NavigateToTarget target)
        {
            if (!TrySetIsBusy(true))
            {
                return;
            }

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(true))
                {
                    return;
                }

                switch (target)
                {
                    case NavigateToTarget.Inventory:
                        {
                            await NavigationService.Instance.InventoryAsync();
                            break;
                        }
                    case NavigateToTarget.Profile:
                        {
                            await NavigationService.Instance.ProfileAsync();
                            break;
                        }
                    case NavigateToTarget.Notifications:
                        {
                            await NavigationService.Instance.NotificationAsync();
                            break;
                        }
                    case NavigateToTarget.Settings:
                        {
                            await NavigationService.Instance.SettingsAsync(true);
                            break;
                        }
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// One command both starts and stops impersonation. While impersonating, GetShowImpersonate
        /// returns true, so the same entry stays visible and the branch below stops the session.
        /// </summary>
        private async Task OnImpersonateAsync()
        {
            if (!TrySetIsBusy(true))
            {
                return;
            }

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(true))
                {
                    return;
                }

                // Reads ApiClient.IsImpersonating live instead of the IsImpersonating property,
                // which is set only in the constructor.
                if (ApiClient.IsImpersonating)
                {
                    await NavigationService.Instance.StopImpersonationAsync();
                }
                else
                {
                    // OnImpersonateUserSelected is handed over as the picker's callback, and its
                    // bool result reports whether impersonation started.
                    await NavigationService.Instance.SelectImpersonateUserAsync(OnImpersonateUserSelected);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                AnalyticsService.Instance?.TrackException(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns true only when the user is not null, has a non-empty Id, and
        /// StartImpersonationAsync succeeds. A null user, an empty Id or a failed start calls
        /// NotifyError and returns false. Going offline returns false without calling NotifyError.
        /// </summary>
        private async Task<bool> OnImpersonateUserSelected(Api.Users.Sdk.Models.Users.User user)
        {
            if (!await ViewModelHelper.IsConnectedAsync(true))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(user?.Id))
            {
                if (await NavigationService.Instance.StartImpersonationAsync(user.Id,
                                                                             user.FirstName,
                                                                             user.LastName))
                {
                    return true;
                }
            }


            ViewModelHelper.NotifyError();
            return false;
        }

        private async Task OnSignOutAsync()
        {
            if (!TrySetIsBusy(true))
            {
                return;
            }

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(true))
                {
                    return;
                }

                // Cancelling the dialog returns before any progress is shown, but the finally
                // block still calls HideProgress.
                if (!await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(Resources.AppResources.question_logoff_message,
                                                                             Resources.AppResources.question_logoff_title,
                                                                             Resources.AppResources.button_ok,
                                                                             Resources. AppResources.button_cancel))
                {
                    return;
                }

                // show progress during navigation
                ViewModelHelper.ShowProgress(string.Empty);

                // navigate to login!
                await ViewModelHelper.NavigateToLoginAsync(false);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                AnalyticsService.Instance?.TrackException(e);
            }
            finally
            {
                // IsBusy is cleared and progress is hidden on every exit path: offline, cancelled,
                // thrown, or after navigating to login.
                IsBusy = false;

                // hide progress
                ViewModelHelper.HideProgress();
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Recomputes both flags that depend on IsInternalUser whenever it changes.
        /// </summary>
        private void OnIsInternalUserChanged()
        {
            ShowImpersonate = GetShowImpersonate();
            ShowNotifications = GetShowNotifications();
        }

        /// <summary>
        /// An active impersonation always shows the entry so it can be stopped. Otherwise the user
        /// needs the "impersonate" permission, the "impersonate" scope and the internal user type;
        /// for example, an internal user with the permission but not the scope gets false.
        /// </summary>
        private bool GetShowImpersonate()
        {
            if (ApiClient.IsImpersonating)
            {
                return true;
            }

            return ApiClient.AuthService.HasPermissions("impersonate") &&
                   ApiClient.AuthService.HasScope("impersonate") &&
                   IsInternalUser;
        }

        /// <summary>
        /// Notifications are hidden for internal users and while impersonating. IsImpersonating
        /// here is the value captured in the constructor.
        /// </summary>
        private bool GetShowNotifications()
        {
            return !IsInternalUser && !IsImpersonating;
        }

        #endregion
    }
}
