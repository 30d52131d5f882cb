/*
 * Shows one shipment party. Assigning the ContactSummary sets Title and ReferenceOrContact
 * straight away. On first appearance the full contact is fetched by id, and when it has party
 * links the party is fetched for its formatted address. The page status then records whether any
 * data was found. When ContactDetails or Address change, ReferenceOrContact is recomputed and the
 * CanExecute of the email and phone commands is re-evaluated. The commands open a mail client or
 * the phone dialer.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.Common.Sdk;
using Api.MISADEX.Sdk.Models.Contacts;
using Api.MISADEX.Sdk.Models.Shipments;
using TalmeLix.Resources;
using Xam.MVVM;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class ShipmentDetailPartyViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Non-null only while OnPageAppearingAsync loads; disposed and cleared in its finally
        /// block.
        /// </summary>
        private CancellationTokenSource _cts;
        private readonly string _Id;
        private string _Title;
        private ContactSummary _Contact;
        private Contact _ContactDetails;
        private string[] _Address;
        /// <summary>
        /// True when the summary has a reference or the details have a name, email or phone; see
        /// UpdateReferenceOrContact.
        /// </summary>
        private bool _ReferenceOrContact;

        #endregion

        #region Constructor
        public ShipmentDetailPartyViewModel(string id, ContactSummary party = null)
        {
            _Id = id;
            // Assigned through the property so OnContactChanged sets Title before the page first
            // shows.
            this.Contact = party;

            PageAppearing = new Command(async () => await OnPageAppearingAsync());
            // Both commands check their CanExecute only when ChangeCanExecute is raised, which is
            // done when the details change.
            CreateEmail = new Command(() => OnCreateEmail(), () => !String.IsNullOrWhiteSpace(this.ContactDetails?.Email));
            CallPhoneNumber = new Command(OnCallPhoneNumber, () => !String.IsNullOrWhiteSpace(this.ContactDetails?.TelephoneNumber));
        }
        #endregion

        #region Properties
        public ICommand PageAppearing { get; private set; }
        public ICommand CreateEmail { get; private set; }
        public ICommand CallPhoneNumber { get; private set; }

        public ContactSummary Contact
        {
            get => this._Contact;
            set { this.SetProperty(ref this._Contact, value, () => this.OnContactChanged()); }
        }

        public Contact ContactDetails
        {
            get => this._ContactDetails;
            set { this.SetProperty(ref this._ContactDetails, value, () => this.OnDetailsChanged()); }
        }

        public string[] Address
        {
            get => this._Address;
            set { this.SetProperty(ref this._Address, value, () => this.OnDetailsChanged()); }
        }

        public bool ReferenceOrContact
        {
            get => this._ReferenceOrContact;
            private set { this.SetProperty(ref this._ReferenceOrContact, value); }
        }

        public string Title
        {
            get => this._Title;
            set { this.SetProperty(ref this._Title, value); }
        }
        #endregion

        #region Overrides
        protected override string PageName => "shipmentdetail-party";
        #endregion

        #region Private Methods
        private async Task OnPageAppearingAsync()
        {
            if (Status.IsLoaded)
                return;

            // A repeated appearance during a load cancels it and returns; the first call's finally
            // block resets _cts.
            if (_cts != null)
            {
                _cts?.Cancel();
                return;
            }

            if (!TrySetIsBusy())
                return;

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync())
                    return;

                _cts = new CancellationTokenSource();

                // Assigned through the property, so the command states and ReferenceOrContact
                // update before the party lookup.
                this.ContactDetails = await ApiClient.Contacts.GetContactAsync(ApiClient.WithBearerTokenAsync, _cts.Token, this._Id);

                // Status is only set when the contact has a party and the load was not cancelled.
                if (this.ContactDetails?.Party != null && !_cts.IsCancellationRequested)
                {
                    // The party is fetched only when Links is non-null; otherwise Address stays as
                    // it was.
                    if (this.ContactDetails.Party?.Links != null)
                    {
                        var party = await ApiClient.Parties.GetPartyAsync(ApiClient.WithBearerTokenAsync, this._cts.Token, this.ContactDetails.Party.Id);
                        this.Address = party?.Address?.FormattedAddress;
                    }

                    this.SetStatus(true, true, !GetHasData(this.ContactDetails, this.Address));
                }

            }
            catch (System.Security.SecurityException seex)
            {
                // The authorization message becomes a status; any other security exception goes to
                // login.
                if (String.Compare(seex.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                    this.SetStatus(true, true, true);
                else
                    await ViewModelHelper.NavigateToLoginAsync();
            }
            catch (Exception e)
            {
                ViewModelHelper.SetExceptionStatus(this.Status, e);
            }
            finally
            {
                _cts?.Dispose();
                _cts = null;

                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns true when the name, email or phone is non-blank, or when any address line is
        /// non-blank. For example, a null contact with address {"", " "} gives false.
        /// </summary>
        private static bool GetHasData(Contact contact, string[] address)
        {
            if (!String.IsNullOrWhiteSpace(contact?.Name))
                return true;

            if (!String.IsNullOrWhiteSpace(contact?.Email))
                return true;

            if (!String.IsNullOrWhiteSpace(contact?.TelephoneNumber))
                return true;

            if (address != null)
            {
                if (address.Any(line => String.IsNullOrWhiteSpace(line) == false))
                    return true;
            }

            return false;
        }
        private void OnContactChanged()
        {
            // Falls back to the resource title when the party name is null or empty.
            this.Title = String.IsNullOrEmpty(this.Contact?.Party?.Name) ? AppResources.title_shipmentdetail_party : this.Contact?.Party?.Name;
            this.UpdateReferenceOrContact();
        }

        /// <summary>
        /// Needed because the commands re-check CanExecute only when ChangeCanExecute is raised.
        /// </summary>
        private void OnDetailsChanged()
        {
            this.UpdateReferenceOrContact();
            (this.CreateEmail as Command)?.ChangeCanExecute();
            (this.CallPhoneNumber as Command)?.ChangeCanExecute();
        }

        private void UpdateReferenceOrContact()
        {
            // Combines the summary's reference with the fetched details, so it can become true
            // only after the details arrive.
            this.ReferenceOrContact = String.IsNullOrWhiteSpace(this.Contact?.Reference) == false ||
                                    String.IsNullOrWhiteSpace(this.ContactDetails?.Name) == false ||
                                    String.IsNullOrWhiteSpace(this.ContactDetails?.Email) == false ||
                                    String.IsNullOrWhiteSpace(this.ContactDetails?.TelephoneNumber) == false;
        }
        #endregion

        #region Command Handler
        private void OnCreateEmail()
        {
            // Only reachable when CreateEmail's CanExecute saw a non-blank email.
            Launcher.OpenAsync(new Uri("mailto:" + this.ContactDetails?.Email));
        }
        private void OnCallPhoneNumber()
        {
            try
            {
                // Errors from the dialer are caught and written to the console.
                PhoneDialer.Open(this.ContactDetails?.TelephoneNumber);
            }
            catch (Exception e)
            {
                Console.WriteLine($"Could not open phonenumber in dialer: {e.Message}");
            }
        }
        #endregion
    }
}
