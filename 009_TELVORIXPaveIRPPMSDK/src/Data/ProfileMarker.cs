using System;
using System.Collections.Generic;
using System.Device.Location;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    /// <summary>
    /// Marks a stretch of the profile across a sensor range.
    /// </summary>
    public class ProfileMarker
    {
        /// <summary>
        /// Orders by StartDistance only; EndDistance and sensors do not break ties.
        /// </summary>
        class OrderComparer : IComparer<ProfileMarker>
        {
            public int Compare(ProfileMarker x, ProfileMarker y)
            {
                return x.StartDistance.CompareTo(y.StartDistance);
            }
        }
        public static IComparer<ProfileMarker> getComparer() { return new OrderComparer(); }
                
        public ProfileMarkerType MarkerType { get; }

        public int FirstSensorIndex { get; }
        public int LastSensorIndex { get; }
        public double StartDistance { get; }
        public double EndDistance { get; }
        public double CenterDistance { get; }

        public int Index { get; set; }
        public string Comment { get; set; }

        public ProfileMarker(ProfileMarkerType type, double startDistance, double endDistance, int firstSensor, int lastSensor)
        {
            MarkerType = type;
            StartDistance = startDistance;
            EndDistance = endDistance;
            // Midpoint, e.g. 10 and 30 give 20.
            CenterDistance = (startDistance + endDistance) / 2d;
            FirstSensorIndex = firstSensor;
            LastSensorIndex = lastSensor;
        }
    }
}
