/*
 * Loads one shipment's locations and legs from the shipments API, turns them into a linked
 * timeline, then loads its routes to build map pins and polylines. LoadItemsAsync is the entry
 * point: it fetches legs, then locations, builds the items with SetItems, and then runs
 * LoadRouteAsync, which hands the routes to ProcessRoutesAsync. Map loading reports through a
 * separate RouteStatus, so a route failure does not replace the timeline's own Status. The
 * commands and the item callbacks share one busy flag through TrySetIsBusy, so only one of these
 * actions runs at a time.
 */
using Api.Common.Sdk;
using Api.MISADEX.Sdk.Models.Shipments;
using Api.MISADEX.Sdk.Shipments;
using TalmeLix.Models;
using TalmeLix.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using Xam.MVVM;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace TalmeLix.ViewModel
{
    public class ShipmentDetailTimelineViewModel : ListViewModel<TimelineItem>
    {
        #region Fields

        /// <summary>
        /// Shipment id used for every API call and for both navigation targets.
        /// </summary>
        private readonly long _Id;

        /// <summary>
        /// May be null when only an id was given; it is handed to each TimelineItem and read for
        /// references.
        /// </summary>
        private Shipment _Shipment;

        private CameraPosition _CameraPosition;

        /// <summary>
        /// Materialized routes from the last successful route load; null until then and again after
        /// ClearItems.
        /// </summary>
        private IEnumerable<RouteSummary> _Routes;
        private ViewModelStatus _RouteStatus;

        /// <summary>
        /// While false, changes inside RouteStatus are not forwarded as a RouteStatus change;
        /// SetRouteStatus uses this to batch its updates.
        /// </summary>
        private bool _RaiseRouteStatusChanged = true;

        private ObservableCollection<Pin> _Pins;

        private ObservableCollection<Polyline> _Polylines;

        private TimelineItem _ScrollToItem;

        /// <summary>
        /// Filled only in the country branch of ProcessRoutesAsync, where these replace camera
        /// positioning; each pin is paired with an optional hex color.
        /// </summary>
        private ObservableCollection<(Pin Pin, string Color)> _StaticPins;
        private ObservableCollection<(string Color, string EncodedPolyline)> _StaticPolylines;

        #endregion

        #region Constructors

        public ShipmentDetailTimelineViewModel(long id, Shipment shipment = null)
        {
            _Id = id;
            _Shipment = shipment;
            // Each command wraps an async method; the await inside the lambda keeps the task
            // running after Execute returns.
            ShowEmissionInfo = new Command<string>(async value => await OnShowEmissionInfoAsync(value));
            OpenMap = new Command(async () => await OnOpenMapAsync());
            OpenLink = new Command<string>(async value => await ViewModelHelper.OpenUriAsync(value, BrowserLaunchMode.SystemPreferred));
            AnalyticsService.Instance?.TrackView(PageName);


        }


        public ObservableCollection<(Pin Pin, string Color)> StaticPins
        {
            get => _StaticPins;
            private set => SetProperty(ref _StaticPins, value);
        }

        public ObservableCollection<(string Color, string EncodedPolyline)> StaticPolylines
        {
            get => _StaticPolylines;
            private set => SetProperty(ref _StaticPolylines, value);
        }
        #endregion
        #region Properties

        public delegate IEnumerable<LegSummary> CallbackDelegate();

        public ICommand OpenLink { get; private set; }

        public ICommand ShowEmissionInfo { get; private set; }

        public ICommand OpenMap { get; private set; }

        /// <summary>
        /// Set from SetItems on the main thread so the view can scroll to the current position in
        /// the timeline.
        /// </summary>
        public TimelineItem ScrollToItem
        {
            get => _ScrollToItem;
            set => SetProperty(ref _ScrollToItem, value);
        }

        public CameraPosition CameraPosition
        {
            get => _CameraPosition;
            set => SetProperty(ref _CameraPosition, value);
        }

        public Shipment Shipment
        {
            get => _Shipment;
            private set => SetProperty(ref _Shipment, value);
        }

        public ObservableCollection<Pin> Pins
        {
            get => _Pins;
            private set => SetProperty(ref _Pins, value);
        }

        public ObservableCollection<Polyline> Polylines
        {
            get => _Polylines;
            private set => SetProperty(ref _Polylines, value);
        }

        public ViewModelStatus RouteStatus
        {
            get
            {
                // Created lazily on first read, and its PropertyChanged is forwarded as a change
                // of RouteStatus itself so bindings re-read the whole status object.
                if (_RouteStatus == null)
                {
                    _RouteStatus = new ViewModelStatus(PageName);
                    _RouteStatus.PropertyChanged += (s, e) =>
                    {
                        if (RaiseRouteStatusChanged)
                        {
                            OnPropertyChanged(nameof(RouteStatus));
                        }
                    };
                }
                return _RouteStatus;
            }
        }

        private bool RaiseRouteStatusChanged
        {
            get => _RaiseRouteStatusChanged;
            set
            {
                // Notifies only on a switch back to true, so a batch of changes made while
                // suppressed produces exactly one RouteStatus notification.
                if (_RaiseRouteStatusChanged == value)
                {
                    return;
                }
                _RaiseRouteStatusChanged = value;
                if (value)
                {
                    OnPropertyChanged(nameof(RouteStatus));
                }
            }
        }
        #endregion
        #region Overrides

        protected override string PageName => "shipmentdetail-timeline";

        protected override void ClearItems()
        {
            base.ClearItems();
            // Resets the map state to success, not loaded and no data until ProcessRoutesAsync
            // reports real pins.
            SetRouteStatus(true, false, true);
            _Routes = null;
            Pins = null;
            Polylines = null;
            StaticPins = null;
            StaticPolylines = null;
        }

        protected override async Task LoadItemsAsync()
        {
            // Returns at once if another busy action is already running.
            if (!TrySetIsBusy(true))
            {
                return;
            }

            var cts = new CancellationTokenSource();
            try
            {
                if (!await ViewModelHelper.IsConnectedAsync(true))
                {
                    return;
                }

                // Legs are fetched first; a null result stops the load before the locations
                // request is made.
                var legs = await ApiClient.Shipments.GetShipmentLegsAsync(ApiClient.WithBearerTokenAsync,
                    cts.Token,
                    _Id,
                    null,
                    null,
                    CultureService.Instance.CurrentUnits);

                if (legs == null || cts.IsCancellationRequested)
                {
                    return;
                }

                var locations = await ApiClient.Shipments.GetShipmentLocationsAsync(ApiClient.WithBearerTokenAsync, 
                    cts.Token,
                    _Id, 
                    1, 
                    10, 
                    CultureService.Instance.CurrentUnits);

                if (locations == null || cts.IsCancellationRequested)
                {
                    return;
                }

                // Items must be set before the route load because ProcessRoutesAsync reads Items
                // for the location pins.
                SetItems(locations.Items, legs.Items);

                await LoadRouteAsync();
            }
            catch (SecurityException ex)
            {
                // This exact message (case ignored) is shown as a loaded page with no data instead
                // of an error; any other SecurityException sends the user to login.
                if (string.Compare(ex.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SetStatus(true, true, true);
                    return;
                }
                await ViewModelHelper.NavigateToLoginAsync(true);
            }
            catch (Exception ex)
            {
                ViewModelHelper.SetExceptionStatus(Status, ex);
            }
            finally
            {
                cts?.Dispose();
                // Runs on every path, including early returns, and only after LoadRouteAsync has
                // finished, so the whole load counts as one busy action.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Opens the map modally with the timeline locations and whatever routes have been loaded;
        /// _Routes is still null if the route load failed.
        /// </summary>
        async Task OnOpenMapAsync()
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

                // Shipment may be null when only an id was given; references are then passed as null.
                await NavigationService.Instance.ShipmentDetailMapAsync(_Id, Items?.Select(o => o.Location), _Routes, Shipment?.References?.Select(r => r.Reference), null, NavigationService.NavigationType.Modal);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches routes filtered for polylines; general errors go to RouteStatus so the timeline
        /// stays visible, but the authorization message still sets the main Status.
        /// </summary>
        private async Task LoadRouteAsync()
        {
            var cts = new CancellationTokenSource();
            try
            {
                var routes = await ApiClient.Shipments.GetShipmentRoutesAsync(ApiClient.WithBearerTokenAsync,
                    cts.Token,
                    _Id,
                    new List<IFilter> { ShipmentRoutesFilter.ForPolylines() });
                // A null route list returns without touching RouteStatus, which keeps whatever
                // ClearItems last set.
                if (routes?.Items == null || cts.IsCancellationRequested)
                {
                    return;
                }
                await ProcessRoutesAsync(routes?.Items);
            }
            catch (SecurityException ex)
            {
                if (string.Compare(ex.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SetStatus(true, true, true);
                    return;
                }
                await ViewModelHelper.NavigateToLoginAsync(true);
            }
            catch (Exception ex)
            {
                ViewModelHelper.SetExceptionStatus(RouteStatus, ex);
            }
            finally
            {
                cts?.Dispose();
            }
        }

        private async Task ProcessRoutesAsync(IEnumerable<RouteSummary> routes)
        {
            if (routes == null)
            {
                return;
            }

            // Copied to an array so the routes are enumerated once and can be reused by the
            // filters below and by the map navigation.
            _Routes = routes.ToArray();
            (ObservableCollection<Pin> pins, ObservableCollection<Polyline> polylines)? items = MapHelper.CreatePolylines(_Routes.Where(r => r.FromLocation != null), Items.Select(i => i.Location));
            Polylines = items.Value.polylines;
            Pins = items.Value.pins;

            var geoinfo = await GeoService.Instance.GetGeoInfo();

            // When the geo lookup reports country code CN, the map gets static pins and encoded
            // polylines, and the method returns before the camera position and RouteStatus are
            // set.
            if (geoinfo != null && string.Compare(geoinfo.Country, "CN", ignoreCase:true) == 0)
            {
                var staticPins = new ObservableCollection<(Pin Pin, string Color)>();
                foreach(var pin in Pins)
                {
                    // Pins tagged "vessel" get the fixed color and all others get null, so three
                    // pins with one vessel yield one colored entry and two uncolored ones.
                    staticPins.Add((pin, (string)pin.Tag == "vessel" ? "#F8B711" : null));
                    }
                StaticPins = staticPins;
                StaticPolylines = MapHelper.GetEncodedPolylines(_Routes.Where(r => r.FromLocation != null));
                return;
            }

            if (MapHelper.GetCameraPosition(Pins, _Routes, out CameraPosition cameraPosition))
            {
                CameraPosition = cameraPosition;
            }

            // hasNoData is true when Pins is null or empty: null Pins gives !null = null, which
            // falls back to true, while three pins give false.
            SetRouteStatus(true, true, !Pins?.Any() ?? true);
        }

        void SetItems(IEnumerable<LocationSummary> locations, IEnumerable<LegSummary> legs)
        {
            var items = new LinkedList<TimelineItem>();
            // Locations are ordered by SequenceNumber, and each one is paired with the first leg
            // whose FromLocation has the same sequence number, or null when none matches.
            foreach (var location in locations.OrderBy(o => o.SequenceNumber))
            {
                items.AddLast(new TimelineItem(Shipment,
                    location,
                    legs?.Where(leg => leg.FromLocation.SequenceNumber == location.SequenceNumber)?.FirstOrDefault(),
                    OnShowTemperatureInfoAsync,
                    OnShowLegInfoAsync));
            }

            // Each node reads only the Location and Leg of its neighbors, which were fixed at
            // construction, so walking backwards gives the same links as walking forwards. For A,
            // B, C: A is first with no previous location and next location B, and C is last with
            // no next leg.
            for (LinkedListNode<TimelineItem> node = items.Last; node != null; node = node.Previous)
            {
                node.Value.IsFirst = node.Previous == null;
                node.Value.PreviousLocation = node.Previous?.Value.Location;
                node.Value.NextLocation = node.Next?.Value.Location;
                node.Value.PreviousLeg = node.Previous?.Value.Leg;
                node.Value.NextLeg = node.Next?.Value.Leg;
                node.Value.IsLast = node.Next == null;
            }
            SetItems(items);

            // Picks the last item whose status is past Planned, or null if all are planned; it
            // runs on the main thread because the view reacts to this property.
            Device.BeginInvokeOnMainThread(() => ScrollToItem = items.LastOrDefault(i => i.Location.Status > LocationStatus.Planned));
        }

        /// <summary>
        /// Shows the emission info popup titled by the command parameter; the link placeholder in
        /// the resource text runs OpenLink with a fixed address.
        /// </summary>
        async Task OnShowEmissionInfoAsync(string value)
        {
            if (!TrySetIsBusy(true))
            {
                return;
            }

            try
            {
                var text = new MustacheText(AppResources.info_shipmenttimeline_emission)
                {
                    Data = new Dictionary<string, object>
                    {
                        ["link"] = AppResources.info_shipmenttimeline_emission_link
                    },
                    LinkCommand = OpenLink,
                    LinkCommandParameter = "https://www.forwarder.example/company/sustainability"
                };

                await NavigationService.Instance.InfoPopupAsync(value, text);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Same popup pattern for temperature; it is passed to each TimelineItem as a callback
        /// rather than exposed as a command.
        /// </summary>
        async Task OnShowTemperatureInfoAsync(string value)
        {
            if (!TrySetIsBusy(true))
            {
                return;
            }

            try
            {
                var text = new MustacheText(AppResources.info_shipmenttimeline_temperature)
                {
                    Data = new Dictionary<string, object>
                    {
                        ["link"] = AppResources.info_shipmenttimeline_temperature_link
                    },
                    LinkCommand = OpenLink,
                    LinkCommandParameter = "https://www.forwarder.example/solutions/product-care"
                };

                await NavigationService.Instance.InfoPopupAsync(value, text);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Passed to each TimelineItem; it checks connectivity before opening the leg details for
        /// that item with the shipment references, if any.
        /// </summary>
        private async Task OnShowLegInfoAsync(TimelineItem item)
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

                await NavigationService.Instance.LegInfoAsync(_Id, item, Shipment?.References?.Select(r => r.Reference));
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected void SetRouteStatus(bool isSuccess, bool isLoaded, bool? hasNoData = null)
        {
            // Remembers the current flag so nested calls leave suppression as they found it; the
            // finally block restores it and so raises one notification when it was true.
            var raise = RaiseRouteStatusChanged;
            RaiseRouteStatusChanged = false;
            try
            {
                RouteStatus.IsSuccess = isSuccess;
                RouteStatus.IsLoaded = isLoaded;
                // A null hasNoData leaves the existing value unchanged.
                if (hasNoData.HasValue)
                {
                    RouteStatus.HasNoData = hasNoData.Value;
                }
            }
            finally
            {
                RaiseRouteStatusChanged = raise;
            }
        }
        #endregion
    }
}
