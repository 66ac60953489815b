/*
 * Splits a project's thermal profile into fixed-length segments, measures each segment's spread of
 * placement temperatures, grades it good, moderate or severe, and builds the report section from
 * the results. analyseData fits the threshold function and settles the joint mode, then hands off
 * to splitAndAnalyseProfile, which thins the rows by distance, cuts them into segments and calls
 * AnalyseProfile for each one. AnalyseProfile skips rows near paver stops and drops cold and edge
 * sensors. It then trims the coldest and hottest readings and stores the remaining range; wide
 * ranges are also grouped into hot and cold clusters. CreateReportData turns the graded segments
 * into text items, a table, a cumulative distribution chart and three composed profile images. The
 * threshold function and the stats buffer are instance fields that every analysis rewrites, so two
 * analyses running at once on one instance would share them.
 */
namespace TELVORIX.PaveIR.PPM.Modules
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using NLog;
    using TELVORIX.PaveIR.PPM.SDK;
    using TELVORIX.PaveIR.PPM.SDK.Data;
    using TELVORIX.PaveIR.PPM.SDK.Report;
    using TELVORIX.PaveIR.PPM.SDK.Rendering;
    using TELVORIX.PaveIR.PPM.Model;
    using TELVORIX.PaveIR.PPM.Views;
    using ZedGraph;

    using TELVORIX.PaveIR.PPM.Strings;
    using Units = Model.Units;

    /// <summary>
    /// Analysis module whose data type is NewSDKThermalProfileData; the constructor passes "ThPro"
    /// to the base class.
    /// </summary>
    class ThermalProfileModule : DefaultProjectAnalyserModule<NewSDKThermalProfileData>
    {
        private readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Fractions of a segment's used row count. A sensor needs at least 3% of its readings at
        /// or above the use threshold to stay in use, and an edge sensor with at most 2% below it
        /// is treated as lying on the mat. Both products are floored, so with 40 used rows they
        /// become 1 and 0.
        /// </summary>
        private readonly double SensorMinSpotsOnMatPercentage = 0.03; // 3%
        private readonly double SensorMaxSpotsOffMatPercentage = 0.02; // 2%

        /// <summary>
        /// Shares of the sorted analysed spots cut from each end before the minimum and maximum are
        /// taken. The counts are floored, so fewer than 100 spots lose no cold values and fewer
        /// than 67 lose no hot values.
        /// </summary>
        private readonly double ColdestIgnoredPercentage = 0.01;
        private readonly double HottestIgnoredPercentage = 0.015;

        /// <summary>
        /// Semicolon-separated statistics: one header line plus a row per analysed segment. It is
        /// recreated at the start of every split, so it only holds the latest analysis.
        /// </summary>
        private StringBuilder analysisStatsBuilder;

        /// <summary>
        /// Maps a segment's highest reading to its use threshold. It is refitted from fixed points
        /// in every analyseData call before any segment is analysed, and it is evaluated in
        /// calculateTempUseThreshold.
        /// </summary>
        private readonly Function tempUseThresholdFunction = new Function();

        private const int ProfileMargin = 2;

        public ThermalProfileModule()
            : base("ThPro")
        {
        }

        /// <summary>
        /// Adds one key/value text item to the module element; every summary value in
        /// CreateReportData goes through here.
        /// </summary>
        private void addTextElement(ModuleElement module, string key, string value)
        {
            var textElement = new TextElement
            {
                key = key,
                Value = value,
            };
            module.Items.Add(textElement);
        }

        /// <summary>
        /// Same as addTextElement, but for one cell of a table row.
        /// </summary>
        private void addRowEntry(TableRow row, string key, string value)
        {
            var textElement = new TextElement
            {
                key = key,
                Value = value
            };
            row.entry.Add(textElement);
        }

        /// <summary>
        /// Renders the cumulative frequency curve of the given spots, in whole degrees of the
        /// current unit, with a box showing mean, median and sigma. Returns null for an empty list.
        /// It builds a WinForms control, which is why CreateReportData calls it on the UI thread.
        /// </summary>
        private Bitmap createDistributionImage(List<ThermalSpot> temperatureSpots)
        {
            if (temperatureSpots.Count == 0)
            {
                return null;
            }

            var zedGraphControl = new ZedGraphControl
            {
                Width = 480,
                Height = 320
            };

            GraphPane myPane = zedGraphControl.GraphPane;
            myPane.YAxis.Scale.MinGrace = 0;
            myPane.YAxis.Scale.MaxGrace = 0;
            myPane.YAxis.MajorGrid.PenWidth = 1;
            myPane.YAxis.MajorGrid.DashOn = 5;
            myPane.YAxis.MajorGrid.DashOff = 5;
            myPane.YAxis.MajorGrid.IsVisible = true;
            myPane.YAxis.MajorGrid.Color = Color.DarkGray;

            myPane.Title.Text = "Distribution of Placement Temperatures";
            myPane.XAxis.Title.Text = string.Format("Temperature ({0})", Units.getInstance().Degree);
            myPane.YAxis.Title.Text = "Cumulative Frequency (Percent)";

            // Histogram keyed by rounded temperature. Its sorted keys give the coldest and hottest
            // degree directly and let the later walk run in ascending order.
            var sumSpots = new SortedDictionary<int, int>();
            // The mean is summed and divided as a long, so it is truncated to a whole degree, and
            // sigma below is measured around that truncated value.
            long mean = 0;
            for (int i = 0; i < temperatureSpots.Count; i++)
            {
                int roundedTemp = (int)Math.Round(Units.getInstance().ConvertDegreesToCurrent(temperatureSpots[i].Temperature));
                mean += roundedTemp;

                if (sumSpots.ContainsKey(roundedTemp))
                {
                    sumSpots[roundedTemp] += 1;
                }
                else
                {
                    sumSpots.Add(roundedTemp, 1);
                }
            }
            // Example: readings 10, 10, 11, 13 give a sum of 44 and a mean of 11; readings 10 and
            // 11 give 21 / 2 = 10.
            mean /= temperatureSpots.Count;

            var xValues = new int[sumSpots.Keys.Count];
            sumSpots.Keys.CopyTo(xValues, 0);
            int coldestTemp = xValues[0];
            int hottestTemp = xValues[xValues.Length - 1];

            double cumulFrequ = 0;
            int median = 0;
            double sigma = 0;
            var pointPairList = new PointPairList();
            // Walks every whole degree from coldest to hottest but adds points only for degrees
            // that occurred. For 10, 10, 11, 13 the points are (10, 50), (11, 75) and (13, 100).
            for (int i = coldestTemp; i <= hottestTemp; i++)
            {
                if (sumSpots.ContainsKey(i))
                {
                    double cumulFrequNew = cumulFrequ + sumSpots[i];
                    pointPairList.Add(i, cumulFrequNew / temperatureSpots.Count * 100);

                    // Each degree adds its count times its squared deviation; for 10, 10, 11, 13
                    // around a mean of 11 that is 2 times 1, plus 0, plus 4, giving 6.
                    sigma += sumSpots[i] * (i - mean) * (i - mean);

                    // The median is the first degree whose running count reaches half the total,
                    // with half taken by integer division; for four readings that is 2, which is
                    // reached at 10.
                    if (median == 0 && cumulFrequNew >= (temperatureSpots.Count / 2))
                    {
                        median = i;
                    }

                    cumulFrequ = cumulFrequNew;
                }
            }
            // Sample standard deviation with n - 1 in the divisor; for the example, 6 / 3 = 2
            // gives about 1.41.
            sigma = Math.Sqrt(sigma / (temperatureSpots.Count - 1)); // until now temperatureSpots.Count == cumulFrequ!

            myPane.Legend.IsVisible = false;
            LineItem line = myPane.AddCurve("label", pointPairList, Color.Black, SymbolType.Diamond);
            line.Line.Width = 1.5f;
            line.Symbol.Fill = new Fill(Color.White);
            line.Symbol.Size = 5;

            zedGraphControl.AxisChange();

            // A black panel behind a white label one pixel smaller on each side gives the info box
            // its border; the label lists the three statistics in the current unit.
            var textbox = new Panel
            {
                Location = new Point(85, 65),
                Width = 130,
                Height = 80,
                BackColor = Color.Black
            };

            var label = new System.Windows.Forms.Label
            {
                Location = new Point(1, 1),
                Width = 128,
                Height = 78,
                BackColor = Color.White,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(FontFamily.GenericSerif, 12, FontStyle.Bold),
                Text = "Mean: " + mean.ToString() + " " + Units.getInstance().Degree +
                       "\r\nMedian: " + median.ToString() + " " + Units.getInstance().Degree +
                       "\r\nσ: " + sigma.ToString("0.00") + " " + Units.getInstance().Degree
            };

            textbox.Controls.Add(label);
            zedGraphControl.Controls.Add(textbox);

            // The pane and the box are drawn straight into the image: Mono's DrawToBitmap leaves the
            // control's child panel out.
            var distribution = zedGraphControl.MasterPane.GetImage();
            ReportBuilders.TelvorixStandardReport.DrawInfoBox(distribution, textbox, label);

            return distribution;
        }

        /// <summary>
        /// Analyses the current project afresh and builds the report section. It adds summary
        /// counts and shares, the grading thresholds in the current unit, the filter and sensor
        /// settings, one table row per graded segment, the distribution chart and three profile
        /// images.
        /// </summary>
        public override ModuleElement CreateReportData()
        {
            var result = new ModuleElement { key = Name };

            // analyseData resets the stats buffer and refits the function, so report creation
            // reruns the full analysis rather than reusing earlier module data.
            var summary = analyseData(ProjectManager.CurrentProject);
            // Counts cover only graded segments; segments covered by paver stops or without usable
            // sensors are left out of both the counts and the table.
            addTextElement(result, "noPro", summary.AnalysedResults.Count.ToString());
            addTextElement(result, "good", summary.GoodResults.Count.ToString());
            addTextElement(result, "goodPercent", summary.PercentGood.ToString("0"));
            addTextElement(result, "moderate", summary.ModerateResults.Count.ToString());
            addTextElement(result, "moderatePercent", summary.PercentModerate.ToString("0"));
            addTextElement(result, "severe", summary.SevereResults.Count.ToString());
            addTextElement(result, "severePercent", summary.PercentSevere.ToString("0"));
            addTextElement(result, "moderateTemp", Units.getInstance().ConvertDegreesToCurrent(DefaultParameters.GetInstance().TemperatureThresholdModerate).ToString("0.0"));
            addTextElement(result, "severeTemp", Units.getInstance().ConvertDegreesToCurrent(DefaultParameters.GetInstance().TemperatureThresholdSevere).ToString("0.0"));
            addTextElement(result, "filterActive", ProjectManager.ApplicationSettings.IsBadSpotFilterActive ? "Yes" : "No");
            addTextElement(result, "ignoredSensors", DisplayedSensorsForm.ConvertToString(ProjectManager.CurrentProject.MetaInformation.DisplayedSensors));

            var table = new TableElement { key = "table" };
            result.Items.Add(table);
            // The row index starts at 1 and follows the order in which the segments were cut.
            int current = 0;

            var distributionSpots = new List<ThermalSpot>();
            foreach (var analyzed in summary.AnalysedResults)
            {
                current += 1;
                var row = new TableRow();
                addRowEntry(row, "index", current.ToString());
                addRowEntry(row, "startStation", analyzed.ProfileStartStation.ToString("0.00"));
                addRowEntry(row, "endStation", analyzed.ProfileEndStation.ToString("0.00"));
                addRowEntry(row, "startLat", analyzed.ProfileBeginning.Location.Latitude.ToString());
                addRowEntry(row, "startLong", analyzed.ProfileBeginning.Location.Longitude.ToString());
                addRowEntry(row, "endLat", analyzed.ProfileEnding.Location.Latitude.ToString());
                addRowEntry(row, "endLong", analyzed.ProfileEnding.Location.Longitude.ToString());
                addRowEntry(row, "maxTemp", Units.getInstance().ConvertDegreesToCurrent(analyzed.TemperatureMax).ToString("0.0"));
                addRowEntry(row, "minTemp", Units.getInstance().ConvertDegreesToCurrent(analyzed.TemperatureMin).ToString("0.0"));
                addRowEntry(row, "diffTemp", Units.getInstance().ConvertRelativeDegreesToCurrent(analyzed.TemperatureDifferential).ToString("0.0"));
                table.row.Add(row);

                // AnalysedSpots have already been trimmed of their coldest and hottest share, so
                // the chart shows only the values the grading used.
                distributionSpots.AddRange(analyzed.AnalysedSpots);
            }

            // The chart control belongs to the UI thread; the report thread waits for its image.
            var distributionImg = ReportBuilders.TelvorixStandardReport.OnUiThread(() => createDistributionImage(distributionSpots));
            // distributionImg is null when no segment was graded or none of the graded segments
            // kept any spots.
            result.Items.Add(ReportBuilder.CreateImageElement("imgDistribution", distributionImg));

            // Each composite places palette, profile and scale side by side: 40 + 1170 + 70 = 1280
            // pixels wide and 300 high, with the profile strip at x = 40 and the scale at x =
            // 1210.
            const int paletteWidth = 40;
            const int scaleWidth = 70;
            var totalWidth = 1240;
            const int totalHeight = 300;

            var profileWidth = totalWidth - scaleWidth;

            var palette = new Bitmap(paletteWidth, totalHeight);
            var profileScale = new Bitmap(scaleWidth, totalHeight);
            var profile = new Bitmap(paletteWidth + profileWidth + scaleWidth, totalHeight);

            var profileZoomed = new Bitmap(paletteWidth + profileWidth + scaleWidth, totalHeight);
            var profileMarked = new Bitmap(paletteWidth + profileWidth + scaleWidth, totalHeight);

            ApplicationSettings settings = ProjectManager.ApplicationSettings;
            // One colour mapping, built from the application's profile temperature range, is
            // shared by the palette and all three renderings, so colours match across the images.
            var colorMapping = new ColorMapping(settings.ColorScheme, settings.ProfileMinTemperature, settings.ProfileMaxTemperature, 100);

            GraphicUtils.RenderColorMap(palette, colorMapping, Units.getInstance(), true);
            GraphicUtils.RenderProfileWidthScale(profileScale, ProjectManager.CurrentProject.MetaInformation, ProjectManager.UnitConverterFactory);

            var gProfile= Graphics.FromImage(profile);
            var gProfileZoomed = Graphics.FromImage(profileZoomed);
            var gProfileMarked = Graphics.FromImage(profileMarked);

            // default(Point) is (0, 0), so the palette sits at the left edge of every composite.
            gProfile.DrawImage(palette, default(Point));
            gProfileZoomed.DrawImage(palette, default(Point));
            gProfileMarked.DrawImage(palette, default(Point));

            var profileNormal = new Bitmap(profileWidth, totalHeight);
            var profileFiltered= new Bitmap(profileWidth, totalHeight);
            var profileTempMarked = new Bitmap(profileWidth, totalHeight);

            var renderingOptions = ProfileRenderingOptions.Default;
            renderingOptions.IsProfileInterpolated = settings.IsProfileInterpolated;

            GraphicUtils.RenderProfile(profileTempMarked, colorMapping, ProjectManager.CurrentProject, renderingOptions);
            // The filtered strip comes from the filter view and is published under the
            // "profileZoomed" key.
            GraphicUtils.RenderProfile(profileFiltered, colorMapping, ProjectManager.CurrentProjectFilterView, renderingOptions);

            // The marked and filtered strips are rendered before these two flags change, so only
            // profileNormal is drawn with marked areas and area numbers switched off. Moving these
            // assignments up would switch them off for the other two strips as well.
            renderingOptions.IsMarkedAreasVisble = false;
            renderingOptions.IsAreaNumbersVisible = false;
            GraphicUtils.RenderProfile(profileNormal, colorMapping, ProjectManager.CurrentProject, renderingOptions);

            gProfile.DrawImage(profileNormal, paletteWidth, 0);
            gProfileZoomed.DrawImage(profileFiltered, paletteWidth, 0);
            gProfileMarked.DrawImage(profileTempMarked, paletteWidth, 0);

            gProfile.DrawImage(profileScale, paletteWidth + profileWidth, 0);
            gProfileZoomed.DrawImage(profileScale, paletteWidth + profileWidth, 0);
            gProfileMarked.DrawImage(profileScale, paletteWidth + profileWidth, 0);

            result.Items.Add(ReportBuilder.CreateImageElement("profile", profile));
            result.Items.Add(ReportBuilder.CreateImageElement("profileZoomed", profileZoomed));
            result.Items.Add(ReportBuilder.CreateImageElement("profileMarked", profileMarked));

            return result;
        }

        /// <summary>
        /// Runs the full analysis for one data provider: fits the threshold function, decides the
        /// joint mode once for the whole project, then splits and grades. Each call returns a new
        /// result object.
        /// </summary>
        private NewSDKThermalProfileData analyseData(IProjectDataProvider project)
        {
            var summary = new NewSDKThermalProfileData();
            // Five fixed points for the threshold function. The fit must come before
            // splitAndAnalyseProfile, because every segment evaluates the function.
            tempUseThresholdFunction.InitFromRegression(new double[] { 177, 160, 149, 138, 127 }, new double[] { 107, 93, 82, 82, 71 });
            bool? autoJoint = determineAutoJoint(project);
            splitAndAnalyseProfile(project, summary, autoJoint);
            return summary;
        }

        /// <summary>
        /// Positions are handled as whole hundredths of the distance unit. A row is taken only once
        /// it has reached actualPos, which then advances by the sample rate. A segment closes once
        /// actualPos reaches its end, and any leftover rows form a last, shorter segment. Every
        /// segment's result goes into AllResults and is then graded.
        /// </summary>
        private void splitAndAnalyseProfile(IProjectDataProvider project, NewSDKThermalProfileData summary, bool? autoJoint)
        {
            bool[] displayedSensors = project.MetaInformation.DisplayedSensors;
            // Reads the first row, so the project must contain at least one row.
            int profileStart = (int)Math.Round(project.ProfileRows[0].Distance * 100);
            int segmentLength = (int)Math.Round(DefaultParameters.GetInstance().LengthSegment * 100);
            int sampleRate = (int)Math.Round(project.ProjectFile.ProjectSettings.SampleRate);
            int paveSegmentEnd = profileStart + segmentLength;
            // Example with start 0, sample rate 25 and rows every 10: the rows at 0, 30, 50, 80
            // and 100 are taken. This is because actualPos steps 25, 50, 75, 100 on its own,
            // independent of where the taken row lies.
            int actualPos = profileStart;

            var paveSegmentSampleRows = new List<ProfileRow>();
            var totalHotLocations = new List<NewSDKHotLocation>();

            analysisStatsBuilder = new StringBuilder();
            analysisStatsBuilder.Append("TotalSpots;AnalysedSpots;SpotsBelowThresold;coldest;hottest;remainingColdest;remainingHottest").AppendLine();
            for (int j = 0; j < project.ProfileRows.Length; j++)
            {
                int sampleRowPosition = (int)Math.Round(project.ProfileRows[j].Distance * 100);
                if (sampleRowPosition < actualPos)
                {
                    continue;
                }

                paveSegmentSampleRows.Add(project.ProfileRows[j]);
                actualPos += sampleRate;

                // A segment keeps the taken rows until actualPos reaches its end; with a segment
                // length of 1000 and a rate of 25, that is 40 rows.
                if (actualPos >= paveSegmentEnd)
                {
                    try
                    {
                        // A segment whose analysis throws is dropped without a result or a log
                        // entry, and the loop carries on with the next segment.
                        summary.AllResults.Add(AnalyseProfile(project, paveSegmentSampleRows.ToArray(), displayedSensors, autoJoint, totalHotLocations));
                    }
                    catch (Exception )
                    {
                    }

                    paveSegmentSampleRows = new List<ProfileRow>();
                    paveSegmentEnd += segmentLength;
                }
            }

            if (paveSegmentSampleRows.Count > 0)
            {
                try
                {
                    summary.AllResults.Add(AnalyseProfile(project, paveSegmentSampleRows.ToArray(), displayedSensors, autoJoint, totalHotLocations));
                }
                catch (Exception )
                {
                }
            }

            // Grading: a differential above the moderate threshold and up to the severe threshold
            // is moderate, above severe is severe, and anything else is good. With thresholds 10
            // and 25, a differential of 25 is moderate and 25.1 is severe. Results marked as
            // covered or without sensors stay only in AllResults.
            foreach (var result in summary.AllResults)
            {
                if (!result.NoSensorsAnalysed && !result.CoveredByPaverStops)
                {
                    summary.AnalysedResults.Add(result);
                    if (result.TemperatureDifferential > DefaultParameters.GetInstance().TemperatureThresholdModerate
                        && result.TemperatureDifferential <= DefaultParameters.GetInstance().TemperatureThresholdSevere)
                    {
                        summary.ModerateResults.Add(result);
                    }
                    else if (result.TemperatureDifferential > DefaultParameters.GetInstance().TemperatureThresholdSevere)
                    {
                        summary.SevereResults.Add(result);
                    }
                    else
                    {
                        summary.GoodResults.Add(result);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the settings or the off-mat list are missing; AnalyseProfile then
        /// falls back to checking whether each edge sensor is displayed. For a CommTool project
        /// with V7 sensor infos, the result is false as soon as any index below the off-mat array
        /// length has an info marked OnMat, and true otherwise. In every other case, a non-empty
        /// off-mat array gives false and an empty one gives true.
        /// </summary>
        private bool? determineAutoJoint(IProjectDataProvider project)
        {
            SerTypes.ProjectSettings projectSettings = project.ProjectFile.ProjectSettings;
            if (projectSettings == null || projectSettings.SensorsOffMat == null)
            {
                return null;
            }

            if (projectSettings.ThermalDataProviderUsed == DraraRen.SDK.ThermalDataProviders.CommTool)
            {
                var settings = projectSettings as SerTypes.ProjectSettingsV7;
                if (settings != null && settings.SensorInfos != null)
                {
                    for (int currentSensor = 0; currentSensor < projectSettings.SensorsOffMat.Length; currentSensor++)
                    {
                        foreach (var sensorInfo in settings.SensorInfos)
                        {
                            if (currentSensor == sensorInfo.IndexInThermalRow && sensorInfo.SensorStatus == DraraRen.SDK.SensorStatus.OnMat)
                            {
                                return false;
                            }
                        }
                    }

                    return true;
                }
            }

            if (projectSettings.SensorsOffMat.Length > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Grades one segment. It skips rows near paver stops, drops sensors with too few readings
        /// at or above the use threshold, and narrows the outermost kept sensors for joints. It
        /// then collects the remaining displayed spots at or above the threshold, sorts and trims
        /// them at both ends, and reduces them to a minimum, maximum and differential. Hot readings
        /// also extend totalHotLocations, which all segments of one analysis share.
        /// </summary>
        private NewSDKThermalProfileResult AnalyseProfile(IProjectDataProvider project, ProfileRow[] sampleRows, bool[] displayedSensors, bool? autoJoint, List<NewSDKHotLocation> totalHotLocations)
        {
            // Reached only for an empty array. splitAndAnalyseProfile never passes one, since it
            // adds a row before closing any segment.
            if (sampleRows.Length < 1)
            {
                return null;
            }

            ProjectMetaInformation metaInformation = project.MetaInformation;
            logger.Trace("--------------------Profile Output--------------------");
            logger.Trace("Begin: {0}m", metaInformation.StartDistance.ToString("0.00"));
            logger.Trace("End: {0}m", metaInformation.EndDistance.ToString("0.00"));

            PaverStop[] paverStops = project.PaverStops;
            NewSDKThermalProfileResult result = new NewSDKThermalProfileResult(sampleRows[0], sampleRows[sampleRows.Length - 1], project);

            float TempUseThreshold = calculateTempUseThreshold(project, sampleRows);

            double sampleRowStartDistance = sampleRows[0].Distance;
            int firstPaverStopIndex = calculateFirstPaverStopIndex(sampleRows, paverStops, sampleRowStartDistance);
            // The row scan starts in the before-stop state only when the chosen stop lies at or
            // after the segment start. A stop behind the start puts the scan in the after-stop
            // state, where rows up to the stop's trailing ignore length are skipped.
            bool beforePaverStop = firstPaverStopIndex < paverStops.Length && paverStops[firstPaverStopIndex].Distance >= sampleRowStartDistance;
            BitArray sensorUsed = getSensorUsed(project, displayedSensors);
            // A known joint mode applies to both edges. Without one, an edge is treated as a joint
            // when its outermost sensor is displayed, since sensorUsed still mirrors the display
            // flags at this point.
            bool autoLeftJoint = autoJoint.HasValue ? autoJoint.Value : sensorUsed[0];
            bool autoRightJoint = autoJoint.HasValue ? autoJoint.Value : sensorUsed[sensorUsed.Count - 1];

            // Per-sensor counts, over the used rows, of readings below and at or above the use
            // threshold. getSampleRowUsed fills them for all sensors, displayed or not.
            int[] spOnMat = new int[sensorUsed.Count];
            int[] spOffMat = new int[sensorUsed.Count];
            BitArray sampleRowUsed = getSampleRowUsed(project, sampleRows, paverStops, firstPaverStopIndex, beforePaverStop, TempUseThreshold, spOnMat, spOffMat);

            // When each row has at least one spot, sensor 0's two counts add up to the number of
            // used rows, so zero means every row fell inside a paver stop's ignore zone.
            if (spOnMat[0] + spOffMat[0] == 0)
            {
                logger.Debug("Profile covered by Paver stops!");
                result.SetCoveredByPaverStops();
                return result;
            }

            int sensorMaxSpotsOffMat = removeUsedSensorsNotEnoughHotSpots(sampleRowUsed, sensorUsed, spOnMat, spOffMat);

            // Detect the outer left longitudinal joint
            int outerLeftStart = calculateOuterLeftFirstSensor(spOffMat, sensorUsed, sensorMaxSpotsOffMat, autoLeftJoint);
            // Detect the outer right longitudinal joint
            int outerRighEnd = calculateOuterRightLastSensor(spOffMat, sensorUsed, sensorMaxSpotsOffMat, autoRightJoint);

            logger.Debug("Total number of sensors: {0}", sensorUsed.Length);
            // Covers both the case where narrowing pushed the start past the end and the case
            // where every sensor in the range is hidden.
            bool atLeastOneSensorToAnalyze = isAtLeastOneSensorToAnalyze(displayedSensors, outerLeftStart, outerRighEnd);
            if (!atLeastOneSensorToAnalyze)
            {
                result.SetNoSensorsAnalysed();
                return result;
            }

            // Build a table of the relevant temperature values:
            int ignoredDueToColdTemp = 0;
            // Only rows kept by the paver stop scan, and only displayed sensors between the two
            // joints, contribute. Readings below the threshold are counted but not analysed.
            for (int currentSampleRow = 0; currentSampleRow < sampleRowUsed.Count; currentSampleRow++)
            {
                if (!sampleRowUsed[currentSampleRow])
                {
                    continue;
                }

                for (int currentSensor = outerLeftStart; currentSensor <= outerRighEnd; currentSensor++)
                {
                    if (!displayedSensors[currentSensor])
                    {
                        continue;
                    }

                    ThermalSpot sampleSpot = sampleRows[currentSampleRow].Spots[currentSensor];

                    // Don't use temperature values lower than TempUseThreshold
                    if (sampleSpot.Temperature < TempUseThreshold)
                    {
                        ignoredDueToColdTemp++;
                    }
                    else
                    {
                        // A reading at or above the hot-location threshold either opens a new
                        // location or stretches the last one. A row more than MinWidth beyond the
                        // last location's end starts a new location; otherwise it becomes that
                        // location's end and may raise its maximum. Because the list outlives the
                        // segment, a location can continue across segment borders.
                        if (sampleSpot.Temperature >= NewSDKHotLocation.TempThreshold)
                        {
                            ProfileRow sampleRow = sampleRows[currentSampleRow];
                            if (totalHotLocations.Count == 0)
                            {
                                totalHotLocations.Add(new NewSDKHotLocation(sampleRow, (float)sampleSpot.Temperature));
                            }
                            else
                            {
                                NewSDKHotLocation prevHotLoc = totalHotLocations[totalHotLocations.Count - 1];

                                if (sampleRow.Distance > prevHotLoc.EndingLocation.Distance + NewSDKHotLocation.MinWidth)
                                {
                                    totalHotLocations.Add(new NewSDKHotLocation(sampleRow, (float)sampleSpot.Temperature));
                                }
                                else
                                {
                                    prevHotLoc.EndingLocation = sampleRow;
                                    prevHotLoc.TemperatureMax = Math.Max(prevHotLoc.TemperatureMax, (float)sampleSpot.Temperature);
                                }
                            }
                        }

                        result.AnalysedSpots.Add(sampleSpot);
                    }
                }
            }

            // Appends the segment's row count, collected spot count and cold-reading count to the
            // stats row.
            analysisStatsBuilder.Append(sampleRowUsed.Count).Append(";").Append(result.AnalysedSpots.Count).Append(";").Append(ignoredDueToColdTemp).Append(";");

            // The steps below rely on the list ascending by temperature: index 0 is read as the
            // coldest value and the last index as the hottest.
            result.AnalysedSpots.Sort(new SampleSpotTemperatureComparer());

            // Remove the coldest and the hottest temperature values:
            int coldestCount = (int)(ColdestIgnoredPercentage * result.AnalysedSpots.Count);
            // The counts are floored: 1000 spots lose 10 cold and 15 hot values, leaving 975,
            // while 50 spots lose none.
            int hottestCount = (int)(HottestIgnoredPercentage * result.AnalysedSpots.Count);

            analysisStatsBuilder.Append(coldestCount).Append(";").Append(hottestCount).Append(";");

            // This also catches an empty list, where 0 + 0 >= 0, for example when every reading
            // was below the use threshold; the segment is then reported as having no sensors
            // analysed.
            if (coldestCount + hottestCount >= result.AnalysedSpots.Count)
            {
                logger.Debug("coldestCount + hottestCount >= result.AnalysedSpots.Count!", coldestCount, hottestCount, result.AnalysedSpots.Count);
                result.SetNoSensorsAnalysed();
                return result;
            }

            logger.Debug("Anzahl Temperaturwerte: {0}", result.AnalysedSpots.Count);
            logger.Debug("Kälteste Temperatur: {0}°C", result.AnalysedSpots[0].Temperature.ToString("0.00"));
            logger.Debug("Heißeste Temperatur: {0}°C", result.AnalysedSpots[result.AnalysedSpots.Count - 1].Temperature.ToString("0.00"));
            logger.Debug("Die {0} kältesten Temperaturen werden entfernt.", coldestCount);
            logger.Debug("Die {0} heißesten Temperaturen werden entfernt.", hottestCount);
            // Cold values are removed first, so the second range is computed on the shortened list
            // and still ends at its last element.
            result.AnalysedSpots.RemoveRange(0, coldestCount);
            result.AnalysedSpots.RemoveRange(result.AnalysedSpots.Count - hottestCount, hottestCount);

            float max = (float)result.AnalysedSpots[result.AnalysedSpots.Count - 1].Temperature;
            float min = (float)result.AnalysedSpots[0].Temperature;

            logger.Debug("Anzahl verbleibende Temperaturwerte für Analyse: {0}", result.AnalysedSpots.Count);
            logger.Debug("Kälteste Temperatur: {0}°C", min.ToString("0.00"));
            logger.Debug("Heißeste Temperatur: {0}°C", max.ToString("0.00"));
            logger.Debug("Temperaturdifferenz: {0}°", (max - min).ToString("0.00"));

            analysisStatsBuilder.Append(min.ToString("0.00")).Append(";").Append(max.ToString("0.00"));

            result.SetTemperatures(max, min);

            // Hot and cold clusters are searched only when the spread exceeds the moderate
            // threshold.
            if (result.TemperatureDifferential > DefaultParameters.GetInstance().TemperatureThresholdModerate)
            {
                AnalyseHotSpots(result);
                AnalyseColdSpots(result);
            }

            analysisStatsBuilder.AppendLine();
            return result;
        }

        /// <summary>
        /// Takes the highest reading over all sensors of all rows in the segment, displayed or not,
        /// starting from -40. Below 90 the threshold is fixed at 90. Otherwise the fitted function
        /// is applied and the result truncated to one decimal, so 123.47 becomes 123.4.
        /// </summary>
        private float calculateTempUseThreshold(IProjectDataProvider logFile, ProfileRow[] sampleRows)
        {
            float tempUseThreshold = 0.0f;
            float maxTemp = -40.0f;
            for (int currentSampleRow = 0; currentSampleRow < sampleRows.Length; currentSampleRow++)
            {
                for (int currentSensor = 0; currentSensor < logFile.ProjectFile.ProjectSettings.NumberOfSensors && currentSensor < sampleRows[currentSampleRow].Spots.Length; currentSensor++)
                {
                    maxTemp = Math.Max(maxTemp, (float)sampleRows[currentSampleRow].Spots[currentSensor].Temperature);
                }
            }

            if (maxTemp < 90.0f)
            {
                tempUseThreshold = 90.0f;
            }
            else
            {
                tempUseThreshold = tempUseThresholdFunction.F(maxTemp);
                tempUseThreshold = (int)(tempUseThreshold * 10) / 10f; // Floor to one decimal places
            }

            logger.Debug("Max temperature: {0}°C", maxTemp.ToString("0.00"));
            logger.Debug("TempUseThreshold: {0}°C", tempUseThreshold.ToString("0.00"));
            return tempUseThreshold;
        }

        /// <summary>
        /// Returns the first stop whose ignore zone reaches into the segment, that is, whose
        /// distance lies strictly between the start minus the after-length and the end plus the
        /// before-length. Returns 0 when none does, so the caller checks the stop's distance
        /// itself.
        /// </summary>
        private int calculateFirstPaverStopIndex(ProfileRow[] sampleRows, PaverStop[] paverStops, double startDist)
        {
            UserPreferences userPreferences = ProjectManager.UserPreferences;
            double sampleRowEndDistance = sampleRows[sampleRows.Length - 1].Distance;
            for (int currentPaverStop = 0; currentPaverStop < paverStops.Length; currentPaverStop++)
            {
                if (paverStops[currentPaverStop].Distance > startDist - userPreferences.LengthIgnoredAfterPaverStop &&
                        paverStops[currentPaverStop].Distance < sampleRowEndDistance + userPreferences.LengthIgnoredBeforePaverStop)
                {
                    return currentPaverStop;
                }
            }

            return 0;
        }

        /// <summary>
        /// Starts with all NumberOfSensors sensors in use and copies the display flags over them,
        /// so displayedSensors must have at least that many entries. A null array leaves all
        /// sensors in use.
        /// </summary>
        private BitArray getSensorUsed(IProjectDataProvider project, bool[] displayedSensors)
        {
            BitArray sensorUsed = new BitArray(project.ProjectFile.ProjectSettings.NumberOfSensors, true);
            if (displayedSensors == null)
            {
                return sensorUsed;
            }

            for (int currentSensor = 0; currentSensor < sensorUsed.Length; currentSensor++)
            {
                sensorUsed[currentSensor] = displayedSensors[currentSensor];
                if (!sensorUsed[currentSensor])
                {
                    logger.Debug("Sensor {0} ignored by DisplayedSensors", currentSensor + 1);
                }
            }

            return sensorUsed;
        }


        /// <summary>
        /// Scans the rows in order with a two-state walk over the stops. In the before state, rows
        /// from the stop's distance minus the before-length onward are skipped. In the after state,
        /// rows up to the stop's distance plus the after-length are skipped, and the first row past
        /// that moves on to the next stop and is used. Example with a stop at 100, before 2 and
        /// after 5: 97 is used, 98 to 105 are skipped, and 105.5 is used.
        /// </summary>
        private System.Collections.BitArray getSampleRowUsed(IProjectDataProvider logFile, ProfileRow[] sampleRows,
            PaverStop[] paverStops, int paverStopIndex, bool beforePaverStop, float tempUseThreshold, int[] spOnMat, int[] spOffMat)
        {
            UserPreferences userPreferences = ProjectManager.UserPreferences;

            BitArray sampleRowUsed = new BitArray(sampleRows.Length, false);
            for (int currentSampleRow = 0; currentSampleRow < sampleRows.Length; currentSampleRow++)
            {
                // look for paver stops
                if (paverStopIndex < paverStops.Length)
                {
                    if (beforePaverStop)
                    {
                        if (paverStops[paverStopIndex].Distance - userPreferences.LengthIgnoredBeforePaverStop <= sampleRows[currentSampleRow].Distance)
                        {
                            // The row that first passes the stop is still skipped; only the state
                            // changes.
                            if (paverStops[paverStopIndex].Distance < sampleRows[currentSampleRow].Distance)
                            {
                                beforePaverStop = false;
                            }

                            continue;
                        }
                    }
                    else
                    {
                        if (paverStops[paverStopIndex].Distance + userPreferences.LengthIgnoredAfterPaverStop >= sampleRows[currentSampleRow].Distance)
                        {
                            continue;
                        }

                        // Moving to the next stop also sets its state from this row: at or before
                        // the stop means the before state, already past it means the after state
                        // for that stop.
                        paverStopIndex++;
                        if (paverStops.Length > paverStopIndex)
                        {
                            if (sampleRows[currentSampleRow].Distance <= paverStops[paverStopIndex].Distance)
                            {
                                beforePaverStop = true;
                            }
                            else
                            {
                                beforePaverStop = false;
                            }
                        }
                    }
                }

                // use sample row
                sampleRowUsed[currentSampleRow] = true;
                // Counts are taken over every sensor present in the row, up to NumberOfSensors,
                // against the same use threshold that later filters the spots.
                for (int currentSensor = 0; currentSensor < logFile.ProjectFile.ProjectSettings.NumberOfSensors && currentSensor < sampleRows[currentSampleRow].Spots.Length; currentSensor++)
                {
                    if (sampleRows[currentSampleRow].Spots[currentSensor].Temperature < tempUseThreshold)
                    {
                        spOffMat[currentSensor] += 1;
                    }
                    else
                    {
                        spOnMat[currentSensor] += 1;
                    }
                }
            }

            return sampleRowUsed;
        }

        /// <summary>
        /// Uses sensor 0's counts as the used-row total N. Sensors with fewer than floor(0.03 N)
        /// readings at or above the threshold are marked unused; with N = 200 that minimum is 6,
        /// and the returned off-mat limit, floor(0.02 N), is 4.
        /// </summary>
        private int removeUsedSensorsNotEnoughHotSpots(System.Collections.BitArray sampleRowUsed, System.Collections.BitArray sensorUsed, int[] spOnMat, int[] spOffMat)
        {
            logger.Debug("Sample rows gesamt/benutzt*: {0}/{1}", sampleRowUsed.Count, spOnMat[0] + spOffMat[0]);
            logger.Debug("  *Für die Analyse benutzt, also exklusive Paver stops.");

            int sensorMinSpotsOnMat = (int)(SensorMinSpotsOnMatPercentage * (spOnMat[0] + spOffMat[0]));
            int sensorMaxSpotsOffMat = (int)(SensorMaxSpotsOffMatPercentage * (spOnMat[0] + spOffMat[0]));

            logger.Debug("Minimale Anzahl spots \"OnMat\" für status sensor \"OnMat\": {0}", sensorMinSpotsOnMat);
            logger.Debug("Maximale Anzahl spots \"OffMat\" für status sensor \"OnProfile\": {0}", sensorMaxSpotsOffMat);
            for (int currentSensor = 0; currentSensor < sensorUsed.Length; currentSensor++)
            {
                if (spOnMat[currentSensor] < sensorMinSpotsOnMat)
                {
                    sensorUsed[currentSensor] = false;
                    logger.Debug("Sensor {0}: \"OffMat\"", currentSensor + 1);
                }
                else
                {
                    logger.Debug("Sensor {0}: \"OnMat\"", currentSensor + 1);
                }
            }

            return sensorMaxSpotsOffMat;
        }

        /// <summary>
        /// Finds the first used sensor. Sensor 0 stays as the start when it is used and has no more
        /// off-mat readings than the limit; otherwise, with a joint, the start moves two sensors
        /// further inward. Example: with sensors 0 and 1 unused and a joint set, the start becomes
        /// 4. If no sensor is used, the start equals the sensor count, plus 2 with a joint.
        /// </summary>
        private int calculateOuterLeftFirstSensor(int[] spOffMat, BitArray sensorUsed, int sensorMaxSpotsOffMat, bool autoLeftJoint)
        {
            int outerLeftStart = 0;
            while (outerLeftStart < sensorUsed.Length)
            {
                if (sensorUsed[outerLeftStart])
                {
                    logger.Debug("Sensor {0} is the left longitudinal joint.", outerLeftStart + 1);
                    break;
                }
                outerLeftStart++;
            }

            if (outerLeftStart == 0 && spOffMat[0] <= sensorMaxSpotsOffMat)
            {
                logger.Debug("Sensor 1 is \"OnProfile\".");
            }
            else
            {
                if (autoLeftJoint)
                {
                    outerLeftStart += 2;
                    logger.Debug("autoLeftJoint! outerLeftStart += {0}", outerLeftStart);
                }
            }
            logger.Debug("Outer left sensor \"OnProfile\": {0}", outerLeftStart+1);

            return outerLeftStart;
        }

        /// <summary>
        /// Mirror of the left search, from the last sensor inward. The loop stops at index 0
        /// without testing it, so 0 is returned whenever no sensor from 1 upward is used; the joint
        /// step can then push the end below zero, which leaves an empty range.
        /// </summary>
        private int calculateOuterRightLastSensor(int[] spOffMat, BitArray sensorUsed, int sensorMaxSpotsOffMat, bool autoRightJoint)
        {
            int outerRighEnd = sensorUsed.Length - 1;
            while (outerRighEnd > 0)
            {
                if (sensorUsed[outerRighEnd])
                {
                    logger.Debug("Sensor {0} is the right longitudinal joint.", outerRighEnd+1);
                    break;
                }
                outerRighEnd--;
            }

            if (outerRighEnd == sensorUsed.Length - 1 && spOffMat[sensorUsed.Length - 1] <= sensorMaxSpotsOffMat)
            {
                logger.Debug("Sensor {0} is \"OnProfile\".", sensorUsed.Length);
            }
            else
            {
                if (autoRightJoint)
                {
                    outerRighEnd -= 2;
                    logger.Debug("autoRightJoint! outerRightEnd -= {0}", outerRighEnd);
                }
            }
            logger.Debug("Outer right sensor \"OnProfile\": {0}", outerRighEnd + 1);

            return outerRighEnd;
        }

        /// <summary>
        /// An empty range, with the start past the end, returns false without reading the array.
        /// </summary>
        private bool isAtLeastOneSensorToAnalyze(bool[] displayedSensors, int outerLeftStart, int outerRighEnd)
        {
            for (int currentSensor = outerLeftStart; currentSensor <= outerRighEnd; currentSensor++)
            {
                if (displayedSensors[currentSensor])
                {
                    return true;
                }
            }
            logger.Debug("No Sensor found to analyze!");
            return false;
        }

        /// <summary>
        /// Collects the spots in the top 10% of the trimmed range and groups them into clusters.
        /// Example: a minimum of 120 and a differential of 20 give a cut at 138. The scan from the
        /// hottest end stops at the first spot below the cut and steps back one, so searchIndex
        /// lands on the first hot spot.
        /// </summary>
        private void AnalyseHotSpots(NewSDKThermalProfileResult result)
        {
            float minHotTemp = (float)(result.TemperatureMin + result.TemperatureDifferential * 0.9);

            // Find first temperature to the end which is higher then tempMin
            int searchIndex = result.AnalysedSpots.Count - 1;
            while (searchIndex >= 0)
            {
                if (result.AnalysedSpots[searchIndex].Temperature < minHotTemp)
                {
                    ++searchIndex;
                    break;
                }
                --searchIndex;
            }

            // Returns when the scan ran off the start without finding a spot below the cut, or
            // when no spot lies above it.
            if (searchIndex < 0 || result.AnalysedSpots.Count - searchIndex <= 0)
            {
                return;
            }

            var hotSpots = new List<ThermalSpot>(result.AnalysedSpots.GetRange(searchIndex, result.AnalysedSpots.Count - searchIndex));
            // getNextSegregatedLocation needs the candidates ordered by distance, because its
            // neighbour scans stop at the first spot outside the distance window.
            hotSpots.Sort(new SampleSpotDistanceComparer());

            var segregatedLocations = new List<NewSDKSegregatedLocation>();
            // Each call removes one cluster's spots from hotSpots, which is what ends the loop; a
            // single leftover spot forms no cluster.
            while (hotSpots.Count > 1)
            {
                NewSDKSegregatedLocation location = getNextSegregatedLocation(hotSpots, true);
                location.CalculateBoundary();
                segregatedLocations.Add(location);
            }
        }

        /// <summary>
        /// Counterpart for cold spots: takes the prefix of the temperature-sorted list at or below
        /// the maximum minus 90% of the differential, for example 140 - 18 = 122, and clusters it
        /// the same way.
        /// </summary>
        private void AnalyseColdSpots(NewSDKThermalProfileResult result)
        {
            float maxColdTemp = (float)(result.TemperatureMax - result.TemperatureDifferential * 0.9);

            // Count the temperatures from the start which are not higher than maxColdTemp
            int findCount = 0;
            for (int i = 0; i < result.AnalysedSpots.Count; i++)
            {
                if (result.AnalysedSpots[i].Temperature > maxColdTemp)
                {
                    break;
                }
                findCount++;
            }

            // No spot at or below the cut means there is nothing to cluster.
            if (findCount == 0)
            {
                return;
            }

            var coldSpots = new List<ThermalSpot>(result.AnalysedSpots.GetRange(0, findCount));
            coldSpots.Sort(new SampleSpotDistanceComparer());

            var segregatedLocations = new List<NewSDKSegregatedLocation>();
            while (coldSpots.Count > 1)
            {
                NewSDKSegregatedLocation location = getNextSegregatedLocation(coldSpots, false);
                location.CalculateBoundary();
                segregatedLocations.Add(location);
            }
        }

        /// <summary>
        /// Grows one cluster by breadth-first search from the first remaining spot, which is the
        /// nearest in distance. A spot's neighbours are the remaining spots within
        /// MaxSampleSpotDistance along the distance and at most one sensor index away. Every
        /// visited spot moves from segregatedSpots into the cluster, so the caller's list shrinks
        /// with each call.
        /// </summary>
        private NewSDKSegregatedLocation getNextSegregatedLocation(List<ThermalSpot> segregatedSpots, bool isHotLocation)
        {
            var segregationQueue = new LinkedList<ThermalSpot>();
            var hotSpotLocation = new NewSDKSegregatedLocation(isHotLocation);

            segregationQueue.AddLast(segregatedSpots[0]);
            double min = segregatedSpots[0].ParentRow.Distance, max = min;

            while (segregationQueue.Count > 0)
            {
                double dist = segregationQueue.First.Value.ParentRow.Distance;
                min = Math.Min(dist, min);
                max = Math.Max(dist, max);

                double searchUpdateDistance = dist - NewSDKSegregatedLocation.MaxSampleSpotDistance;
                double searchDownDistance = dist + NewSDKSegregatedLocation.MaxSampleSpotDistance;

                int minSensor = segregationQueue.First.Value.SensorIndex - 1;
                int maxSensor = segregationQueue.First.Value.SensorIndex + 1;
                // The index is taken before the spot is removed. Afterwards, the backward scan
                // starts just before it and the forward scan at the same index, which now holds
                // the spot that followed.
                int firstSpot = segregatedSpots.IndexOf(segregationQueue.First.Value);

                hotSpotLocation.SpotList.Add(segregationQueue.First.Value);
                segregatedSpots.Remove(segregationQueue.First.Value);
                segregationQueue.RemoveFirst();

                // Once the cluster spans more than MaxWidth, the search window is clamped to the
                // span already reached, so the cluster stops growing along the distance and only
                // fills in sideways.
                if (max - min > NewSDKSegregatedLocation.MaxWidth)
                {
                    searchUpdateDistance = Math.Max(searchUpdateDistance, min);
                    searchDownDistance = Math.Min(searchDownDistance, max);
                }

                for (int current = firstSpot - 1; current >= 0; current--)
                {
                    // Both scans stop at the first spot outside the window, which relies on the
                    // list being sorted by distance.
                    if (segregatedSpots[current].ParentRow.Distance < searchUpdateDistance)
                    {
                        break;
                    }

                    // The Contains check keeps a spot from being queued twice when it neighbours
                    // several cluster members.
                    if (segregatedSpots[current].SensorIndex >= minSensor
                       && segregatedSpots[current].SensorIndex <= maxSensor
                       && !segregationQueue.Contains(segregatedSpots[current]))
                    {
                        segregationQueue.AddLast(segregatedSpots[current]);
                    }
                }

                for (int current = firstSpot; current < segregatedSpots.Count; current++)
                {
                    if (segregatedSpots[current].ParentRow.Distance > searchDownDistance)
                    {
                        break;
                    }

                    if (segregatedSpots[current].SensorIndex >= minSensor
                       && segregatedSpots[current].SensorIndex <= maxSensor
                       && !segregationQueue.Contains(segregatedSpots[current]))
                    {
                        segregationQueue.AddLast(segregatedSpots[current]);
                    }
                }
            }

            return hotSpotLocation;
        }

        /// <summary>
        /// Grades the whole project; each call runs a new analysis.
        /// </summary>
        public override NewSDKThermalProfileData GetModuleDataForCompleteProject()
        {
            return analyseData(ProjectManager.CurrentProject);
        }

        /// <summary>
        /// Runs the same analysis on the filter view.
        /// </summary>
        public override NewSDKThermalProfileData GetModuleDataForZoomedProject()
        {
            return analyseData(ProjectManager.CurrentProjectFilterView);
        }
    }
}
