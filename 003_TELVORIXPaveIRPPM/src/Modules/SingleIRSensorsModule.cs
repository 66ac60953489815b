/*
 * Shows per-sensor temperature curves over distance in a diagram and builds the matching report
 * chart. onInit creates the unit converters and the diagram and wires the events, so it must run
 * before Views, CreateReportData or UpdateChart. A project data change, or the diagram becoming
 * visible, triggers UpdateChart, which passes the current sensors and the row-average temperatures
 * to the diagram. CreateReportData reads the same filter view and adds an optional smoothed
 * average series followed by one smoothed series per sensor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.SDK.Report;
using TELVORIX.PaveIR.PPM.Modules.Diagrams;

namespace TELVORIX.PaveIR.PPM.Modules
{
    /// <summary>
    /// Modul, das die Temperaturen der einzelnen Sensoren als Diagramm anzeigt.
    /// </summary>
    internal class SingleIRSensorsModule : DefaultProjectAnalyserModule
    {
        /// <summary>
        /// Created in onInit; it is the only view this module exposes.
        /// </summary>
        private TELVORIX.PaveIR.PPM.Modules.Diagrams.SingleSensorDiagram sensorDiagram;
        /// <summary>
        /// Converts stored distances to metres or feet, whichever is current; it also provides the
        /// unit label for the report's category axis.
        /// </summary>
        private IUnitConverter distanceConverter;
        private IUnitConverter temperatureConverter;

        /// <summary>
        /// Erstellt eine neue Instanz des SingleIRSensors-Moduls.
        /// </summary>
        public SingleIRSensorsModule()
            : base("SingleIRSensors")
        {
        }
        [Obsolete]
        protected  void extractModuleReportData(ModuleElement module, IDataAccess data) { }

        protected override void onInit()
        {
            // Keeps the diagram in step with the filtered project data.
            ProjectManager.CurrentProjectFilterView.OnProjectDataChanged += OnProjectDataChanged;
            distanceConverter = ProjectManager.UnitConverterFactory.CreateDistanceConverter(MetricDistanceUnit.Meter, ImperialDistanceUnit.Feet);
            temperatureConverter = ProjectManager.UnitConverterFactory.CreateTemperatureConverter(TemperatureUnit.Celsius);
            sensorDiagram = new TELVORIX.PaveIR.PPM.Modules.Diagrams.SingleSensorDiagram(ProjectManager);
            // A diagram that becomes visible is refreshed at once, so it does not show stale data.
            sensorDiagram.VisibleChanged += SensorDiagram_VisibleChanged;
        }

        private void SensorDiagram_VisibleChanged(object sender, EventArgs e)
        {
            if (sensorDiagram.Visible)
            {
                UpdateChart();
            }
        }

        /// <summary>
        /// Builds a new one-element array on each call; its element is null until onInit has run.
        /// </summary>
        public override SDK.Modules.IModuleView[] Views
        {
            get { return new IModuleView[] { sensorDiagram }; }
        }

        public override ModuleElement CreateReportData()
        {
            // Sensor series take these colours in turn. Example: five sensors get black, red,
            // gray, green and then black again. The average series also uses gray.
            string[] colors = new string[] { "black", "red", "gray", "green" };
            int colIndex = 0;

            ModuleElement module = new ModuleElement();
            module.key = this.Name;

            // charttable
            var charttable = new ChartTableElement();
            charttable.key = "diagrams";
            module.Items.Add(charttable);

            //chart
            ChartElement chart = new ChartElement();
            chart.key = "diagram";
            ChartTableRow tr1 = new ChartTableRow();
            tr1.chart.Add(chart);
            charttable.row.Add(tr1);

            // captions
            chart.captions.title = "Single Sensor Temperatures";
            chart.captions.category = "Distance " + distanceConverter.Unit;
            chart.captions.axis = "Temperature " + temperatureConverter.Unit;

            // average
            if (sensorDiagram.IsAverageSelected)
            {
                List<double> x_list = new List<double>();
                List<double> y_list = new List<double>();
                foreach (ProfileRow r in ProjectManager.CurrentProjectFilterView.ProfileRows)
                {
                    x_list.Add(distanceConverter.ToCurrent(r.Distance));
                    // Each point averages the row over the currently displayed sensors only.
                    double averageTemp = Utils.CalculateAverageRowTemperature(r, ProjectManager.CurrentProjectFilterView.MetaInformation.DisplayedSensors);
                    y_list.Add(temperatureConverter.ToCurrent(averageTemp));
                }
                double[] smoothedY = Utils.SmoothValues(y_list.ToArray(), sensorDiagram.SmoothingLevel);
                ReportBuilder.AddSeriesToChart(chart, x_list.ToArray(), smoothedY, Strings.Strings.GetInstance().GetString("ScannerAverageTemperature"), "gray");
            }

            // A null sensor list is treated as empty, so the chart then holds at most the average
            // series.
            foreach (SingleIRSensor sensor in ProjectManager.CurrentProjectFilterView.Sensors ?? new SingleIRSensor[0])
            {
                List<double> x_list = new List<double>();
                List<double> y_list = new List<double>();
                foreach (SingleIRSensor.SingleIRSensorSpot spot in sensor.Spots)
                {
                    x_list.Add(distanceConverter.ToCurrent(spot.Distance));
                    y_list.Add(temperatureConverter.ToCurrent(spot.Temperature));
                }
                double[] smoothedY = Utils.SmoothValues(y_list.ToArray(), sensorDiagram.SmoothingLevel);
                ReportBuilder.AddSeriesToChart(chart, x_list.ToArray(), smoothedY, sensor.Name, colors[colIndex]);
                // The modulo wraps the index back to 0 after the last colour.
                colIndex = (colIndex + 1) % colors.Length;
            }

            return module;
        }

        private void OnProjectDataChanged(object source, ProjectChangedEventArgs evt)
        {
            UpdateChart();
        }

        /// <summary>
        /// Hides the chart when no project is loaded; otherwise passes distances and row averages,
        /// converted to the current units like the sensor curves, to the diagram.
        /// </summary>
        private void UpdateChart()
        {
            // With no project loaded, the chart is hidden and the diagram keeps whatever data it
            // had before.
            if (ProjectManager.CurrentProject == null)
            {
                sensorDiagram.ChartVisible = false;
                return;
            }

            SingleIRSensor[] _sensors = ProjectManager.CurrentProjectFilterView.Sensors;

            if (_sensors == null)
            {
                _sensors = new SingleIRSensor[0];
            }

            List<Double> distances = new List<double>();
            List<Double> temperatures = new List<double>();

            foreach (ProfileRow r in ProjectManager.CurrentProjectFilterView.ProfileRows)
            {
                // Units are converted here through Model.Units, not through the converters that
                // CreateReportData uses.
                distances.Add(Model.Units.getInstance().ConvertHighDistanceToCurrent(r.Distance));
                temperatures.Add(Model.Units.getInstance().ConvertDegreesToCurrent(Utils.CalculateAverageRowTemperature(r, ProjectManager.CurrentProjectFilterView.MetaInformation.DisplayedSensors)));
            }

            sensorDiagram.ChartVisible = true;
            sensorDiagram.DisplayData(_sensors, distances.ToArray(), temperatures.ToArray());
        }
    }



}
