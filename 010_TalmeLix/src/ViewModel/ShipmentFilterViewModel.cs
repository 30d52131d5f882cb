/*
 * Backs a shipment filter screen by turning incoming IFilter values into bindable state and
 * rebuilding an IFilter list from that state whenever ActiveFilters is read. The state is origin
 * and destination country selections, ship and arrival periods, three status toggles, a flagged
 * toggle and a late toggle. InitializeFilterControlsAsync loads the full country lists from cache
 * and API before it resolves country codes against them, because codes can only become selections
 * once the lists exist. Country and date pickers open through NavigationService behind a
 * TrySetIsBusy guard, and each picker writes its result back through a callback into the matching
 * property.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

using Api.Common.Sdk;
using static Api.Common.Sdk.BaseClient;

using Api.MISADEX.Sdk.Models.Shipments;
using Api.MISADEX.Sdk.Shipments;


using Xam.MVVM;

using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public class ShipmentFilterViewModel : BaseFilterViewModel
    {
        /// <summary>
        /// Chooses which all/selected pair of country lists a picker reads from and which selection
        /// OnCountriesChange writes to.
        /// </summary>
        private enum CountriesType
        {
            Origin,
            Destination
        }

        /// <summary>
        /// Chooses which period a date picker starts from and which one OnDateChange overwrites.
        /// </summary>
        private enum DateType
        {
            ShipDate,
            ArrivalDate
        }

        private string _Title;

        /// <summary>
        /// Null until LoadCountriesAsync assigns it; reads go through AllOriginCountries, which
        /// returns an empty sequence instead of null.
        /// </summary>
        private IEnumerable<CountrySummary> _AllOriginCountries;

        private IEnumerable<CountrySummary> _AllDestinationCountries;

        /// <summary>
        /// Set to null by OnClear; the public getter turns that null into an empty sequence.
        /// </summary>
        private IEnumerable<CountrySummary> _SelectedOriginCountries;

        private IEnumerable<CountrySummary> _SelectedDestinationCountries;

        /// <summary>
        /// Changed only through the private ShipDate setter, from initialization, OnDateChange or
        /// OnClear.
        /// </summary>
        private Period _ShipDate;

        private Period _ArrivalDate;

        private bool _IsStatusNotShipped;

        private bool _IsStatusShipped;

        private bool _IsStatusDelivered;

        private bool _IsFlagged;

        private bool _IsLate;

        /// <summary>
        /// The string parameter each Select command receives is passed on as the label of the
        /// picker page it opens.
        /// </summary>
        public ShipmentFilterViewModel(string title, IEnumerable<IFilter> filters, CallbackDelegate callback) : base(filters, callback)
        {
            Title = title;

            SelectOrigin = new Xamarin.Forms.Command<string>(async label => await OnSelectCountriesAsync(label, CountriesType.Origin));
            SelectDestination = new Xamarin.Forms.Command<string>(async label => await OnSelectCountriesAsync(label, CountriesType.Destination));

            SelectShipDate = new Xamarin.Forms.Command<string>(async label => await OnSelectDateAsync(label, DateType.ShipDate));
            SelectArrivalDate = new Xamarin.Forms.Command<string>(async label => await OnSelectDateAsync(label, DateType.ArrivalDate));

            // Each toggle goes through the property setter, so SetProperty raises the change
            // notification for the flipped value.
            ToggleIsStatusNotShipped = new Xamarin.Forms.Command(() => IsStatusNotShipped = !IsStatusNotShipped);
            ToggleIsStatusShipped = new Xamarin.Forms.Command(() => IsStatusShipped = !IsStatusShipped);
            ToggleIsStatusDelivered = new Xamarin.Forms.Command(() => IsStatusDelivered = !IsStatusDelivered);

            ToggleIsFlagged = new Xamarin.Forms.Command(() => IsFlagged = !IsFlagged);
            ToggleIsLate = new Xamarin.Forms.Command(() => IsLate = !IsLate);

            // The null-conditional call skips tracking when no analytics instance exists.
            AnalyticsService.Instance?.TrackView(PageName);
        }

        public string Title
        {
            get => _Title;
            set => SetProperty(ref _Title, value, nameof(Title));
        }

        public ICommand SelectOrigin { get; private set; }

        public ICommand SelectDestination { get; private set; }

        public ICommand SelectShipDate { get; private set; }

        public ICommand SelectArrivalDate { get; private set; }

        public ICommand ToggleIsStatusNotShipped { get; private set; }

        public ICommand ToggleIsStatusShipped { get; private set; }

        public ICommand ToggleIsStatusDelivered { get; private set; }

        public ICommand ToggleIsFlagged { get; private set; }

        public ICommand ToggleIsLate { get; private set; }

        /// <summary>
        /// Returning an empty sequence instead of null lets GetActiveFilters and the pickers call
        /// Any and Select without null checks.
        /// </summary>
        public IEnumerable<CountrySummary> SelectedOriginCountries
        {
            get => _SelectedOriginCountries ?? Enumerable.Empty<CountrySummary>();
            set => SetProperty(ref _SelectedOriginCountries, value, nameof(SelectedOriginCountries));
        }

        public IEnumerable<CountrySummary> SelectedDestinationCountries
        {
            get => _SelectedDestinationCountries ?? Enumerable.Empty<CountrySummary>();
            set => SetProperty(ref _SelectedDestinationCountries, value, nameof(SelectedDestinationCountries));
        }

        /// <summary>
        /// Private setter: outside code reads the period, but only this class replaces it.
        /// </summary>
        public Period ShipDate
        {
            get => _ShipDate;
            private set => SetProperty(ref _ShipDate, value, nameof(ShipDate));
        }

        public Period ArrivalDate
        {
            get => _ArrivalDate;
            private set => SetProperty(ref _ArrivalDate, value, nameof(ArrivalDate));
        }

        public bool IsStatusNotShipped
        {
            get => _IsStatusNotShipped;
            set => SetProperty(ref _IsStatusNotShipped, value, nameof(IsStatusNotShipped));
        }

        public bool IsStatusShipped
        {
            get => _IsStatusShipped;
            set => SetProperty(ref _IsStatusShipped, value, nameof(IsStatusShipped));
        }

        public bool IsStatusDelivered
        {
            get => _IsStatusDelivered;
            set => SetProperty(ref _IsStatusDelivered, value, nameof(IsStatusDelivered));
        }

        public bool IsFlagged
        {
            get => _IsFlagged;
            set => SetProperty(ref _IsFlagged, value, nameof(IsFlagged));
        }

        public bool IsLate
        {
            get => _IsLate;
            set => SetProperty(ref _IsLate, value, nameof(IsLate));
        }

        protected override string PageName => "shipment-filter";

        /// <summary>
        /// Recomputed on every read, so each read returns a fresh collection built from the current
        /// state.
        /// </summary>
        protected override IEnumerable<IFilter> ActiveFilters => GetActiveFilters();

        
        /// <summary>
        /// Plain setter with no change notification; these lists feed only the pickers and the code
        /// Join.
        /// </summary>
        IEnumerable<CountrySummary> AllDestinationCountries { get => _AllDestinationCountries ?? Enumerable.Empty<CountrySummary>(); set => _AllDestinationCountries = value; }

        IEnumerable<CountrySummary> AllOriginCountries { get => _AllOriginCountries ?? Enumerable.Empty<CountrySummary>(); set => _AllOriginCountries = value; }


        /// <summary>
        /// After this runs, GetActiveFilters adds no country, status, flagged or late filters,
        /// because the selections are empty and every flag is false.
        /// </summary>
        protected override void OnClear()
        {
            SelectedOriginCountries = null;
            SelectedDestinationCountries = null;

            ShipDate = Period.Empty;
            ArrivalDate = Period.Empty;

            IsStatusNotShipped = false;
            IsStatusShipped = false;
            IsStatusDelivered = false;

            IsFlagged = false;
            IsLate = false;
        }


        protected override async Task InitializeFilterControlsAsync(IEnumerable<IFilter> filters)
        {
            try
            {
                // Must finish before the Joins below, since codes are matched against these lists;
                // a code that is not in the loaded list is dropped silently.
                await LoadCountriesAsync();

                // Only the first "fromCountries" filter counts. The Join keeps the order of
                // AllOriginCountries, so codes ["B","A"] against a list ordered A, B, C give [A,
                // B]. A filter with this key but another value type makes Cast throw, and the
                // catch below handles it.
                var _selectedOriginCountryCodes = filters.Where(f => f.Key == "fromCountries").Cast<IFilterT<IEnumerable<string>>>().Select(f => f.Value).FirstOrDefault() ?? Enumerable.Empty<string>();
                SelectedOriginCountries = AllOriginCountries.Join(_selectedOriginCountryCodes, a => a.Code, s => s, (a, s) => a).ToArray();

                var _selectedDestinationCountryCodes = filters.Where(f => f.Key == "toCountries").Cast<IFilterT<IEnumerable<string>>>().Select(f => f.Value).FirstOrDefault() ?? Enumerable.Empty<string>();
                SelectedDestinationCountries = AllDestinationCountries.Join(_selectedDestinationCountryCodes, a => a.Code, s => s, (a, s) => a).ToArray();

                // Starts from the current period and assigns the copy back through the setter. A
                // missing key leaves that bound as it was; if a key repeats, the last value wins.
                Period _shipDate = ShipDate;
                filters.Where(f => f.Key == "shipDateFrom").Cast<IFilterT<DateTime>>().ForEach(f => _shipDate.Start = f.Value);
                filters.Where(f => f.Key == "shipDateTo").Cast<IFilterT<DateTime>>().ForEach(f => _shipDate.End = f.Value);
                ShipDate = _shipDate;

                Period _arrivalDate = ArrivalDate;
                filters.Where(f => f.Key == "arrivalDateFrom").Cast<IFilterT<DateTime>>().ForEach(f => _arrivalDate.Start = f.Value);
                filters.Where(f => f.Key == "arrivalDateTo").Cast<IFilterT<DateTime>>().ForEach(f => _arrivalDate.End = f.Value);
                ArrivalDate = _arrivalDate;

                // Each status filter sets all three flags again. A value of {Shipped} gives false,
                // true, false, and a null value clears all three.
                filters.Where(f => f.Key == "status").Cast<IFilterT<IEnumerable<ShipmentStatusCode>>>().ForEach(f =>
                {
                    IsStatusNotShipped = f.Value?.Any(v => v == ShipmentStatusCode.NotShipped) ?? false;
                    IsStatusShipped = f.Value?.Any(v => v == ShipmentStatusCode.Shipped) ?? false;
                    IsStatusDelivered = f.Value?.Any(v => v == ShipmentStatusCode.Delivered) ?? false;
                });

                filters.Where(f => f.Key == "favourite").Cast<IFilterT<bool>>().ForEach(f => IsFlagged = f.Value);
                // IsLate becomes true only for OnTimeStatus.Late; any other on-time value sets it
                // to false.
                filters.Where(f => f.Key == "onTimeStatus").Cast<IFilterT<OnTimeStatus>>().ForEach(f => IsLate = f.Value == OnTimeStatus.Late);
            }
            catch (Exception e)
            {
                // Any exception stops the remaining filters from being applied, so the controls
                // can be left partly initialized.
                Console.WriteLine(e.Message);
                AnalyticsService.Instance?.TrackException(e);
            }
        }


        /// <summary>
        /// When TrySetIsBusy refuses, another picker is already open and this call does nothing.
        /// The finally block clears IsBusy even if navigation throws.
        /// </summary>
        private async Task OnSelectCountriesAsync(string label, CountriesType countriesType)
        {
            if (!TrySetIsBusy(true))
                return;

            try
            {
                switch (countriesType)
                {
                    case CountriesType.Origin:
                        // The picker gets the full list and the current selection, and reports the
                        // new selection only through the callback.
                        await NavigationService.Instance.CountryFilterAsync(label, Title, AllOriginCountries, SelectedOriginCountries, c => OnCountriesChange(countriesType, c));
                        break;
                    case CountriesType.Destination:
                        await NavigationService.Instance.CountryFilterAsync(label, Title, AllDestinationCountries, SelectedDestinationCountries, c => OnCountriesChange(countriesType, c));
                        break;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Replaces the whole selection with whatever sequence the picker hands back.
        /// </summary>
        private void OnCountriesChange(CountriesType countriesType, IEnumerable<CountrySummary> countries)
        {
            switch (countriesType)
            {
                case CountriesType.Origin:
                    SelectedOriginCountries = countries;
                    break;
                case CountriesType.Destination:
                    SelectedDestinationCountries = countries;
                    break;
            }
        }

        private async Task OnSelectDateAsync(string label, DateType dateType)
        {
            if (!TrySetIsBusy(true))
                return;
            try
            {
                // Both date kinds share the same four presets, built again on each call.
                var presets = new[]
                {
                    new DateFilterViewModel.DateFilterPreset(-6, 0),
                    new DateFilterViewModel.DateFilterPreset(-29, 0),
                    new DateFilterViewModel.DateFilterPreset(0, 6),
                    new DateFilterViewModel.DateFilterPreset(0, 29)
                };

                switch (dateType)
                {
                    case DateType.ShipDate:
                        // The current period is passed in as the picker's starting value; the
                        // result comes back through OnDateChange.
                        await NavigationService.Instance.DateFilterAsync(label, Title, presets, ShipDate, p => OnDateChange(dateType, p));
                        break;
                    case DateType.ArrivalDate:
                        await NavigationService.Instance.DateFilterAsync(label, Title, presets, ArrivalDate, p => OnDateChange(dateType, p));
                        break;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnDateChange(DateType dateType, Period period)
        {
            switch (dateType)
            {
                case DateType.ShipDate:
                    ShipDate = period;
                    break;
                case DateType.ArrivalDate:
                    ArrivalDate = period;
                    break;
            }
        }


        /// <summary>
        /// Builds filters in a fixed order: origin, destination, ship dates, arrival dates,
        /// statuses, flagged, late. For example, origins X and Y with only IsLate set give two
        /// filters, ForFromCountries(["X","Y"]) followed by ForOnTimeStatus(Late).
        /// </summary>
        private IEnumerable<IFilter> GetActiveFilters()
        {
            var _filters = new Collection<IFilter>();

            if (SelectedOriginCountries.Any())
                _filters.Add(ShipmentsFilter.ForFromCountries(SelectedOriginCountries.Select(c => c.Code), null));

            if (SelectedDestinationCountries.Any())
                _filters.Add(ShipmentsFilter.ForToCountries(SelectedDestinationCountries.Select(c => c.Code), null));

            // Each end of a period becomes its own filter, so a period with only a start adds just
            // the "from" filter.
            if (ShipDate.Start.HasValue)
                _filters.Add(ShipmentsFilter.ForShipDateFrom(ShipDate.Start.Value, null));
            if (ShipDate.End.HasValue)
                _filters.Add(ShipmentsFilter.ForShipDateTo(ShipDate.End.Value, null));

            if (ArrivalDate.Start.HasValue)
                _filters.Add(ShipmentsFilter.ForArrivalDateFrom(ArrivalDate.Start.Value, null));
            if (ArrivalDate.End.HasValue)
                _filters.Add(ShipmentsFilter.ForArrivalDateTo(ArrivalDate.End.Value, null));

            // The three status flags combine into a single filter, added only when at least one of
            // them is set.
            if (IsStatusNotShipped || IsStatusShipped || IsStatusDelivered)
                _filters.Add(GetStatusesFilter());

            // Added only when true, so an unflagged state adds no favourite filter at all.
            if (IsFlagged)
                _filters.Add(ShipmentsFilter.ForFavourite(IsFlagged, null));

            if (IsLate)
                _filters.Add(ShipmentsFilter.ForOnTimeStatus(OnTimeStatus.Late, null));

            return _filters;
        }

        /// <summary>
        /// Statuses are always listed in the order NotShipped, Shipped, Delivered; with NotShipped
        /// and Delivered set, the list is [NotShipped, Delivered].
        /// </summary>
        private IFilter GetStatusesFilter()
        {
            var _statuses = new Collection<ShipmentStatusCode>();
            if (IsStatusNotShipped)
                _statuses.Add(ShipmentStatusCode.NotShipped);
            if (IsStatusShipped)
                _statuses.Add(ShipmentStatusCode.Shipped);
            if (IsStatusDelivered)
                _statuses.Add(ShipmentStatusCode.Delivered);
            return ShipmentsFilter.ForStatuses(_statuses, null);
        }


        private async Task LoadCountriesAsync()
        {
            try
            {
                // Cached lists are shown first. A cache failure is only tracked, and loading
                // carries on to the API calls.
                try
                {
                    AllOriginCountries = await Cache.GetObjectFromCacheAsync<List<CountrySummary>>("origincountry");
                    AllDestinationCountries = await Cache.GetObjectFromCacheAsync<List<CountrySummary>>("destinationcountry");
                }
                catch (Exception e)
                {
                    AnalyticsService.Instance?.TrackException(e);
                }

                var cts = new CancellationTokenSource();


                var _originResponse = await ApiClient.Shipments.GetShipmentCountriesAsync(ApiClient.WithBearerTokenAsync, cts.Token, new List<IFilter> { ShipmentCountriesFilter.ForDirection(Direction.From, null) });
                // A null response keeps the cached list. A non-null one is sorted by Name,
                // replaces the list and is cached for five days from local time.
                if (_originResponse != null)
                {
                    AllOriginCountries = _originResponse.OrderBy(o => o.Name).ToArray();
                    await Cache.StoreInCacheAsync("origincountry", AllOriginCountries, new DateTimeOffset(DateTime.Now).AddDays(5));
                }


                var _destinationResponse = await ApiClient.Shipments.GetShipmentCountriesAsync(ApiClient.WithBearerTokenAsync, cts.Token, new List<IFilter> { ShipmentCountriesFilter.ForDirection(Direction.To, null) });
                if (_destinationResponse != null)
                {
                    AllDestinationCountries = _destinationResponse.OrderBy(o => o.Name).ToArray();
                    await Cache.StoreInCacheAsync("destinationcountry", AllDestinationCountries, new DateTimeOffset(DateTime.Now).AddDays(5));
                }
            }
            catch (SecurityException)
            {
                await ViewModelHelper.NavigateToLoginAsync(true);
            }
            catch (Exception e)
            {
                AnalyticsService.Instance?.TrackException(e);
                NavigationService.Instance.Pop(this);
            }
        }
    }
}
