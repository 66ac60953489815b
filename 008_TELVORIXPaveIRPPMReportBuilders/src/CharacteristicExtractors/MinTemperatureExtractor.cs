using System;
using System.Drawing;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.ReportBuilders.CharacteristicExtractors
{
    /// <summary>
    /// Lowest paving temperature, taken only from rows whose displayed mean is at least
    /// MIN_VALID_TEMPERATURE_THRESHOLD and only from spots within 20 degrees of that mean. Remains
    /// Double.MaxValue if nothing qualifies.
    /// </summary>
    internal class MinTemperatureExtractor : AbstractTemperatureExtractor
    {
        private const double DELTA_THRESHOLD_DEGREES = 20;

        public MinTemperatureExtractor()
        {
            _resultValue = Double.MaxValue;
        }

        protected override void OnRowStart(ProfileRow row, float relativeLocation, ProjectMetaInformation meta)
        {
            double temperatureSum = 0;
            int count = 0;

            // Loop stops at the shorter of spots and sensor flags, so spots without a flag are
            // left out of the mean.
            for (int i=0; i < row.Spots.Length && i < meta.DisplayedSensors.Length; ++i)
            {
                if (meta.DisplayedSensors[i])
                {
                    temperatureSum += row.Spots[i].Temperature;
                    count++;
                }
            }
            if (count==0)
            {
                return; // do nothing (count would be zero if sensors are not displayed in all rows)
            }
            // e.g. three displayed spots at 120, 130, 140 give a mean of 130, so only spots
            // between 110 and 150 are accepted.
            temperatureSum /= count; // compute average temperature of row

            if (temperatureSum < MIN_VALID_TEMPERATURE_THRESHOLD)
            {
                // if average temperature of all spots is too low, we want to ignore this min found value
                return;
            }
            

            for (int i = 0; i < row.Spots.Length && i < meta.DisplayedSensors.Length; ++i)
            {

                if (!meta.DisplayedSensors[i])
                {
                    continue; // its not displayed, so it cannot generate a valid minimum
                }
                // Spots bordering a hidden sensor are skipped, so a minimum never comes from the
                // edge of a hidden zone.
                if (i > 0 && meta.DisplayedSensors[i - 1] == false)
                {
                    continue; // the previous portion was not displayed, so we want to ignore this spot.
                }
                if (i < row.Spots.Length - 1 && i < meta.DisplayedSensors.Length - 1 && meta.DisplayedSensors[i + 1] == false)
                {
                    continue; // the next portion was not displayed, so we want to ignore this spot.
                }

                ThermalSpot spot = row.Spots[i];

                // the min temperature should be close to the mean temperature
                // there have been measurements that counted the roof as road pavement
                if (Math.Abs(spot.Temperature - temperatureSum) < DELTA_THRESHOLD_DEGREES)
                {
                    // Strictly above the threshold; a spot exactly at 80 is rejected even though
                    // the row mean may equal 80. Markers are not checked here.
                    if (spot.Temperature < _resultValue
                    && spot.Temperature > MIN_VALID_TEMPERATURE_THRESHOLD)
                    {
                        float deltaY = (float)i / (float)row.Spots.Length;
                        _resultLocation = spot.Location;
                        _resultRelativePosition = new PointF(relativeLocation, deltaY);
                        _resultValue = spot.Temperature;
                    }
                }
            }
        }
    }
}
