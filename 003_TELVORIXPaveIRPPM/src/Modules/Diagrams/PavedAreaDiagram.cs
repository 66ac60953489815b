/*
 * Plots paved area against distance as a single red curve, converting both values to the units
 * currently selected. The constructor creates the curve and the distance and area converters,
 * registers the chart for distance hover, and attaches an axis controller. Callers send parallel
 * arrays to DisplayData, which moves to the UI thread, converts each pair, replaces the curve's
 * raw data and fits the X range to the first and last converted distance.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Modules.Resources;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.Views.Controls;
using ZedGraph;

namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    internal class PavedAreaDiagram : UserControl, IModuleView
    {
        public bool ChartVisible
        {
            get { return chart.Visible; }
            set
            {
                // Runs the assignment on the chart's thread with a blocking Invoke when called
                // from another thread.
                if (chart.InvokeRequired)
                {
                    chart.Invoke(new MethodInvoker(delegate { chart.Visible = value; }));
                }
                else 
                {
                    chart.Visible = value; 
                }
            }

        }

        public Icon DisplayIcon => DiagramIcons.AreaDiagramIcon;
        public string DisplayName => Strings.Strings.GetInstance().GetString("PAD_PavedArea");
        public UserControl View => this;
        private readonly DefaultChartControl.SmoothableLineItem areaGraph;
        private readonly IUnitConverter distanceConverter;
        private readonly IUnitConverter areaConverter;
        private readonly IProjectManagerInternal projectManager;

        public PavedAreaDiagram(IProjectManagerInternal projectManager)
        {
            InitializeComponent();
            this.projectManager = projectManager;
            chart.ChartTitle = Strings.Strings.GetInstance().GetString("PAD_PavedArea");
            areaGraph = chart.AddSmoothableCurve(Strings.Strings.GetInstance().GetString("PAD_PavedArea"), null, System.Drawing.Color.Red);
            // Set after InitializeComponent, so it overrides the designer value of true.
            chart.IsSmoothingEnabled = false;
            
            var factory = projectManager.UnitConverterFactory;
            distanceConverter = factory.CreateDistanceConverter(MetricDistanceUnit.Kilometer, ImperialDistanceUnit.Miles);
            areaConverter = factory.CreateAreaConverter(MetricAreaUnit.SquareMeter, ImperialAreaUnit.SquareYard, 1);

            // The same distance converter is passed here, so hover positions use the same unit as
            // the plotted X values.
            projectManager.DistanceHoverTransmitter.RegisterDefaultDistanceChart(chart, distanceConverter);

            var axisUpdater = new DefaultChartAxisController(projectManager, this, DefaultModules.PavedArea, chart);
        }

        public string ToolTip => null;

        internal void DisplayData(double[] distances, double[] areas)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => this.DisplayData(distances, areas)));
                return;
            }

            // Axis titles are rebuilt on every call, so a change of unit shows up on the next
            // update.
            chart.XAxisTitle = string.Format(Strings.Strings.GetInstance().GetString("DistanceIn"), distanceConverter.Unit);
            chart.YAxisTitle = string.Format(Strings.Strings.GetInstance().GetString("PAD_AreaIn"), areaConverter.Unit);

            var convertedDistances = new double[distances.Length];
            var convertedAreas = new double[areas.Length];

            // The loop runs over the length of distances, so areas must be at least as long; any
            // extra area values are ignored.
            for (var i = 0; i < convertedDistances.Length; i++)
            {
                convertedDistances[i] = distanceConverter.ToCurrent(distances[i]);
                convertedAreas[i] = areaConverter.ToCurrent(areas[i]);
            }

            areaGraph.RawData = new PointPairList(convertedDistances, convertedAreas);

            // With empty input the curve gets an empty list and the previous X range is left as it
            // was.
            if (distances.Length != 0)
            {
                chart.GraphPane.XAxis.Scale.Min = convertedDistances.First();
                chart.GraphPane.XAxis.Scale.Max = convertedDistances.Last();
            }

            chart.GraphPane.AxisChange();
            chart.Invalidate();
        }

        public ContextMenuStrip ContextMenu => chart.ContextMenuStrip;

        private System.ComponentModel.IContainer components;
        private TELVORIX.PaveIR.PPM.Views.Controls.DefaultChartControl chart;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a single chart docked to fill the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chart = new TELVORIX.PaveIR.PPM.Views.Controls.DefaultChartControl();
            this.SuspendLayout();
            // 
            // chart
            // 
            this.chart.ChartTitle = "Title";
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart.IsAxisRangeEditable = false;
            this.chart.IsEnableHZoom = false;
            this.chart.IsEnableVZoom = false;
            this.chart.IsShowContextMenu = false;
            this.chart.IsSmoothingEnabled = true;
            this.chart.Location = new System.Drawing.Point(0, 0);
            this.chart.Name = "chart";
            this.chart.ScrollGrace = 0D;
            this.chart.ScrollMaxX = 0D;
            this.chart.ScrollMaxY = 0D;
            this.chart.ScrollMaxY2 = 0D;
            this.chart.ScrollMinX = 0D;
            this.chart.ScrollMinY = 0D;
            this.chart.ScrollMinY2 = 0D;
            this.chart.Size = new System.Drawing.Size(150, 150);
            this.chart.SmoothingFilterLevel = 0;
            this.chart.TabIndex = 0;
            this.chart.XAxisTitle = "X Axis";
            this.chart.YAxisTitle = "Y Axis";
            // 
            // PavedAreaDiagram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chart);
            this.Name = "SpeedDiagram";
            this.ResumeLayout(false);
        }
    }
}
