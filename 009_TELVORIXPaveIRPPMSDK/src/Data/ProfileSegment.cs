/*
 * Wraps a run of profile rows drawn in one colour. At construction it works out their distance
 * span, the first and last known GPS fixes, and a latitude/longitude bounding box. FindSpotAt then
 * maps a given coordinate to the nearest thermal spot among the rows that lie close enough to it.
 */
using System;
using System.Drawing;
using System.Device.Location;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
	public class ProfileSegment
	{
		readonly ProfileRow[] profileRows;
		readonly Color color = Color.Red;
		readonly GeoCoordinate firstValidLocation = GeoCoordinate.Unknown;
		readonly GeoCoordinate lastValidLocation = GeoCoordinate.Unknown;
		readonly GeoFence boundingArea;
		readonly double minDistance;
		readonly double maxDistance;
		
		public ProfileRow[] ProfileRows
		{
			get { return profileRows; }
		}

		public GeoFence BoundingArea
		{
			get { return boundingArea; }
		}

		public double MinDistance
		{
			get { return minDistance; }
		}

		public double MaxDistance
		{
			get { return maxDistance; }
		}
        
		public Color Color
		{
			get { return color; }
		}

		public GeoCoordinate FirstValidLocation
		{
			get { return firstValidLocation; }
		}

		public GeoCoordinate LastValidLocation
		{
			get { return lastValidLocation; }
		}

		public ProfileSegment(ProfileRow[] rows, Color color)
		{
			profileRows = rows;
			this.color = color;
			// find the fences
			var minLat = Double.MaxValue;
			var maxLat = Double.MinValue;
			var minLon = Double.MaxValue;
			var maxLon = Double.MinValue;

			// With an empty row array these stay at MaxValue and MinValue, so MinDistance ends up
			// larger than MaxDistance.
			minDistance = double.MaxValue;
            maxDistance = double.MinValue;

            foreach (var row in rows) {
				minDistance = Math.Min(minDistance, row.Distance);
				maxDistance = Math.Max(maxDistance, row.Distance);
				// Rows without a fix still widen the distance range, but they are left out of the
				// box and of the first/last locations.
				if (row.Location != System.Device.Location.GeoCoordinate.Unknown) {
					minLat = Math.Min(minLat, row.Location.Latitude);
					maxLat = Math.Max(maxLat, row.Location.Latitude);
					minLon = Math.Min(minLon, row.Location.Longitude);
					maxLon = Math.Max(maxLon, row.Location.Longitude);
                    if (firstValidLocation == System.Device.Location.GeoCoordinate.Unknown) {
						firstValidLocation = row.Location;
					}
					lastValidLocation = row.Location;
				}
			}
			// The fence is built only when both extents are strictly positive. A single fix, or
			// rows that share one latitude or one longitude, give null.
			if (maxLat > minLat && maxLon > minLon) {
				boundingArea = new GeoFence(minLat,minLon,maxLat,maxLon);
			} else {
				boundingArea = null;
			}
		}


        public Tuple<ProfileRow,ThermalSpot> FindSpotAt(GeoCoordinate coordinate) {
            if (profileRows.Length == 0)
                return null;
            // The first row that has at least two spots, with both end spots located, sets the
            // reference width: the distance in metres between its outer spots.
            var dist = 0.0;
            foreach(var row in profileRows) {
                if (row.Spots == null || row.Spots.Length < 2)
                    continue;
                var first = row.Spots[0];
                var last = row.Spots[row.Spots.Length-1];
                
                if (first.Location == GeoCoordinate.Unknown || last.Location == GeoCoordinate.Unknown)
                    continue;
                dist = first.Location.GetDistanceTo(last.Location);
                break;
            }
            // If no row gives a width there is nothing to scale the search by, so no lookup is
            // done.
            if (dist == 0)
                return null;
            ThermalSpot foundSpot = null;
            ProfileRow foundRow = null;
            var foundDistance = double.MaxValue;
            
            foreach(var row in profileRows) {
                if (row.Location == GeoCoordinate.Unknown || row.Spots == null)
                    continue;
                // Only rows whose own location is closer to the target than 0.6 times that width
                // are searched. With a width of 5 m, that means anything under 3 m.
                if (row.Location.GetDistanceTo(coordinate) >= dist*0.6)
                    continue;
                foreach(var spot in row.Spots) {
                    if (spot.Location == GeoCoordinate.Unknown)
                        continue;
                    var candiDist = spot.Location.GetDistanceTo(coordinate);
                    // Strict less-than keeps the first of several equally near spots.
                    if (candiDist < foundDistance) {
                        foundDistance = candiDist;
                        foundRow = row;
                        foundSpot = spot;
                    }
                }
            }

            if (foundRow == null || foundSpot == null)
                return null;
            return new Tuple<ProfileRow,ThermalSpot>(foundRow, foundSpot);
        }
	}
}
