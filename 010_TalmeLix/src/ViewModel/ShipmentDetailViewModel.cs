/*
 * Loads one shipment by id for a detail page and offers commands that open its sub-pages, toggle
 * its favourite flag and share a public tracking link. The page-appearing command drives the load:
 * the shipment, then the related-shipment count when ShowRelated is set, then the attachment
 * count, all under one cancellation source held in _cts. Setting Shipment recomputes IsFavourite,
 * and changing IsFavourite writes back into Shipment.Favourite, so the flag and the loaded object
 * stay in step both ways. Loading, navigation and sharing go through TrySetIsBusy and clear IsBusy
 * when they end; toggling the favourite does not.
 */
using System;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.Common.Sdk;
using Api.MISADEX.Sdk;
using Api.MISADEX.Sdk.Models.Shipments;
using Api.MISADEX.Sdk.Shipments;
using Api.Users.Sdk.Models.Users;
using TalmeLix.Resources;
using Xam.MVVM;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class ShipmentDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Chooses which sub-page OnNavigateTo opens; the constructor binds each value to exactly
        /// one command.
        /// </summary>
        private enum NavigateToTarget
        {
            TimeLine,
            ActivityFeed,
            Attachments,
            RelatedShipments,
            Products,
            Parties
        }
        
        #region Data

        /// <summary>
        /// Cancellation source for the request in flight; it is set while a load or share runs and
        /// is disposed and cleared in their finally blocks.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// Shipment id passed to every API and navigation call made here.
        /// </summary>
        private readonly long _Id;
        private bool _ShowRelated;
        private bool _IsFavourite;
        private int _AttachmentCount;
        private int _RelatedCount;
        private Shipment _Shipment;

        #endregion


        #region Constructor

        /// <summary>
        /// The related argument seeds ShowRelated; when it is true the load also fetches the
        /// related count and may switch it off.
        /// </summary>
        public ShipmentDetailViewModel(long id, bool related = true)
        {
            _Id = id;
            _ShowRelated = related;

            // Commands
            PageAppearing = new Command(async () => await OnPageAppearingAsync());
            NavigateTimeline = new Command(async () => await OnNavigateTo(NavigateToTarget.TimeLine));
            NavigateActivityFeed = new Command(async () => await OnNavigateTo(NavigateToTarget.ActivityFeed));
            NavigateAttachments = new Command(async () => await OnNavigateTo(NavigateToTarget.Attachments));
            NavigateRelated = new Command(async () => await OnNavigateTo(NavigateToTarget.RelatedShipments));
            NavigateProducts = new Command(async () => await OnNavigateTo(NavigateToTarget.Products));
            NavigateParties = new Command(async () => await OnNavigateTo(NavigateToTarget.Parties));
            ToggleFavourite = new Command(async () => await OnToggleFavouriteAsync());
            Share = new Command(async () => await OnShareAsync());

            // Tracked once per view model; the null-conditional call skips tracking when no
            // analytics instance exists.
            AnalyticsService.Instance?.TrackView(PageName);
        }

        #endregion


        #region Properties

        public Shipment Shipment
        {
            get => _Shipment;
            // Assigning runs OnShipmentChanged, which derives IsFavourite from the new shipment.
            set => SetProperty(ref _Shipment, value, OnShipmentChanged);
        }

        public bool ShowRelated
        {
            get => _ShowRelated;
            set => SetProperty(ref _ShowRelated, value);
        }

        public bool IsFavourite
        {
            get => _IsFavourite;
            // IsFavouriteChanged copies the new value into Shipment.Favourite, so a toggle also
            // updates the loaded shipment.
            set => SetProperty(ref _IsFavourite, value, IsFavouriteChanged);
        }

        public int AttachmentCount
        {
            get => _AttachmentCount;
            set => SetProperty(ref _AttachmentCount, value);
        }

        public int RelatedCount
        {
            get => _RelatedCount;
            set => SetProperty(ref _RelatedCount, value);
        }

        #endregion


        #region Commands

        public ICommand PageAppearing { get; private set; }
        public ICommand NavigateRelated { get; private set; }
        public ICommand NavigateTimeline { get; private set; }
        public ICommand NavigateActivityFeed { get; private set; }
        public ICommand NavigateAttachments { get; private set; }
        public ICommand NavigateMap { get; private set; }
        public ICommand NavigateProducts { get; private set; }
        public ICommand NavigateParties { get; private set; }
        public ICommand ToggleFavourite { get; private set; }
        public ICommand Share { get; private set; }

        #endregion
        /// <summary>
        /// Name passed to the analytics view tracking in the constructor.
        /// </summary>
        protected override string PageName => "shipmentdetail";


        #region Command workers

        private async Task OnPageAppearingAsync()
        {
            // The load happens once; later appearances do nothing after Status reports it loaded.
            if (Status.IsLoaded) return;

            // A request is still running when the page appears again: this cancels it and returns
            // without starting another load; the running call's finally then clears _cts.
            if (_cts != null)
            {
                // async request has been sent, cancel it
                _cts?.Cancel();
                return;
            }

            // Stops when TrySetIsBusy returns false; navigation and share use the same flag.
            if (!TrySetIsBusy()) return;

            try
            {
                _cts = new CancellationTokenSource();

                Shipment = await ApiClient.Shipments.GetShipmentAsync(ApiClient.WithBearerTokenAsync, _cts.Token,
                    _Id, CultureService.Instance.CurrentUnits);
                // Page 1 with page size 1 keeps the response small, since only
                // PagingInfo.TotalItems is read. For example, 3 related shipments give
                // RelatedCount 3 and ShowRelated stays true; 0 gives ShowRelated false.
                if (ShowRelated)
                {
                    var paging = await ApiClient.Shipments.GetRelatedShipmentsAsync(ApiClient.WithBearerTokenAsync,
                        _cts.Token, _Id, 1, 1, CultureService.Instance.CurrentUnits);
                    // A null response counts as zero related shipments.
                    RelatedCount = paging?.PagingInfo.TotalItems ?? 0;

                    ShowRelated = RelatedCount > 0;
                }
                
                var countOfDocuments = await ApiClient.Shipments.GetShipmentDocumentsCountAsync(ApiClient.WithBearerTokenAsync, _cts.Token, _Id);
                AttachmentCount = countOfDocuments?.Count ?? 0;

                // The second argument is false when the API returned no shipment.
                SetStatus(true, Shipment != null);
            }
            catch (SecurityException sex)
            {
                // A case-insensitive match on this exact message sets a status and stays on the
                // page; any other SecurityException sends the user to login.
                if (string.Compare(sex.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SetStatus(true, true, true);
                    return;
                }

                await ViewModelHelper.NavigateToLoginAsync();
            }
            catch (Exception e)
            {
                // Other failures are recorded on Status rather than rethrown.
                ViewModelHelper.SetExceptionStatus(Status, e);
            }
            finally
            {
                // Runs on every exit, including the early return above, so a later appearance can
                // start a fresh load.
                _cts?.Dispose();
                _cts = null;
                IsBusy = false;
            }
        }

        private async Task OnNavigateTo(NavigateToTarget target)
        {
            if (!TrySetIsBusy()) return;

            try
            {
                // When offline this returns at once; the finally block still clears IsBusy.
                if (!await ViewModelHelper.IsConnectedAsync()) return;

                // Shipment is loaded here: the page shows these buttons only with a shipment
                // (Status Data). The references are a lazy query, evaluated by whichever target
                // reads them.
                var references = Shipment.References.Select(r => r.Reference);

                switch (target)
                {
                    case NavigateToTarget.TimeLine:
                        await NavigationService.Instance.ShipmentDetailTimelineAsync(_Id, Shipment);
                        break;
                    case NavigateToTarget.ActivityFeed:
                        await NavigationService.Instance.ShipmentDetailActivitiesAsync(_Id, references);
                        break;
                    case NavigateToTarget.Attachments:
                        await NavigationService.Instance.ShipmentDetailAttachmentsAsync(_Id, references);
                        break;
                    case NavigateToTarget.RelatedShipments:
                        // Passes the equipment number when the shipment has equipment, otherwise
                        // null.
                        await NavigationService.Instance.RelatedShipmentsAsync(_Id, references, _Shipment.Equipment?.Number, true);
                        break;
                    case NavigateToTarget.Products:
                        await NavigationService.Instance.ShipmentDetailProductsAsync(_Id, Shipment);
                        break;
                    case NavigateToTarget.Parties:
                        await NavigationService.Instance.ShipmentDetailPartiesAsync(_Id, references);
                        break;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task OnToggleFavouriteAsync()
        {
            // The flag is flipped before the service call so the page reacts at once, and set back
            // to this value if the service returns false or throws.
            var wasFavourite = IsFavourite;

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync()) return;

                // This assignment also writes into Shipment.Favourite through IsFavouriteChanged.
                IsFavourite = !wasFavourite;

                if (!await FavouriteService.Instance.MarkFavourite("shipment", _Id, IsFavourite))
                    IsFavourite = wasFavourite;
            }
            catch (SecurityException)
            {
                await ViewModelHelper.NavigateToLoginAsync();
            }
            catch (Exception e)
            {
                // Restores the earlier value before showing the error toast.
                IsFavourite = wasFavourite;
                ViewModelHelper.NotifyException(e, AppResources.toast_error_shipment_togglefavourite);
            }
        }

        private void OnShipmentChanged()
        {
            // False when there is no shipment or it carries no favourite record.
            IsFavourite = Shipment?.Favourite != null && Shipment.Favourite.Favourite;
        }

        private void IsFavouriteChanged()
        {
            if (Shipment == null) return;
            // Creates the favourite record on demand so the flag can be stored on a shipment that
            // arrived without one.
            if (Shipment.Favourite == null) Shipment.Favourite = new ShipmentFavourite();

            Shipment.Favourite.Favourite = IsFavourite;
        }

        private async Task OnShareAsync()
        {
            if (!TrySetIsBusy()) return;

            try
            {
                // This shares the _cts field with the page load; it is cleared again when sharing
                // ends, so a later OnPageAppearingAsync can start a fresh load.
                _cts = new CancellationTokenSource();

                // Asks only for the first customer contact (page 1, size 1); its Reference becomes
                // the last path segment of the tracking link.
                var contacts = await ApiClient.Shipments.GetShipmentContactsAsync(
                    ApiClient.WithBearerTokenAsync, _cts.Token,
                    _Id, 1, 1,
                    new[] { ShipmentContactsFilter.ForRoles(new[] { PartyRole.Customer }) });

                // Skips sharing when the request was cancelled, for example by the page appearing
                // while the share was in flight.
                if (contacts != null && !_cts.IsCancellationRequested)
                {
                    var reference = contacts.Items?.FirstOrDefault()?.Reference;
                    if (!string.IsNullOrEmpty(reference))
                    {
                        Profile profile = await ProfileService.Instance.GetProfileAsync();
                        // The subject template is filled with the profile's first and last name; a
                        // null profile supplies null for both.
                        string subject = AppResources.ResourceManager.GetMustacheString("subject_share_shipment",
                            new[] { ("firstname", (object)profile?.FirstName), ("lastname", (object)profile?.LastName) });
                        // On iOS the subject doubles as the share sheet title; other platforms use
                        // the title_share resource.
                        await Xamarin.Essentials.Share.RequestAsync(new ShareTextRequest
                        {
                            Title = Device.RuntimePlatform == Device.iOS ? subject : AppResources.title_share,
                            Subject = subject,
                            Uri = (string)FluentUriBuilder.WithBaseUri("https://tracking.example/public-tracking/").AppendPath(reference)
                        });
                    }
                }
            }
            catch (SecurityException)
            {
                await ViewModelHelper.NavigateToLoginAsync();
            }
            catch (Exception e)
            {
                ViewModelHelper.NotifyException(e, AppResources.label_error_share_shipment);
            }
            finally
            {
                _cts?.Dispose();
                _cts = null;
                IsBusy = false;
            }
        }

        #endregion
    }
}
