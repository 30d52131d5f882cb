/*
 * Backs a shipment's map page. On first appearance it fetches the shipment's locations and
 * polyline routes by id, unless the constructor already supplied them. It then turns them through
 * MapHelper into Pins and Polylines. When geo info reports the country "CN", it fills StaticPins
 * and StaticPolylines; otherwise it sets CameraPosition to frame the pins. Newly set locations are
 * handed to the constructor's callback. A single CancellationTokenSource marks a load in progress,
 * so a repeated appearance cancels the running load instead of starting a second one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.Common.Sdk;
using Api.MISADEX.Sdk.Models.Shipments;
using Api.MISADEX.Sdk.Shipments;
using TalmeLix.Models;
using TalmeLix.Resources;
using Xam.MVVM;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace TalmeLix.ViewModel
{
    public class ShipmentDetailMapViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Non-null only while OnPageAppearingAsync is loading; the finally block disposes it and
        /// sets it back to null.
        /// </summary>
        private CancellationTokenSource _cts;
        private readonly long _Id;
        /// <summary>
        /// Stays null when the constructor gets null or an empty sequence, so an empty list also
        /// triggers a fetch on appearance.
        /// </summary>
        private List<LocationSummary> _Locations;
        private CameraPosition _CameraPosition;
        /// <summary>
        /// Like _Locations, null means "fetch on appearance"; once fetched it is kept, so routes
        /// are not requested again.
        /// </summary>
        private List<RouteSummary> _Routes;
        private ObservableCollection<Pin> _Pins;
        private ObservableCollection<Polyline> _Polylines;
        /// <summary>
        /// Receives each list assigned through the Locations setter, which lets the caller reuse
        /// locations fetched here.
        /// </summary>
        private readonly Action<IEnumerable<LocationSummary>> _Callback;
        private IEnumerable<string> _References;
        private ObservableCollection<(Pin, string)> _StaticPins;
        private ObservableCollection<(string, string)> _StaticPolylines;
        #endregion

        #region Constructor
        /// <summary>
        /// The optional sequences let a caller pass data it already holds, so only what is missing
        /// is fetched from the API.
        /// </summary>
        public ShipmentDetailMapViewModel(long id, IEnumerable<LocationSummary> locations = null, IEnumerable<RouteSummary> routes = null, IEnumerable<string> references = null, Action<IEnumerable<LocationSummary>> callback = null)
        {
            _Id = id;
            if (locations != null && locations.Any())
                _Locations = locations.ToList();

            if (routes != null && routes.Any())
                _Routes = routes.ToList();

            _Callback = callback;

            _References = references;

            PageAppearing = new Command(async () => await this.OnPageAppearingAsync());
            Cancel = new Command(() => this.OnCancel());
        }
        #endregion

        #region Properties
        public ObservableCollection<(Pin, string)> StaticPins
        {
            get => this._StaticPins;
            private set { this.SetProperty(ref this._StaticPins, value); }
        }

        public ObservableCollection<(string, string)> StaticPolylines
        {
            get => this._StaticPolylines;
            private set { this.SetProperty(ref this._StaticPolylines, value); }
        }

        public CameraPosition CameraPosition
        {
            get => this._CameraPosition;
            set { this.SetProperty(ref this._CameraPosition, value); }
        }

        public ObservableCollection<Pin> Pins
        {
            get => this._Pins;
            private set { this.SetProperty(ref this._Pins, value); }
        }

        public ObservableCollection<Polyline> Polylines
        {
            get => this._Polylines;
            private set { this.SetProperty(ref this._Polylines, value); }
        }

        public IEnumerable<string> References
        {
            get => this._References;
            private set { this.SetProperty(ref this._References, value); }
        }
        #endregion

        #region Commands
        public ICommand PageAppearing { get; private set; }
        public ICommand Cancel { get; private set; }
        #endregion

        #region Private Properties
        private List<LocationSummary> Locations
        {
            get => this._Locations;
            set
            {
                // The new list is forwarded to _Callback through SetProperty's action, so a
                // fetched list reaches the caller without extra wiring.
                SetProperty(ref this._Locations, value, () => _Callback?.Invoke(value));
            }
        }
        #endregion

        #region Overrides
        protected override string PageName => "shipmentdetail-map";
        #endregion

        #region Private Methods
        private async Task OnPageAppearingAsync()
        {
            if (Status.IsLoaded)
                return;

            // A second call while a load is running cancels that load and returns. The first
            // call's finally block then clears _cts, and a later appearance can start a fresh
            // load.
            if (_cts != null)
            {
                _cts?.Cancel();
                return;
            }

            // Returns at once if TrySetIsBusy refuses. IsBusy is reset in finally only for calls
            // that get past this point.
            if (!TrySetIsBusy())
                return;

            try
            {
                if (!await ViewModelHelper.IsConnectedAsync())
                    return;

                // Created only after the connectivity check, so an offline return leaves _cts
                // null.
                _cts = new CancellationTokenSource();

                if (this.Locations == null)
                    await this.LoadLocations(_cts);

                if (this._Routes == null)
                {

                    // Only routes matching the ForPolylines filter are requested, using the same
                    // token as the locations call.
                    var list = await ApiClient.Shipments.GetShipmentRoutesAsync(ApiClient.WithBearerTokenAsync, _cts.Token, this._Id,
                                    new List<IFilter>() { ShipmentRoutesFilter.ForPolylines() });
                    this._Routes = list?.Items;
                }

                // A cancelled load stops here and does not build pins or polylines.
                if (this._Routes != null && !_cts.IsCancellationRequested)
                {
                    await this.ProcessRoutesAsync();
                }
            }
            catch (System.Security.SecurityException seex)
            {
                // This one authorization message is shown as a status on the page. Any other
                // security exception sends the user to login.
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

        private async Task LoadLocations(CancellationTokenSource cts)
        {
            // Requests page 1 with a page size of 100, so at most the first 100 locations are
            // loaded.
            var list = await ApiClient.Shipments.GetShipmentLocationsAsync(ApiClient.WithBearerTokenAsync, cts.Token, this._Id, 1, 100);

            // A null result or a cancelled token leaves Locations, and so the callback, untouched.
            if (list?.Items != null && !cts.IsCancellationRequested)
                this.Locations = list.Items;
        }

        private async Task ProcessRoutesAsync()
        {
            // Routes without a FromLocation are excluded. SetStaticRoute applies the same filter
            // so both views draw the same routes.
            var res = MapHelper.CreatePolylines(this._Routes.Where(r => r.FromLocation != null), this.Locations);

            this.Polylines = res.Value.Item2;
            this.Pins = res.Value.Item1;

            GeoInfo geo = await GeoService.Instance.GetGeoInfo();
            // The country comparison ignores case, so "cn" also selects the static route instead
            // of a camera position.
            if (geo != null && String.Compare(geo.Country, "CN", true) == 0)
                this.SetStaticRoute();
            else
            {
                // CameraPosition is only changed when MapHelper reports it could compute one.
                if (MapHelper.GetCameraPosition(this.Pins, this._Routes, out CameraPosition cameraPosition))
                {
                    this.CameraPosition = cameraPosition;
                }
            }


            // The last argument is true when Pins is null or empty, for example when every route
            // was filtered out.
            this.SetStatus(true, true, this.Pins?.Any() != true);
        }

        private void SetStaticRoute()
        {
            var list = new ObservableCollection<(Pin, string)>();

            foreach (var pin in this.Pins)
            {
                // Pins tagged "vessel" are paired with the "#F8B711" string; every other pin gets
                // null.
                list.Add((pin, (string)pin.Tag == "vessel" ? "#F8B711" : null));
            }

            this.StaticPins = list;
            this.StaticPolylines = MapHelper.GetEncodedPolylines(this._Routes.Where(r => r.FromLocation != null));
        }
        #endregion

        #region Command Handler
        private void OnCancel()
        {
            // Removes this page from navigation.
            NavigationService.Instance.Pop(this);
        }
        #endregion
    }
}
