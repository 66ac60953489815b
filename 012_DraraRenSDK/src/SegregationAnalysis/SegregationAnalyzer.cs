/*
 * Splits a thermal profile into fixed-length segments along the road and rates each segment's
 * segregation by the spread between its hottest and coldest usable spots. Rows arrive either one
 * at a time through AddThermalRow, which initializes lazily from the project settings and cuts a
 * segment once a row passes the segment end, or all together through AnalyseCompleteProfile. In
 * both paths the cold-bar and cold-edge filters first mark ignored spots in a FilterMask, and the
 * mask's segment list is kept index-aligned with the results. AnalyseProfile then drops rows in
 * paver-stop zones, sensors that are seldom on the mat and the outer sensors, trims the coldest 1%
 * and hottest 1.5% of spots, and checks the remaining differential against the moderate and severe
 * thresholds. The streaming path re-analyses a window of recent segments each time a new segment
 * is cut and replaces their stored results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NLog;
using SerTypes;

namespace DraraRen.SDK.SegregationAnalysis
{
    /* 

     This class is used for analysing the segregation of a given TX244 profile

     The result of the analysis is in the Results property
     Usage:
     var analyzer = new SegregationAnalyzer();

     // in a loop; the analyzer initializes itself with the first row
     foreach (SerTypes.ThermalRow row in rows) {
        if(analyzer.AddThermalRow(row, ...)) {
          // every completed segment is analysed and stored in analyzer.Results
        }    
     }  

     You can also analyse a complete profile
     var analyzer = new SegregationAnalyzer();
     var results = analyzer.AnalyseCompleteProfile(rows, ...);

     */

    public class SegregationAnalyzer
    {
        /// <summary>
        /// Fractions of the analysed spots trimmed from each end after sorting by temperature; with
        /// 1000 spots, the 10 coldest and the 15 hottest are removed.
        /// </summary>
        public const double ColdestIgnoredPercentage = 0.01;
        public const double HottestIgnoredPercentage = 0.015;
        /// <summary>
        /// Limits on the differential, in the tenths-of-a-degree units of SegregationResult: above
        /// 139 is moderate and above 278 is severe. These fields are static and writable, so a
        /// change applies to every analyzer.
        /// </summary>
        public static int SegmentModerateSegregationThreshold = 139;
        public static int SegmentSevereSegregationThreshold = 278;

        public static int PaverStopThreshold = 60;
        public static double    IgnoreBeforePaverStop = 61d;  // start ignore from this much meters before paver stop
        /// <summary>
        /// 61 + 183 = 244. Both values are truncated to int when GetSensorsOnAndOffMat passes them
        /// to PaverStopDetector.
        /// </summary>
        public static double    IgnoreAfterPaverStop = 61d + 183;   // stop ignore this much meters after paver stop


        /// <summary>
        /// Fractions of a segment's usable rows. Sensor 0's usable-row count sets
        /// SensorMinSpotsOnMat and SensorMaxSpotsOffMat for all sensors; for example, 200 rows give
        /// 6 and 4.
        /// </summary>
        public const double SensorMinSpotsOnMatPercentage = 0.03;  //3%
        public const double SensorMaxSpotsOffMatPercentage = 0.02;  //2%

        /// <summary>
        /// AddThermalRow writes segment analysis failures to this logger instead of rethrowing
        /// them.
        /// </summary>
        Logger m_Logger = LogManager.GetLogger("QA_Tex244f");
        // the resulting segregation of single runs
        List<SegregationResult> m_Results;

        /// <summary>
        /// Both filters persist across calls, and InitEvaluation uses the larger of their
        /// Parameters.CandidateCount values to size the segment window.
        /// </summary>
        readonly ColdBarFilter m_ColdBarFilter = new ColdBarFilter();
        readonly ColdEdgeFilter m_ColdEdgeFilter = new ColdEdgeFilter();

        #region Ignore spots left and right on the mat
        /// <summary>
        /// specifies how far off the mat this will go past sensor[0] and sensor[max]
        /// to find a joint.
        /// 
        /// Default = 2 sensors
        /// </summary>
        public int ProfileMargin = 2;
        #endregion

        #region private members

        /// <summary>
        /// Copied into each segment's autoLeftJoint and autoRightJoint. InitEvaluation sets it back
        /// to true unless a sensor is configured off the mat, which overrides any earlier AutoJoint
        /// assignment.
        /// </summary>
        private bool m_AutoJoint;
        private int m_ProfileBeginningLocation_cm;
        /// <summary>
        /// Segment length in row-distance units, taken from SegmentLength; the streaming loop moves
        /// the segment bounds forward by this amount.
        /// </summary>
        private int m_ProfileLength_cm;
        private int m_RowSpace_cm;
        private int m_SegmentEnd_cm;
        private int m_SegmentBeginningLocation_cm;
        private int m_NextExpectedSegmentDistance_cm;
        /// <summary>
        /// Rows collected since the last segment boundary; a fresh list replaces it after each
        /// segment is cut.
        /// </summary>
        private List<SerTypes.ThermalRow> m_RasteredRows;
        private ThermalProfileSegment m_Segment;
        /// <summary>
        /// Sliding window of the newest segments, at most m_SegmentsToKeep long, passed to the
        /// filters and re-analysed together.
        /// </summary>
        private Queue<ThermalProfileSegment> m_LastSegments;
        private LinearFunction m_TempUseThresholdFunction;

        /// <summary>
        /// Holds one FilterMaskSegment per segment in arrival order, so mask segment i belongs to
        /// the same segment as Results[i].
        /// </summary>
        private FilterMask m_FilterMask;
        private int m_SegmentsToKeep;
        /// <summary>
        /// Stays false until InitEvaluation runs with non-null settings; Reset clears it so the
        /// next AddThermalRow starts over.
        /// </summary>
        private bool m_IsInitialized;
        #endregion

        #region public members

        #region Statistics

        /// <summary>
        /// Running totals for the streaming path only; AnalyseCompleteProfile leaves them alone and
        /// Reset sets them to zero.
        /// </summary>
        public int NumberOfProfiles;
        public int NumberSevere;
        public int NumberModerate;
        #endregion


        /// <summary>
        /// The Results of the evaluation
        /// </summary>
        public List<SegregationResult> Results { get { return m_Results; } set { m_Results = value; } }

        public ColdBarFilter ColdBarFilter { get { return m_ColdBarFilter;} }

        public ColdEdgeFilter ColdEdgeFilter { get { return m_ColdEdgeFilter;} }


        #endregion


        /// <summary>
        /// The use-threshold function is a linear regression through five (maximum, threshold)
        /// pairs in whole units; CalculateTempUseThreshold multiplies spot values by 0.1 before
        /// calling F and by 10 after.
        /// </summary>
        public SegregationAnalyzer()
        {
            m_Results = new List<SegregationResult>(32);
            m_TempUseThresholdFunction = new LinearFunction();
            m_TempUseThresholdFunction.InitFromRegression(new double[] {177, 160, 149, 138, 127},
                                                          new double[] {107, 93, 82, 82, 71});
        }

        /// <summary>
        /// if set, the outer sensors are moved in by ProfileMargin sensors when they are off the mat
        /// </summary>
        public bool AutoJoint
        {
            get { return m_AutoJoint; }
            set
            {
                m_AutoJoint = value;
            }
        }

        /// <summary>
        /// Clears only the initialized flag and the statistics. Results keeps its entries until the
        /// next AddThermalRow reinitializes and replaces the list.
        /// </summary>
        public void Reset()
        {
            m_IsInitialized = false;
            NumberOfProfiles = 0;
            NumberSevere = 0;
            NumberModerate = 0;
        }

        /// <summary>
        /// Use this function to add new rows as they come. This function will throw away the
        /// row without evaluating it if the project settings argument is NULL
        /// </summary>
        /// <param name="row"></param>
        /// <returns>true if no error and the row was processed, else false</returns>
        public bool AddThermalRow(SerTypes.ThermalRow row, ProjectSettings projectSettings, PaverStop[] paverStops, int startDistanceCM, decimal startDistance)
        {
            // lazy evalutation
            if (!m_IsInitialized)
            {
                // When projectSettings is null, InitEvaluation leaves the flag false, so the row
                // is dropped and false is returned; each later call tries again.
                InitEvaluation(projectSettings, startDistanceCM);
                if (!m_IsInitialized)
                {
                    return false;
                }
            }
           
            // The row is added before the boundary check, so the row that crosses the end belongs
            // to the segment being closed. If one row jumps past several boundaries, the loop runs
            // again with an empty list and cuts a segment with no rows, for which AnalyseProfile
            // returns an unevaluated result.
            m_RasteredRows.Add(row);
            bool processed = true;

            // enough rows to calculate a segment ?
            while (row.Distance > m_SegmentEnd_cm
                // Do not go on analysing unless the new round of segment is started only after a complete round is finished
                // As such, we do not need the following check, but just to be safe and make sure, in case the the SEGmentEND is calculated wrongly somewhere.
                && (m_SegmentBeginningLocation_cm + m_ProfileLength_cm) <= m_SegmentEnd_cm) 
            {
                // The segment takes a copy of the collected rows, and the filter mask gets a
                // matching segment sized by the row count.
                m_Segment = new ThermalProfileSegment(m_RasteredRows.ToArray());
                m_FilterMask.AddSegment(m_Segment.Rows.Count);

                SegregationResult result = null;
                try
                {
                    m_LastSegments.Enqueue(m_Segment);

                    // Keeps the window at m_SegmentsToKeep; with 3 kept, the fourth segment pushes
                    // out the first.
                    if (m_LastSegments.Count > m_SegmentsToKeep)
                    {
                        m_LastSegments.Dequeue();
                    }

                    ThermalProfileSegment[] lastSegments = m_LastSegments.ToArray();

                    m_ColdBarFilter.FindIgnoredSpotsOnLastSegments(m_FilterMask, lastSegments,
                                                                  projectSettings.SpotSpace);

                    m_ColdEdgeFilter.FindIgnoredSpotsOnLastSegments(m_FilterMask, lastSegments,
                                                                  projectSettings.SpotSpace);

                    // Mask index of the oldest segment in the window. The window holds the newest
                    // segments, so with 7 mask segments and a window of 3, indices 4, 5 and 6 are
                    // re-analysed.
                    int candidateStartI = m_FilterMask.Segments.Count - lastSegments.Length + 0;

                    for (int i = 0; i < lastSegments.Length; ++i)
                    {
                        result = AnalyseProfile(lastSegments[i].Rows.ToArray(), projectSettings, paverStops, startDistance, m_FilterMask.Segments[candidateStartI + i]);
                        // Re-analysed segments overwrite their earlier entry, and only the newest
                        // is appended, which keeps Results[i] paired with mask segment i.
                        if (candidateStartI + i < m_Results.Count)
                        {
                            m_Results[candidateStartI + i] = result;
                        }
                        else
                        {
                            m_Results.Add(result);
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_Logger.Error("Segregation analysis of segment could not be completed: " + ex);
                    // A failure marks the call as not processed, but the segment bounds below
                    // still move forward, so these rows are not retried.
                    processed = false;
                    result = null;
                    // Keep Results indices aligned with the filter mask segments.
                    while (m_Results.Count < m_FilterMask.Segments.Count)
                    {
                        m_Results.Add(new SegregationResult());
                    }
                }
                // result holds the newest segment's analysis, so each segment is counted once,
                // when it is first cut, even if a later re-analysis changes its Results entry.
                if (result != null)
                {
                    if (result.IsEvaluated)
                    {
                        NumberOfProfiles++;
                    }
                    // The thresholds make severe and moderate exclusive, so a segment adds to at
                    // most one of the two counts.
                    if (result.IsSevereSegregation)
                    {
                        NumberSevere++;
                    }
                    else if (result.IsModerateSegregation)
                    {
                        NumberModerate++;
                    }
                }
                
                m_Segment = null;
                m_RasteredRows = new List<ThermalRow>(512);
                // The next segment starts where this one ended. Boundaries are crossed by
                // distance, not row count, so segments can hold different numbers of rows.
                m_SegmentBeginningLocation_cm = m_SegmentEnd_cm;
                m_SegmentEnd_cm += m_ProfileLength_cm;
            }

            return processed;
        }

        /// <summary>
        /// This function analyses a complete profile and returns the SegregationResults
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="projectSettings"></param>
        /// <returns></returns>
        public SegregationResult[] AnalyseCompleteProfile(ThermalRow[] profile, ProjectSettings projectSettings, PaverStop[] paverStops)
        {
            // An empty profile throws when SplitProfileIntoSegments reads profile[0]. This path
            // needs no initialization, but it replaces m_FilterMask, which the streaming path also
            // uses.
            List<ThermalRow[]> segments = SplitProfileIntoSegments(profile, projectSettings);
            var results = new List<SegregationResult>();

            // create a filter mask to filter out ir spot failures

            m_FilterMask = new FilterMask(projectSettings.NumberOfSensors);

            foreach (ThermalRow[] segment in segments)
            {
                m_FilterMask.AddSegment(segment.Length);
            }

            // The filters see the whole profile at once and mark the mask segments created just
            // above, one for each split segment.
            m_ColdBarFilter.FindIgnoredSpotsOnCompleteProfile(m_FilterMask, profile, projectSettings.SpotSpace);

            m_ColdEdgeFilter.FindIgnoredSpotsOnCompleteProfile(m_FilterMask, profile, projectSettings.SpotSpace);
            // Dividing by 100 puts the start in the same units as SegmentLength/100 in
            // AnalyseProfile, so the first segment gets index 0.
            var startDistance = profile[0].Distance / 100m;

            foreach (var segment in segments.ToArray())
            {
                // IndexOf matches by reference, and each array is a distinct instance, so the
                // result equals the loop position.
                var candidateI = segments.IndexOf(segment);
                
                SegregationResult result = AnalyseProfile(segment, projectSettings, paverStops, startDistance, m_FilterMask.Segments[candidateI]);

                results.Add(result);
            }
            return results.ToArray();
        }

        /// <summary>
        /// Cuts a segment where a row's distance first exceeds start + k × SegmentLength, and the
        /// crossing row opens the next segment. With start 0 and length 1000, rows up to 1000 form
        /// segment 0 and a row at 1010 starts segment 1. Each row moves the boundary forward by
        /// only one length, so after a gap the following segments are short until the boundary
        /// catches up.
        /// </summary>
        public List<ThermalRow[]> SplitProfileIntoSegments(ThermalRow[] profile, ProjectSettings projectSettings)
        {
            var profileStart = profile[0].Distance;
            var nextSegmentStartDistance = profileStart + projectSettings.SegmentLength;

            var segments = new List<ThermalRow[]>();

            var segment = new List<ThermalRow>();

            foreach (var row in profile)
            {
                if (row.Distance > nextSegmentStartDistance)
                {
                    segments.Add(segment.ToArray());

                    segment = new List<ThermalRow>();
                    nextSegmentStartDistance += projectSettings.SegmentLength;
                }
                segment.Add(row);
            }
            if (segment.Count > 0)
            {
                segments.Add(segment.ToArray());
            }
            return segments;
        }

        #region private helper methods

        /// <summary>
        /// The main routine
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="projectSettings"></param>
        /// <param name="paverStops"></param>
        /// <param name="startDistance"></param>
        /// <param name="filterMaskSegment"></param>
        /// <returns></returns>
        public SegregationResult AnalyseProfile(ThermalRow[] segment, ProjectSettings projectSettings, PaverStop[] paverStops, decimal startDistance, FilterMaskSegment filterMaskSegment)
        {
            var result = new SegregationResult();
            result.IsEvaluated = false;
            #region [Validation]
            if (segment == null || segment.Length == 0)
            {
                return result;
            }
            #endregion //validation
            // Index from distance: a first row at 2550 with start 0 and SegmentLength 1000 gives
            // (25.5 − 0) / 10 = 2.55, truncated to 2, so BeginningLocation is 20.
            result.SegmentIndex = (int)((segment[0].Distance/100d - (double)startDistance) / (projectSettings.SegmentLength / 100d));
            result.BeginningLocation = result.SegmentIndex*(projectSettings.SegmentLength/100d);
            result.SegmentLength = projectSettings.SegmentLength/100d;
            result.FirstRow = segment[0];
            result.LastRow = segment[segment.Length-1];
            var analysisVariables = new AnalysisVariables();
            result.AnalysisVariables = analysisVariables;
            // Spots below this threshold count as off the mat and are never analysed.
            var tempUseThreshold = CalculateTempUseThreshold(segment);
            result.AnalysisVariables.tempUseThreshold = tempUseThreshold;

            // Sentinel values that stay unchanged when the segment is rejected before trimming.
            result.MinTemperature = 10000;
            result.MaxTemperature = -400;

            // Starts all false; GetSensorsOnAndOffMat sets rows outside paver-stop zones to true.
            analysisVariables.sampleRowUsed = new BitArray(segment.Length, false);
            analysisVariables.sensorUsed = GetUsedSensors(projectSettings);
            analysisVariables.autoLeftJoint = m_AutoJoint;
            analysisVariables.autoRightJoint = m_AutoJoint;
            analysisVariables.profileCounts = GetSensorsOnAndOffMat(segment, paverStops, ref analysisVariables.sensorUsed,
                                                                    ref analysisVariables.sampleRowUsed, tempUseThreshold);

            // Each usable row adds one to sensor 0's on or off count, so a zero sum means every
            // row lies in a paver-stop zone.
            if (analysisVariables.profileCounts.OnMat[0] + analysisVariables.profileCounts.OffMat[0] == 0)
            {
                result.CoveredByPaverStops = true;
                return result;
            }

            // Sensors on the mat in fewer than 3% of usable rows are dropped; with 200 rows, that
            // means fewer than 6.
            for (int sensor = 0; sensor < analysisVariables.sensorUsed.Length; sensor++)
            {
                if (analysisVariables.profileCounts.OnMat[sensor] < analysisVariables.profileCounts.SensorMinSpotsOnMat)
                {
                    analysisVariables.sensorUsed[sensor] = false;
                }
            }

            // With auto joint on, the range moves in by ProfileMargin at an edge that is off the
            // mat. It can end with start greater than end, and then the loop below finds nothing.
            analysisVariables.outerLeftStart = GetOuterLeftFirstSensor(analysisVariables);
            analysisVariables.outerRightEnd = GetOuterRightEndSensor(analysisVariables);


            bool usedSensorFound = false;
            for (int i = analysisVariables.outerLeftStart; i <= analysisVariables.outerRightEnd; i++)
            {
                if (analysisVariables.sensorUsed[i])
                {
                    usedSensorFound = true;
                    break;
                }
            }
            if (!usedSensorFound)
            {
                result.NoSensorsToAnalyse = true;
                return result;
            }

            // Collected in row-then-sensor order, which ExtractHotLocations uses to group
            // neighbouring rows before the list is re-sorted by temperature.
            List<ThermalSpot> analysedSpots = GetAnalysedSpots(segment, filterMaskSegment, analysisVariables, tempUseThreshold);
            result.HotLocations = ExtractHotLocations(analysedSpots);
            analysedSpots.Sort(new SampleSpotTemperatureComparer());

            // The counts truncate, so no cold spot is trimmed under 100 spots and no hot spot
            // under 67.
            analysisVariables.coldestCount = (int)(ColdestIgnoredPercentage*analysedSpots.Count);
            analysisVariables.hottestCount = (int)(HottestIgnoredPercentage * analysedSpots.Count);

            // Rejects segments where trimming would leave nothing, which includes an empty spot
            // list; past this check at least one spot remains for the Max and Min reads.
            if (analysisVariables.coldestCount + analysisVariables.hottestCount >= analysedSpots.Count)
            {
                result.NoSensorsToAnalyse = true;
                return result;
            }

            analysedSpots.RemoveRange(0, analysisVariables.coldestCount);

            analysedSpots.RemoveRange(analysedSpots.Count - analysisVariables.hottestCount, analysisVariables.hottestCount);

            result.MaxTemperature = analysedSpots[analysedSpots.Count - 1].Temperature;
            result.MinTemperature = analysedSpots[0].Temperature;

            // Max is at least Min after sorting, so the difference fits in a ushort. For example,
            // 1650 − 1380 = 270 is moderate: over 139 and not over 278.
            result.TemperatureDifferential = (ushort) (result.MaxTemperature - result.MinTemperature);
            result.NumberOfSpotsAnalysed = analysedSpots.Count;
            result.IsModerateSegregation = result.TemperatureDifferential > SegmentModerateSegregationThreshold &&
                                           result.TemperatureDifferential <= SegmentSevereSegregationThreshold;
            result.IsSevereSegregation = result.TemperatureDifferential > SegmentSevereSegregationThreshold;
            result.IsEvaluated = true;
            // The stored list is the trimmed one, sorted by temperature.
            result.AnalysedSpots = analysedSpots;
            return result;
        }

        /// <summary>
        /// If the segment maximum is below 900, or there are no spots at all, the threshold is 900.
        /// Otherwise it is F(max × 0.1) × 10, truncated; a maximum of 1600 gives F(160) × 10.
        /// </summary>
        public short CalculateTempUseThreshold(ThermalRow[] segment)
        {
            short tempUseThreshold = 0;
            short maxTemp = -400;

            for (int i = 0; i < segment.Length; i++)
            {
                for (int j = 0; j < segment[i].Spots.Length; j++)
                {
                    maxTemp = Math.Max(maxTemp, segment[i].Spots[j]);
                }
            }
            if (maxTemp < 900)
            {
                tempUseThreshold = 900;
            }
            else
            {
                tempUseThreshold = (short)(m_TempUseThresholdFunction.F((float)(maxTemp * 0.1)) * 10);
            }

            return tempUseThreshold;
        }

        /// <summary>
        /// Starts with every sensor in use and clears each one flagged true in SensorsOffMat; a
        /// shorter or null array leaves the remaining sensors in use.
        /// </summary>
        public BitArray GetUsedSensors(ProjectSettings projSettings)
        {
            BitArray sensorUsed = new BitArray(projSettings.NumberOfSensors, true);

            if (projSettings.SensorsOffMat != null)
            {
                for (int i = 0; i < sensorUsed.Length; i++)
                {
                    if(projSettings.SensorsOffMat.Length > i)
                    {
                        sensorUsed[i] = !projSettings.SensorsOffMat[i];
                    }
                }
            }

            return sensorUsed;
        }

        /// <summary>
        /// Find sensors far off the mat
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="paverStops"></param>
        /// <param name="sensorUsed"></param>
        /// <param name="sampleRowUsed"></param>
        /// <param name="tempUseThreshold"></param>
        /// <returns></returns>
        public ProfileCounts GetSensorsOnAndOffMat(ThermalRow[] segment, PaverStop[] paverStops, ref BitArray sensorUsed,
                                                       ref BitArray sampleRowUsed, short tempUseThreshold)
        {
            // Counts cover only rows outside paver-stop zones. Each such row adds every spot to
            // its sensor's OffMat or OnMat count, and a spot equal to the threshold counts as on
            // the mat.
            ProfileCounts profileCounts = new ProfileCounts(sensorUsed.Count);
            var paverStopDetector = new PaverStopDetector(paverStops, (int)IgnoreBeforePaverStop, (int)IgnoreAfterPaverStop);

            for (int sampleRow = 0; sampleRow < segment.Length; sampleRow++)
            {
                if (!paverStopDetector.IsDistanceInPaverStop(segment[sampleRow].Distance))
                {
                    sampleRowUsed[sampleRow] = true;

                    for (int sensorIndex = 0; sensorIndex < segment[sampleRow].Spots.Length; sensorIndex++)
                    {
                        if (segment[sampleRow].Spots[sensorIndex] < tempUseThreshold)
                        {
                            profileCounts.OffMat[sensorIndex]++;
                        }
                        else
                        {
                            profileCounts.OnMat[sensorIndex]++;
                        }
                    }
                }
            }
            // Both limits scale with sensor 0's usable-row count; 150 rows give 4 and 3.
            profileCounts.SensorMinSpotsOnMat = (int)(SensorMinSpotsOnMatPercentage*(profileCounts.OnMat[0] + profileCounts.OffMat[0]));
            profileCounts.SensorMaxSpotsOffMat = (int)(SensorMaxSpotsOffMatPercentage * (profileCounts.OnMat[0] + profileCounts.OffMat[0]));
            return profileCounts;
        }

    
        /// <summary>
        /// Finds the first used sensor. ProfileMargin is added only when auto joint is on and
        /// either earlier sensors were dropped or sensor 0 is off the mat more often than allowed;
        /// first used sensor 1 with margin 2 gives 3. With no used sensor, the result is the sensor
        /// count, plus the margin if it applies.
        /// </summary>
        public int GetOuterLeftFirstSensor(AnalysisVariables analysisVariables)
        {
             // from left, look for first sensor used
            int outerLeftFirstSensor = 0;
            for (outerLeftFirstSensor = 0; outerLeftFirstSensor < analysisVariables.sensorUsed.Length; outerLeftFirstSensor++)
            {
                if (analysisVariables.sensorUsed[outerLeftFirstSensor])
                    break;
            }
            // auto corrected sensor? .. move to the right
            if (outerLeftFirstSensor != 0 || analysisVariables.profileCounts.OffMat[0] > analysisVariables.profileCounts.SensorMaxSpotsOffMat)
            {
                // auto left joint? Move to the right
                if (analysisVariables.autoLeftJoint)
                {
                    outerLeftFirstSensor += ProfileMargin; // extra margin from edge
                }
            }
            return outerLeftFirstSensor;
        }
        
        /// <summary>
        /// Mirror of the left search, except the loop stops at index 0 whether or not it is used,
        /// so with no used sensor the result is 0, minus the margin if it applies.
        /// </summary>
        public int GetOuterRightEndSensor(AnalysisVariables analysisVariables)
        {
            // from right, look for first sensor used
            int outerRightEnd = analysisVariables.sensorUsed.Length - 1;
            for (; outerRightEnd > 0; outerRightEnd--)
            {
                if (analysisVariables.sensorUsed[outerRightEnd])
                    break;
            }

            // auto corrected sensor? .. move to the left
            if (outerRightEnd != analysisVariables.sensorUsed.Length - 1 || analysisVariables.profileCounts.OffMat[analysisVariables.sensorUsed.Length - 1] > analysisVariables.profileCounts.SensorMaxSpotsOffMat)
            {
                // auto right joint? move to the left
                if (analysisVariables.autoRightJoint)
                {
                    outerRightEnd -= ProfileMargin; // extra margin from edge
                }
            }
            return outerRightEnd;
        }


        /// <summary>
        /// Collects spots from a segment. Also excludes spots from not used sensors and sampleRows.
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="filterMask"></param>
        /// <param name="analysisVariables"></param>
        /// <param name="tempUseThreshold"></param>
        /// <returns></returns>
        public List<ThermalSpot> GetAnalysedSpots(ThermalRow[] segment, FilterMaskSegment filterMask, AnalysisVariables analysisVariables, short tempUseThreshold)
        {
            List<ThermalSpot> analysedSpots = new List<ThermalSpot>(7000);

            for (int sampleRow = 0; sampleRow < analysisVariables.sampleRowUsed.Count; sampleRow++)
            {
                // A spot is kept only if its row is outside paver stops and not ignored by the
                // mask, its sensor is used, inside the outer range and not ignored for that row,
                // and its value reaches the threshold.
                if (analysisVariables.sampleRowUsed[sampleRow] && !filterMask.FilterRows[sampleRow].IsRowIgnored)
                {
                    for (int sensor = analysisVariables.outerLeftStart; sensor <= analysisVariables.outerRightEnd; sensor++)
                    {
                        if (analysisVariables.sensorUsed[sensor] && !filterMask.FilterRows[sampleRow].SpotIgnored[sensor])
                        {
                            short spotTemp = segment[sampleRow].Spots[sensor];

                            if (spotTemp >= tempUseThreshold)
                            {
                                analysedSpots.Add(new ThermalSpot(segment[sampleRow], sensor, spotTemp));
                            }
                        }
                    }
                }
            }
            return analysedSpots;
        }

        /// <summary>
        /// Combines segregated spots (above hot temp thold) if located close next to each other.
        /// </summary>
        /// <param name="thermalSpots"></param>
        /// <returns></returns>
        public List<HotLocation> ExtractHotLocations(List<ThermalSpot> thermalSpots)
        {
            // Works through the spots in the given row order and merges a hot spot into the last
            // location when its row is within MinWidthInCM of that location's end; otherwise it
            // starts a new location. If MinWidthInCM were 100 and the end were at 500, a spot at
            // 580 would extend it and one at 610 would open a new one; spots from the same row
            // always merge.
            var hotLocations = new List<HotLocation>();
            // find max and grouping
            foreach (ThermalSpot thermalSpot in thermalSpots)
            {
                if (thermalSpot.Temperature >= HotLocation.TempThresholdTenthDegrees) // hot spot
                {
                    var thermalRow = thermalSpot.ThermalRow;

                    var count = hotLocations.Count;

                    if (count == 0) // is first one? record it
                    {
                        hotLocations.Add(new HotLocation(thermalRow, thermalSpot.Temperature));
                    }
                    else
                    {
                        var hotLocation = hotLocations[count - 1];
                        // is far enough away from last one to be a separate hot spot? record it
                        if (thermalRow.Distance > hotLocation.EndingLocation.Distance + HotLocation.MinWidthInCM)
                        {
                            hotLocations.Add(new HotLocation(thermalRow, thermalSpot.Temperature));
                        }
                        else // update current one
                        {
                            hotLocation.EndingLocation = thermalRow;
                            hotLocation.TemperatureMax = Math.Max(hotLocation.TemperatureMax, thermalSpot.Temperature);
                        }
                    }
                }
            }
            return hotLocations;
        }

        private void InitEvaluation(ProjectSettings projectSettings, int startDistanceCM)
        {
            if (projectSettings == null)
            {
                return;
            }
            #region Initialize analysis of segregation
            // Auto joint is switched on unless a sensor is marked off the mat, which replaces any
            // value set through AutoJoint.
            m_AutoJoint = true;
            if (projectSettings.SensorsOffMat != null)
            {
                for (int i = 0; i < projectSettings.SensorsOffMat.Length; i++)
                {
                    if (projectSettings.SensorsOffMat[i])
                    {
                        m_AutoJoint = false;
                        break;
                    }
                }
            }
            // Results is replaced here, so restarting after Reset discards the earlier results.
            m_Results = new List<SegregationResult>(32);
            m_ProfileBeginningLocation_cm = startDistanceCM;
            m_ProfileLength_cm = projectSettings.SegmentLength;
            m_RowSpace_cm = projectSettings.RowSpace;
            m_SegmentEnd_cm = m_ProfileBeginningLocation_cm + m_ProfileLength_cm;
            m_SegmentBeginningLocation_cm = m_ProfileBeginningLocation_cm;
            m_NextExpectedSegmentDistance_cm = m_ProfileBeginningLocation_cm +
                                               (int)
                                               Math.Ceiling(
                                                   (double)(m_ProfileBeginningLocation_cm + m_ProfileLength_cm) / (double)m_RowSpace_cm) *
                                               m_RowSpace_cm;

            m_RasteredRows = new List<ThermalRow>(512);


            // Rows per segment at the configured spacing; a length of 1000 and a spacing of 25
            // give 41.
            int segmentRows = projectSettings.SegmentLength/projectSettings.RowSpace + 1;

            int spotsToKeep = Math.Max(m_ColdBarFilter.Parameters.CandidateCount,
                                        m_ColdEdgeFilter.Parameters.CandidateCount);

            // Enough whole segments to cover the larger filter candidate count, plus two; 100
            // candidates with 41-row segments keep 100 / 41 + 2 = 4.
            m_SegmentsToKeep = spotsToKeep / segmentRows + 2;

            m_Segment = null;
            m_LastSegments = new Queue<ThermalProfileSegment>();
            m_FilterMask = new FilterMask(projectSettings.NumberOfSensors);
            #endregion Initialize analysis of segregation
            m_IsInitialized = true;
        }

        #endregion
    }
}
