/*
 * Builds a histogram of thermal spot temperatures, grouped into classes of fixed width placed
 * around a target temperature, and feeds it to a diagram view and to report output. The diagram
 * holds the settings (target, class width, percent mode). When they change, the chart is
 * recomputed and the settings are written to an XML file in the application data folder, which
 * onInit reads at startup. Changes to the filtered project data also trigger a recompute, and a
 * failure there shows a message box, logs a warning and reports no data. The view, the report and
 * both data exports all use analyseData.
 */
using TELVORIX.PaveIR.PPM.Logging;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Modules.Diagrams;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Report;
using System.Threading;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Strings;
using System.Linq;
using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.Modules
{
    class TemperatureClassesModule : DefaultProjectAnalyserModule<TemperatureClassesData>
    {

        private readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private readonly TemperatureClassesDiagram tempClassDiagram;
        private const string PROPERTIES_FILENAME = "tempclass.xml";

        public TemperatureClassesModule()
            : base("TempClass")
        {
            tempClassDiagram = new TemperatureClassesDiagram();
            tempClassDiagram.PropertiesChanged += tempClassDiagram_PropertiesChanged;
        }

        protected override void onInit()
        {
            ProjectManager.CurrentProjectFilterView.OnProjectDataChanged += OnProjectDataChanged;
            // Settings are read from the file only here; later edits reach the file through the
            // PropertiesChanged handler.
            tempClassDiagram.ReadPropertiesFromFile(Utils.GetAppDataPath(PROPERTIES_FILENAME));
        }

        private void tempClassDiagram_PropertiesChanged(object sender, EventArgs e)
        {
            updateData();
            // The recompute runs first, so if it throws, the new settings are not persisted.
            tempClassDiagram.PersistProperties(Utils.GetAppDataPath(PROPERTIES_FILENAME));
        }

        void OnProjectDataChanged(object source, SDK.Data.ProjectChangedEventArgs evt)
        {
            if (evt.DataChanged || evt.ProjectChanged)
            {
                try
                {
                    // ThreadAbortException is caught separately, so an aborted thread produces no
                    // dialog and no log entry.
                    updateData();
                }
                catch (ThreadAbortException)
                {
                }
                catch (Exception ex)
                {
                    MessageBox.Show(String.Format("Temperature Class Window was disabled.\nError: {0}{1}", ex.Message, ex.StackTrace));
                    logger.Warn(ex, "Could not analyse temperature class data");
                    fireNoDataAvailable();
                }
            }
        }

        private void updateData()
        {
            // We have no project
            if (ProjectManager.CurrentProject == null)
            {
                // Without a project the chart is hidden and no analysis runs.
                tempClassDiagram.ChartVisible = false;
                return;
            }

            tempClassDiagram.ChartVisible = true;
            Tuple<double[], double[]> data = analyseData(ProjectManager.CurrentProjectFilterView);

            tempClassDiagram.DisplayData(data.Item1, data.Item2);
        }

        private Tuple<double[], double[]> analyseData(SDK.Data.IProjectDataProvider dataProvider)
        {
            // A spot counts only if its sensor index lies inside this flag array and the flag is
            // set. Indexes past the end are skipped rather than throwing.
            bool[] displayedSensors = dataProvider.MetaInformation.DisplayedSensors;
            bool isPercent = tempClassDiagram.Properties.IsPercent;
            // The target comes in the current display unit, as the converted spot temperatures below.
            double targetTemperatureCelsius = tempClassDiagram.Properties.TargetTemperature;
            double rangeCelsius = tempClassDiagram.Properties.TemperatureRange; // relative

            // Keyed by class centre, so iteration and the copied arrays come out in ascending
            // temperature order. The value is the spot count, or the percentage share after
            // normalisation.
            SortedDictionary<double, double> temperatures = new SortedDictionary<double, double>();

            // Calculate temperature classes
            foreach (ProfileSegment segment in dataProvider.ProfileSegments)
            {
                foreach (ProfileRow row in segment.ProfileRows)
                {
                    foreach (ThermalSpot spot in row.Spots)
                    {
                        if (spot.SensorIndex >= displayedSensors.Length || !displayedSensors[spot.SensorIndex])
                            continue;

                        // Together with the next check, this lets only spots whose stored
                        // temperature is at least 80 reach the classification.
                        if (spot.Temperature <= -40)
                            continue;

                        if (spot.Temperature < 80)
                            continue;

                        // The spot is converted to the display unit, then snapped to the nearest
                        // multiple of the range, counted from the target. Example: target 150,
                        // range 5, spot 162 gives (162-150)/5 = 2.4, which rounds to 2, so the
                        // class centre is 160. Math.Round uses banker's rounding, so 2.5 goes to 2
                        // and 3.5 goes to 4.
                        int count = (int)Math.Round((Units.getInstance().ConvertDegreesToCurrent(spot.Temperature) - targetTemperatureCelsius) / rangeCelsius);
                        double offsetTemp = rangeCelsius * count + targetTemperatureCelsius;

                        if (temperatures.ContainsKey(offsetTemp))
                        {
                            temperatures[offsetTemp]++;
                        }
                        else
                        {
                            temperatures.Add(offsetTemp, 1);
                        }
                    }
                }
            }

            double[] temps = new double[temperatures.Keys.Count];
            double[] frequencies = new double[temperatures.Values.Count];
            temperatures.Keys.CopyTo(temps, 0);
            temperatures.Values.CopyTo(frequencies, 0);

            // normalize to 100 percent
            if (isPercent)
            {
                // With no classes the loops do nothing and the arrays stay empty. Otherwise each
                // count becomes its percentage of all counted spots, e.g. counts 3 and 1 become 75
                // and 25.
                double sum = 0;
                foreach (double frequency in frequencies)
                {
                    sum += frequency;
                }

                for (int i = 0; i < frequencies.Length; i++)
                {
                    frequencies[i] = (frequencies[i] / sum) * 100;
                }
            }

            return new Tuple<double[], double[]>(temps, frequencies);
        }

        public override IModuleView[] Views
        {
            get { return new IModuleView[] { tempClassDiagram }; }
        }

        public override ModuleElement CreateReportData()
        {
            ModuleElement module = new ModuleElement();
            module.key = "TempClass";
            // Uses the filtered view, as the diagram does, and the diagram's current settings for
            // the captions.
            Tuple<double[], double[]> data = analyseData(ProjectManager.CurrentProjectFilterView);

            ChartElement chartElement = new ChartElement();
            chartElement.limits.xmin = double.MaxValue;
            chartElement.key = "diagram";
            chartElement.captions.title = "Temperature Classes";
            chartElement.captions.category = string.Format(Strings.Strings.GetInstance().GetString("TCD_TempRange"), " " + tempClassDiagram.Properties.TemperatureRange.ToString(), Units.getInstance().Degree);
            chartElement.captions.axis = string.Format(Strings.Strings.GetInstance().GetString("TCD_TempCount") + (tempClassDiagram.Properties.IsPercent ? " (%)" : ""));
            List<double> categories = new List<double>();
            List<double> values = new List<double>();

            // Each class becomes a rectangular step. Offset is half the range, and each bar runs
            // from the centre minus offset/2 to the centre plus offset/2; the inner edge points
            // are moved in by 0.000001 so the line rises and falls almost vertically. Example:
            // range 10 gives offset 5, and class 150 yields points 147.5, 147.500001, 152.499999
            // and 152.5 with values 0, f, f, 0. Extra zero points at the first centre minus 5 and
            // the last centre plus 5 close the outline.
            double offset = tempClassDiagram.Properties.TemperatureRange / 2;
            // With no classes, the series is added with empty arrays.
            if (data.Item1.Length > 0)
            {
                categories.Add(data.Item1[0] - offset);
                values.Add(0);

                for (int i = 0; i < data.Item1.Length; i++)
                {
                    double item = data.Item1[i];
                    categories.Add(item - offset / 2);
                    categories.Add(item - offset / 2 + 0.000001);
                    categories.Add(item + offset / 2 - 0.000001);
                    categories.Add(item + offset / 2);
                    values.Add(0);
                    values.Add(data.Item2[i]);
                    values.Add(data.Item2[i]);
                    values.Add(0);
                }
                categories.Add(data.Item1[data.Item1.Length - 1] + offset);
                values.Add(0);
            }

            ReportBuilder.AddSeriesToChart(chartElement, categories.ToArray(), values.ToArray(), "Count", "blue");

            module.Items.Add(chartElement);
            return module;
        }
        public override TemperatureClassesData GetModuleDataForCompleteProject()
        {
            // The complete-project export analyses the unfiltered project, while the zoomed export
            // below uses the filter view. Both use the diagram's current settings.
            Tuple<double[], double[]> data = analyseData(ProjectManager.CurrentProject);
            return new TemperatureClassesData(data.Item1, data.Item2);
        }

        public override TemperatureClassesData GetModuleDataForZoomedProject()
        {
            Tuple<double[], double[]> data = analyseData(ProjectManager.CurrentProjectFilterView);
            return new TemperatureClassesData(data.Item1, data.Item2);
        }
    }
}
