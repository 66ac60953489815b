/*
 * Keeps a running mean of every visible spot at or above 80, across all rows fed so far. The
 * result is refreshed after each counted spot and stays zero if no spot qualifies.
 */
using System.Drawing;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.ReportBuilders.CharacteristicExtractors
{
    internal class AverageTemperatureExtractor : AbstractTemperatureExtractor
    {
        private double valueSum;
        private int numberOfSpots;

        protected override void processSpot(ThermalSpot spot, int spotIndex, bool isVisible, PointF relativePosition)
        {
            if (!isVisible)
            {
                return;
            }
            if (spot.Temperature < 80)
            {
                return;
            }

            valueSum += spot.Temperature;
            numberOfSpots++;

            _resultValue = valueSum / numberOfSpots;
        }
    }
}
