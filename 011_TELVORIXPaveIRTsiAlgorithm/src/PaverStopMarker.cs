using System;

namespace TELVORIX.PaveIR.TsiAlgorithm
{
    /// <summary>
    /// A PaverStopMarker that marks every Position on the Road which is covered by a Paver Stop
    /// Ignore zones are included
    /// </summary>
    public class PaverStopMarker
    {
        public double Distance { get; private set; }

        public TimeSpan Duration { get; private set; }

        public double StartDistance { get; private set; }

        public double EndDistance { get; private set; }

        /// <summary>
        /// Both ends are inclusive, so a row lying exactly on the start or end distance counts as
        /// covered.
        /// </summary>
        public bool IsContained(double distance)
        {
            return StartDistance <= distance &&
                   distance <= EndDistance;
        }

        /// <summary>
        /// Start and end already include the ignore zones before and after the stop distance.
        /// </summary>
        internal PaverStopMarker(TimeSpan duration, double distance, double start, double end)
        {
            Distance = distance;
            StartDistance = start;
            EndDistance = end;
            Duration = duration;
        }
    }
}
