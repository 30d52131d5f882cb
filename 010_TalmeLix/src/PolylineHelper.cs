/*
 * Converts a string in the Google Maps encoded polyline format into a list of map positions. The
 * single method reads the characters once, taking a latitude delta and then a longitude delta as
 * variable-length chunks. Each delta is added to a running total, and each total is divided by 1E5
 * to give degrees. An incomplete point at the end of the string is dropped rather than causing an
 * error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.GoogleMaps;

namespace TalmeLix
{
    public static class PolylineHelper
    {
        // Encoding Polylines: https://developers.google.com/maps/documentation/utilities/polylinealgorithm
        // Decoding Polylines: https://developers.google.com/maps/documentation/utilities/polylineutility
        // GitHub: https://github.com/mapbox/polyline/blob/master/src/polyline.js

        /// <summary>
        /// Decodes an encoded path string into a sequence of <see cref="Position"/>.
        /// </summary>
        /// <param name="encodedPolyline">The encoded polyline.</param>
        /// <returns></returns>
        public static IEnumerable<Position> DecodePolyline(string encodedPolyline)
        {
            if (string.IsNullOrWhiteSpace(encodedPolyline))
            {
                return Enumerable.Empty<Position>();
            }

            int index = 0;
            char[] encodedPolylineCharArray = encodedPolyline.ToCharArray();
            List<Position> list = new List<Position>();
            // These are running totals in units of 1e-5 degrees, since each point is stored as a
            // difference from the previous one.
            int lat = 0, lng = 0;

            while (index < encodedPolylineCharArray.Length)
            {
                // Next lat
                int b, shift = 0, result = 0;
                do
                {
                    // Each character minus 63 gives six bits: the low five carry data, and bit
                    // 0x20 means more chunks follow. For example, '_' gives 32, which carries no
                    // data and continues.
                    b = encodedPolylineCharArray[index++] - 63;
                    result |= (b & 0x1f) << shift;
                    shift += 5;
                } while (b >= 0x20 && index < encodedPolylineCharArray.Length);

                if (index >= encodedPolylineCharArray.Length)
                {
                    break;
                }

                // An odd result means a negative delta. For example, 3 gives ~1 = -2, and 4 gives
                // 2.
                lat += (result & 1) == 1 ? ~(result >> 1) : result >> 1;

                // Next lng
                shift = 0;
                result = 0;
                do
                {
                    b = encodedPolylineCharArray[index++] - 63;
                    result |= (b & 0x1f) << shift;
                    shift += 5;
                } while (b >= 0x20 && index < encodedPolylineCharArray.Length);

                // A longitude chunk that ends exactly at the end of the string still produces the
                // final point.
                if (index >= encodedPolylineCharArray.Length && b >= 0x20)
                {
                    break;
                }

                lng += (result & 1) == 1 ? ~(result >> 1) : result >> 1;

                // Add currently parsed coordinates
                Position currentPosition = new Position(Convert.ToDouble(lat) / 1E5, Convert.ToDouble(lng) / 1E5);
                list.Add(currentPosition);
            }

            return list;
        }
    }
}
