/*
 * Immutable pair of where a paver stopped and for how long; PaverStopDetector truncates Distance
 * to an int and compares it with centimetre positions.
 */
namespace DraraRen.SDK.SegregationAnalysis
{
    using System;

    public class PaverStop
    {
        private decimal m_Distance;
        private TimeSpan m_Duration;

        public PaverStop(decimal distance, TimeSpan duration)
        {
            m_Distance = distance;
            m_Duration = duration;
        }

        public decimal Distance
        {
            get { return m_Distance; }
        }

        public TimeSpan Duration
        {
            get { return m_Duration; }
        }
    }
}
