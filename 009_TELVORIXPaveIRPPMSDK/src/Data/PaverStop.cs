/*
 * Records where the paver stood still and for how long. The Distance property lets it be handled
 * through IHasDistance, like stations and weather readings.
 */
using System;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    public class PaverStop : IHasDistance
    {
        readonly double distance;
        TimeSpan duration;

        public TimeSpan Duration
        {
            get { return duration; }
        }

        public double Distance
        {
            get { return distance; }
        }

        public PaverStop(double distance, TimeSpan duration)
        {
            this.distance = distance;
            this.duration = duration;
        }
    }
}
