/*
 * Holds a distance array and a speed array exactly as they were passed in, by reference, with no
 * copying or length check.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Modules.Data
{
    public class SpeedData
    {
        public SpeedData(double[] distances, double[] speeds)
        {
            _distances = distances;
            _speeds = speeds;
        }

        public double[] Distances
        {
            get { return _distances; }
        }

        public double[] Speeds
        {
            get { return _speeds; }
        }

        private readonly double[] _distances;
        private readonly double[] _speeds;
    }
}
