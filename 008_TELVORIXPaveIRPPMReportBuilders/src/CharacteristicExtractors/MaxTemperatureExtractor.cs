/*
 * Tracks the hottest visible spot above 80 across all rows, with its location and relative
 * position. Starting from Double.MinValue lets the first such spot win. The strict comparison
 * keeps the earliest spot on ties.
 */
using System;
using System.Drawing;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.ReportBuilders.CharacteristicExtractors
{
    internal class MaxTemperatureExtractor : AbstractTemperatureExtractor
    {
        public MaxTemperatureExtractor()
        {
            _resultValue = Double.MinValue;
        }

        protected override void processSpot(ThermalSpot spot, int spotIndex, bool isVisible, PointF relativePosition)
        {
            if (!isVisible)
            {
                return;
            }
            double temp = spot.Temperature;

            if (temp > _resultValue && temp > 80)
            {
                _resultLocation = spot.Location;
                _resultRelativePosition = relativePosition;
                _resultValue = temp;
            }
        }
    }
}
