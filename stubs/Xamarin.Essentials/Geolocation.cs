// Stand-in for Xamarin.Essentials: Geolocation and Geocoding answer from queues a run fills ("lat,lon" and "CC,Country name"); empty means unknown.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }

        /// <summary>
        /// This prints "latitude,longitude" with a dot decimal, e.g. "52.5,13.4". Essentials'
        /// Location.ToString writes named fields instead.
        /// </summary>
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", Latitude, Longitude);
    }

    public enum GeolocationAccuracy { Default, Lowest, Low, Medium, High, Best }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy) => DesiredAccuracy = accuracy;

        public GeolocationAccuracy DesiredAccuracy { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>Locations the device reports, one "latitude,longitude" per ask.</summary>
        public static readonly ConcurrentQueue<string> Answers = new ConcurrentQueue<string>();

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Next("last known location"));

        /// <summary>
        /// The requested accuracy is only printed, so the answer is the same whatever accuracy is
        /// asked for.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(Next($"location ({request.DesiredAccuracy})"));

        private static Location Next(string what)
        {
            Location result = null;
            if (Answers.TryDequeue(out var answer))
            {
                var parts = answer.Split(',');
                result = new Location(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
            }
            Console.WriteLine($"[geolocation] {what}: {result?.ToString() ?? "unknown"}");
            return result;
        }
    }

    public class Placemark
    {
        public Location Location { get; set; }
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
    }

    public static class Geocoding
    {
        /// <summary>Places the geocoder finds, one "country code,country name" per ask.</summary>
        public static readonly ConcurrentQueue<string> Answers = new ConcurrentQueue<string>();

        /// <summary>
        /// Gives at most one placemark, with only the country filled in. Essentials' placemarks
        /// also carry locality, admin area and more.
        /// </summary>
        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(Location location)
        {
            var result = new List<Placemark>();
            if (Answers.TryDequeue(out var answer))
            {
                var parts = answer.Split(new[] { ',' }, 2);
                result.Add(new Placemark { Location = location, CountryCode = parts[0].Trim(), CountryName = parts.ElementAtOrDefault(1)?.Trim() });
            }
            Console.WriteLine($"[geocoding] {location}: {(result.Count == 0 ? "no place" : result[0].CountryCode + " " + result[0].CountryName)}");
            return Task.FromResult<IEnumerable<Placemark>>(result);
        }
    }
}
