/*
 * Lets the user edit the profile phone number as a country calling code (Prefix) plus a national
 * number, and saves it in international notation. The device region is read at construction and is
 * the default region for every libphonenumber parse. The stored profile number is split into
 * Prefix and Number on the first page appearance, and saving is refused while Status is not
 * loaded. On submit, Validate sets the valid flags to false and sets one error message; the Prefix
 * and Number change handlers set the flags back to true once the combination parses as valid. A
 * successful save passes the formatted number to the callback and closes the page.
 */
using System;
using System.Security;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.MISADEX.Sdk.Models.Country;
using Api.Users.Sdk.Models.Users;
using TalmeLix.Resources;
using PhoneNumbers;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class ChangePhoneNumberViewModel : Xam.MVVM.BaseViewModel
    {
        /// <summary>
        /// Receives the saved string: the number in international format, or an empty string when
        /// the number was cleared.
        /// </summary>
        public delegate void CallbackDelegate(string number);

        private readonly Profile _Profile;
        private readonly CallbackDelegate _Callback;

        private string _Number;
        /// <summary>
        /// The valid flags start true, so no error shows before the first save attempt.
        /// </summary>
        private bool _IsNumberValid = true;
        /// <summary>
        /// Holds a country calling code such as 49, not a region; values of 0 or less fail
        /// validation.
        /// </summary>
        private int _Prefix;
        private bool _IsPrefixValid = true;
        private string _ErrorMessage;

        public ChangePhoneNumberViewModel(Profile profile, CallbackDelegate callback)
        {
            _Profile = profile;
            // Runs first because the region it sets is used by every later parse, validation and
            // save.
            GetCurrentRegion();
            _Callback = callback;

            SavePhoneNumber = new Command(async () =>
            {
                await OnSavePhoneNumberAsync();
            });

            OpenCountryDialog = new Command(async () =>
            {
                await OnOpenCountryDialogAsync();
            });

            // Parsing is deferred to page appearance so that a failure is recorded in Status
            // instead of being thrown from the constructor.
            PageAppearing = new Command(OnPageAppearing);
            AnalyticsService.Instance?.TrackView(PageName);
        }

        protected override string PageName => "phonenumberpage";

        #region Commands

        public ICommand SavePhoneNumber { get; private set; }

        public ICommand PageAppearing { get; private set; }

        public ICommand OpenCountryDialog { get; private set; }

        public ICommand PhoneNumberChanged { get; private set; }

        #endregion

        #region Properties

        public int Prefix
        {
            get => _Prefix;
            set => SetProperty(ref _Prefix, value, () => OnPrefixChanged());
        }

        public bool IsPrefixValid
        {
            get => _IsPrefixValid;
            private set => SetProperty(ref _IsPrefixValid, value);
        }

        public string Number
        {
            get => _Number;
            set => SetProperty(ref _Number, value, () => OnNumberChanged());
        }

        public bool IsNumberValid
        {
            get => _IsNumberValid;
            private set => SetProperty(ref _IsNumberValid, value);
        }

        public string ErrorMessage
        {
            get => _ErrorMessage;
            private set => SetProperty(ref _ErrorMessage, value);
        }

        /// <summary>
        /// Two-letter code passed to libphonenumber as the default region; after a failed region
        /// lookup it holds the culture's language code instead.
        /// </summary>
        private string TwoLetterISORegionName { get; set; }

        #endregion

        #region Methods

        private void OnPageAppearing()
        {
            // Once loaded, later appearances skip parsing, so the user's edits to Prefix and
            // Number are not overwritten.
            if (Status.IsLoaded)
                return;
            try
            {
                ParsePhoneNumber(_Profile?.PhoneNumber, TwoLetterISORegionName);
                SetStatus(true);
            }
            catch (Exception e)
            {
                // A failed parse leaves Status with the exception instead of calling
                // SetStatus(true).
                ViewModelHelper.SetExceptionStatus(Status, e);
            }
        }

        private void GetCurrentRegion()
        {
            try
            {
                // If reading the current region throws, the resource culture's two-letter language
                // name is used as the region code.
                TwoLetterISORegionName = System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
            }
            catch (Exception)
            {
                TwoLetterISORegionName = AppResources.Culture.TwoLetterISOLanguageName;
            }
        }

        /// <summary>
        /// On a successful parse Number gets the national significant number and Prefix the parsed
        /// country code. A null number or a parse failure leaves Number unchanged and takes Prefix
        /// from regionCode; for example, no stored number and region "DE" gives Prefix 49 and an
        /// empty Number.
        /// </summary>
        private void ParsePhoneNumber(string phoneNumber, string regionCode)
        {
            if (phoneNumber != null)
            {
                try
                {
                    // A number without a leading "+" is read as a national number of regionCode.
                    var phone = PhoneNumberUtil.GetInstance().Parse(phoneNumber, regionCode);
                    // The national significant number drops the trunk prefix but keeps a leading
                    // zero the country requires; for example "+44 020 7946 0000" becomes 2079460000.
                    Number = PhoneNumberUtil.GetInstance().GetNationalSignificantNumber(phone);
                    Prefix = phone.CountryCode;
                    return;
                }
                catch (NumberParseException)
                {
                    // there are occasions where the countrycode does not match the value from the API.
                    // -> just take the device prefix as default.
                }
            }
            Prefix = GetCurrentPrefix(regionCode);
        }

        /// <summary>
        /// libphonenumber returns 0 for a region it does not know, and Validate rejects a Prefix of
        /// 0.
        /// </summary>
        private static int GetCurrentPrefix(string regionCode) =>
            PhoneNumberUtil.GetInstance().GetCountryCodeForRegion(regionCode);

        private async Task OnOpenCountryDialogAsync()
        {
            if (!TrySetIsBusy())
                return;
            try
            {
                // The current calling code is turned back into a region code to preselect it; for
                // a code shared by several regions, such as 1, libphonenumber returns its main
                // region.
                await NavigationService.Instance.SelectCountryCodeAsync(
                    AppResources.title_dialing_code,
                    PhoneNumberUtil.GetInstance().GetRegionCodeForCountryCode(Prefix),
                    OnCountrySelected);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task OnSavePhoneNumberAsync()
        {
            // Saving needs the profile number to have been loaded on page appearance, and passes
            // the busy gate.
            if (!Status.IsLoaded || !TrySetIsBusy())
                return;
            try
            {
                var reloginNeeded = false;
                try
                {
                    if (!Validate())
                        return;
                    if (!await ViewModelHelper.IsConnectedAsync())
                        return;

                    ViewModelHelper.ShowProgress(AppResources.progress_savephonenumber);


                    // An empty Number is sent as an empty string, which Validate only allows when
                    // the profile already has a number. Otherwise "+{Prefix} {Number}" is parsed
                    // again and formatted in international notation; for example, Prefix 33 with
                    // "612345678" gives a string starting "+33 ".
                    var number = string.IsNullOrEmpty(Number) ? string.Empty :
                        PhoneNumberUtil.GetInstance().Format(
                            PhoneNumberUtil.GetInstance().Parse($"+{Prefix} {Number}", TwoLetterISORegionName),
                            PhoneNumberFormat.INTERNATIONAL);

                    // A false result shows an error and keeps the page open, and the callback is
                    // not called.
                    if (!await ProfileService.Instance.UpdatePhoneNumberAsync(number))
                    {
                        ViewModelHelper.NotifyError(AppResources.toast_unexpected_error);
                        return;
                    }
                    // The callback gets exactly the string the profile service accepted.
                    _Callback?.Invoke(number);

                    NavigationService.Instance.Pop(this);
                }
                catch (SecurityException)
                {
                    reloginNeeded = true;
                }
                catch (Exception e)
                {
                    AnalyticsService.Instance?.TrackException(e);
                    ViewModelHelper.NotifyError(AppResources.toast_unexpected_error);
                }

                // This runs after the inner try but inside the outer one, so IsBusy is still set
                // during navigation to login.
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
        /// The selected country's code is a region such as "FR", which becomes Prefix 33. A null
        /// result or a blank code leaves Prefix unchanged.
        /// </summary>
        private void OnCountrySelected(Country result)
        {
            var value = result?.Code;
            if (string.IsNullOrWhiteSpace(value))
                return;

            Prefix = PhoneNumberUtil.GetInstance().GetCountryCodeForRegion(value);
        }

        /// <summary>
        /// Both flags are updated before any message is chosen, so both fields can show as invalid.
        /// Only one message is set, in the order prefix, empty number, invalid number; for example,
        /// Prefix 0 and an empty Number with no stored number mark both invalid and return the
        /// prefix message.
        /// </summary>
        private bool Validate()
        {
            // Clearing rule: an empty Number while the profile has a number is accepted as a
            // request to remove it. This test uses IsNullOrEmpty, so whitespace-only input goes on
            // to the checks below and fails.
            if (string.IsNullOrEmpty(Number) && !string.IsNullOrEmpty(_Profile?.PhoneNumber))
            {
                ErrorMessage = string.Empty;
                return true;
            }

            if (Prefix <= 0)
                IsPrefixValid = false;

            if (string.IsNullOrWhiteSpace(Number) || !IsPhoneNumberValid())
                IsNumberValid = false;

            if (!IsPrefixValid)
            {
                ErrorMessage = AppResources.toast_error_prefix_phonnumber;
                return false;
            }

            if (string.IsNullOrWhiteSpace(Number))
            {
                ErrorMessage = AppResources.toast_error_phonenumber;
                return false;
            }

            if (!IsPhoneNumberValid())
            {
                IsNumberValid = false;
                ErrorMessage = AppResources.toast_error_phonenumber_valid;
                return false;
            }

            ErrorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Validity depends on both parts, so changing the prefix can make the current number valid
        /// again. Like the other handler, it only ever sets flags to true.
        /// </summary>
        private void OnPrefixChanged()
        {
            if (!IsPrefixValid && Prefix > 0)
                IsPrefixValid = true;
            if (!IsNumberValid && IsPhoneNumberValid())
                IsNumberValid = true;
        }

        private void OnNumberChanged()
        {
            // validate number on every change as long as it is invalid.
            if (!IsNumberValid)
            {
                // Same clearing rule as Validate, so emptying the field clears the invalid state
                // when the profile already has a number.
                if (string.IsNullOrEmpty(Number) && !string.IsNullOrEmpty(_Profile?.PhoneNumber))
                {
                    IsNumberValid = true;
                    return;
                }
                if (IsPhoneNumberValid())
                    IsNumberValid = true;
            }
        }

        /// <summary>
        /// Because the string starts with "+", the country comes from Prefix, not from
        /// TwoLetterISORegionName. For example, Prefix 49 and "30123456" are parsed as "+49
        /// 30123456" and checked against the metadata for country code 49. Parse errors count as
        /// invalid.
        /// </summary>
        private bool IsPhoneNumberValid()
        {
            if (Prefix <= 0 || string.IsNullOrWhiteSpace(Number))
                return false;
            try
            {
                var instance = PhoneNumberUtil.GetInstance();
                return instance.IsValidNumber(
                    instance.Parse($"+{Prefix} {Number}", TwoLetterISORegionName));
            }
            catch (NumberParseException)
            {
                return false;
            }
        }

        #endregion
    }
}
