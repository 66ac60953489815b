/*
 * Helpers around GeoCoordinate: scale factors between metres and degrees, validity checks,
 * hemisphere-suffixed text formatting, and conversion of serialized GPS positions into
 * coordinates. The formatting methods share one order of checks: null yields "n.a.",
 * GeoCoordinate.Unknown yields the localized "Unknown" string, and anything else is formatted with
 * eight decimals.
 */
using TELVORIX.PaveIR.PPM.SDK.Data;
using System;
using System.Device.Location;
using System.Globalization;

namespace TELVORIX.PaveIR.PPM.Extensions
{
    static class GeoCoordinateExtensions
    {
        public static double GetLatitudePerMeter(this GeoCoordinate position)
        {
            // Degrees per metre is measured, not computed: the distance of a 0.001 degree step is
            // taken and the step is divided by it, so a step of about 111 m gives about 9e-6.
            // Above latitude 89.999 the shifted value leaves -90..90, which the GeoCoordinate
            // constructor rejects with an exception.
            var deltaLatDest = new GeoCoordinate(position.Latitude + 0.001, position.Longitude);
            var deltaLatDist = position.GetDistanceTo(deltaLatDest);

            return 0.001 / deltaLatDist;
        }

        public static double GetLongitudePerMeter(this GeoCoordinate position)
        {
            // A longitude step shrinks as latitude grows, so this factor rises toward the poles;
            // at a pole the distance is zero and the division gives infinity.
            var deltaLonDest = new GeoCoordinate(position.Latitude, position.Longitude + 0.001);
            var deltaLonDist = position.GetDistanceTo(deltaLonDest);

            return 0.001 / deltaLonDist;
        }

        public static bool IsValid(this GeoCoordinate coordinate)
        {
            if (coordinate == null)
                return false;

            return coordinate != GeoCoordinate.Unknown;
        }

        public static string FormatComplete(this GeoCoordinate coordinate, bool useKommaAsDecimalPoint = false)
        {
            if (coordinate == null)
                return "n.a.";

            if (coordinate == GeoCoordinate.Unknown)
                return Strings.Strings.GetInstance().GetString("Unknown");

            // Only the decimal mark changes; the separator between the two parts stays ", ", as in
            // "52,50000000°N, 4,25000000°E".
            if (useKommaAsDecimalPoint)
                return coordinate.FormatLatitude().Replace('.', ',') + ", " + coordinate.FormatLongitude().Replace('.', ',');
            return coordinate.FormatLatitude().Replace(',', '.') + ", " + coordinate.FormatLongitude().Replace(',', '.');
        }

        public static string FormatLatitude(this GeoCoordinate coordinate)
        {
            return FormatLatitude(coordinate, CultureInfo.InvariantCulture);
        }

        public static string FormatLatitude(this GeoCoordinate coordinate, IFormatProvider formatProvider)
        {
            if (coordinate == null)
                return "n.a.";

            if (coordinate == GeoCoordinate.Unknown)
                return Strings.Strings.GetInstance().GetString("Unknown");

            // The sign becomes the suffix. Values outside -90..90, and NaN, match neither range
            // and fall through to "Unknown".
            if (coordinate.Latitude >= -90 && coordinate.Latitude < 0)
                return Math.Abs(coordinate.Latitude).ToString("0.00000000", formatProvider) + "°S";

            if (coordinate.Latitude >= 0 && coordinate.Latitude <= 90)
                return coordinate.Latitude.ToString("0.00000000", formatProvider) + "°N";

            return Strings.Strings.GetInstance().GetString("Unknown");
        }

        public static string FormatLongitude(this GeoCoordinate coordinate)
        {
            return FormatLongitude(coordinate, CultureInfo.InvariantCulture);
        }

        public static string FormatLongitude(this GeoCoordinate coordinate, IFormatProvider formatProvider)
        {
            if (coordinate == null)
                return "n.a.";

            if (coordinate == GeoCoordinate.Unknown)
                return Strings.Strings.GetInstance().GetString("Unknown");

            if (coordinate.Longitude >= -180 && coordinate.Longitude < 0)
                return Math.Abs(coordinate.Longitude).ToString("0.00000000", formatProvider) + "°W";

            if (coordinate.Longitude >= 0 && coordinate.Longitude <= 180)
                return coordinate.Longitude.ToString("0.00000000", formatProvider) + "°E";

            return Strings.Strings.GetInstance().GetString("Unknown");
        }

        public static GeoCoordinate ToGeoCoordinate(this SerTypes.GPSPosition position)
        {
            if (position == null)
                return GeoCoordinate.Unknown;

            try
            {
                var altitude = position.GPSAltitude;
                // The base type carries scaled integers; a precise position replaces both values
                // with its own fields, which are used without scaling.
                var latitude = position.GPSLatitude / 100000.0;
                var longitude = position.GPSLongitude / 100000.0;

                if (position is SerTypes.GPSPositionPrecise)
                {
                    var precisePosition = (SerTypes.GPSPositionPrecise)position;

                    latitude = precisePosition.GPSLatitudePrecise;
                    longitude = precisePosition.GPSLongitudePrecise;
                }

                // The two type checks are independent, so a position of both subtypes keeps the
                // precise values in the detailed result. HDOP is always 0.
                if (position is SerTypes.GPSPositionWithQuality)
                {
                    var positionWitZQuality = (SerTypes.GPSPositionWithQuality)position;

                    var satCount = positionWitZQuality.SatelliteCount;
                    var hdop = 0.0;

                    return new DetailedGeoCoordinate(latitude, longitude, altitude, satCount, hdop);
                }

                return new GeoCoordinate(latitude, longitude, altitude);
            }
            catch (Exception)
            {
                return GeoCoordinate.Unknown;
            }
        }
    }
}
