/*
 * Runs the settings screen, which shows the current language and region names and lets the user
 * change either. Each select command checks the busy flag and connectivity, then opens a picker
 * through NavigationService and passes along a callback. The callback applies the new culture
 * locally, saves language and region to the profile, and announces the change. It returns true
 * only when the change took. If saving fails with an error other than SecurityException, the
 * previous culture is restored and an error is shown. A SecurityException in any server call leads
 * to the login page instead. On appearing, the page loads the profile once, until Status reports
 * it as loaded.
 */
using System;
using System.Globalization;
using System.Security;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.Users.Sdk.Models.Users;
using TalmeLix.Resources;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class SettingsViewModel : BaseViewModel
    {
        private string _Title;
        private string _LanguageText;
        private string _RegionEnglishName;
        private string _RegionNativeName;

        public SettingsViewModel(string title)
        {
            Title = title;

            SelectLanguage = new Command<string>(async label => { await OnSelectLanguageAsync(label); });

            SelectRegion = new Command<string>(async label => { await OnSelectRegionAsync(label); });

            PageAppearing = new Command(async () => { await OnPageAppearingAsync(); });

            AnalyticsService.Instance?.TrackView(PageName);

            // The initial display texts come from CultureService calls made with a null argument.
            LanguageText            = CultureService.Instance.GetLanguageNativeName(null);
            RegionEnglishName       = CultureService.Instance.GetRegionEnglishName(null);
            RegionNativeName        = CultureService.Instance.GetRegionNativeName(null);
        }

        public string Title
        {
            get
                {
                    return _Title;
                }
            private set
                {
                    SetProperty(ref _Title, value);
                }
        }

        public string LanguageText
        {
            get
                {
                    return _LanguageText;
                }
            private set
                {
                    SetProperty(ref _LanguageText, value);
                }
        }

        public string RegionEnglishName
        {
            get
                {
                    return _RegionEnglishName;
                }
            private set
                {
                    SetProperty(ref _RegionEnglishName, value);
                }
        }

        public string RegionNativeName
        {
            get
                {
                    return _RegionNativeName;
                }
            private set
                {
                    SetProperty(ref _RegionNativeName, value);
                }
        }

        public ICommand SelectLanguage { get; private set; }
        public ICommand SelectRegion { get; private set; }
        public ICommand PageAppearing { get; private set; }

        protected override string PageName
        {
            get { return "settingspage"; }
        }

        private async Task OnPageAppearingAsync()
        {
            // Status.IsLoaded stops each later appearance of the page from fetching the profile
            // again.
            if (Status.IsLoaded)
                return;

            if (!TrySetIsBusy(true))
                return;

            try
                {
                    // DependencyService.Get returns null when no platform implementation is
                    // registered, and the null-conditional call skips the status bar color in that
                    // case.
                    DependencyService.Get<IStatusBar>()?.SetColor("#003153");

                    Profile profile = await ProfileService.Instance.GetProfileAsync();

                    // A null profile still ends loading but passes false as the second status
                    // flag.
                    SetStatus(true, profile != null);
                }
            catch (SecurityException)
                {
                    await ViewModelHelper.NavigateToLoginAsync(true);
                }
            catch (Exception exc)
                {
                    // Exceptions other than SecurityException are recorded in Status rather than
                    // rethrown.
                    ViewModelHelper.SetExceptionStatus(Status, exc);
                }
            finally
                {
                    IsBusy = false;
                }
        }

        private async Task OnSelectLanguageAsync(string label)
        {
            if (!TrySetIsBusy(true))
                return;

            try
                {
                    // With no connection the method returns early, and the finally block still
                    // clears the busy flag.
                    bool isConnected = await ViewModelHelper.IsConnectedAsync(true);
                    if (!isConnected)
                        return;

                    await NavigationService.Instance.SelectLanguageNameAsync(label, Title, OnLanguageSelectedAsync);
                }
            finally
                {
                    IsBusy = false;
                }
        }

        private async Task<bool> OnLanguageSelectedAsync(CultureInfo langauge)
        {
            // The previous language is kept so it can be restored if saving to the profile fails.
            var previousLanguage = CultureService.Instance.CurrentLanguage;

            if (!CultureService.Instance.SetLanguage(langauge))
                {
                    ViewModelHelper.NotifyError(AppResources.toast_error_changelanguage);
                    return false;
                }

            try
                {
                    // The profile update always sends both the language and region names, so
                    // changing one resends the other unchanged.
                    await ProfileService.Instance.UpdateLanguageAndRegionAsync(CultureService.Instance.CurrentLanguage.Name, CultureService.Instance.CurrentRegion.Name);
                }
            catch (SecurityException)
                {
                    await ViewModelHelper.NavigateToLoginAsync(true);
                    return false;
                }
            catch (Exception exc)
                {
                    // The local language is rolled back to match the profile that was not updated,
                    // and false tells the caller the change did not take.
                    AnalyticsService.Instance?.TrackException(exc);
                    CultureService.Instance.SetLanguage(previousLanguage);
                    ViewModelHelper.NotifyError(AppResources.toast_error_changelanguage);
                    return false;
                }

            // The change is announced only after the profile is saved, and the method returns true
            // only when that announcement completes.
            await NavigationService.Instance.CultureChangedAsync(CultureService.CultureChangeType.Language);

            return true;
        }

        private async Task OnSelectRegionAsync(string label)
        {
            if (!TrySetIsBusy(true))
                return;

            try
                {
                    bool isConnected = await ViewModelHelper.IsConnectedAsync(true);
                    if (!isConnected)
                        return;

                    await NavigationService.Instance.SelectRegionAsync(label, Title, OnRegionSelectedAsync);
                }
            finally
                {
                    IsBusy = false;
                }
        }

        private async Task<bool> OnRegionSelectedAsync(CultureInfo region)
        {
            // Mirrors the language flow. The previous region is kept so a failed profile save can
            // restore it, and the order is still: set locally, save to the profile, announce.
            var previousRegion = CultureService.Instance.CurrentRegion;

            if (!CultureService.Instance.SetRegion(region))
                {
                    ViewModelHelper.NotifyError(AppResources.toast_error_changeregion);
                    return false;
                }

            try
                {
                    await ProfileService.Instance.UpdateLanguageAndRegionAsync(CultureService.Instance.CurrentLanguage.Name, CultureService.Instance.CurrentRegion.Name);
                }
            catch (SecurityException)
                {
                    await ViewModelHelper.NavigateToLoginAsync(true);
                    return false;
                }
            catch (Exception exc)
                {
                    AnalyticsService.Instance?.TrackException(exc);
                    CultureService.Instance.SetRegion(previousRegion);
                    ViewModelHelper.NotifyError(AppResources.toast_error_changeregion);
                    return false;
                }

            // The Region change type lets the navigation layer react differently to a region
            // change than to a language change.
            await NavigationService.Instance.CultureChangedAsync(CultureService.CultureChangeType.Region);

            return true;
        }
    }
}
