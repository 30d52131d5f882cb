// Stand-in for Xamarin.Forms.GoogleMaps (geometry): positions, distances, bounds, map spans and camera values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms.GoogleMaps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public struct Distance
    {
        public Distance(double meters) => Meters = meters;

        public double Meters { get; }
        public double Kilometers => Meters / 1000;

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000);
    }

    public sealed class Bounds
    {
        public Bounds(Position southWest, Position northEast)
        {
            SouthWest = southWest;
            NorthEast = northEast;
        }

        public Position SouthWest { get; }
        public Position NorthEast { get; }
        public Position Center => new Position((SouthWest.Latitude + NorthEast.Latitude) / 2, (SouthWest.Longitude + NorthEast.Longitude) / 2);

        public static Bounds FromPositions(IEnumerable<Position> positions)
        {
            var list = positions.ToList();
            if (list.Count == 0) throw new ArgumentException("No positions", nameof(positions));
            return new Bounds(new Position(list.Min(p => p.Latitude), list.Min(p => p.Longitude)),
                new Position(list.Max(p => p.Latitude), list.Max(p => p.Longitude)));
        }
    }

    public sealed class MapSpan
    {
        const double KilometersPerDegree = 111.32;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            // This caps spans at 180 and 360 degrees and sets no lower limit, so a zero-size span
            // stays zero. The library caps them at 90 and 180 degrees and keeps them above a small
            // minimum.
            LatitudeDegrees = Math.Min(latitudeDegrees, 180);
            LongitudeDegrees = Math.Min(longitudeDegrees, 360);
        }

        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latitudeDegrees = 2 * radius.Kilometers / KilometersPerDegree;
            var cos = Math.Max(Math.Cos(center.Latitude * Math.PI / 180), 1e-6);
            return new MapSpan(center, latitudeDegrees, latitudeDegrees / cos);
        }

        public static MapSpan FromBounds(Bounds bounds) => new MapSpan(bounds.Center,
            bounds.NorthEast.Latitude - bounds.SouthWest.Latitude, bounds.NorthEast.Longitude - bounds.SouthWest.Longitude);
    }

    public sealed class CameraPosition
    {
        public CameraPosition(Position target, double zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public Position Target { get; }
        public double Zoom { get; }
    }

    /// <summary>A camera move, kept as the region it shows.</summary>
    public sealed class CameraUpdate
    {
        internal CameraUpdate(MapSpan region) => Region = region;

        internal MapSpan Region { get; }
    }

    public static class CameraUpdateFactory
    {
        /// <summary>Zoom level z shows 360 / 2^z degrees of longitude.</summary>
        public static CameraUpdate NewPositionZoom(Position position, double zoom)
        {
            var degrees = 360 / Math.Pow(2, zoom);
            return new CameraUpdate(new MapSpan(position, degrees / 2, degrees));
        }

        /// <summary>
        /// The padding is ignored, so the region fits the bounds edge to edge. The library leaves
        /// that many pixels around them.
        /// </summary>
        public static CameraUpdate NewBounds(Bounds bounds, int padding) => new CameraUpdate(MapSpan.FromBounds(bounds));
    }

    public enum MapType
    {
        Street,
        Satellite,
        Hybrid,
        Terrain,
        None
    }
}
