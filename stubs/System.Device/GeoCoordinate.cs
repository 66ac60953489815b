// Stand-in for System.Device.dll's System.Device.Location.GeoCoordinate (not on Mono): our own small
// replacement written from the callers in 003, 008 and 009.
using System.Globalization;

namespace System.Device.Location
{
    /// <summary>A position on the earth (degrees, altitude in metres); Unknown has no latitude/longitude.</summary>
    public class GeoCoordinate : IEquatable<GeoCoordinate>
    {
        public static readonly GeoCoordinate Unknown = new GeoCoordinate();

        public GeoCoordinate() { Latitude = Longitude = double.NaN; }

        public GeoCoordinate(double latitude, double longitude) : this(latitude, longitude, double.NaN) { }

        public GeoCoordinate(double latitude, double longitude, double altitude)
        {
            if (double.IsNaN(latitude) || latitude < -90 || latitude > 90) throw new ArgumentOutOfRangeException(nameof(latitude));
            if (double.IsNaN(longitude) || longitude < -180 || longitude > 180) throw new ArgumentOutOfRangeException(nameof(longitude));
            Latitude = latitude; Longitude = longitude; Altitude = altitude;
        }

        /// <summary>
        /// Latitude, Longitude and Altitude are read-only here, unlike System.Device, where they
        /// can be set after construction.
        /// </summary>
        public double Latitude { get; }
        public double Longitude { get; }
        public double Altitude { get; }
        public bool IsUnknown => Equals(Unknown);

        /// <summary>Great-circle (haversine) distance in metres.</summary>
        public double GetDistanceTo(GeoCoordinate other)
        {
            if (other == null) throw new ArgumentNullException(nameof(other));
            if (double.IsNaN(Latitude) || double.IsNaN(other.Latitude)) throw new ArgumentException("Latitude or longitude is not a number.");
            double r = Math.PI / 180, dLat = (other.Latitude - Latitude) * r, dLon = (other.Longitude - Longitude) * r;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(Latitude * r) * Math.Cos(other.Latitude * r) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 6376500.0 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        public bool Equals(GeoCoordinate other) => !(other is null) && Latitude.Equals(other.Latitude) && Longitude.Equals(other.Longitude);
        public override bool Equals(object obj) => Equals(obj as GeoCoordinate);
        public override int GetHashCode() => Latitude.GetHashCode() ^ Longitude.GetHashCode();
        public static bool operator ==(GeoCoordinate a, GeoCoordinate b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(GeoCoordinate a, GeoCoordinate b) => !(a == b);

        public override string ToString() => this == Unknown ? "Unknown"
            : Latitude.ToString("G", CultureInfo.InvariantCulture) + ", " + Longitude.ToString("G", CultureInfo.InvariantCulture);
    }
}
