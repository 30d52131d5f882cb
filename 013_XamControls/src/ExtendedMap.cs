/*
 * Extends the Google Maps Map control with bindable collections of tile layers, pins, polylines
 * and polygons that are mirrored into the base map's own lists, plus bindable camera, auto-fit and
 * UI-flag settings. Each collection setter moves the CollectionChanged subscription from the old
 * collection to the new one. It then clears the base list and replays the new items as one Add, so
 * later adds and removes flow into the base list through a single handler per kind. Each item's
 * PropertyChanged is hooked as well, and any item change rebuilds that whole base list. Most
 * changes end in AutoBoundsUpdate, which fits the camera to pins and polylines when AutoBounds is
 * on, while a bound CameraPosition is applied only once the map is visible and sized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Internals;

namespace Xam.Controls
{
    /// <summary>
    /// Preserve(AllMembers = true) tells the Xamarin linker to keep every member, including the
    /// private handlers that are referenced only as delegates.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ExtendedMap : Map
    {
        /// <summary>
        /// The base map's TileLayers list is a copy kept in step by the change callbacks, so
        /// anything added straight to base.TileLayers is lost on the next reset or item change.
        /// </summary>
        public static readonly BindableProperty TileLayersProperty = BindableProperty.Create(
            nameof(TileLayers),
            typeof(IEnumerable<TileLayer>),
            typeof(ExtendedMap),
            null,
            BindingMode.OneWay,
            propertyChanged: OnTileLayersPropertyChanged);

        /// <summary>
        /// Mirrored the same way as tile layers; pin positions also feed the auto-fit bounds.
        /// </summary>
        public static readonly BindableProperty PinsProperty = BindableProperty.Create(
            nameof(Pins),
            typeof(IEnumerable<Pin>),
            typeof(ExtendedMap),
            null,
            BindingMode.OneWay,
            propertyChanged: OnPinsPropertyChanged);

        /// <summary>
        /// Every vertex of every polyline joins the pin positions when the camera is auto-fitted.
        /// </summary>
        public static readonly BindableProperty PolylinesProperty = BindableProperty.Create(
            nameof(Polylines),
            typeof(IEnumerable<Polyline>),
            typeof(ExtendedMap),
            null,
            BindingMode.OneWay,
            propertyChanged: OnPolylinesPropertyChanged);

        /// <summary>
        /// Mirrored like the other collections, but polygon vertices are not part of the auto-fit
        /// bounds.
        /// </summary>
        public static readonly BindableProperty PolygonsProperty = BindableProperty.Create(
            nameof(Polygons),
            typeof(IEnumerable<Polygon>),
            typeof(ExtendedMap),
            null,
            BindingMode.OneWay,
            propertyChanged: OnPolygonsPropertyChanged);

        /// <summary>
        /// A null value is ignored by the callback, so clearing it leaves the camera where it is; a
        /// non-null value is applied at once if the map is visible and sized, otherwise on the next
        /// size allocation or when IsVisible turns true.
        /// </summary>
        public static readonly BindableProperty CameraPositionProperty = BindableProperty.Create(
            nameof(CameraPosition),
            typeof(CameraPosition),
            typeof(ExtendedMap),
            null,
            BindingMode.OneWay,
            propertyChanged: OnCameraPositionPropertyChanged);

        public static readonly BindableProperty AutoBoundsProperty = BindableProperty.Create(
            nameof(AutoBounds),
            typeof(bool),
            typeof(ExtendedMap),
            false,
            BindingMode.OneWay,
            propertyChanged: OnAutoBoundsPropertyChanged);

        /// <summary>
        /// The callback runs only when the value changes, so the base UiSettings keep their own
        /// values until a flag set different from the current one is assigned.
        /// </summary>
        public static readonly BindableProperty ExtendedUiSettingsProperty = BindableProperty.Create(
            nameof(ExtendedUiSettings),
            typeof(ExtendedUISettings),
            typeof(ExtendedMap),
            ExtendedUISettings.Default,
            BindingMode.OneWay,
            propertyChanged: OnExtendedUiSettingsPropertyChanged);

        /// <summary>
        /// Listens to its own PropertyChanged so IsVisible changes can re-apply the camera, and
        /// starts at a fixed position with zoom level 10.
        /// </summary>
        public ExtendedMap()
        {
            PropertyChanged += OnPropertyChanged;

            //Lon: -37.747656 //Lat: 20.806757
            InitialCameraUpdate = CameraUpdateFactory.NewPositionZoom(new Position(20.806757, -37.747656), 10);
        }

        public IEnumerable<TileLayer> TileLayers
        {
            get => (IEnumerable<TileLayer>)GetValue(TileLayersProperty);
            set => SetValue(TileLayersProperty, value);
        }

        public IEnumerable<Pin> Pins
        {
            get => (IEnumerable<Pin>)GetValue(PinsProperty);
            set => SetValue(PinsProperty, value);
        }

        public bool AutoBounds
        {
            get => (bool)GetValue(AutoBoundsProperty);
            set => SetValue(AutoBoundsProperty, value);
        }

        public IEnumerable<Polyline> Polylines
        {
            get => (IEnumerable<Polyline>)GetValue(PolylinesProperty);
            set => SetValue(PolylinesProperty, value);
        }

        public IEnumerable<Polygon> Polygons
        {
            get => (IEnumerable<Polygon>)GetValue(PolygonsProperty);
            set => SetValue(PolygonsProperty, value);
        }

        public CameraPosition CameraPosition
        {
            get => (CameraPosition)GetValue(CameraPositionProperty);
            set => SetValue(CameraPositionProperty, value);
        }

        public ExtendedUISettings ExtendedUiSettings
        {
            get => (ExtendedUISettings)GetValue(ExtendedUiSettingsProperty);
            set => SetValue(ExtendedUiSettingsProperty, value);
        }

        /// <summary>
        /// SetCameraPosition does nothing while the map has no size, so this is where a
        /// CameraPosition set earlier gets applied, queued on the main thread rather than run
        /// inline. A bound CameraPosition wins: the return skips auto-fitting, which otherwise runs
        /// only when at least one pin exists.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // check if anything was actually allocated
            if (width > 0 && height > 0)
            {
                if (CameraPosition != null)
                {
                    Device.BeginInvokeOnMainThread(() => { SetCameraPosition(CameraPosition); });
                    return;
                }

                if (Pins != null && Pins.Any())
                    AutoBoundsUpdate();
            }
        }

        /// <summary>
        /// A camera set while the map was hidden was skipped by SetCameraPosition, so it is
        /// re-applied when IsVisible turns true.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == IsVisibleProperty.PropertyName && IsVisible && CameraPosition != null)
            {
                Device.BeginInvokeOnMainThread(() => { SetCameraPosition(CameraPosition); });
            }
        }

        /// <summary>
        /// After swapping the subscription, a Reset clears base.TileLayers and unhooks the old
        /// layers, then an Add carrying the whole list copies each layer in and hooks it. A null
        /// value leaves the base list empty, and a value that is not an IList adds nothing here.
        /// </summary>
        private static void OnTileLayersPropertyChanged(BindableObject bindable, object o, object n)
        {
            var view = bindable as ExtendedMap;
            if (o is INotifyCollectionChanged oldChanged)
            {
                oldChanged.CollectionChanged -= view.OnTileLayerCollectionChanged;
            }

            if (n is INotifyCollectionChanged newChanged)
            {
                newChanged.CollectionChanged += view.OnTileLayerCollectionChanged;
            }

            view.OnTileLayerCollectionChanged(view,
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            if (n != null)
            {
                var list = n as IList;
                if (list != null)
                {
                    view.OnTileLayerCollectionChanged(view,
                        new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list));
                    view.AutoBoundsUpdate();
                }
            }
        }

        /// <summary>
        /// Same sequence as for tile layers: swap the subscription, Reset to clear base.Pins and
        /// unhook old pins, then replay an IList value as one Add and re-fit.
        /// </summary>
        private static void OnPinsPropertyChanged(BindableObject bindable, object o, object n)
        {
            var view = bindable as ExtendedMap;
            if (o is INotifyCollectionChanged oldChanged)
            {
                oldChanged.CollectionChanged -= view.OnPinCollectionChanged;
            }

            if (n is INotifyCollectionChanged newChanged)
            {
                newChanged.CollectionChanged += view.OnPinCollectionChanged;
            }

            view.OnPinCollectionChanged(view, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            if (n != null)
            {
                var list = n as IList;
                if (list != null)
                {
                    view.OnPinCollectionChanged(view,
                        new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list));
                    view.AutoBoundsUpdate();
                }
            }
        }

        /// <summary>
        /// A null Pins or Polylines counts as empty, Union drops duplicate positions, and the Any
        /// check returns before Bounds.FromPositions when nothing is left. For pins at (10, 20) and
        /// (12, 25) the bounds span latitudes 10 to 12 and longitudes 20 to 25, with a padding of 5
        /// passed to NewBounds.
        /// </summary>
        private void AutoBoundsUpdate()
        {
            if (!AutoBounds) return;

            var pinPositions = Pins?.Select(p => p.Position) ?? Enumerable.Empty<Position>();
            var polylinePositions = Polylines?.SelectMany(p => p.Positions) ??
                                    Enumerable.Empty<Position>();

            var positions = pinPositions.Union(polylinePositions);
            if (!positions.Any()) return;

            MoveCamera(CameraUpdateFactory.NewBounds(Xamarin.Forms.GoogleMaps.Bounds.FromPositions(positions), 5));
        }

        /// <summary>
        /// The OldItems and NewItems branches are independent, so a Replace or Move removes the old
        /// layers and appends the new ones at the end, and each added layer is hooked so its own
        /// changes trigger a rebuild.
        /// </summary>
        private void OnTileLayerCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reset carries no items, so the base list is cleared outright and the old layers'
            // PropertyChanged handlers are detached from it.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (TileLayer tileLayer in base.TileLayers)
                    tileLayer.PropertyChanged -= OnTileLayerPropertyChanged;
                base.TileLayers.Clear();
            }

            if (e.OldItems != null)
                foreach (TileLayer map in e.OldItems)
                {
                    base.TileLayers.Remove(map);
                    map.PropertyChanged -= OnTileLayerPropertyChanged;
                }

            if (e.NewItems != null)
                foreach (TileLayer map in e.NewItems)
                {
                    base.TileLayers.Add(map);
                    map.PropertyChanged += OnTileLayerPropertyChanged;
                }

            AutoBoundsUpdate();
        }

        /// <summary>
        /// Any property change on any layer clears base.TileLayers and re-adds every layer from the
        /// bound collection in its current order, so the base list sees a full removal and
        /// re-addition.
        /// </summary>
        private void OnTileLayerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.TileLayers.Clear();
            foreach (TileLayer tileLayer in TileLayers)
            {
                base.TileLayers.Add(tileLayer);
            }

            AutoBoundsUpdate();
        }

        /// <summary>
        /// Pin counterpart of the tile-layer handler; here the closing re-fit can move the camera
        /// because pins feed the bounds.
        /// </summary>
        private void OnPinCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reset clears the base pins and detaches the old pins' PropertyChanged handlers.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (Pin pin in base.Pins)
                    pin.PropertyChanged -= OnPinPropertyChanged;
                base.Pins.Clear();
            }

            if (e.OldItems != null)
                foreach (Pin map in e.OldItems)
                {
                    base.Pins.Remove(map);
                    map.PropertyChanged -= OnPinPropertyChanged;
                }

            if (e.NewItems != null)
                foreach (Pin map in e.NewItems)
                {
                    base.Pins.Add(map);
                    map.PropertyChanged += OnPinPropertyChanged;
                }

            AutoBoundsUpdate();
        }

        /// <summary>
        /// Any pin property change rebuilds base.Pins from the bound Pins, then re-fits so a
        /// changed pin position is reflected in the bounds when AutoBounds is on.
        /// </summary>
        private void OnPinPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Pins.Clear();
            foreach (Pin pin in Pins)
            {
                base.Pins.Add(pin);
            }

            AutoBoundsUpdate();
        }

        /// <summary>
        /// Unlike the pin and tile-layer setters, a non-null value is cast straight to IList, so it
        /// must implement IList; the cast is outside the handler's try block, so an
        /// InvalidCastException reaches the caller.
        /// </summary>
        private static void OnPolylinesPropertyChanged(BindableObject bindable, object o, object n)
        {
            var view = bindable as ExtendedMap;
            if (o is INotifyCollectionChanged oldChanged)
            {
                oldChanged.CollectionChanged -= view.OnPolylinesCollectionChanged;
            }

            if (n is INotifyCollectionChanged newChanged)
            {
                newChanged.CollectionChanged += view.OnPolylinesCollectionChanged;
            }

            view.OnPolylinesCollectionChanged(view,
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            if (n != null)
            {
                view.OnPolylinesCollectionChanged(view,
                    new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (IList)n));
                view.AutoBoundsUpdate();
            }
        }

        /// <summary>
        /// The catch writes the message to the console and drops the exception, so a failure part
        /// way through leaves base.Polylines holding whatever was applied before it.
        /// </summary>
        private void OnPolylinesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                if (e.Action == NotifyCollectionChangedAction.Reset) base.Polylines.Clear();

                if (e.OldItems != null)
                    foreach (Polyline map in e.OldItems)
                    {
                        base.Polylines.Remove(map);
                        map.PropertyChanged -= OnPolylinePropertyChanged;
                    }

                if (e.NewItems != null)
                    foreach (Polyline map in e.NewItems)
                    {
                        base.Polylines.Add(map);
                        map.PropertyChanged += OnPolylinePropertyChanged;
                    }

                AutoBoundsUpdate();
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }

        /// <summary>
        /// Any polyline property change rebuilds base.Polylines in the bound order and re-fits,
        /// since polyline vertices are part of the bounds.
        /// </summary>
        private void OnPolylinePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Polylines.Clear();
            foreach (Polyline polyline in Polylines)
            {
                base.Polylines.Add(polyline);
            }

            AutoBoundsUpdate();
        }

        /// <summary>
        /// Same steps as the polyline setter, including the direct IList cast of a non-null value.
        /// </summary>
        private static void OnPolygonsPropertyChanged(BindableObject bindable, object o, object n)
        {
            var view = bindable as ExtendedMap;
            if (o is INotifyCollectionChanged oldChanged)
            {
                oldChanged.CollectionChanged -= view.OnPolygonsCollectionChanged;
            }

            if (n is INotifyCollectionChanged newChanged)
            {
                newChanged.CollectionChanged += view.OnPolygonsCollectionChanged;
            }

            view.OnPolygonsCollectionChanged(view,
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            if (n != null)
            {
                view.OnPolygonsCollectionChanged(view,
                    new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (IList)n));
                view.AutoBoundsUpdate();
            }
        }

        /// <summary>
        /// Has no exception handling, unlike the polyline handler; its AutoBoundsUpdate call
        /// re-fits from pins and polylines only.
        /// </summary>
        private void OnPolygonsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset) base.Polygons.Clear();

            if (e.OldItems != null)
                foreach (Polygon map in e.OldItems)
                {
                    base.Polygons.Remove(map);
                    map.PropertyChanged -= OnPolygonPropertyChanged;
                }

            if (e.NewItems != null)
                foreach (Polygon map in e.NewItems)
                {
                    base.Polygons.Add(map);
                    map.PropertyChanged += OnPolygonPropertyChanged;
                }

            AutoBoundsUpdate();
        }

        /// <summary>
        /// Any polygon property change rebuilds base.Polygons in the bound order.
        /// </summary>
        private void OnPolygonPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Polygons.Clear();
            foreach (Polygon polygon in Polygons)
            {
                base.Polygons.Add(polygon);
            }

            AutoBoundsUpdate();
        }

        /// <summary>
        /// SetCameraPosition defers nothing itself, so when the map is hidden or unsized the value
        /// only takes effect later through OnSizeAllocated or the IsVisible handler. Exceptions
        /// from the move are caught and their message written to the console.
        /// </summary>
        private static void OnCameraPositionPropertyChanged(BindableObject bindable, object o, object n)
        {
            try
            {
                if (bindable is ExtendedMap map)
                {
                    if (n is CameraPosition position)
                    {
                        map.SetCameraPosition(position);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Moves without animation to a region centred on camera.Target whose radius is camera.Zoom
        /// read as kilometres: a Zoom of 3 gives a 3 km radius. When hidden or without a positive
        /// size it only logs, relying on the callers that re-apply the value later.
        /// </summary>
        private void SetCameraPosition(CameraPosition camera)
        {
            if (camera == null) return;

            if (IsVisible && Width > 0 && Height > 0)
            {
                MoveToRegion(
                    MapSpan.FromCenterAndRadius(camera.Target,
                        Xamarin.Forms.GoogleMaps.Distance.FromKilometers(camera.Zoom)), false);
            }
            else
            {
                Console.WriteLine("ExtendedMap: Camera position is not updated!");
            }
        }

        /// <summary>
        /// Only a change to true fits the camera; turning AutoBounds off leaves the camera where it
        /// was.
        /// </summary>
        private static void OnAutoBoundsPropertyChanged(BindableObject bindable, object o, object n)
        {
            if (bindable is ExtendedMap map && n is bool b && b)
            {
                map.AutoBoundsUpdate();
            }
        }

        /// <summary>
        /// Each switch is on exactly when its bit is set. For Default, 64 | 16 | 2 | 1 | 128 = 211,
        /// turning on zoom, scroll and rotate gestures, the compass and zoom controls, and turning
        /// off the location button, indoor level picker, tilt gestures and toolbar.
        /// </summary>
        private static void OnExtendedUiSettingsPropertyChanged(BindableObject bindable, object o, object n)
        {
            if (bindable is ExtendedMap map && n is ExtendedUISettings flags)
            {
                map.UiSettings.CompassEnabled = (flags & ExtendedUISettings.CompassEnabled) ==
                                                ExtendedUISettings.CompassEnabled;
                map.UiSettings.RotateGesturesEnabled = (flags & ExtendedUISettings.RotateGesturesEnabled) ==
                                                       ExtendedUISettings.RotateGesturesEnabled;
                map.UiSettings.MyLocationButtonEnabled = (flags & ExtendedUISettings.MyLocationButtonEnabled) ==
                                                         ExtendedUISettings.MyLocationButtonEnabled;
                map.UiSettings.IndoorLevelPickerEnabled = (flags & ExtendedUISettings.IndoorLevelPickerEnabled) ==
                                                          ExtendedUISettings.IndoorLevelPickerEnabled;
                map.UiSettings.ScrollGesturesEnabled = (flags & ExtendedUISettings.ScrollGesturesEnabled) ==
                                                       ExtendedUISettings.ScrollGesturesEnabled;
                map.UiSettings.TiltGesturesEnabled = (flags & ExtendedUISettings.TiltGesturesEnabled) ==
                                                     ExtendedUISettings.TiltGesturesEnabled;
                map.UiSettings.ZoomControlsEnabled = (flags & ExtendedUISettings.ZoomControlsEnabled) ==
                                                     ExtendedUISettings.ZoomControlsEnabled;
                map.UiSettings.ZoomGesturesEnabled = (flags & ExtendedUISettings.ZoomGesturesEnabled) ==
                                                     ExtendedUISettings.ZoomGesturesEnabled;
                map.UiSettings.MapToolbarEnabled = (flags & ExtendedUISettings.MapToolbarEnabled) ==
                                                   ExtendedUISettings.MapToolbarEnabled;
            }
        }

        /// <summary>
        /// One bit per UiSettings switch in bits 0 to 8, so All is the nine bits together (511);
        /// Default may name DefaultGestures before its declaration because enum members can refer
        /// to each other in any order.
        /// </summary>
        [Flags]
        public enum ExtendedUISettings
        {
            None = 0,
            CompassEnabled = 1 << 0,
            RotateGesturesEnabled = 1 << 1,
            MyLocationButtonEnabled = 1 << 2,
            IndoorLevelPickerEnabled = 1 << 3,
            ScrollGesturesEnabled = 1 << 4,
            TiltGesturesEnabled = 1 << 5,
            ZoomGesturesEnabled = 1 << 6,
            ZoomControlsEnabled = 1 << 7,
            MapToolbarEnabled = 1 << 8,
            All = (1 << 9) - 1,
            Default = DefaultGestures | CompassEnabled | ZoomControlsEnabled,
            DefaultGestures = ZoomGesturesEnabled | ScrollGesturesEnabled | RotateGesturesEnabled
        }
    }
}
