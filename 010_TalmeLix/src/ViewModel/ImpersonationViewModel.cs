/*
 * Backs a shared banner shown while the session impersonates another user, with a command to stop
 * impersonating. A lazily created singleton reads the impersonation state from ApiClient on
 * construction; whenever IsVisible becomes true it builds the banner text from the cached
 * profile's first and last name. Its own lock-protected busy flag keeps the stop command from
 * running twice at once.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class ImpersonationViewModel : ObservableObject
    {
        #region Singleton

        private static ImpersonationViewModel _Instance;

        /// <summary>
        /// LazyInitializer ensures the shared instance is created once even under concurrent first
        /// access.
        /// </summary>
        public static ImpersonationViewModel Instance => LazyInitializer.EnsureInitialized(ref _Instance, () => new ImpersonationViewModel());

        #endregion

        #region Fields

        private bool _IsBusy;
        private readonly object _IsBusyLock = new object();
        private bool _IsVisible;
        private string _Text;

        #endregion

        #region Constructors

        public ImpersonationViewModel()
        {
            IsVisible = ApiClient.IsImpersonating;

            StopImpersonate = new Command(async () => await OnStopImpersonateAsync());
        }

        #endregion

        #region Properties

        public bool IsBusy
        {
            get
            {
                lock (_IsBusyLock)
                {
                    return _IsBusy;
                }
            }
            protected set
            {
                // The lock covers only the read and write; PropertyChanged is raised outside it
                // and only when the value actually changed.
                lock (_IsBusyLock)
                {
                    if (Equals(_IsBusy, value)) return;

                    _IsBusy = value;
                }
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        public bool IsVisible
        {
            get => _IsVisible;
            // Settable within the assembly, so other app code can show or hide the banner.
            internal set => SetProperty(ref _IsVisible, value, OnIsVisibleChanged);
        }

        public string Text
        {
            get => _Text;
            private set => SetProperty(ref _Text, value);
        }

        public ICommand StopImpersonate { get; private set; }

        #endregion

        #region Control Events

        private void OnIsVisibleChanged()
        {
            if (!IsVisible) return;

            try
            {
                // A null cached profile yields null name values in the template rather than an
                // exception.
                var profile = ProfileService.Instance.CachedProfile;

                Text = Resources.AppResources.ResourceManager.GetMustacheString(
                    "label_impersonation_stop",
                    new (string, object)[]
                    {
                        ("firstname", profile?.FirstName),
                        ("lastname", profile?.LastName)
                    });
            }
            catch (Exception e)
            {
                // A failure is logged and tracked, and Text keeps its previous value.
                Console.WriteLine(e.Message);
                AnalyticsService.Instance?.TrackException(e);
            }
        }

        private async Task OnStopImpersonateAsync()
        {
            if (!TrySetIsBusy()) return;
            try
            {
                // Without a connection it returns without stopping; finally still clears IsBusy.
                if (!await ViewModelHelper.IsConnectedAsync()) return;

                await NavigationService.Instance.StopImpersonationAsync();
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion

        #region Functions

        private bool TrySetIsBusy(bool value = true)
        {
            lock (_IsBusyLock)
            {
                // Returns false when the flag already holds the requested value, which is how a
                // second concurrent tap is rejected.
                if (Equals(_IsBusy, value)) return false;

                _IsBusy = value;
            }

            OnPropertyChanged(nameof(IsBusy));

            return true;
        }

        #endregion
    }
}
