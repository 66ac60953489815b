/*
 * Records one temperature together with its row index in a segment and its spot index in that row,
 * so sorted values can be traced back.
 */
namespace TELVORIX.PaveIR.TsiAlgorithm
{
    class TemperatureSpotPointer
    {
        public int RowIndex { get; private set; }

        public int SpotIndex { get; private set; }

        public double Temperature { get; private set; }

        public TemperatureSpotPointer(int rowIndex, int spotIndex, double temperature)
        {
            RowIndex = rowIndex;
            SpotIndex = spotIndex;
            Temperature = temperature;
        }
    }
}
