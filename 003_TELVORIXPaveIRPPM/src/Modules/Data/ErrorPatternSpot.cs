/*
 * An immutable pair of a distance and a quality value. Because it implements IHasDistance,
 * DistanceRange.Contains can test it by its distance.
 */
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Modules.Data
{
    internal class ErrorPatternSpot : IHasDistance
    {
        public double Distance => _distance;
        public double Quality => _quality;

        private readonly double _distance;
        private readonly double _quality;

        public ErrorPatternSpot(double distance, double quality)
        {
            _distance = distance;
            _quality = quality;
        }
    }
}
