/*
 * Repairs isolated cold readings in a sequence of profile rows. InitAnomalyMask first flags spots
 * that are much colder than the same sensor in the neighbouring rows. FilterProfile then copies
 * the leading and trailing BadSpotFilterWidth rows unchanged and rebuilds each row in between,
 * replacing each flagged spot with the mean of the nearest usable readings above and below it. The
 * mask is shared state that is cleared as spots are resolved, so results depend on rows being
 * processed in increasing order.
 */
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK.Data;
using System.Device.Location;
using System.Linq;

namespace TELVORIX.PaveIR.PPM.Filtering
{
    public class ProfileBadSpotFilter
    {
        const float AnomalyThreshold = 40; // Measured in Kelvins.
        readonly ProfileRow[] _rawData;
        readonly bool[,] _anomalyMask;
        readonly int _filterWidth;

        public ProfileBadSpotFilter(ProfileRow[] rawData)
        {
            _rawData = rawData;
            // The mask is sized to the longest row so that every spot index fits; a null or empty
            // input gives an empty mask.
            var sensorCount = rawData == null || rawData.Length == 0 ? 0 : rawData.Max(r => r.Spots.Length);
            _anomalyMask = new bool[rawData?.Length ?? 0, sensorCount];
            _filterWidth = DefaultParameters.GetInstance().BadSpotFilterWidth;
        }

        public ProfileRow[] FilterProfile()
        {
            if (_rawData == null)
                return null;
            if (_rawData.Length == 0)
                return new ProfileRow[0];

            // Short profiles are returned as the same array instance, not as a copy.
            if (_rawData.Length <= _filterWidth)
                return _rawData;

            InitAnomalyMask(_rawData);
            var result = new ProfileRow[_rawData.Length];

            // With more rows than the width but at most twice as many, no row is filtered, and
            // below twice the width the two copy loops overlap.
            for (var i = 0; i < _filterWidth; i++)
                CloneProfileRow(_rawData, result, i);

            for (var i = _filterWidth; i < _rawData.Length - _filterWidth; i++)
            {
                var filteredSpots = CalculateFilteredSpots(i);
                ReplaceProfileRow(_rawData, result, i, filteredSpots);
            }

            for (var i = _rawData.Length - _filterWidth; i < _rawData.Length; i++)
                CloneProfileRow(_rawData, result, i);

            return result;
        }

        private ThermalSpot[] CalculateFilteredSpots(int rowIndex)
        {
            var rawSpots = _rawData[rowIndex].Spots;
            var filteredSpots = new ThermalSpot[rawSpots.Length];
            for (var i = 0; i < rawSpots.Length; i++)
                filteredSpots[i] = CalculateFilteredSpotAndMarkAnomalyMask(rowIndex, i);
            return filteredSpots;
        }

        private ThermalSpot CalculateFilteredSpotAndMarkAnomalyMask(int rowIndex, int spotIndex)
        {
            var spots = _rawData[rowIndex].Spots;

            if (!_anomalyMask[rowIndex, spotIndex])
                return Clone(spots[spotIndex]);

            // Steps run from 1 to width-1, and filtered rows lie in [width, Length-width), so both
            // neighbours stay inside the array. Example with width 3: a flagged spot in row 10
            // first tries rows 9 and 11; if row 11 is flagged, rows 8 and 12 at 150 and 146 give
            // 148.
            for (var filterStep = 1; filterStep < _filterWidth; filterStep++)
            {
                var resolvedSpot = TryResolveAnomaly(rowIndex, spotIndex, filterStep);

                if (resolvedSpot != null)
                {
                    // Clearing the flag lets later rows use this row as a neighbour, but they read
                    // its raw temperature, not the interpolated one.
                    _anomalyMask[rowIndex, spotIndex] = false;
                    return resolvedSpot;
                }
            }

            // No pair resolved the spot, so the original reading is kept and the flag stays set.
            return Clone(spots[spotIndex]);
        }

        private bool CanResolveAnomaly(int rowIndex, int spotIndex, int filterStep)
        {
            return _anomalyMask[rowIndex - filterStep, spotIndex] == false
                   && _anomalyMask[rowIndex + filterStep, spotIndex] == false;
        }

        private ThermalSpot TryResolveAnomaly(int rowIndex, int spotIndex, int filterStep)
        {
            var upperSpots = _rawData[rowIndex - filterStep].Spots;
            var lowerSpots = _rawData[rowIndex + filterStep].Spots;

            // Rows can differ in length, and a neighbour that lacks this sensor cannot help at
            // this step.
            if (spotIndex >= upperSpots.Length || spotIndex >= lowerSpots.Length)
                return null;

            var upperSpot = upperSpots[spotIndex];
            var lowerSpot = lowerSpots[spotIndex];

            var upperIsNormal = _anomalyMask[rowIndex - filterStep, spotIndex] == false
                                && upperSpot.Temperature > 0;
            var lowerIsNormal = _anomalyMask[rowIndex + filterStep, spotIndex] == false
                                && lowerSpot.Temperature > 0;
            if (upperIsNormal && lowerIsNormal)
            {
                var interpolatedTemperature = (upperSpot.Temperature + lowerSpot.Temperature) / 2;
                var originalSpot = _rawData[rowIndex].Spots[spotIndex];
                return new ThermalSpot(originalSpot.SensorIndex, interpolatedTemperature, originalSpot.Location);
            }

            return null;
        }

        private static bool IsAnomaly(double before, double actual, double after)
        {
            // The sum measures how far both neighbours lie above the middle reading, so only cold
            // dips are caught. Example: 150, 100, 140 gives 50 + 40 = 90 > 40 and is flagged,
            // while 150, 130, 145 gives 35 and is kept. A hot spike makes the sum negative.
            return before - actual + (after - actual) > AnomalyThreshold;
        }

        static void CloneProfileRow(ProfileRow[] rawData, ProfileRow[] filteredData, int index)
        {
            var rawRow = rawData[index];
            // The new row reuses the raw spots array itself rather than copying its spots.
            ReplaceProfileRow(rawData, filteredData, index, rawRow.Spots);
        }

        static void ReplaceProfileRow(ProfileRow[] rawData, ProfileRow[] filteredData, int index, ThermalSpot[] replacedSpots)
        {
            var rawRow = rawData[index];
            filteredData[index] = new ProfileRow(
                replacedSpots,
                rawRow.Location,
                rawRow.TimeStamp,
                rawRow.Distance,
                rawRow.Speed,
                rawRow.VarioScreedLeft,
                rawRow.VarioScreedRight,
                (TMData)null, // At the moment, we won't clone TM Data
                (GeoCoordinate)null
                );
        }

        static ThermalSpot Clone(ThermalSpot spot)
        {
            // The copy shares the original's Location object.
            return new ThermalSpot(
                spot.SensorIndex,
                spot.Temperature,
                spot.Location
                );
        }

        void InitAnomalyMask(ProfileRow[] rawData)
        {
            // We can only search for anomalies in profile rows that are not the first and last profile rows.
            // For this, we need the last row of rows.length - 2 as we need the neighbour to the right to detect the anomaly in rows.length - 3
            for (var rowIndex = 2; rowIndex < rawData.Length - 2; rowIndex++)
            {
                // Rows 0, 1 and the last two are never flagged. Flags on rows inside the copied
                // edge band are never cleared, which keeps those rows from serving as neighbours.
                var leftRow = rawData[rowIndex - 1].Spots;
                var middleRow = rawData[rowIndex].Spots;
                var rightRow = rawData[rowIndex + 1].Spots;

                // The loop stops at the shortest of the three rows, so extra sensors in a longer
                // row are never checked.
                for (var spotIndex = 0;
                     spotIndex < middleRow.Length && spotIndex < rightRow.Length && spotIndex < leftRow.Length;
                     spotIndex++)
                {
                    if (IsAnomaly(leftRow[spotIndex].Temperature, middleRow[spotIndex].Temperature,
                        rightRow[spotIndex].Temperature))
                    {
                        _anomalyMask[rowIndex, spotIndex] = true;
                    }
                }
            }
        }
    }
}
