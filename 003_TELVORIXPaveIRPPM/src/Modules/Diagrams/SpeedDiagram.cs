/*
 * Draws one red speed-over-distance curve in a chart and implements IModuleView so the host can
 * show, hide and label it. The constructor restores the saved smoothing level, builds the distance
 * and speed unit converters and registers the chart for distance hover. DisplayData may be called
 * from any thread. It converts both arrays through those converters, hands them to the curve and
 * fits the X axis to the data.
 */
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.Views.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using ZedGraph;

namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    using Strings = TELVORIX.PaveIR.PPM.Strings.Strings;

    internal partial class SpeedDiagram: UserControl, IModuleView
    {
        /// <summary>
        /// The only curve on the chart; DisplayData replaces its raw points on each call.
        /// </summary>
        private readonly DefaultChartControl.SmoothableLineItem speedGraph;
        private readonly IUnitConverter distanceConverter;
        private readonly IUnitConverter speedConverter;
        private readonly IProjectManagerInternal projectManager;


        public SpeedDiagram(IProjectManagerInternal projectManager)
        {
            InitializeComponent();

            this.projectManager = projectManager;

            chart.ChartTitle = Strings.GetInstance().GetString("SD_SpeedDiagram");
            this.speedGraph = chart.AddSmoothableCurve(Strings.GetInstance().GetString("SD_SampleSpeed"), null, Color.Red);

            chart.OnSmoothingLevelChanged += this.Chart_OnSmoothingLevelChanged;
            // The level is stored under the class name, so this diagram keeps its own level apart
            // from other diagrams. The change handler is attached before this line, so later user
            // changes are written back.
            chart.SmoothingFilterLevel = projectManager.ApplicationSettings.GetFilterLevel(this.GetType().Name);
            
            this.distanceConverter = projectManager.UnitConverterFactory.CreateDistanceConverter(MetricDistanceUnit.Kilometer, ImperialDistanceUnit.Miles, 0);
            this.speedConverter = projectManager.UnitConverterFactory.CreateSpeedConverter(MetricSpeedUnit.KilometerPerHour, ImperialSpeedUnit.MilesPerHour, 0);

            projectManager.DistanceHoverTransmitter.RegisterDefaultDistanceChart(chart, distanceConverter);
            new DefaultChartAxisController(projectManager, this, DefaultModules.Speed, chart);
        }

        private void Chart_OnSmoothingLevelChanged(object sender, EventArgs e)
        {
            projectManager.ApplicationSettings.SetFilterLevel(this.GetType().Name, chart.SmoothingFilterLevel);
        }

        public int SmoothingWidth => this.chart.SmoothingFilterLevel;

        public bool ChartVisible
        {
            get => this.chart.Visible;
            set
            {
                // When called from another thread, the change is marshalled onto the chart's UI
                // thread.
                if (this.chart.InvokeRequired)
                    this.chart.Invoke((MethodInvoker)(() => this.chart.Visible = value));
                else
                    this.chart.Visible = value;
            }
        }

        public Icon DisplayIcon => Resources.DiagramIcons.SpeedDiagramIcon;

        public string DisplayName => Strings.GetInstance().GetString("SD_SpeedDiagram");

        public UserControl View => this;

        public string ToolTip => null;

        internal void DisplayData(double[] distances, double[] speeds)
        {
            // Re-enters itself on the UI thread so that all chart updates below run there.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => this.DisplayData(distances, speeds)));
                return;
            }

            chart.XAxisTitle = string.Format(Strings.GetInstance().GetString("DistanceIn"), distanceConverter.Unit);
            chart.YAxisTitle = string.Format(Strings.GetInstance().GetString("SD_SpeedIn"), speedConverter.Unit);

            double[] distancesConverted = new double[distances.Length];
            double[] speedsConverted = new double[speeds.Length];
            // The loop bounds come from distances, so speeds needs at least as many entries. Index
            // i pairs each distance with its speed.
            for (int i = 0; i < distancesConverted.Length; i++)
            {
                distancesConverted[i] = distanceConverter.ToCurrent(distances[i]);
                speedsConverted[i] = speedConverter.ToCurrent(speeds[i]);
            }

            this.speedGraph.RawData = new PointPairList(distancesConverted, speedsConverted);
            // The X range is fitted to the first and last converted distance, which assumes
            // ascending order: [0, 1.5, 3.2] gives Min 0 and Max 3.2. With empty input the curve
            // is cleared but the previous range is kept.
            if (distances.Length > 0)
            {
                chart.GraphPane.XAxis.Scale.Min = distancesConverted.First();
                chart.GraphPane.XAxis.Scale.Max = distancesConverted.Last();
            }

            // AxisChange recomputes the scales for the new data, and Invalidate queues a repaint.
            chart.GraphPane.AxisChange();
            chart.Invalidate();
        }

        public ContextMenuStrip ContextMenu => this.chart.ContextMenuStrip;
    }
}
