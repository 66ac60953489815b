/*
 * Extends GeoCoordinate with a satellite count and a signal quality value, both fixed at
 * construction; latitude, longitude and altitude go to the base constructor unchanged.
 */
using System.Device.Location;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    public class DetailedGeoCoordinate : GeoCoordinate
    {
        private readonly int numberOfSatellites;
        private readonly double quality;


        public int NumberOfSatellites
        {
            get { return numberOfSatellites; }
        }

        public double SignalQuality
        {
            get { return quality; }
        }

        public DetailedGeoCoordinate(double lat, double lng, double alt, int satCount, double quality) : base(lat, lng, alt)
        {
            this.numberOfSatellites = satCount;
            this.quality = quality;
        }
    }
}
