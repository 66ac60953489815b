/*
 * Builds a latitude/longitude bounding box from the locations of all rows fed to it, skipping rows
 * whose location is null or unknown. The four extremes start at opposite sentinel values, so the
 * first known point sets all of them. Validity is recomputed after every row. GetGeoFence can be
 * called at any time and returns the current extremes, sentinels included.
 */
using System;
using System.Linq;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.ReportBuilders.CharacteristicExtractors
{
    internal class GeoFenceExtractor : IProfileCharacteristicExtractor
    {
        private double minLatitude = double.MaxValue;
        private double maxLatitude = double.MinValue;
        private double minLongitude = double.MaxValue;
        private double maxLongitude = double.MinValue;
        private bool isValid;

        public bool IsValid
        {
            get
            {
                return isValid;
            }
        }
        
        public void ExtractCharacteristic(ProfileRow row, ProjectMetaInformation meta)
        {
            if (row.Location != null && !row.Location.IsUnknown)
            {
                minLatitude = Math.Min(minLatitude, row.Location.Latitude);
                maxLatitude = Math.Max(maxLatitude, row.Location.Latitude);
                minLongitude = Math.Min(minLongitude, row.Location.Longitude);
                maxLongitude = Math.Max(maxLongitude, row.Location.Longitude);
            }

            isValid = CheckIfFenceIsValid();
        }

        public GeoFence GetGeoFence()
        {
            return new GeoFence(minLatitude, minLongitude, maxLatitude, maxLongitude);
        }

        /// <summary>
        /// Requires at least one known point and a box with nonzero extent on both axes. For
        /// example, points (48.1, 11.5) and (48.2, 11.5) share a longitude, so the fence stays
        /// invalid.
        /// </summary>
        private bool CheckIfFenceIsValid()
        {
            if (minLatitude == double.MaxValue)
            {
                return false;
            }
            if (maxLatitude == double.MinValue)
            {
                return false;
            }
            if (minLongitude == double.MaxValue)
            {
                return false;
            }
            if (maxLongitude == double.MinValue)
            {
                return false;
            }
            if (minLatitude >= maxLatitude)
            {
                return false;
            }
            if (minLongitude >= maxLongitude)
            {
                return false;
            }
            return true;
        }
    }
}
