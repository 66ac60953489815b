/*
 * Computes one result entry per segment from a project's temperature rows. Analyse first finds
 * paver stops from time gaps across the rows of all segments and flags the project's own rows that
 * lie in a stop zone. Then, for each segment, it takes a cloned copy and feeds the unflagged rows
 * into a TsvBinManager, reading the semivariogram index from its last bin. It also computes the
 * deviation and the min, max and mean of the single temperatures, and combines deviation and index
 * into a segregation index. TsvBinManager's calls must run in the order Fill,
 * CalculateSemiVariograms, CalculateSemiVariogramSlopes.
 */
using TELVORIX.PaveIR.TsiAlgorithm.Model;
using System;
using System.Collections.Generic;

namespace TELVORIX.PaveIR.TsiAlgorithm
{
    /// <summary>
    /// Thermal Semi-Variogram Analyser (also TSVAnalyser)
    /// 
    /// TTT = Thermal Tuning Technology
    /// 
    /// Copied from: Thermal Semivariogram: A Paving Process Feedback Control Mechanism    
    /// </summary>
    public class ThermalSemivariogramAnalyser
    {
        private readonly TsiAnalyserSettings _settings;
        private readonly SegmentTemperatureQuantileFilter _quantileFilter;

        public ThermalSemivariogramAnalyser()
           : this(new TsiAnalyserSettings())
        {
        }

        public ThermalSemivariogramAnalyser(TsiAnalyserSettings settings)
        {
            _settings = settings;
            _quantileFilter = new SegmentTemperatureQuantileFilter(settings);
        }

        /// <summary>
        /// Changes the project passed in, because every row's IsInPaverStop flag is rewritten when
        /// IgnoreDataWithinPaverstops is on. The markers are returned in the result even when that
        /// setting is off.
        /// </summary>
        public TsiAnalysisResult Analyse(TsiProject project)
        {
            var paverStops = ExtractPaverStops(project);

            // Must run before the per-segment loop, because the filter clones rows together with
            // their IsInPaverStop flag and the analysis skips flagged rows.
            MarkRowsCoveredByPaverStop(project, paverStops);

            var resultBuilder = new TsiAnalysisResult.ResultBuilder();
            foreach (var segment in project.Segments)
            {
                // Works on the copy that the filter returns, which carries over the segment's
                // start distance, its length and each row's flag.
                var quantileFilteredSegment = _quantileFilter.Filter(segment, project.UsedSensors);

                var entry = AnalyseSegment(quantileFilteredSegment, project.UsedSensors);

                resultBuilder.AddSegmentEntry(entry);
            }

            resultBuilder.AddPaverStops(paverStops);

            return resultBuilder.CreateResult();
        }

        /// <summary>
        /// Rows in a paver stop are left out of both the bin pairs and the list of single
        /// temperatures. Spots below MinTemperature are left out of both as well, so SampleSize
        /// counts only the spots that remain.
        /// </summary>
        private TsiAnalysisResultEntry AnalyseSegment(TsiSegment segment, bool[] usedSensors)
        {
            var binManager = new TsvBinManager(_settings);

            foreach (var row in segment.Rows)
            {
                if (row.IsInPaverStop)
                {
                    continue;
                }

                binManager.Fill(row, usedSensors);
            }


            // Order matters here: the slopes read each bin's Value, and only
            // CalculateSemiVariograms sets it.
            binManager.CalculateSemiVariograms();
            binManager.CalculateSemiVariogramSlopes();

            var allTemperatures = ExtractAllSingleTemperatures(segment, usedSensors);

            const double factorToScaleResultTowardsTelvorixSolution = 100.0;

            // LastBin.SlopeSum holds the sum of the negative slopes, so negating it gives a
            // non-negative index rounded to two decimals. A sum of -4.567 becomes 4.57.
            var tsv = System.Math.Round(-binManager.LastBin.SlopeSum * factorToScaleResultTowardsTelvorixSolution) / factorToScaleResultTowardsTelvorixSolution;

            var stdDev = Extensions.StdDev(allTemperatures);

            var segIndex = CalculateThermalSegregationIndex(stdDev, tsv);

            // TSVIndex is capped at 100, while its category uses the uncapped value. With the
            // default range (10, 25), a tsv of 12 is Moderate.
            var entry = new TsiAnalysisResultEntry
            {
                Location = segment.StartDistance,
                Length = segment.Length,
                TSVIndex = System.Math.Min(tsv, 100), //TELVORIX bounds TSV to 100
                TSVIndexCategory = GetCategory(_settings.TsvIndexSeverity, tsv),
                StandardDeviation = stdDev,
                StandardDeviationCategory = GetCategory(_settings.StdDevSeverity, stdDev),
                ThermalSegregationIndex = segIndex,
                ThermalSegregationCategory = GetCategory(_settings.ThermalSegregationIndexSeverity, segIndex)
            };

            CalculateMinMaxAvg(entry, allTemperatures);

            return entry;
        }

        /// <summary>
        /// Fills SampleSize, Min, Max and Mean in one pass over the list. An empty list gives all
        /// zeros instead of the MaxValue and MinValue seeds.
        /// </summary>
        private void CalculateMinMaxAvg(TsiAnalysisResultEntry entry, List<double> allTemperatures)
        {
            entry.SampleSize = (uint)allTemperatures.Count;
            if (allTemperatures.Count == 0)
            {
                entry.Min = 0;
                entry.Max = 0;
                entry.Mean = 0;
                return;
            }

            double min = Double.MaxValue;
            double max = Double.MinValue;
            double sum = 0;
            foreach (var temp in allTemperatures)
            {
                min = System.Math.Min(min, temp);
                max = System.Math.Max(max, temp);
                sum += temp;
            }
            entry.Min = min;
            entry.Max = max;
            entry.Mean = sum / allTemperatures.Count;
        }

        /// <summary>
        /// Joins the rows of all segments in project order, so the gap between the last row of one
        /// segment and the first row of the next also counts. A stop is recorded only when the time
        /// between two consecutive rows is longer than PaverStopDuration, and a gap exactly equal
        /// to it is skipped. The marker sits at the later row's distance. With the defaults, a 90 s
        /// gap ending at distance 100 gives a zone from 99.3904 to 102.4384.
        /// </summary>
        private List<PaverStopMarker> ExtractPaverStops(TsiProject project)
        {
            var rows = new List<TsiDataRow>();

            foreach (var segment in project.Segments)
            {
                rows.AddRange(segment.Rows);
            }

            var duration = _settings.PaverStopDuration;
            var distanceBefore = _settings.DistanceIgnoredBeforePaverStop;
            var distanceAfter = _settings.DistanceIgnoredAfterPaverStop;
            var paverStops = new List<PaverStopMarker>();

            for (var i = 1; i < rows.Count; i++)
            {
                var current = rows[i];
                var before = rows[i - 1];

                // Time that passed between the two rows; it becomes the marker's Duration.
                TimeSpan distance = (current.TimeStamp - before.TimeStamp);

                if (distance <= duration)
                {
                    continue;
                }

                paverStops.Add(new PaverStopMarker(distance, current.Distance, current.Distance - distanceBefore, current.Distance + distanceAfter));
            }

            return paverStops;
        }

        /// <summary>
        /// Each row is first reset to false, so flags from an earlier call do not remain. It is
        /// then set when any marker's zone contains its distance, with both ends included, and the
        /// first match is enough. When the setting is off, the flags are left as they are.
        /// </summary>
        private void MarkRowsCoveredByPaverStop(TsiProject project, List<PaverStopMarker> paverStops)
        {
            if (!_settings.IgnoreDataWithinPaverstops)
            {
                return;
            }

            foreach (var segment in project.Segments)
            {
                foreach (var row in segment.Rows)
                {
                    row.IsInPaverStop = false;
                    foreach (var paverStop in paverStops)
                    {
                        if (!paverStop.IsContained(row.Distance))
                        {
                            continue;
                        }
                        row.IsInPaverStop = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The thresholds are inclusive. With StdDevSeverity (2.5, 5), a deviation of 2.5 is
        /// Moderate and a deviation of 5 is Severe.
        /// </summary>
        private SegregationCategory GetCategory(SeverityRange range, double value)
        {
            return value >= range.SevereStart
                       ? SegregationCategory.Severe
                       : (value >= range.ModerateStart ? SegregationCategory.Moderate : SegregationCategory.Low);
        }

        /// <summary>
        /// describes mix homogeneity
        /// a higher value is worse
        /// </summary>
        /// <param name="stdDev"></param>
        /// <param name="tsv"></param>
        /// <returns></returns>
        private double CalculateThermalSegregationIndex(double stdDev, double tsv)
        {
            // Each part is weighted by its share of StdDevContributionPercentage and scaled by the
            // severe threshold of its own measure. With the defaults, stdDev 2.5 and tsv 10 give
            // 50*2.5/5 = 25 and 50*10/25 = 20, so the result is 0.77*45 = 34.65. The result is
            // capped at 100.
            var ti_std = _settings.StdDevContributionPercentage * stdDev / _settings.StdDevSeverity.SevereStart;
            var ti_tsv = (100.0 - _settings.StdDevContributionPercentage) * tsv / _settings.TsvIndexSeverity.SevereStart;
            return System.Math.Min(0.77 * (ti_std + ti_tsv), 100);
        }

        /// <summary>
        /// The TSV does not relate every single spot to another one
        /// 
        /// So, we need to extract all single Temperatures which are
        /// in the segment and calculate the standard deviation based on them
        /// </summary>
        /// <returns></returns>
        private List<double> ExtractAllSingleTemperatures(TsiSegment segment, bool[] usedSensors)
        {
            // Indexes each row by the project's sensor array. This relies on every row having the
            // project's spot count, which AddSegment and AddRow enforce.
            var temps = new List<double>();
            foreach (var row in segment.Rows)
            {
                if (row.IsInPaverStop)
                {
                    continue;
                }

                for (var i = 0; i < usedSensors.Length; i++)
                {
                    if (!usedSensors[i])
                    {
                        continue;
                    }

                    if (!row.IsSpotUsed[i])
                    {
                        continue;
                    }

                    // Uses the same MinTemperature cutoff as TsvBinManager.Fill, so the deviation
                    // and the index work on spots with the same temperature limit.
                    if (row.Spots[i] < _settings.MinTemperature)
                        continue;

                    temps.Add(row.Spots[i]);
                }
            }

            return temps;
        }
    }

    /// <summary>
    /// the basic MovingAverageStatisticFrequency algorithm is copied from the TELVORIX Solution:
    /// basename: Thermal Semivariogram-- A Paving Process Feedback Control Mechanism
    /// </summary>
    class TsvBinManager
    {
        /// <summary>
        /// Bins are indexed by spot-index distance from 1 to MAX_BINS. Slot 0 stays null, which is
        /// why CalculateSemiVariograms skips nulls. The last bin also serves as the accumulator for
        /// the slope sum.
        /// </summary>
        private const int MAX_BINS = 8;
        private readonly TsiAnalyserSettings _settings;
        private readonly TsvBin[] _bins = new TsvBin[MAX_BINS + 1];
        private readonly TsvBin _lastBin;
        public TsvBin LastBin
        {
            get { return _lastBin; }
        }

        public TsvBinManager(TsiAnalyserSettings settings)
        {
            _settings = settings;
            for (var i = 1; i <= MAX_BINS; i++)
            {
                _bins[i] = new TsvBin();
            }

            _lastBin = _bins[MAX_BINS];
        }

        public void Fill(TsiDataRow row, bool[] usedSensors)
        {
            //Compare all temperatures in a row in ascending order
            //Every temperature in that row is compared with a higher indexed temperature
            //The distance between them is calculated by the spot-index difference
            //So if the current temperature is at spot-index 3, 
            //the first iteration compares it to temperature at spot-index 4
            //The max difference in spotindex is 8
            for (var i = 0; i < usedSensors.Length - 1; i++)
            {
                // Disabled sensors and spots that were read as NaN are never paired.
                if (!usedSensors[i] || !row.IsSpotUsed[i])
                {
                    continue;
                }

                for (var j = i + 1; j < usedSensors.Length; j++)
                {
                    if (!usedSensors[j] || !row.IsSpotUsed[j])
                    {
                        continue;
                    }

                    var diff = j - i;
                    if (diff > MAX_BINS)
                    {
                        continue;
                    }
                    // Written as a negated comparison so that a NaN temperature is excluded as
                    // well. A pair counts only when both spots reach MinTemperature.
                    if (!(row.Spots[j] >= _settings.MinTemperature))
                    {
                        continue;
                    }
                    if (!(row.Spots[i] >= _settings.MinTemperature))
                    {
                        continue;
                    }
                    // Adds to the bin for this spot distance, so spots 3 and 5 go to bin 2.
                    _bins[diff].FillBin(row.Spots[j], row.Spots[i]);
                }
            }
        }

        public void CalculateSemiVariograms()
        {
            foreach (var bin in _bins)
            {
                if (bin == null)
                {
                    continue;
                }
                bin.CalculateSemiVariogram();
            }
        }

        /// <summary>
        /// The slope from bin i to bin i+1 is the difference of their Values divided by
        /// SensorDistance. Bin values 4 then 3 with 0.25 m give -4. Only negative slopes are added
        /// to the last bin. Its own SlopeSum is never overwritten because i stops before MAX_BINS,
        /// so each call adds to it again and the method should run once per manager.
        /// </summary>
        public void CalculateSemiVariogramSlopes()
        {
            for (var i = 1; i < MAX_BINS; i++)
            {
                _bins[i].SlopeSum = (_bins[i + 1].Value - _bins[i].Value) / _settings.SensorDistance;
                if (_bins[i].SlopeSum < 0)
                {
                    //a larger SlopeSum indicatess a larger temperature difference
                    _lastBin.SlopeSum += _bins[i].SlopeSum;
                }
            }
        }
    }

    class TsvBin
    {
        public int Count { get; private set; }

        public double Sum { get; private set; }

        public double Value { get; private set; }

        public double SlopeSum { get; set; }

        public TsvBin()
        {
            Count = 0;
            Sum = 0.0;
            Value = 0.0;
            SlopeSum = 0.0;
        }

        /// <summary>
        /// Only the squared difference is kept, so the order of the arguments does not matter; 100
        /// and 104 add 16.
        /// </summary>
        public void FillBin(double temp1, double temp2)
        {
            Count++;
            var val = ((temp2 - temp1) * (temp2 - temp1));
            Sum += val;
        }

        /// <summary>
        /// The value is half the mean squared difference: two pairs adding 16 each give 32 / (2*2)
        /// = 8. A bin with no pairs keeps Value 0, and that zero then enters the slopes.
        /// </summary>
        public void CalculateSemiVariogram()
        {
            if (Count == 0)
            {
                return;
            }
            Value = Sum / (2 * Count);
        }
    }
}
