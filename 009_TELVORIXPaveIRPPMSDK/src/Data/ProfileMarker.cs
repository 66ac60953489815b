using System;
using System.Collections.Generic;
using System.Device.Location;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    /// <summary>
    /// Marks a stretch of the profile across a sensor range.
    /// Marker / Comment assigned to a profile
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
                
        /// <summary>
        /// Marker or 'nicht ber√ºcksichtigte Bereiche'
        /// </summary>
        public ProfileMarkerType MarkerType { get; }

        /// <summary>
        /// First affected sensor
        /// </summary>
        public int FirstSensorIndex { get; }
        /// <summary>
        /// Last affected sensor
        /// </summary>
        public int LastSensorIndex { get; }
        /// <summary>
        /// Start distance inside assigned project meta information
        /// </summary>
        public double StartDistance { get; }
        /// <summary>
        /// End distance inside assigned project meta information
        /// </summary>
        public double EndDistance { get; }
        public double CenterDistance { get; }

        public int Index { get; set; }
        /// <summary>
        /// Marker text.
        /// </summary>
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
