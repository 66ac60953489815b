/*
 * Computes and shows thermal homogeneity along the paved distance. getQualityResult walks every
 * profile row and derives per-row minimum, maximum and average temperature from the displayed,
 * visible sensor spots. It smooths the averages with a floating average and counts the rows whose
 * extremes stay within ±10% of it. The same result feeds the on-screen diagram, which is redrawn
 * whenever the filtered project data changes, and the report chart, which is also registered with
 * the segmentation module. Failures inside the computation are logged and come back as a null
 * result.
 */
using System;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Modules.Diagrams;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Modules.Data;
using TELVORIX.PaveIR.PPM.SDK.Report;
using NLog;

namespace TELVORIX.PaveIR.PPM.Modules
{
	/// <summary>
	///     Represents a quality Module that displays a <see cref="Diagrams.QualityDiagram" />.
	/// </summary>
	internal class QualityModule : DefaultProjectAnalyserModule<QualityResult>
    {
        /// <summary>
        /// Created in onInit; the change handler and CreateReportData both dereference it, so
        /// neither may run before initialisation.
        /// </summary>
        private QualityDiagram diagram;

	    /// <summary>
	    /// Builds a new one-element array on each access.
	    /// </summary>
	    public override IModuleView[] Views => new IModuleView[]{diagram};

	    private readonly Logger logger = LogManager.GetCurrentClassLogger();

	    public QualityModule() : base("Quality")
	    {
	    }

        protected override void onInit()
        {
            // The diagram is created before subscribing, because OnProjectDataChanged draws into
            // it.
            diagram = new QualityDiagram(ProjectManager);
            // Event stellvertretend weiterleiten
            ProjectManager.CurrentProjectFilterView.OnProjectDataChanged += OnProjectDataChanged;
        }

        protected override object onProcessData()
        {
            // No precomputed data is kept; results are computed on every request by
            // getQualityResult.
            return null;
        }

        /// <summary>
        /// Creates Report data
        /// </summary>
        /// <returns></returns>
        public override ModuleElement CreateReportData()
        {
            var module = new ModuleElement() {key = Name};

            // Uses the filtered view; a null result means the computation failed, and the report
            // section then stays empty.
            var qualityResult = getQualityResult();
            if (qualityResult == null)
                return module;
            // Chart aufbauen
            var reportChart = new ChartElement();
            reportChart.captions.title = "Thermal Homogeneity: " + qualityResult.QualityFactor.ToString("0.0") + "%";
            reportChart.captions.category = "Distance " + Units.getInstance().HighDistance;
            reportChart.captions.axis = "Temperature °C";
            reportChart.key = "diagram";

            var lowerLimitSerie = new ChartElementSeries();
            var averageSerie = new ChartElementSeries();
            var upperLimitSerie = new ChartElementSeries();
            var maxSerie = new ChartElementSeries();
            var minSerie = new ChartElementSeries();

            lowerLimitSerie.color = "gray";
            averageSerie.color = "gray";
            upperLimitSerie.color = "gray";
            minSerie.color = "blue";
            maxSerie.color = "red";

            lowerLimitSerie.name = "low limit";
            averageSerie.name = "avg";
            upperLimitSerie.name = "high limit";
            minSerie.name = "min";
            maxSerie.name = "max";

            double maxX = 0;
            double maxY = 0;
            double minX = double.MaxValue;
            // The first ten samples are left out of the chart; with ten or fewer samples no points
            // are added and xmin stays at double.MaxValue.
            for (var i = 10; i < qualityResult.DistanceArray.Length; i++)
            {
                var l = new ChartElementSeriesPoint() { x = qualityResult.DistanceArray[i], y = qualityResult.LowerAverages[i] };
                var a = new ChartElementSeriesPoint() { x = qualityResult.DistanceArray[i], y = qualityResult.Average[i] };
                var u = new ChartElementSeriesPoint() { x = qualityResult.DistanceArray[i], y = qualityResult.UpperAverages[i] };
                var mim = new ChartElementSeriesPoint() { x = qualityResult.DistanceArray[i], y = qualityResult.MinValues[i] };
                var max = new ChartElementSeriesPoint() { x = qualityResult.DistanceArray[i], y = qualityResult.MaxValues[i] };

                lowerLimitSerie.point.Add(l);
                averageSerie.point.Add(a);
                upperLimitSerie.point.Add(u);
                maxSerie.point.Add(max);
                minSerie.point.Add(mim);
                // X limits come from the distance values, and the Y maximum from every plotted
                // series except the average, starting at zero.
                maxX = Math.Max(maxX, l.x);
                minX = Math.Min(minX, l.x);

                maxY = Math.Max(maxY, l.y);
                maxY = Math.Max(maxY, u.y);
                maxY = Math.Max(maxY, max.y);
                maxY = Math.Max(maxY, mim.y);
            }


            reportChart.limits.xmax = maxX;
            reportChart.limits.ymax = maxY;
            reportChart.limits.xmin = minX;
            reportChart.series.Add(upperLimitSerie);
            reportChart.series.Add(maxSerie);
            reportChart.series.Add(minSerie);
            reportChart.series.Add(lowerLimitSerie);
            // The average series is included only while the on-screen diagram shows its average
            // line, so the report follows the current view setting.
            if(diagram.IsAverageLineVisible)
                reportChart.series.Add(averageSerie);

            module.Items.Add(reportChart);

            SegmentationModule.getInstance().addChart("quality", reportChart);
            return module;

        }

        private void OnProjectDataChanged(object source, ProjectChangedEventArgs evt)
        {
            // Without a project the chart is hidden and nothing is computed.
            if (ProjectManager.CurrentProject == null)
            {
                diagram.ChartVisible = false;
                return;
            }

            diagram.ChartVisible = true;
            var result = getQualityResult();

            if (result == null)
            {
                // A failed computation is reported as no data instead of redrawing the diagram.
                fireNoDataAvailable();
                return;
            }

            diagram.DisplayData(result.DistanceArray, result.UpperAverages, result.Average, result.LowerAverages, result.MinValues, result.MaxValues, result.PaverStops, result.QualityFactor);
        }

        /// <summary>
        /// Returns parallel arrays with one entry per profile row in segment order, temperatures in
        /// the current temperature unit and distances in the current high-distance unit; any
        /// exception yields null.
        /// </summary>
        private QualityResult getQualityResult(bool fullProject = false)
        {
            try
            {
                var project = fullProject ? ProjectManager.CurrentProject : ProjectManager.CurrentProjectFilterView;
                var metaInformation = project.MetaInformation;
                var settings = ProjectManager.UserPreferences;


                var distances = new System.Collections.Generic.List<double>();

                var minValues = new System.Collections.Generic.List<double>();
                var maxValues = new System.Collections.Generic.List<double>();
                var average = new System.Collections.Generic.List<double>();

                // This is a fixed cut-off, not a computed average: only spot temperatures above 80
                // enter the row statistics.
                var totalAverage = 80.0;

                var processedPaverStops = new System.Collections.Generic.List<PaverStop>();

                foreach (var segment in project.ProfileSegments)
                {

                    foreach (var row in segment.ProfileRows)
                    {
                        var ignore = false;
                        // A row is skipped when it lies strictly inside the window from
                        // LengthIgnoredBeforePaverStop before to LengthIgnoredAfterPaverStop after
                        // any paver stop; e.g. with a stop at 100 and 5 on either side, rows
                        // between 95 and 105 are skipped.
                        foreach (var paverStop in project.PaverStops)
                        {
                            if (paverStop.Distance - settings.LengthIgnoredBeforePaverStop < row.Distance && row.Distance < paverStop.Distance + settings.LengthIgnoredAfterPaverStop)
                            {
                                ignore = true;
                                if (processedPaverStops.Contains(paverStop))
                                    break;
                                processedPaverStops.Add(paverStop);
                                break;
                            }
                        }

                        if (ignore)
                        {
                            // Skipped rows keep their place: min and max get the -1 marker, and
                            // the average repeats the previous entry (or -1 for the first row), so
                            // the smoothing input carries the last value across the gap.
                            distances.Add(row.Distance);
                            minValues.Add(-1);
                            maxValues.Add(-1);
                            average.Add(average.Count > 0 ? average[average.Count - 1] : -1);
                        }
                        else
                        {
                            var min = 1000.0;
                            var max = 0.0;
                            double sum = 0;
                            double entries = 0;
                            // Only spots whose sensor is listed and enabled in DisplayedSensors
                            // and that Utils.IsSpotVisible accepts are used; the length check
                            // keeps a shorter sensor list from throwing.
                            for (var i = 0; i < row.Spots.Length - 1; i++)
                            {
                                if (metaInformation.DisplayedSensors.Length > i && metaInformation.DisplayedSensors[i] && Utils.IsSpotVisible(metaInformation, row, i))
                                {
                                    var temp = row.Spots[i].Temperature;
                                    // weird but unless 80 is removed it is not monotonic
                                    if (temp > totalAverage)
                                    {
                                        var value = (double)temp;
                                        min = Math.Min(value, min);
                                        max = Math.Max(value, max);
                                        sum += value;
                                        entries++;
                                    }                                    
                                }
                            }

                            // A row with no qualifying spot gets -1 for min, max and average, the
                            // same marker used for skipped rows.
                            if (entries == 0)
                            {
                                
                                maxValues.Add(-1);
                                minValues.Add(-1);
                                average.Add(-1);
                            }
                            else
                            {
                               maxValues.Add(max);
                                minValues.Add(min);
                                average.Add(sum / entries);
                            }
                            distances.Add(row.Distance);
                        }

                    }
                }

                // The window size comes from the Analysis/AverageSamples ini entry and defaults to
                // 5000.
                var floatingAverage = new Utils.FloatingAverageFilter(IniFile.GetInstance().ReadInt("Analysis", "AverageSamples", 5000)).calculateFloatingAverage(average.ToArray());

                // Every -1 min or max is replaced by that row's smoothed average, so skipped and
                // empty rows lie exactly on the average line.
                for (var i = 0; i < floatingAverage.Length; i++)
                {
                    if (minValues[i] == -1)
                        minValues[i] = floatingAverage[i];
                    if (maxValues[i] == -1)
                        maxValues[i] = floatingAverage[i];
                }

                var avgTempLow = new double[distances.Count];
                var avgTempHigh = new double[distances.Count];
                var goodAvgValues = 0;

                // Limits are ±10% of the smoothed average in the stored unit; e.g. an average of
                // 140 gives 126 and 154, and a row with min 130 and max 150 counts as good. Rows
                // filled from the average in the previous loop count as good whenever that average
                // is positive.
                for (var i = 0; i < distances.Count; i++)
                {
                    var low = floatingAverage[i] * 0.9;
                    var high = floatingAverage[i] * 1.1;

                    if (maxValues[i] < high && minValues[i] > low)
                        goodAvgValues++;


                    avgTempLow[i] = Units.getInstance().ConvertDegreesToCurrent(low);
                    avgTempHigh[i] = Units.getInstance().ConvertDegreesToCurrent(high);
                    // Only the -1 marker is left unconverted; the limits are converted
                    // unconditionally and after the good-row test, so the test itself does not
                    // depend on the display unit.
                    if (floatingAverage[i] != -1)
                        floatingAverage[i] = Units.getInstance().ConvertDegreesToCurrent(floatingAverage[i]);
                    if (minValues[i] != -1)
                        minValues[i] = Units.getInstance().ConvertDegreesToCurrent(minValues[i]);
                    if (maxValues[i] != -1)
                        maxValues[i] = Units.getInstance().ConvertDegreesToCurrent(maxValues[i]);
                    distances[i] = Units.getInstance().ConvertHighDistanceToCurrent(distances[i]);
                }

                // Percentage of good rows, e.g. 90 good rows out of 120 gives 75.0.
                var qualityFactor = (double)goodAvgValues / (double)distances.Count * 100;

                return new QualityResult(distances.ToArray(), minValues.ToArray(), maxValues.ToArray(), avgTempLow, floatingAverage, avgTempHigh, qualityFactor, ProjectManager.CurrentProjectFilterView.PaverStops.Length);
            }
            catch (Exception e)
            {
                logger.Error(e, "Could not evaluate qualityFactor");
                return null;
            }
        }

        /// <summary>
        /// Both accessors share getQualityResult; only the project source differs.
        /// </summary>
        public override QualityResult GetModuleDataForCompleteProject()
        {
            return getQualityResult(true);
        }

        public override QualityResult GetModuleDataForZoomedProject()
        {
            return getQualityResult();
        }
	}
}
