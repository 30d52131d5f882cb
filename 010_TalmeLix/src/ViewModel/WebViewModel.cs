/*
 * Drives a screen that shows one web address. The constructor stores the address. Each appearance
 * copies it into WebSource and checks connectivity, and the page is popped when offline.
 * Status.IsLoaded follows the web view's events: it becomes false while navigating or when the
 * source changes, and true after navigation completes.
 */
using Xam.MVVM;
using System.Windows.Input;
using Xamarin.Forms;
using System;
using Xamarin.Essentials;
using TalmeLix.Resources;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalmeLix.ViewModel
{
    public class WebViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the source last copied from Url; comparing the two tells whether the address
        /// changed since the last appearance.
        /// </summary>
        private string _WebSource;
        private string _Url;
        public ICommand PageAppearing { get; private set; }

        public ICommand Navigated { get; private set; }

        public ICommand Navigating { get; private set; }

        #region Constructors
        public WebViewModel(string url)
        {
            PageAppearing = new Command(async () => await OnPageAppearingAsync());
            Navigated = new Command(() => OnNavigated());
            Navigating = new Command(() => OnNavigating());
            Url = url;

            AnalyticsService.Instance?.TrackView(PageName);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the page name for analytics.
        /// </summary>
        protected override string PageName => "webpage";
        public string WebSource
        {
            get => _WebSource;
            set => SetProperty(ref _WebSource, value);
        }

        public string Url
        {
            get => _Url;
            set => SetProperty(ref _Url, value);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Runs on every appearance; when the source changes it resets the loaded state until the
        /// web view reports Navigated.
        /// </summary>
        private async Task OnPageAppearingAsync()
        {
            try
            {
                // When the address is unchanged, IsLoaded keeps its value, so an already loaded
                // page is not marked as loading again.
                if (WebSource != Url)
                    Status.IsLoaded = false;

                WebSource = Url;

                // Connectivity is checked after the source is set; offline, the page is removed
                // from navigation, and no error is shown here.
                var connected = await ViewModelHelper.IsConnectedAsync();
                //If is not connected to internet pop the page.
                if (!connected)
                    NavigationService.Instance.Pop(this);
            }
            catch (Exception e)
            {
                // The address is attached to the exception report as context.
                ViewModelHelper.NotifyException(e, AppResources.toast_unexpected_error, new Dictionary<string, string>
                {
                    ["url"] = Url
                });
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnNavigated()
        {
            // Paired with OnNavigating, so IsLoaded is false from the start of each navigation,
            // including link clicks inside the page, until it completes.
            Status.IsLoaded = true;
        }

        private void OnNavigating()
        {
            Status.IsLoaded = false;
        }
        #endregion
    }
}
