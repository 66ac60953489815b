/*
 * Marks spots near both ends of each thermal row where temperature falls off steeply toward the
 * edge, and turns long runs of such spots into ignored cells of a FilterMask. Each row becomes a
 * bool array of candidate spots by scanning outward from one third and two thirds of its width.
 * These arrays go in row order to a FilterBufferRow, which keeps one FilterLineBuffer per spot and
 * writes SpotIgnored flags into the shared mask. The complete-profile call numbers rows from zero,
 * and the last-segments call resumes at the mask row where those segments begin.
 */
using System;

using SerTypes;

namespace DraraRen.SDK.SegregationAnalysis
{
    public class ColdEdgeFilter : IProfileFilter
    {
        private FilterParameters m_Parameters;

        public FilterParameters Parameters
        {
            get { return m_Parameters; }
        }

        public ColdEdgeFilter()
        {
            m_Parameters = new FilterParameters();
        }

        public ColdEdgeFilter(FilterParameters filterParameters)
        {
            m_Parameters = filterParameters;
        }

        /// <summary>
        /// Profile row i is written to mask row i, so the mask must hold at least as many rows as
        /// the profile; only the first row's spot count is checked.
        /// </summary>
        public void FindIgnoredSpotsOnCompleteProfile(FilterMask filterMask, ThermalRow[] profile, double spotDistanceInM)
        {
            if (!m_Parameters.IsEnabled)
            {
                return;
            }

            if (profile.Length == 0)
            {
                return;
            }

            int spotCount = profile[0].Spots.Length;

            if (spotCount != filterMask.SpotCount)
            {
                throw new Exception(string.Format("Could not Filter profile. Number of spots in profile[{0}] does not match number of spots in filter mask[{1}]", spotCount, filterMask.SpotCount));
            }

            var rowProc = new FilterBufferRow(filterMask, spotCount, m_Parameters);
            foreach (ThermalRow row in profile)
            {
                int rowIndex = Array.IndexOf(profile, row);
                bool[] candidates = DetectCandidatesInRow(row, spotDistanceInM);
                rowProc.ProcessCandidates(candidates);
            }
        }

        public void FindIgnoredSpotsOnLastSegments(FilterMask filterMask, ThermalProfileSegment[] segments, double spotDistanceInM)
        {
            if (!m_Parameters.IsEnabled)
            {
                return;
            }

            if (segments == null)
            {
                return;
            }

            if (segments.Length == 0)
            {
                return;
            }

            var rows = segments[0].Rows;
            // Only the first segment is checked, so an empty first segment ends the call even if
            // later ones hold rows.
            if (rows.Count == 0)
            {
                return;
            }

            int spotCount = rows[0].Spots.Length;

            if (spotCount != filterMask.SpotCount)
            {
                throw new Exception(string.Format("Could not Filter profile. Number of spots in profile[{0}] does not match number of spots in filter mask[{1}]", spotCount, filterMask.SpotCount));
            }

            // The passed segments match the last segments.Length segments of the mask, and the
            // first row of the first of those gives the absolute mask row where numbering resumes.
            // The buffers are new, so a run begun in an earlier call starts counting again.
            FilterRow row = filterMask.Segments[filterMask.Segments.Count - segments.Length].FilterRows[0];

            int rowIndex = filterMask.Rows.IndexOf(row);

            var rowProc = new FilterBufferRow(filterMask, spotCount, m_Parameters, rowIndex);

            foreach (ThermalProfileSegment segment in segments)
            {
                foreach (ThermalRow tRow in segment.Rows)
                {
                    bool[] candidates = DetectCandidatesInRow(tRow, spotDistanceInM);
                    rowProc.ProcessCandidates(candidates);
                }
            }
        }

        private bool[] DetectCandidatesInRow(ThermalRow row, double spotDistanceInM)
        {
            double[] tempsInC = new double[row.Spots.Length];

            for (int i = 0; i < row.Spots.Length; i++)
            {
                // Raw spot values are divided by ten, and slopes are taken on these scaled values
                // divided by spotDistanceInM.
                tempsInC[i] = row.Spots[i] / 10.0;
            }

            bool[] candidates = new bool[row.Spots.Length];
            DetectCandidatesAtOneSide(candidates, tempsInC, spotDistanceInM, true);
            DetectCandidatesAtOneSide(candidates, tempsInC, spotDistanceInM, false);

            return candidates;
        }

        /// <summary>
        /// Starts at one third of the width (left, stepping toward index 0) or two thirds (right,
        /// stepping toward the last index); with nine spots that is 3 and 6. It walks outward until
        /// the slope from the neighbour nearer the centre drops below CriticalSlope, and stops
        /// there: if the averaged slope to the edge is also below it, every spot from there to the
        /// edge becomes a candidate, otherwise none do.
        /// </summary>
        private void DetectCandidatesAtOneSide(bool[] candidates, double[] tempsInC, double spotDistanceInM, bool leftSide)
        {
            int oneStep = leftSide ? -1 : 1;
            int cSensor = leftSide ? candidates.Length / 3 : candidates.Length * 2 / 3;
            int endIndex = leftSide ? 0 : tempsInC.Length - 1;

            do
            {
                double slope = CalculateSlopeToPreviousSensor(tempsInC, cSensor, spotDistanceInM, leftSide);

                if (slope < m_Parameters.CriticalSlope)
                {
                    // At the edge one spot remains, and the edge slope over one spot would equal
                    // the step slope just tested.
                    if (cSensor == endIndex)
                    {
                        candidates[cSensor] = true;
                        break;
                    }

                    double slopeToEdge = CalculateSlopeToEdge(tempsInC, cSensor, spotDistanceInM, leftSide);

                    if (slopeToEdge < m_Parameters.CriticalSlope)
                    {
                        int startInclusive = leftSide ? 0 : cSensor;
                        int endInclusive = leftSide ? cSensor : (tempsInC.Length - 1);

                        for (int i = startInclusive; i <= endInclusive; i++)
                        {
                            candidates[i] = true;
                        }
                    }
                    break;
                }
                else if (cSensor == endIndex)
                {
                    break;
                }
                else
                {
                    cSensor = cSensor + oneStep;
                }

            } while (true);
        }

        /// <summary>
        /// sum2 - previousTemp * n is the total rise of the n spots from here to the edge over the
        /// inner neighbour, and sum1 is 1 + 2 + ... + n. Left side, current 2, inner temp 150,
        /// temps 140, 130, 120, distance 0.5: (390 - 450) / (0.5 * 6) = -20.
        /// </summary>
        private double CalculateSlopeToEdge(double[] temps, int currentSensor, double spotDistanceInM, bool left)
        {
            int oneStep = left ? -1 : 1;
            int previousSensor = currentSensor - oneStep;
            double previousTemp = temps[previousSensor];

            double sensorCount = left ? (currentSensor + 1) : (temps.Length - currentSensor);

            double sum1 = 0;
            double sum2 = 0;
            for (int i = 1; i <= sensorCount; i++)
            {
                int loopSensorIndex = currentSensor + (i - 1) * oneStep;
                sum1 = sum1 + i;
                sum2 = sum2 + temps[loopSensorIndex];
            }

            double slope = (sum2 - previousTemp * sensorCount) / (spotDistanceInM * sum1);
            return slope;            
        }

        private double CalculateSlopeToPreviousSensor(double[] temps, int currentSensorIndex, double spotDistanceInM, bool left)
        {
            int previousSensor = currentSensorIndex + (left ? 1 : -1);
            double slope = (temps[currentSensorIndex] - temps[previousSensor]) / spotDistanceInM;
            return slope;
        }
    }
}
