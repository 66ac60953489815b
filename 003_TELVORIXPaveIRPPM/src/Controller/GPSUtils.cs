using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using MathNet.Numerics;
using MathNet.Numerics.Interpolation;
using TELVORIX.PaveIR.PPM.Extensions;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Controller
{
    /// <summary>
    /// A collection of utilities for the processing of GPS data.
    /// </summary>
    public static class GPSUtils
    {
        /// <summary>
        /// Calculates the center position of the given rows. The center position is defined by the mean latitude and the
        /// mean longitude.
        /// </summary>
        /// <param name="rows">Profile rows to calculate the center position for.</param>
        /// <returns>Geo coordinate that represents the center of the given rows.</returns>
        private static GeoCoordinate CalculateCenter(ProfileRow[] rows)
        {
            double totalLatitude = 0;
            double totalLongitude = 0;
            foreach (ProfileRow row in rows)
            {
                totalLatitude += row.Location.Latitude;
                totalLongitude += row.Location.Longitude;
            }

            // An empty array makes both means NaN, since the division is by zero in floating
            // point.
            return new GeoCoordinate(totalLatitude / rows.Length, totalLongitude / rows.Length);
        }

        /// <summary>
        /// Smooth the traces in the given profile rows. The profile rows are grouped into bins of the collection distance
        /// and the center of each bin is calculated. A bin center that deviates from the center of its neighbor bins
        /// by more than the given threshold is moved halfway toward that center.
        /// </summary>
        /// <param name="data">Profile rows read from DAT file.</param>
        /// <param name="collectionDistance">Collection interval.</param>
        /// <param name="smoothingThreshold">Smoothing interval.</param>
        /// <returns>List of smoothed GPS traces.</returns>
        public static List<GeoCoordinate> SmoothGpsTrace(ProfileRow[] data, double collectionDistance,
            double smoothingThreshold)
        {
            // Group consecutive GPS points until the distance between the source and the target points is higher than
            // collection distance.
            List<List<ProfileRow>> consecutiveTraces = AccumulateTraces(data, collectionDistance);

            // If we had no traces then we have no data to smooth.
            if (consecutiveTraces.Count == 0)
            {
                return null;
            }

            // Calculate the mean of each bin along the GPS trace.
            GeoCoordinate[] sampledGpsTrace = new GeoCoordinate[consecutiveTraces.Count];
            sampledGpsTrace[0] = CalculateCenter(consecutiveTraces[0].ToArray());
            // The first and last bins have no neighbor on both sides, so they are set outside this
            // loop to their plain mean.
            for (int i = 1; i < consecutiveTraces.Count - 1; ++i)
            {
                GeoCoordinate prevCenter = CalculateCenter(consecutiveTraces[i - 1].ToArray());
                GeoCoordinate center = CalculateCenter(consecutiveTraces[i].ToArray());
                GeoCoordinate nextCenter = CalculateCenter(consecutiveTraces[i + 1].ToArray());
                GeoCoordinate prevNextCenter = CalculateCenter(prevCenter, nextCenter);
                // Only a bin deviating by more than the threshold in meters from its neighbors'
                // midpoint is moved, and it goes halfway toward that midpoint.
                if (prevNextCenter.GetDistanceTo(center) > smoothingThreshold)
                {
                    sampledGpsTrace[i] = CalculateCenter(center, prevNextCenter);
                }
                else
                {
                    sampledGpsTrace[i] = center;
                }
            }

            sampledGpsTrace[consecutiveTraces.Count - 1] = CalculateCenter(consecutiveTraces[consecutiveTraces.Count - 1].ToArray());

            // Now the GPS trace is sampled and smoothed. In the next step we have to calculate the
            // GPS positions between each bin.

            // Prepare point data and value data for interpolation.
            List<double> lat = new List<double>();
            List<double> lon = new List<double>();
            List<double> locationValues = new List<double>();
            double currentLocationValue = 0;

            // The first node is the first raw row with a known location, which is data[0] unless
            // that row's location is unknown.
            List<GeoCoordinate> newLocations = new List<GeoCoordinate>() { consecutiveTraces[0][0].Location };
            lat.Add(consecutiveTraces[0][0].Location.Latitude);
            lon.Add(consecutiveTraces[0][0].Location.Longitude);
            locationValues.Add(currentLocationValue++);
            for (int i = 1; i < sampledGpsTrace.Length; i++)
            {
                // Each interpolation node is the midpoint of two consecutive bin centers, so with
                // n bins there are n - 1 such nodes, after the first raw location at node value 0.
                GeoCoordinate newLocation = CalculateCenter(sampledGpsTrace[i], sampledGpsTrace[i - 1]);
                newLocations.Add(newLocation);
                lat.Add(newLocation.Latitude);
                lon.Add(newLocation.Longitude);
                locationValues.Add(currentLocationValue++);
            }

            // The last raw location is only appended when it is known; an unknown one would feed
            // NaN into the spline.
            if (data.Last().Location != GeoCoordinate.Unknown)
            {
                // Add last element because this has not been processed by the smoothing algorithm.
                newLocations.Add(data.Last().Location);
                lat.Add(data.Last().Location.Latitude);
                lon.Add(data.Last().Location.Longitude);
                locationValues.Add(currentLocationValue++);
            }

            // Now we have to calculate the spline for all locations.
            List<GeoCoordinate> gpsTrace = new List<GeoCoordinate>();

            // There must be more than 1 GPS location. Otherwise there will be an exception when
            // trying to create the spline.
            if (locationValues.Count < 2)
            {
                foreach (ProfileRow row in data)
                {
                    gpsTrace.Add(row.Location);
                }

                return gpsTrace;
            }

            // Create a spline for both coordinates.
            // Cubic spline is important to get a smooth curve.
            IInterpolation latSpline = Interpolate.CubicSpline(locationValues, lat);
            IInterpolation lonSpline = Interpolate.CubicSpline(locationValues, lon);

            // we need to group all GPS points into bins again to exactly match the number of profile rows in the data to smooth.
            double currentPosition = 0;
            foreach (var consecutivePointGroup in consecutiveTraces)
            {
                // now use the spline to interpolate new points in the current group
                for (var i = 0; i < consecutivePointGroup.Count; i++)
                {
                    // Each bin spans one spline unit, so row i of a bin of 4 is evaluated at
                    // currentPosition + 0.25 * i, e.g. 2.0, 2.25, 2.5 and 2.75 for the third bin.
                    double val = currentPosition + (double)i / consecutivePointGroup.Count;
                    double eval_lat = latSpline.Interpolate(val);
                    double eval_lon = lonSpline.Interpolate(val);

                    // The output holds one point per row of every bin, so its count matches the
                    // rows that were grouped into bins.
                    var t = consecutivePointGroup[i].Location as DetailedGeoCoordinate;
                    if (t != null)
                    {
                        // Altitude is set to 0 while satellite count and signal quality are kept
                        // from the original row.
                        gpsTrace.Add(new DetailedGeoCoordinate(eval_lat, eval_lon, 0, t.NumberOfSatellites, t.SignalQuality));
                    }
                    else
                    {
                        gpsTrace.Add(new GeoCoordinate(eval_lat, eval_lon));
                    }
                }

                currentPosition++;
            }

            return gpsTrace;
        }

        /// <summary>
        /// Calculates the center between two geo coordinates. This function is the same as the center function
        /// of the profile rows but using two geo coordinates instead of profile rows.
        /// </summary>
        /// <param name="pos1">First geo coordinate.</param>
        /// <param name="pos2">Second geo coordinate.</param>
        /// <returns>The center geo coordinate.</returns>
        private static GeoCoordinate CalculateCenter(GeoCoordinate pos1, GeoCoordinate pos2)
        {
            double latitude = (pos1.Latitude + pos2.Latitude) / 2;
            double longitude = (pos1.Longitude + pos2.Longitude) / 2;
            return new GeoCoordinate(latitude, longitude);
        }

        /// <summary>
        /// Accumulates all traces until the target distance is reached.
        /// </summary>
        /// <param name="data">Profile rows read from DAT file.</param>
        /// <param name="desiredDistance">Collection interval.</param>
        private static List<List<ProfileRow>> AccumulateTraces(ProfileRow[] data, double desiredDistance)
        {
            var track = new List<List<ProfileRow>>();
            ProfileRow lastRow = null;
            List<ProfileRow> currentTrace = null;
            int invalidCount = 0;
            foreach (ProfileRow row in data)
            {
                // An unknown location repeats the last row of the open bin, so every row keeps a
                // slot in the output.
                if (row.Location == GeoCoordinate.Unknown)
                {
                    if (currentTrace != null)
                    {
                        // The repeated element is the bin's last row, which may itself be a
                        // repeated row, so its location is always known.
                        currentTrace.Add(currentTrace.Last());
                    }
                    else
                    {
                        // Unknown rows before the first known one are counted and later repeated
                        // into the first bin.
                        invalidCount++;
                    }
                }
                else if (lastRow == null || (lastRow != null && lastRow.Location.GetDistanceTo(row.Location) > desiredDistance))
                {
                    // start new sequence
                    lastRow = row;
                    currentTrace = new List<ProfileRow>() { lastRow };
                    track.Add(currentTrace);

                    // fill in invalid elements
                    while (invalidCount > 0)
                    {
                        currentTrace.Add(currentTrace.Last());
                        invalidCount--;
                    }
                }
                else
                {
                    currentTrace.Add(row);
                }
            }
            return track;
        }

        /// <summary>
        /// Calculates the points vertical (direction coordinates with 90°) to the line split by the start and end point.
        /// </summary>
        /// <param name="source">The start point of the ray.</param>
        /// <param name="destination">The end point of the ray.</param>
        /// <param name="numberOfPoints">The number of points to generate.</param>
        /// <param name="width">The width [m] of the ray at the target position.</param>
        /// <param name="reverse">True, to inverse the direction of the ray.</param>
        /// <returns>An array of vertical points or an empty array.</returns>
        public static GeoCoordinate[] CalculateVerticalPoints(GeoCoordinate source, GeoCoordinate destination, int numberOfPoints, double width, bool reverse = false)
        {
            if (source == GeoCoordinate.Unknown || destination == GeoCoordinate.Unknown)
            {
                return new GeoCoordinate[0];
            }

            var latitudePerMeter = source.GetLatitudePerMeter();
            var longitudePerMeter = source.GetLongitudePerMeter();
            GeoCoordinate[] result = new GeoCoordinate[numberOfPoints];
            // The coordinate deltas are divided by degrees per meter so the direction is measured
            // in meters before it is normalized.
            double latitudeDifference = (destination.Latitude - source.Latitude) / latitudePerMeter;
            double longitudeDifference = (destination.Longitude - source.Longitude) / longitudePerMeter;
            if (reverse)
            {
                latitudeDifference = (source.Latitude - destination.Latitude) / latitudePerMeter;
                longitudeDifference = (source.Longitude - destination.Longitude) / longitudePerMeter;
            }

            var length = Math.Sqrt(latitudeDifference * latitudeDifference + longitudeDifference * longitudeDifference);
            // Identical source and destination give no direction, and the array is returned with
            // all entries null.
            if (length > 0)
            {
                // get length in latitude and longitude differences
                var normalizedLatitude = latitudeDifference / length;
                var normalizedLongitude = longitudeDifference / length;

                for (int i = 0; i < numberOfPoints; i++)
                {
                    // Offset perpendicular to the ray, centered on the start location
                    var calculatedOffset = width * ((double)i / numberOfPoints - 0.5);
                    // Swapping the normalized components with one sign flipped turns the direction
                    // by 90 degrees.
                    var calculatedLatitude = source.Latitude - normalizedLongitude * latitudePerMeter * calculatedOffset;
                    var calculatedLongitude = source.Longitude + normalizedLatitude * longitudePerMeter * calculatedOffset;

                    // Convert to geo coordinates
                    if (source is DetailedGeoCoordinate detailedSource)
                    {
                        result[i] = new DetailedGeoCoordinate(calculatedLatitude, calculatedLongitude, source.Altitude,
                            detailedSource.NumberOfSatellites, detailedSource.SignalQuality);
                    }
                    else
                    {
                        result[i] = new GeoCoordinate(calculatedLatitude,
                            calculatedLongitude, source.Altitude);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Opens a Bing Maps website to show the given coordinate on the map.
        /// <param name="coordinate">Location to navigate to in Bing Maps.</param>
        /// </summary>
        public static void OpenBingMapsAtLocation(GeoCoordinate coordinate)
        {
            // A null or unknown coordinate opens nothing.
            if (coordinate == null || coordinate == GeoCoordinate.Unknown)
            {
                return;
            }

            // This is an URL which will navigate the user to the right location.
            // The structure of the URL is:
            // http://www.Bing.com/maps/?lvl=<zoom>&style=<style>&cp=<lat>~<lon>&sp=point.<lat>_<lon>_<title>

            StringBuilder builder = new StringBuilder("http://www.bing.com/maps/?lvl=13&style=a&cp=");
            // A fixed culture keeps the decimal point as a dot whatever the user's locale is, so
            // the URL stays valid.
            builder.Append(string.Format(new CultureInfo("en"), "{0:0.000000000}~{1:0.000000000}&sp=point.{0:0.000000000}_{1:0.000000000}_",
                coordinate.Latitude, coordinate.Longitude));
            // Starting a URL opens it with the system's default browser.
            Process.Start(builder.ToString());
        }
    }
}
