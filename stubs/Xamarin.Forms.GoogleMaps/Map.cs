// Stand-in for Xamarin.Forms.GoogleMaps (Map): keeps pins, shapes, layers and the shown region; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms.GoogleMaps
{
    public class Map : View
    {
        public static readonly BindableProperty MapTypeProperty =
            BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

        public static readonly BindableProperty VisibleRegionProperty =
            BindableProperty.Create(nameof(VisibleRegion), typeof(MapSpan), typeof(Map));

        CameraUpdate _initialCameraUpdate;

        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();
        public IList<Polyline> Polylines { get; } = new ObservableCollection<Polyline>();
        public IList<Polygon> Polygons { get; } = new ObservableCollection<Polygon>();
        public IList<TileLayer> TileLayers { get; } = new ObservableCollection<TileLayer>();
        public UiSettings UiSettings { get; } = new UiSettings();

        public MapType MapType
        {
            get => (MapType)GetValue(MapTypeProperty);
            set => SetValue(MapTypeProperty, value);
        }

        public MapSpan VisibleRegion
        {
            get => (MapSpan)GetValue(VisibleRegionProperty);
            private set => SetValue(VisibleRegionProperty, value);
        }

        /// <summary>The region shown until the first move.</summary>
        public CameraUpdate InitialCameraUpdate
        {
            get => _initialCameraUpdate;
            set
            {
                _initialCameraUpdate = value;
                if (VisibleRegion == null && value != null) VisibleRegion = value.Region;
            }
        }

        public void MoveCamera(CameraUpdate cameraUpdate) => VisibleRegion = cameraUpdate.Region;

        /// <summary>
        /// The animate argument is ignored and VisibleRegion changes at once, with nothing drawn.
        /// In the library, the platform map moves its camera, and the region it then shows is
        /// reported back to VisibleRegion.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan, bool animate = true) => VisibleRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
    }

    public sealed class UiSettings
    {
        public bool CompassEnabled { get; set; }
        public bool RotateGesturesEnabled { get; set; } = true;
        public bool MyLocationButtonEnabled { get; set; }
        public bool IndoorLevelPickerEnabled { get; set; }
        public bool ScrollGesturesEnabled { get; set; } = true;
        public bool TiltGesturesEnabled { get; set; } = true;
        public bool ZoomControlsEnabled { get; set; } = true;
        public bool ZoomGesturesEnabled { get; set; } = true;
        public bool MapToolbarEnabled { get; set; }
    }

    /// <summary>Base of the map items: each property change raises PropertyChanged, as the map listens for it.</summary>
    public abstract class MapItem : BindableObject
    {
        object _tag;

        public object Tag { get => _tag; set => Set(ref _tag, value); }

        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            OnPropertyChanged(propertyName);
        }
    }

    public class Pin : MapItem
    {
        Position _position;
        string _label;
        BitmapDescriptor _icon;
        PinType _type;

        public Position Position { get => _position; set => Set(ref _position, value); }
        public string Label { get => _label; set => Set(ref _label, value); }
        public BitmapDescriptor Icon { get => _icon; set => Set(ref _icon, value); }
        public PinType Type { get => _type; set => Set(ref _type, value); }
    }

    public enum PinType
    {
        Generic,
        Place,
        SavedPin,
        SearchResult
    }

    public class Polyline : MapItem
    {
        Color _strokeColor = Color.Blue;
        float _strokeWidth = 1f;

        public IList<Position> Positions { get; } = new ObservableCollection<Position>();
        public Color StrokeColor { get => _strokeColor; set => Set(ref _strokeColor, value); }
        public float StrokeWidth { get => _strokeWidth; set => Set(ref _strokeWidth, value); }
    }

    public class Polygon : MapItem
    {
        public IList<Position> Positions { get; } = new ObservableCollection<Position>();
    }

    public class TileLayer : MapItem
    {
    }

    /// <summary>A pin image: image data read from a stream.</summary>
    public sealed class BitmapDescriptor
    {
        internal BitmapDescriptor(byte[] data) => Data = data;

        public byte[] Data { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromStream(Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                if (stream.CanSeek) stream.Position = 0;
                stream.CopyTo(copy);
                return new BitmapDescriptor(copy.ToArray());
            }
        }
    }
}
