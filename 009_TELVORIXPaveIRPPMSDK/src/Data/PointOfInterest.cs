/*
 * Holds a marked position, either a bare coordinate or a spot within a profile row.
 */
using System.Device.Location;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    public class PointOfInterest
    {
        readonly GeoCoordinate location;
        readonly ThermalSpot spot;
        readonly ProfileRow row;

        public GeoCoordinate Location
        {
            get { return location; }
        }

        public ThermalSpot Spot
        {
            get { return spot; }
        }

        public ProfileRow Row
        {
            get { return row; }
        }

        /// <summary>
        /// For a coordinate-only point, Row and Spot stay null.
        /// </summary>
        public PointOfInterest(GeoCoordinate location)
        {
            this.location = location;
        }

        public PointOfInterest(ProfileRow row, ThermalSpot spot)
        {
            this.row = row;
            this.spot = spot;
            // The location is read from the spot, so spot must not be null.
            this.location = spot.Location;
        }
    }
}
