/*
 * Holds the outcome of a quality analysis: a distance array with the minimum, maximum, lower
 * average, average and upper average value arrays, plus an overall quality factor and a count of
 * paver stops.
 */
using System;

namespace TELVORIX.PaveIR.PPM.SDK.Modules.Data
{
    public class QualityResult
    {
        public double[] DistanceArray { get { return distance; } }
        public double[] MinValues { get { return minValues; } }
        public double[] MaxValues { get { return maxValues; } }
        public double[] LowerAverages { get { return lowerAverage; } }
        public double[] Average { get { return average; } }
        public double[] UpperAverages { get { return upperAverage; } }
        public double QualityFactor { get { return qualityFactor; } }
        public int PaverStops { get { return paverStopCount; } }

        private readonly double[] minValues;
        private readonly double[] maxValues;
        private readonly double[] distance;
        private readonly double[] lowerAverage;
        private readonly double[] average;
        private readonly double[] upperAverage;
        private readonly double qualityFactor;
        private readonly int paverStopCount;

        public QualityResult(double[] distanceArray, double[] minValues, double[] maxValues, double[] lowerAverages, double[] averages, double[] upperAverages, double qualityFactor, int paverStops)
        {
            // Arrays are kept by reference, not copied, so the getters show any later changes the
            // caller makes to them.
            this.distance = distanceArray;
            this.minValues = minValues;
            this.maxValues = maxValues;
            this.lowerAverage = lowerAverages;
            this.average = averages;
            this.upperAverage = upperAverages;
            // Rounded to two decimals here. For example, 0.8765 becomes 0.88, and because
            // Math.Round defaults to banker's rounding, 0.125 becomes 0.12.
            this.qualityFactor = Math.Round(qualityFactor, 2);
            this.paverStopCount = paverStops;
        }
    }
}
