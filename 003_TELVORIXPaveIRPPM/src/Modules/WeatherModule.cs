/*
 * Shows ambient temperature, humidity, pressure and wind speed against distance for the weather
 * records of the filtered project view, in a diagram and as three report charts. onInit must run
 * first, because it creates the speed converter and the diagram that every other member uses. The
 * chart is refreshed on each project data change and again whenever the diagram becomes visible.
 * getWeatherData turns the records into parallel arrays that both paths share.
 */
using TELVORIX.PaveIR.PPM.Modules.Diagrams;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Report;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.Logging;
using System;
using System.Collections.Generic;

namespace TELVORIX.PaveIR.PPM.Modules
{
    class WeatherModule : DefaultProjectAnalyserModule
    {
        private WeatherDiagram diagram;

        public override IModuleView[] Views
        {
            // Until onInit has created the diagram, the returned array holds null.
            get { return new IModuleView[] { diagram }; }
        }

        private IUnitConverter speedConverter;

        public WeatherModule() : base("Weather")
        {

        }

        protected override void onInit()
        {
            ProjectManager.CurrentProjectFilterView.OnProjectDataChanged += OnProjectDataChanged;
            // Wind speed is converted between kilometres per hour and miles per hour. The same
            // converter also supplies the unit text for the report axis.
            speedConverter = ProjectManager.UnitConverterFactory.CreateSpeedConverter(MetricSpeedUnit.KilometerPerHour, ImperialSpeedUnit.MilesPerHour, 1);
            diagram = new WeatherDiagram(ProjectManager);
            diagram.VisibleChanged += Diagram_VisibleChanged;
        }
        private void Diagram_VisibleChanged(object sender, EventArgs e)
        {
            // The chart refreshes only when the diagram becomes visible, so hiding it triggers no
            // work.
            if (diagram.Visible)
            {
                UpdateChart();
            }
        }

        public override ModuleElement CreateReportData()
        {
            ModuleElement module = new ModuleElement();
            module.key = this.Name;
            Tuple<double[], double[], double[], double[], double[]> data = getWeatherData();


            ChartElement ambient = new ChartElement();
            ambient.key = "ambient";
            ambient.captions.title = "Ambient Temperature ";
            ambient.captions.category = "Distance " + Model.Units.getInstance().HighDistance;
            ambient.captions.axis = "Temperature " + Model.Units.getInstance().Degree;
            ambient.limits.ymin = double.MaxValue;
            ambient.limits.xmin = double.MaxValue;
            // Each of the three series uses the diagram's current smoothing width.
            ReportBuilder.AddSeriesToChart(ambient, data.Item1, data.Item2, "Temp", "blue", diagram.SmoothingWidth);
            module.Items.Add(ambient);


            ChartElement wind = new ChartElement();
            wind.key = "wind";
            wind.captions.title = "Wind Speed";
            wind.captions.category = "Distance " + Model.Units.getInstance().HighDistance;
            wind.captions.axis = "Wind Speed " + speedConverter.Unit;
            wind.limits.xmin = double.MaxValue;
            ReportBuilder.AddSeriesToChart(wind, data.Item1, data.Item5, "Wind", "blue", diagram.SmoothingWidth);
            module.Items.Add(wind);

            ChartElement humidity = new ChartElement();
            humidity.key = "humidity";
            humidity.captions.title = "Humidity";
            humidity.captions.category = "Distance " + Model.Units.getInstance().HighDistance;
            humidity.captions.axis = "Humidity %";
            humidity.limits.xmin = double.MaxValue;
            ReportBuilder.AddSeriesToChart(humidity, data.Item1, data.Item3, "Humidity", "blue", diagram.SmoothingWidth);
            // The humidity axis is set to 0 to 100 after the series has been added.
            humidity.limits.ymin = 0;
            humidity.limits.ymax = 100;
            module.Items.Add(humidity);

            SegmentationModule.getInstance().addChart("ambient", ambient);
            SegmentationModule.getInstance().addChart("wind", wind);
            SegmentationModule.getInstance().addChart("humidity", humidity);

            return module;
        }

        private void OnProjectDataChanged(object source, SDK.Data.ProjectChangedEventArgs evt)
        {
            // Every notification triggers a refresh, whatever its ProjectChanged and DataChanged
            // flags say.
            UpdateChart();
        }

       
        private void UpdateChart()
        {
            if (ProjectManager.CurrentProject == null)
            {
                diagram.ChartVisible = false;
                return;
            }
            // The chart is made visible before the empty check. With a project but no weather
            // records, it stays visible while the no-data signal fires.
            diagram.ChartVisible = true;

            if (ProjectManager.CurrentProjectFilterView.WeatherData.Length == 0)
            {
                fireNoDataAvailable();
                return;
            }


            Tuple<double[], double[], double[], double[], double[]> data = getWeatherData();
            diagram.DisplayData(data.Item1, data.Item2, data.Item3, data.Item4, data.Item5);
        }

        private Tuple<double[], double[], double[], double[], double[]> getWeatherData()
        {
            List<Double> dist = new List<double>();
            List<Double> temp = new List<double>();
            List<Double> pressure = new List<double>();
            List<Double> humidity = new List<double>();
            List<Double> wind = new List<double>();
            foreach (WeatherInfo info in ProjectManager.CurrentProjectFilterView.WeatherData)
            {
                // Distance and temperature are converted through the global Units model and wind
                // through the module's speed converter. Pressure and humidity are passed through
                // unconverted.
                dist.Add(Model.Units.getInstance().ConvertHighDistanceToCurrent(info.Distance));
                temp.Add(Model.Units.getInstance().ConvertDegreesToCurrent(info.Temperature));
                pressure.Add(info.Pressure);
                humidity.Add(info.Humidity);
                wind.Add(speedConverter.ToCurrent(info.WindSpeed));

            }

            // The tuple order is distance, temperature, humidity, pressure, wind. DisplayData
            // receives them in this order, and the report reads humidity from Item3 and wind from
            // Item5.
            return new Tuple<double[], double[], double[], double[], double[]>(dist.ToArray(), temp.ToArray(), humidity.ToArray(), pressure.ToArray(), wind.ToArray());
        }
    }
}
