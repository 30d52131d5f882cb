/*
 * Turns shipment routes and locations into Google Maps pins, route lines and a camera.
 * CreatePolylines makes pins for located locations and for vessel positions, and decodes each
 * route's encoded lines into coloured Polylines. GetCameraPosition decodes the same lines again,
 * together with the pin positions, to frame everything. The private GetEncodedPolylines(route) is
 * the shared source of colour and encoded-line pairs: history first, then future.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Api.MISADEX.Sdk.Models.Shipments;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace TalmeLix
{
    /// <summary>
    /// Builds the map pins, route lines and camera of a shipment or inventory map.
    /// </summary>
    public static class MapHelper
    {
        /// <summary>
        /// HistoryColor strokes the travelled part of a route and FutureColor the planned part.
        /// </summary>
        const string HistoryColor = "#003153";
        const string FutureColor = "#9B9B9B";

        /// <summary>
        /// A null label becomes empty. The pin keeps the default icon when no IBitmapDescriptor is
        /// registered or it returns no stream for the image name.
        /// </summary>
        public static Pin CreatePin(Position position, string label = "", string imageName = "pin")
        {
            var pin = new Pin { Type = PinType.Place, Label = label ?? string.Empty, Position = position };
            // The platform's stream is left at its end, so it is rewound before use.
            var stream = DependencyService.Get<IBitmapDescriptor>()?.GetStream(imageName);
            if (stream != null)
            {
                stream.Position = 0;
                pin.Icon = BitmapDescriptorFactory.FromStream(stream);
            }

            return pin;
        }

        /// <summary>
        /// One pin per location with a coordinate, a "vessel" pin per route with a shipment
        /// position, and per route a line for the travelled and one for the planned part.
        /// </summary>
        public static (ObservableCollection<Pin> pins, ObservableCollection<Polyline> polylines)? CreatePolylines(IEnumerable<RouteSummary> routes, IEnumerable<LocationSummary> locations)
        {
            var pins = new ObservableCollection<Pin>();
            var polylines = new ObservableCollection<Polyline>();

            // Null collections and null entries are skipped. A location without a coordinate gets
            // no pin, and its label falls back to the city name.
            foreach (var location in locations ?? Enumerable.Empty<LocationSummary>())
            {
                if (location?.Coordinate != null)
                    pins.Add(CreatePin(new Position(location.Coordinate.Latitude, location.Coordinate.Longitude), location.PartyName ?? location.Address?.CityName));
            }

            foreach (var route in routes ?? Enumerable.Empty<RouteSummary>())
            {
                foreach (var (color, encoded) in GetEncodedPolylines(route))
                {
                    var polyline = new Polyline { StrokeColor = Color.FromHex(color), StrokeWidth = 4 };
                    foreach (var position in PolylineHelper.DecodePolyline(encoded))
                        polyline.Positions.Add(position);
                    // A line that decodes to fewer than two points is not added, since it would
                    // draw nothing.
                    if (polyline.Positions.Count > 1)
                        polylines.Add(polyline);
                }

                // The vessel pin is added after the location pins. Its Tag "vessel" tells it apart
                // from them.
                if (route.ShipmentPosition != null)
                {
                    var vessel = CreatePin(new Position(route.ShipmentPosition.Latitude, route.ShipmentPosition.Longitude), route.VesselInfo?.Name, "vessel");
                    vessel.Tag = "vessel";
                    pins.Add(vessel);
                }
            }

            // The return type is nullable, but this path always returns a tuple, possibly with
            // empty collections.
            return (pins, polylines);
        }

        /// <summary>
        /// Centres the camera on the pins and route lines, zoomed so that all of them show. False
        /// when there is nothing to show.
        /// </summary>
        public static bool GetCameraPosition(ObservableCollection<Pin> pins, IEnumerable<RouteSummary> routes, out CameraPosition cameraPosition)
        {
            // Combines pin positions with every point of every route line, so lines with no pins
            // still count toward the frame.
            var positions = (pins ?? Enumerable.Empty<Pin>()).Select(p => p.Position)
                .Concat((routes ?? Enumerable.Empty<RouteSummary>()).SelectMany(r => GetEncodedPolylines(r)).SelectMany(p => PolylineHelper.DecodePolyline(p.EncodedPolyline)))
                .ToList();

            cameraPosition = null;
            // With no pins and no route points, the result is false and the camera is null.
            if (!positions.Any())
                return false;

            double north = positions.Max(p => p.Latitude), south = positions.Min(p => p.Latitude);
            double east = positions.Max(p => p.Longitude), west = positions.Min(p => p.Longitude);
            // The span is the larger of the latitude and longitude extents, and at least 0.01
            // degrees. This keeps a single point from giving log(360/0).
            var span = Math.Max(Math.Max(north - south, east - west), 0.01);
            // A span of 10 gives log2(36) - 1 ≈ 4.17. The 0.01 floor gives about 14.14, and 360
            // gives -1, which is raised to 1. Results are clamped to 1..15.
            var zoom = Math.Max(1, Math.Min(15, Math.Log(360 / span, 2) - 1));
            cameraPosition = new CameraPosition(new Position((north + south) / 2, (east + west) / 2), zoom);
            return true;
        }

        /// <summary>
        /// Flattens the pairs of all routes in order; null routes give an empty collection.
        /// </summary>
        public static ObservableCollection<(string Color, string EncodedPolyline)> GetEncodedPolylines(IEnumerable<RouteSummary> routes)
            => new ObservableCollection<(string Color, string EncodedPolyline)>((routes ?? Enumerable.Empty<RouteSummary>()).SelectMany(GetEncodedPolylines));

        static IEnumerable<(string Color, string EncodedPolyline)> GetEncodedPolylines(RouteSummary route)
        {
            // A missing or empty part yields nothing, so a route gives zero, one or two pairs.
            if (!string.IsNullOrEmpty(route?.Polyline?.History))
                yield return (HistoryColor, route.Polyline.History);
            if (!string.IsNullOrEmpty(route?.Polyline?.Future))
                yield return (FutureColor, route.Polyline.Future);
        }
    }
}
