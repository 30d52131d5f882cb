/*
 * Fetches a profile the first time the page appears and exposes it, together with whether its user
 * type is Internal, plus commands that open the phone-number and change-password screens. The
 * three handlers share one busy flag through TrySetIsBusy, so one started while another is running
 * returns at once. Each handler clears the flag in its finally block. While loading, a
 * SecurityException sends the user to login and any other exception is written into Status.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.Users.Sdk.Models.Users;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class ProfileViewModel : BaseViewModel
    {
        private Profile _Profile;
        private bool _IsInternalUser;

        public ProfileViewModel()
        {
            OpenPhoneNumber = new Command(async () => await OnOpenPhoneNumberAsync());
            OpenChangePassword = new Command(async () => await OnOpenChangePasswordAsync());
            PageAppearing = new Command(async () => await OnPageAppearingAsync());

            // The view is tracked once per instance, at construction, not on every appearance. If
            // no analytics instance exists, nothing is tracked.
            AnalyticsService.Instance?.TrackView(PageName);
        }

        public ICommand OpenChangePassword { get; private set; }

        public ICommand OpenPhoneNumber { get; private set; }

        public ICommand PageAppearing { get; private set; }

        public bool IsInternalUser 
        { 
            get => _IsInternalUser; 
            private set => SetProperty(ref _IsInternalUser, value);
        }

        public Profile Profile
        {
            get => _Profile;
            private set => SetProperty(ref _Profile, value);
        }

        protected override string PageName => "profilepage";

        private async Task OnPageAppearingAsync()
        {
            // Once Status reports loaded, coming back to the page keeps the profile already held
            // and does not fetch it again.
            if (Status.IsLoaded)
            {
                return;
            }

            if (!TrySetIsBusy())
            {
                return;
            }

            try
            {
                Profile profile = await ProfileService.Instance.GetProfileAsync();
                Profile = profile;
                // A null profile gives false here rather than throwing.
                IsInternalUser = Profile?.UserType == UserType.Internal;
                // The second argument is false when the service returned no profile, so a null
                // result is recorded differently from a successful load.
                SetStatus(true, Profile != null);
            }
            catch (System.Security.SecurityException)
            {
                await ViewModelHelper.NavigateToLoginAsync(true);
            }
            catch (Exception ex)
            {
                ViewModelHelper.SetExceptionStatus(Status, ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected async Task OnOpenPhoneNumberAsync()
        {
            if (!TrySetIsBusy())
            {
                return;
            }

            try
            {
                // When offline the handler returns without navigating, and the finally block still
                // releases the busy flag.
                if (!await ViewModelHelper.IsConnectedAsync())
                {
                    return;
                }

                // The same Profile instance is handed to the phone-number screen. When that screen
                // calls back, raising PropertyChanged directly makes bindings re-read Profile
                // without replacing the object. The callback's argument is ignored.
                await NavigationService.Instance.PhoneNumberAsync(Profile, (n) => 
                {
                    OnPropertyChanged(nameof(Profile));
                });
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected async Task OnOpenChangePasswordAsync()
        {
            if (!TrySetIsBusy())
            {
                return;
            }

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync())
                {
                    return;
                }

                await NavigationService.Instance.ChangePasswordAsync();
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
