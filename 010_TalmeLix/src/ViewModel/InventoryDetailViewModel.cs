/*
 * Backs an inventory detail screen. When the page appears, it fetches one inventory record by the
 * id given at construction, then that record's involved parties, and exposes the owner, seller,
 * principal and location party for binding. If the location party has coordinates, a map pin is
 * added on the main thread: a static pin when the geo lookup reports country "CN", otherwise an
 * interactive pin followed by a camera move. Four navigation commands open related screens or the
 * device map app, and each returns early when TrySetIsBusy fails. The cancellation source exists
 * only while a load is running.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.Common.Sdk;
using Api.Inventories.Sdk;
using Api.Inventories.Sdk.Models;
using Microsoft.AppCenter.Crashes;
using TalmeLix.Models;
using Xam.MVVM;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace TalmeLix.ViewModel
{
    public class InventoryDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Picks the destination OnNavigateTo opens; each navigation command passes one fixed
        /// value.
        /// </summary>
        private enum NavigateToTarget { OrderedOut, OrderedIn, StockLots, Location }

        private readonly long _Id;

        /// <summary>
        /// Non-null only while OnPageAppearingAsync is loading. LoadInvolvedParties reads its
        /// token, so it must only be called inside that window.
        /// </summary>
        private CancellationTokenSource _cts;
        private Inventory _Item;
        private string _Owner;
        private string _Principal;
        private string _SoldBy;
        private PartySummary _Location;
        private CameraPosition _CameraPosition;
        private ObservableCollection<Pin> _Pins = new ObservableCollection<Pin>();
        /// <summary>
        /// Replaced with a new one-element collection, instead of adding to Pins, when the geo
        /// check matches "CN"; otherwise it is never assigned.
        /// </summary>
        private ObservableCollection<(Pin pin, string imagePath)> _StaticPins;

        public InventoryDetailViewModel(long id)
        {
            _Id = id;

            NavigateOrderedOut = new Command(async () => await OnNavigateTo(NavigateToTarget.OrderedOut));

            NavigateOrderedIn = new Command(async () => await OnNavigateTo(NavigateToTarget.OrderedIn));

            NavigateStockLots = new Command(async () => await OnNavigateTo(NavigateToTarget.StockLots));

            NavigateLocation = new Command(async () => await OnNavigateTo(NavigateToTarget.Location));

            PageAppearing = new Command(async () => await OnPageAppearingAsync());

            AnalyticsService.Instance?.TrackView(PageName);
        }

        public Inventory Item
        {
            get => _Item;
            set => SetProperty(ref _Item, value);
        }

        public string Owner
        {
            get => _Owner;
            set => SetProperty(ref _Owner, value);
        }

        public string Principal
        {
            get => _Principal;
            set => SetProperty(ref _Principal, value);
        }

        public string SoldBy
        {
            get => _SoldBy;
            set => SetProperty(ref _SoldBy, value);
        }

        public PartySummary Location
        {
            get => _Location;
            set => SetProperty(ref _Location, value);
        }

        public CameraPosition CameraPosition
        {
            get => _CameraPosition;
            set => SetProperty(ref _CameraPosition, value);
        }

        public ObservableCollection<Pin> Pins
        {
            get => _Pins;
            private set => SetProperty(ref _Pins, value);
        }

        public ObservableCollection<(Pin pin, string imagePath)> StaticPins
        {
            get => _StaticPins;
            private set => SetProperty(ref _StaticPins, value);
        }

        protected override string PageName => "inventory-detail";

        public ICommand PageAppearing { get; private set; }

        public ICommand NavigateOrderedOut { get; private set; }

        public ICommand NavigateOrderedIn { get; private set; }

        public ICommand NavigateStockLots { get; private set; }

        public ICommand NavigateLocation { get; private set; }

        private async Task OnPageAppearingAsync()
        {
            // Skips fetching again when Status already reports loaded data.
            if (Status.IsLoaded)
            {
                return;
            }

            // A repeat appearance during an in-flight load cancels that load and returns without
            // starting another; the running call still reaches its finally block and clears _cts.
            if (_cts != null)
            {
                // The screen is still refreshing data from previous request
                _cts?.Cancel();
                return;
            }

            if (!TrySetIsBusy())
            {
                return;
            }

            try
            {
                _cts = new CancellationTokenSource();

                Item = await ApiClient.Inventories.GetInventoryAsync(ApiClient.WithBearerTokenAsync, _cts.Token, _Id);
                // Parties are fetched only when an item was found and the token has not been
                // cancelled.
                if (Item != null && !_cts.IsCancellationRequested)
                {
                    await LoadInvolvedParties();
                }

                SetStatus(true, Item != null);

                // Location is only assigned in LoadInvolvedParties, so a pin is placed only when a
                // location party with coordinates was found.
                var position = Location?.Coordinates != null ? new Position(Location.Coordinates.Latitude, Location.Coordinates.Longitude) : (Position?)null;
                if (position != null)
                    SetLocation(position.Value);
            }
            catch (SecurityException sec) when (string.Compare(sec.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase)==0)
            {
                // Only a SecurityException whose message equals "Insufficient party
                // authorization." (ignoring case) is reported through status with the extra flag;
                // every other SecurityException sends the user to login.
                SetStatus(true, true, true);
            }
            catch (SecurityException)
            {
                await ViewModelHelper.NavigateToLoginAsync(true);
            }
            catch (Exception ex)
            {
                ViewModelHelper.SetExceptionStatus(Status, ex);
            }
            finally
            {
                // Runs on every path, so the next appearance finds _cts null and can start a fresh
                // load.
                _cts?.Dispose();
                _cts = null;
                IsBusy = false;
            }
        }

        private async Task LoadInvolvedParties()
        {
            // Uses _cts.Token without a null check, which relies on being called only from the try
            // block above.
            var invPartyModel = await ApiClient.Inventories.GetInventoryPartiesAsync(ApiClient.WithBearerTokenAsync, _cts.Token, _Id, 1, 10);

            if (invPartyModel != null && !_cts.IsCancellationRequested)
            {
                // For each role, the first party that lists a product code with that role wins.
                // One party can fill several roles, and a role with no match leaves its property
                // null.
                Owner = invPartyModel.Items.FirstOrDefault(i => i.ProductCodes != null && i.ProductCodes.Any(pc => pc.Role == InventoryPartyRoleEnum.Owner))?.Name;
                SoldBy = invPartyModel.Items.FirstOrDefault(i => i.ProductCodes != null && i.ProductCodes.Any(pc => pc.Role == InventoryPartyRoleEnum.SoldBy))?.Name;
                Location = invPartyModel.Items.FirstOrDefault(i => i.ProductCodes != null && i.ProductCodes.Any(pc => pc.Role == InventoryPartyRoleEnum.Location));
                Principal = invPartyModel.Items.FirstOrDefault(i => i.ProductCodes != null && i.ProductCodes.Any(pc => pc.Role == InventoryPartyRoleEnum.Principal))?.Name;
            }
        }

        private void SetLocation(Position position)
        {
            // Pins and camera are bound UI state, so they are changed on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var pin = MapHelper.CreatePin(position);

                var geo = await GeoService.Instance.GetGeoInfo();
                // The country is compared case-insensitively; a null geo result falls through to
                // the interactive map branch.
                if (geo != null && string.Compare(geo.Country, "CN", true) == 0)
                {
                    StaticPins = new ObservableCollection<(Pin pin, string imagePath)>
                                {
                                    (pin, default)
                                };
                }
                else
                {
                    Pins.Add(pin);
                    // The camera is moved only after a 300 ms wait following the pin add.
                    await Task.Delay(300);
                    CameraPosition = new CameraPosition(position, 400);
                }
            });
        }

        private async Task OnNavigateTo(NavigateToTarget target)
        {
            if (!TrySetIsBusy())
            {
                return;
            }

            try
            {
                // When offline, it returns without navigating; the finally block still clears
                // IsBusy.
                if (!await ViewModelHelper.IsConnectedAsync(true)) { return; }

                switch (target)
                {
                    case NavigateToTarget.OrderedOut:
                        // Item is null if the load failed, in which case a null description is
                        // passed.
                        await NavigationService.Instance.InventoryOrderedOutAsync(_Id, Item?.Description);
                        break;

                    case NavigateToTarget.OrderedIn:
                        await NavigationService.Instance.InventoryOrderedInAsync(_Id, Item?.Description);
                        break;

                    case NavigateToTarget.StockLots:
                        await NavigationService.Instance.InventoryStockLotsAsync(_Id, Item?.Description);
                        break;

                    case NavigateToTarget.Location:
                        // With no coordinates on the location party, this command does nothing.
                        var position = Location?.Coordinates;
                        if (position != null)
                        {
                            var location = new Xamarin.Essentials.Location(position.Latitude, position.Longitude);
                            var options = new MapLaunchOptions { Name = Location.Name };
                            // The map app launch is queued to the main thread and not awaited
                            // here, so IsBusy is cleared before the map opens.
                            Device.BeginInvokeOnMainThread(async () => { await Xamarin.Essentials.Map.OpenAsync(location, options); });
                        }
                        break;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
