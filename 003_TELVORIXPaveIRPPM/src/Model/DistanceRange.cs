/*
 * An immutable distance interval whose constructor requires end to be strictly greater than start,
 * so Total is always positive. It offers inclusive containment tests and maps a distance to its
 * fraction of the interval.
 */
using System;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Model
{
    class DistanceRange
    {
        public double Start { get; private set; }
        public double End { get; private set; }
        public double Total { get; private set; }

        public DistanceRange(double start, double end)
        {
            // Equal bounds are rejected too, which keeps GetRelativeDistance from dividing by
            // zero.
            if (end <= start)
            {
                throw new ArgumentException("End distance must be greater than start distance");
            }

            Start = start;
            End = end;
            Total = end - start;
        }

        public static DistanceRange FromMeta(ProjectMetaInformation meta)
        {
            // Throws ArgumentException if the meta end distance is not beyond its start.
            return new DistanceRange(meta.StartDistance, meta.EndDistance);
        }

        public bool Contains(double distance) {
            // Both bounds are inclusive.
            return Start <= distance && distance <= End;
        }

        public bool Contains(IHasDistance hasDistance) {
            return Contains(hasDistance.Distance);
        }

        public float GetRelativeDistance(double distance)
        {
            // The result is not clamped. With Start 100 and End 300, a distance of 150 gives 0.25
            // and a distance of 350 gives 1.25.
            return (float)((distance - Start) / Total);
        }
    }
}
