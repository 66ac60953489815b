/*
 * Represents a latitude/longitude rectangle whose four bounds are range-checked on construction.
 * Its width, height and center are computed once and exposed read-only. FromSegments builds the
 * smallest such rectangle that covers the bounding areas of a list of profile segments, or returns
 * null when those areas enclose no space.
 */
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Linq;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    /// <summary>
    /// represents a rectangle defined by two GPS coordinates for southwest and northeast
    /// </summary>
    public class GeoFence
    {
        readonly double minLatitude;
        readonly double maxLatitude;
        readonly double minLongitude;
        readonly double maxLongitude;
        readonly double width;
        readonly double height;
        readonly GeoCoordinate center;

        public double MinLatitude { get { return minLatitude; } }
        public double MaxLatitude { get { return maxLatitude; } }
        public double MinLongitude { get { return minLongitude; } }
        public double MaxLongitude { get { return maxLongitude; } }

        public double LongitudeWidth { get { return width; } }

        public double LatitudeHeight { get { return height; } }

        public GeoCoordinate Center { get { return center; } }

        /// <summary>
        /// Checks each bound for NaN and for a magnitude above 90 for latitude or 180 for
        /// longitude, throwing ArgumentOutOfRangeException with the offending value. It does not
        /// compare each minimum with its maximum.
        /// </summary>
        public GeoFence(double minLat, double minLong, double maxLat, double maxLong)
        {
            if (Double.IsNaN(minLat) || (Math.Abs(minLat) > 90))
            {
                throw new ArgumentOutOfRangeException("Min Latitude must be between -90 and 90 but is " + minLat);
            }
            if (Double.IsNaN(maxLat) || (Math.Abs(maxLat) > 90))
            {
                throw new ArgumentOutOfRangeException("Max Latitude must be between -90 and 90 but is " + maxLat);
            }
            if (Double.IsNaN(minLong) || (Math.Abs(minLong) > 180))
            {
                throw new ArgumentOutOfRangeException("Min Longitude must be between -180 and 180 but is " + minLong);
            }
            if (Double.IsNaN(maxLong) || (Math.Abs(maxLong) > 180))
            {
                throw new ArgumentOutOfRangeException("Max Longitude must be between -180 and 180 but is " + maxLong);
            }

            this.minLatitude = minLat;
            this.minLongitude = minLong;
            this.maxLatitude = maxLat;
            this.maxLongitude = maxLong;
            // Width and height are plain differences, so they come out negative if a minimum
            // exceeds its maximum. Example: longitudes 10 and 12 give a width of 2.
            this.width = maxLong - minLong;
            this.height = maxLat - minLat;
            // The center is the arithmetic mean of each pair of bounds; longitudes 10 and 12 give
            // a center longitude of 11.
            this.center = new GeoCoordinate((minLat + maxLat) / 2, (minLong + maxLong) / 2);
        }

        /// <summary>
        /// Create a geo fence that covers all of the segment's bounding areas
        /// </summary>
        /// <param name="segments"></param>
        /// <returns></returns>
        public static GeoFence FromSegments(IList<ProfileSegment> segments)
        {
            // Starts from extreme sentinels so the first bounding area found replaces them.
            // Double.MinValue is the most negative double, not the smallest positive one.
            double minLatitude = Double.MaxValue;
            double maxLatitude = Double.MinValue;
            double minLongitude = Double.MaxValue;
            double maxLongitude = Double.MinValue;

            foreach (var segment in segments)
            {
                // Segments without a bounding area do not contribute.
                if(segment.BoundingArea == null)
                {
                    continue;
                }

                minLatitude = Math.Min(minLatitude, segment.BoundingArea.MinLatitude);
                minLongitude = Math.Min(minLongitude, segment.BoundingArea.MinLongitude);
                maxLatitude = Math.Max(maxLatitude, segment.BoundingArea.MaxLatitude);
                maxLongitude = Math.Max(maxLongitude, segment.BoundingArea.MaxLongitude);
            }

            // Returns null when no segment had an area, including for an empty list where the
            // sentinels stay inverted, or when the union has zero width or height. Example:
            // latitude spans 48 to 49 and 48.5 to 50 combine to 48 to 50.
            if(maxLatitude <= minLatitude || maxLongitude <= minLongitude)
            {
                return null;
            }


            return new GeoFence(minLatitude, minLongitude, maxLatitude, maxLongitude);
        }
    }
}
