/*
 * A numbered station mark at a distance along the profile, exposed through IHasDistance so it can
 * be placed alongside paver stops and other distance-based records.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    public class ProfileStation : IHasDistance
    {
        readonly double distance;
        readonly int number;

        public double Distance
        {
            get { return distance; }
        }

        public int Number
        {
            get { return number; }
        }

        public ProfileStation(int number, double distance)
        {
            this.number = number;
            this.distance = distance;
        }
    }
}
