/*
 * Backs the account request form. Each input has a value property and a validity flag; setting a
 * value runs a change handler that can only turn its flag back on, while Validate on submit is
 * what turns flags off and reports one problem. On first appearance the view model tries to
 * prefill country, region code and dialing prefix from the device location by reverse geocoding,
 * and the country and dialing-code dialogs write back through callbacks. Submitting sends a
 * sign-up payload with an internationally formatted phone number behind a cancellable progress
 * popup, then reports success, cancellation or failure by dialog or toast plus an analytics event.
 * The five navigation and submit commands are guarded by TrySetIsBusy and clear IsBusy in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Api.Common.Sdk;
using Api.Users.Sdk.Models.Users.Payloads;
using TalmeLix.Resources;
using PhoneNumbers;
using Xam.MVVM;
using Xamarin.Essentials;
using Xamarin.Forms;
using Location = Xamarin.Essentials.Location;

namespace TalmeLix.ViewModel
{
    public class SignupViewModel : BaseViewModel
    {
        #region Fields
        private string _FullName;
        /// <summary>
        /// Validity flags start true so no field shows an error before the first submit; only
        /// Validate sets them to false.
        /// </summary>
        private bool _IsFullNameValid = true;
        private string _WorkEmail;
        private bool _IsWorkEmailValid = true;
        /// <summary>
        /// Numeric dialing code without the plus sign, which is added when the number is parsed;
        /// zero or a negative value fails validation.
        /// </summary>
        private int _Prefix;        
        private bool _IsPrefixValid = true;
        private string _Number;
        private bool _IsNumberValid = true;
        private string _CompanyName;
        private bool _IsCompanyNameValid = true;
        private string _Country;
        private bool _IsCountryValid = true;
        /// <summary>
        /// Region code from geocoding or the country dialog, used as the fallback region when
        /// parsing the phone number; the dial-code dialog does not change it.
        /// </summary>
        private string _CountryCode;
        private bool _IsPrivacyAccepted;
        /// <summary>
        /// Built lazily on the first email check and then reused.
        /// </summary>
        private Regex _RegexEmail;
        private const string EmailPattern = @"^([a-zA-Z0-9_\-\.]+)@([a-zA-Z0-9_\-\.]+)\.([a-zA-Z]{2,5})$";
        #endregion

        #region Constructors

        public SignupViewModel()
        {
            PageAppearing = new Command(async () => await OnPageAppearingAsync());
            TogglePrivacyStatement = new Command(() => { IsPrivacyAccepted = !IsPrivacyAccepted; });
            CreateAccount = new Command(async () => await OnCreateAccountAsync());
            SignIn = new Command(async () => await OnSignInAsync());
            OpenPrivacy = new Command(async () => await OnOpenPrivacyAsync());
            OpenCountryDialog = new Command(async () => await OnOpenCountryDialogAsync());
            OpenCountryDialCodeDialog = new Command(async () => await OnOpenCountryDialCodeDialogAsync());


            AnalyticsService.Instance?.TrackView(PageName);
            // Reapplies the status bar color each time the app posts its OnResume message.
            MessagingCenter.Subscribe<App>(this, "OnResume", app => OnResume());
        }

        #endregion

        #region Properties

        public ICommand OpenCountryDialog { get; private set; }

        public ICommand TogglePrivacyStatement { get; private set; }

        public ICommand OpenCountryDialCodeDialog { get; private set; }

        public ICommand PageAppearing { get; private set; }

        public ICommand CreateAccount { get; private set; }

        public ICommand OpenPrivacy { get; private set; }

        public ICommand SignIn { get; private set; }


        /// <summary>
        /// Gets the user full name.
        /// </summary>        
        public string FullName
        {
            get => _FullName;
            // The change handler runs after the value is stored, so a field marked invalid clears
            // its error as soon as it holds non-blank text.
            set => SetProperty(ref _FullName, value, OnFullNameChanged);
        }

        /// <summary>
        /// False only after a failed Validate, and stays false until the name becomes non-blank.
        /// </summary>
        public bool IsFullNameValid
        {
            get => _IsFullNameValid;
            private set => SetProperty(ref _IsFullNameValid, value);
        }

        /// <summary>
        /// Gets the user work e mail address.
        /// </summary>        
        public string WorkEmail
        {
            get => _WorkEmail;
            set => SetProperty(ref _WorkEmail, value, OnWorkEmailChanged);
        }

        public bool IsWorkEmailValid
        {
            get => _IsWorkEmailValid;
            private set => SetProperty(ref _IsWorkEmailValid, value);
        }

        /// <summary>
        /// Gets the user country dial code prefix.
        /// </summary>        
        public int Prefix
        {
            get => _Prefix;
            // Changing the prefix can also clear the number's error, because phone validity
            // depends on both values.
            set => SetProperty(ref _Prefix, value, OnPrefixChanged);
        }

        public bool IsPrefixValid
        {
            get => _IsPrefixValid;
            private set => SetProperty(ref _IsPrefixValid, value);
        }

        /// <summary>
        /// Gets the user phone number.
        /// </summary>        
        public string Number
        {
            get => _Number;
            set => SetProperty(ref _Number, value, OnNumberChanged);
        }

        public bool IsNumberValid
        {
            get => _IsNumberValid;
            private set => SetProperty(ref _IsNumberValid, value);
        }

        /// <summary>
        /// Gets the user work company.
        /// </summary>        
        public string CompanyName
        {
            get => _CompanyName;
            set => SetProperty(ref _CompanyName, value, OnCompanyNameChanged);
        }

        public bool IsCompanyNameValid
        {
            get => _IsCompanyNameValid;
            private set => SetProperty(ref _IsCompanyNameValid, value);
        }

        /// <summary>
        /// Gets the user country.
        /// </summary>        
        public string Country
        {
            get => _Country;
            // The country check uses IsNullOrEmpty, so a whitespace-only name still counts as set.
            set => SetProperty(ref _Country, value, OnCountryChanged);
        }

        public bool IsCountryValid
        {
            get => _IsCountryValid;
            private set => SetProperty(ref _IsCountryValid, value);
        }

        /// <summary>
        /// Gets if user accepted privacy statement.
        /// </summary>        
        public bool IsPrivacyAccepted
        {
            get => _IsPrivacyAccepted;
            // Plain flag with no change handler, flipped by TogglePrivacyStatement.
            set => SetProperty(ref _IsPrivacyAccepted, value);
        }

        protected override string PageName => "SignUp";
        #endregion

        #region Methods

        /// <summary>
        /// The IsLoaded guard turns later appearances into a no-op. Exceptions are recorded in
        /// Status through SetExceptionStatus instead of being shown as a popup.
        /// </summary>
        private async Task OnPageAppearingAsync()
        {
            if (Status.IsLoaded) return;

            try
            {
                DependencyService.Get<IStatusBar>()?.SetColor("#ffffff");

                await GetCurrentLocationInfo();

                SetStatus();
            }
            catch(Exception e)
            {
                ViewModelHelper.SetExceptionStatus(Status, e);
            }
        }

        /// <summary>
        /// Returns quietly without location permission. BeginInvokeOnMainThread only queues the
        /// lambda, so this method, and the await in OnPageAppearingAsync, finish before any
        /// location is known. The last known location is tried first, and a fresh medium-accuracy
        /// fix is requested only when that is null. Failures at either level are only written to
        /// the console.
        /// </summary>
        private async Task GetCurrentLocationInfo()
        {
            try
            {
                var permissionCheck = await PermissionsService.CheckForLocationPermissionsAsync();

                if (!permissionCheck) return;
                Location location = null;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        location = await Geolocation.GetLastKnownLocationAsync();
                        if (location != null)
                        {
                            await SetCurrentCountryInfo(location);
                            return;
                        }
                        //Cannot get last known location try to get new to check it zet Country info
                        location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));
                        if (location != null)
                        {
                            await SetCurrentCountryInfo(location);
                        }
                    }
                    catch(Exception ex)
                    {
                        Console.WriteLine($"Unable to get location: {ex}");
                    }
                });
            }
            catch(Exception ex)
            {
                Console.WriteLine($"Unable to get location: {ex}");
            }

        }

        /// <summary>
        /// Only the first placemark is used. The property updates run on the main thread, and
        /// setting Prefix goes through OnPrefixChanged just like a user edit; the prefix is the
        /// dialing code libphonenumber maps to the placemark's region code.
        /// </summary>
        private async Task SetCurrentCountryInfo(Location position)
        {
            if (position == null) return;

            var placemarks = await Geocoding.GetPlacemarksAsync(position);

            if (placemarks != null && placemarks.Any())
            {
                var placemark = placemarks.First();
                Device.BeginInvokeOnMainThread(() =>
                {
                    Country = placemark.CountryName;
                    _CountryCode = placemark.CountryCode;
                    Prefix = PhoneNumberUtil.GetInstance().GetCountryCodeForRegion(_CountryCode);
                });
            }
        }

        /// <summary>
        /// The busy flag is taken before validation, so every early return inside the try still
        /// reaches the finally block that releases it.
        /// </summary>
        private async Task OnCreateAccountAsync()
        {
            /* part 1
             *
             * check if busy
             * set busy            
             */

            if(!TrySetIsBusy()) return;

            // end of part 1
            try
            {
                /* part 2
                 *
                 * validate data            
                 * check connection
                 * create cancellation token and display progress pop up that allows request cancellation
                 * make call to request an account
                 * hide progress pop up
                 * show success message if account was requested
                 * show cancel message if account request was canceled
                 * show error if account cannot be requested
                 * send analytics event
                 */

                if (!Validate()) return;

                // Without a connection the request is never sent; finally still hides progress and
                // clears busy.
                if(!await ViewModelHelper.IsConnectedAsync()) return;

                // The token source goes to the progress popup so its cancel button can abort the
                // request. After a false result, IsCancellationRequested tells a user cancel apart
                // from a failed request.
                var cts = new CancellationTokenSource();
                ViewModelHelper.ShowProgress(null, cts, AppResources.button_cancel);

                // The phone is rebuilt as "+{Prefix} {Number}" and parsed with _CountryCode as the
                // fallback region, then formatted in international form; for example, prefix 44
                // with number "20 7946 0000" becomes +44 20 7946 0000. Name, email and company are
                // trimmed, but the country is sent as selected.
                if (await ApiClient.User.RequestAccountAsync(
                    ApiClient.WithBasicClientAsync,
                    new SignUpModel
                    {
                        FullName = FullName?.Trim(),
                        EmailAddress = WorkEmail?.Trim(),
                        CompanyName = CompanyName?.Trim(),
                        Country = Country,
                        PhoneNumber = PhoneNumberUtil.GetInstance().Format(PhoneNumberUtil.GetInstance().Parse($"+{Prefix} {Number?.Trim()}", _CountryCode), PhoneNumberFormat.INTERNATIONAL)
                    },
                    cts.Token))
                {
                    // Hidden before the success alert is awaited; the call in finally repeats this
                    // on every path.
                    ViewModelHelper.HideProgress();
                    await UserDialogs.Instance.AlertAsync(AppResources.toast_success_request_account, AppResources.toast_success_request_account_title, AppResources.button_ok);
                    AnalyticsService.Instance?.TrackEvent("SignupAccount", new Dictionary<string, string>
                    {
                        ["Category"] = "Success"
                    });
                    // A successful request ends on the login screen.
                    await NavigationService.Instance.LoginAsync();
                }
                else
                {
                    if (cts.IsCancellationRequested)
                    {
                        UserDialogs.Instance.Toast(AppResources.toast_signup_cancel);
                        AnalyticsService.Instance?.TrackEvent("SignupAccount", new Dictionary<string, string>
                        {
                            ["Category"] = "Cancelled"
                        });
                    }
                    else
                    {
                        UserDialogs.Instance.Toast(AppResources.toast_error_signup);
                        AnalyticsService.Instance?.TrackEvent("SignupAccount", new Dictionary<string, string>
                        {
                            ["Category"] = "Failed"
                        });
                    }
                }


            }
            catch (SecurityException e)
            {
                // Security failures get the sign-up error text, while any other exception gets the
                // helper's default handling.
                ViewModelHelper.NotifyException(e, AppResources.toast_error_signup);
            }
            catch (Exception e)
            {
                ViewModelHelper.NotifyException(e);
            }
            finally
            {
                /* part 3
                 *
                 * finally hide progress display
                 * set not busy             
                 */

                ViewModelHelper.HideProgress();
                // Runs after success, failure, cancellation, validation failure and no connection
                // alike, so the form is never left busy.
                IsBusy = false;

                // end of part 3
            }
        }

        /// <summary>
        /// While another command holds the busy flag, a tap is ignored instead of opening the page
        /// twice.
        /// </summary>
        private async Task OnOpenPrivacyAsync()
        {
            if(!TrySetIsBusy()) return;

            try
            {
                await ViewModelHelper.OpenUriAsync("https://www.company.example/legal/privacy");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task OnSignInAsync()
        {
            if(!TrySetIsBusy()) return;

            try
            {
                await NavigationService.Instance.LoginAsync();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The dialog preselects the current region code; the choice arrives in OnCountrySelected.
        /// </summary>
        private async Task OnOpenCountryDialogAsync()
        {
            if(!TrySetIsBusy()) return;

            try
            {
                await NavigationService.Instance.SelectCountryCodeAsync(AppResources.title_sign_up_country, _CountryCode, OnCountrySelected);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Preselects the region libphonenumber maps to the current prefix, and the pick arrives in
        /// OnDialCodeCountrySelected.
        /// </summary>
        private async Task OnOpenCountryDialCodeDialogAsync()
        {
            if(!TrySetIsBusy()) return;

            try
            {
                await NavigationService.Instance.SelectCountryCodeAsync(AppResources.title_dialing_code,
                    PhoneNumberUtil.GetInstance().GetRegionCodeForCountryCode(Prefix),
                    OnDialCodeCountrySelected);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// A null or blank selection is ignored, so the prefix changes only on a real pick; the
        /// country and region code stay as they are.
        /// </summary>
        private void OnDialCodeCountrySelected(Api.MISADEX.Sdk.Models.Country.Country result)
        {
            var code = result?.Code;
            if(string.IsNullOrWhiteSpace(code)) return;

            Prefix = PhoneNumberUtil.GetInstance().GetCountryCodeForRegion(code);
        }

        /// <summary>
        /// Unlike the dial-code callback, a null result clears both the region code and the country
        /// name, and an empty name then fails validation.
        /// </summary>
        private void OnCountrySelected(Api.MISADEX.Sdk.Models.Country.Country result)
        {
            _CountryCode = result?.Code;
            Country = result?.Name;
        }

        /// <summary>
        /// All checks run first and only set flags to false, so every bad field is marked at once.
        /// Then exactly one message is shown, for the first problem in a fixed order: name, blank
        /// email, prefix, blank number, company, country, phone validity, email format. Returns
        /// true only when no check fails.
        /// </summary>
        private bool Validate()
        {
            if(string.IsNullOrWhiteSpace(FullName)) IsFullNameValid = false;
            if(!ValidateWorkEmail(WorkEmail)) IsWorkEmailValid = false;
            if(Prefix <= 0) IsPrefixValid = false;
            if(string.IsNullOrWhiteSpace(Number) || !IsPhoneNumberValid()) IsNumberValid = false;
            if(string.IsNullOrEmpty(Country)) IsCountryValid = false;
            if(string.IsNullOrWhiteSpace(CompanyName)) IsCompanyNameValid = false;

            if(!IsFullNameValid)
            {
                ViewModelHelper.NotifyError(AppResources.toast_error_fullname);
                return false;
            }

            // Tests for blank directly, because IsWorkEmailValid is also false for a bad format,
            // and that is reported last.
            if(string.IsNullOrWhiteSpace(WorkEmail))
            {
                ViewModelHelper.NotifyError(AppResources.toast_error_email);
                return false;
            }

            if(!IsPrefixValid)
            {
                ViewModelHelper.NotifyError(AppResources.toast_error_prefix_phonnumber);
                return false;
            }

            if(string.IsNullOrWhiteSpace(Number))
            {
                ViewModelHelper.NotifyError(AppResources.toast_error_phonenumber);
                return false;
            }

            if(!IsCompanyNameValid)
            {
                ViewModelHelper.NotifyError(AppResources.toast_error_company);
                return false;
            }

            if(!IsCountryValid)
            {
                ViewModelHelper.NotifyError(AppResources.toast_error_country);
                return false;
            }

            // Reached only with a positive prefix and a non-blank number, so a failure here means
            // parsing or the library's validity check rejected the number.
            if(!IsPhoneNumberValid())
            {
                IsNumberValid = false;
                ViewModelHelper.NotifyError(AppResources.toast_error_phonenumber_valid);
                return false;
            }

            if(!IsWorkEmailValid)
            {
                ViewModelHelper.NotifyError(AppResources.toast_error_email_valid);
                return false;
            }

            return true;
        }

        private bool ValidateWorkEmail(string value)
        {
            // Blank input is rejected before the regex is built.
            if(string.IsNullOrWhiteSpace(value)) return false;

            if(_RegexEmail == null) _RegexEmail = new Regex(EmailPattern, RegexOptions.Compiled);
            // Trimming first lets leading or trailing spaces pass.
            return _RegexEmail.IsMatch(value.Trim());
        }

        private bool IsPhoneNumberValid()
        {
            // Returns false for a missing prefix or number without calling the library.
            if(Prefix <= 0 || string.IsNullOrWhiteSpace(Number)) return false;

            try
            {
                // The leading plus makes the prefix decide the country, so _CountryCode only
                // matters if parsing needs a fallback region. Unparseable input counts as invalid
                // instead of throwing.
                return PhoneNumberUtil.GetInstance().IsValidNumber(PhoneNumberUtil.GetInstance().Parse($"+{Prefix} {Number}", _CountryCode));
            }
            catch(NumberParseException)
            {
                return false;
            }
        }

        /// <summary>
        /// Like the other change handlers, this one only restores its flag to true once the value
        /// passes; none sets a flag to false, so errors appear only after Validate.
        /// </summary>
        private void OnFullNameChanged()
        {
            if(!IsFullNameValid && !string.IsNullOrWhiteSpace(FullName)) IsFullNameValid = true;
        }

        private void OnWorkEmailChanged()
        {
            if(!IsWorkEmailValid && ValidateWorkEmail(WorkEmail)) IsWorkEmailValid = true;
        }

        private void OnPrefixChanged()
        {
            if(!IsPrefixValid && Prefix > 0) IsPrefixValid = true;
            // A new prefix can turn a previously rejected number valid, so the number's flag is
            // rechecked here too.
            if(!IsNumberValid && IsPhoneNumberValid()) IsNumberValid = true;
        }

        private void OnNumberChanged()
        {
            if(!IsNumberValid && IsPhoneNumberValid()) IsNumberValid = true;
        }

        private void OnCompanyNameChanged()
        {
            if(!IsCompanyNameValid && !string.IsNullOrWhiteSpace(CompanyName)) IsCompanyNameValid = true;
        }

        private void OnCountryChanged()
        {
            // Matches the IsNullOrEmpty rule that Validate uses for the country.
            if(!IsCountryValid && !string.IsNullOrEmpty(Country)) IsCountryValid = true;
        }

        private void OnResume()
        {
            DependencyService.Get<IStatusBar>()?.SetColor("#ffffff");
        }
        #endregion
    }
}
