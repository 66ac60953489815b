/*
 * Makes a deep copy of a segment through SegmentCloner. It then collects a pointer for every spot
 * that lies in a row outside a paver stop, belongs to an enabled sensor and was not read as NaN,
 * and sorts those pointers by ascending temperature. The caller gets the cloned segment back.
 */
using System.Collections.Generic;
using TELVORIX.PaveIR.TsiAlgorithm.Model;

namespace TELVORIX.PaveIR.TsiAlgorithm
{
    class SegmentTemperatureQuantileFilter
    {
        private readonly TsiAnalyserSettings _settings;
        private readonly SegmentCloner _cloner = new SegmentCloner();

        public SegmentTemperatureQuantileFilter(TsiAnalyserSettings settings)
        {
            _settings = settings;
        }

        public TsiSegment Filter(TsiSegment segment, bool[] usedSensors)
        {
            var clonedSegment = _cloner.Clone(segment);

            var allValidSpots = GetAllValidSpots(clonedSegment, usedSensors);

            allValidSpots.Sort((a, b) => a.Temperature.CompareTo(b.Temperature));

            return clonedSegment;
        }

        /// <summary>
        /// The row and spot indexes refer to the clone, so a pointer addresses that spot in the
        /// segment that Filter returns.
        /// </summary>
        private List<TemperatureSpotPointer> GetAllValidSpots(TsiSegment segment, bool[] usedSensors)
        {
            var allValidSpots = new List<TemperatureSpotPointer>();

            for (var rowIndex = 0; rowIndex < segment.Rows.Count; rowIndex++)
            {
                var row = segment.Rows[rowIndex];

                if (row.IsInPaverStop)
                {
                    continue;
                }

                for (var spotIndex = 0; spotIndex < (int)row.SpotCount; spotIndex++)
                {
                    if (!row.IsSpotUsed[spotIndex] || !usedSensors[spotIndex])
                    {
                        continue;
                    }

                    allValidSpots.Add(new TemperatureSpotPointer(rowIndex, spotIndex, row.Spots[spotIndex]));
                }
            }

            return allValidSpots;
        }
    }
}
