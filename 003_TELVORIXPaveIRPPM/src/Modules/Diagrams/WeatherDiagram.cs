/*
 * Plots four weather series over distance in one chart: ambient temperature, humidity, air
 * pressure and wind speed, each on its own colored axis. The constructor creates the curves and
 * two extra axes, binds each curve to an axis, adds the four check items to the chart's context
 * menu and restores the saved smoothing level. DisplayData is skipped while the control is hidden.
 * Otherwise it loads all series, fits the X range, and reapplies the menu check states and
 * captions.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.Views.Controls;
using ZedGraph;

namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    using Strings = TELVORIX.PaveIR.PPM.Strings.Strings;

    internal partial class WeatherDiagram : UserControl, IModuleView
    {
        private readonly IProjectManagerInternal projectManager;
        private readonly DefaultChartControl.SmoothableLineItem chartLineAmbient;
        private readonly DefaultChartControl.SmoothableLineItem chartLinePressure;
        private readonly DefaultChartControl.SmoothableLineItem chartLineHumidity;
        private readonly DefaultChartControl.SmoothableLineItem chartLineWind;

        /// <summary>
        /// Both axes are added to the pane's axis lists in the constructor. They are kept as fields
        /// so updateChartLineVisibility can show or hide them.
        /// </summary>
        private readonly YAxis pressureAxis;
        private readonly Y2Axis humidityAxis;

        public int SmoothingWidth => this.chart.SmoothingFilterLevel;

        public bool ChartVisible
        {
            get { return chart.Visible; }
            set
            {
                if (chart.InvokeRequired)
                    chart.Invoke((MethodInvoker)(() => { chart.Visible = value; }));
                else
                    chart.Visible = value;
            }
        }

        public Icon DisplayIcon => Resources.DiagramIcons.WeatherDiagramIcon;
        public string DisplayName => Strings.GetInstance().GetString("WD_Name");
        public UserControl View => this;

        public WeatherDiagram(IProjectManagerInternal projectManager)
        {
            InitializeComponent();
            this.projectManager = projectManager;

            chartLineAmbient = chart.AddSmoothableCurve(String.Empty, null, Color.Red);
            chartLineHumidity = chart.AddSmoothableCurve(String.Empty, null, Color.Blue);
            chartLinePressure = chart.AddSmoothableCurve(String.Empty, null, Color.Gray);
            chartLineWind = chart.AddSmoothableCurve(String.Empty, null, Color.LightBlue);

            humidityAxis = new Y2Axis(Strings.GetInstance().GetString("WD_Humidity"));
            pressureAxis = new YAxis(Strings.GetInstance().GetString("WD_AirPressure"));

            setCaptions();
            // Reset to zero here, then overwritten below with the saved level once the change
            // handler is attached.
            chart.SmoothingFilterLevel = 0;

            // Each axis scale is colored like its curve: red for ambient on the default Y axis,
            // gray for pressure, blue for humidity and light blue for wind on the default Y2 axis.
            chart.GraphPane.YAxis.Scale.FontSpec.FontColor = Color.Red;
            pressureAxis.Scale.FontSpec.FontColor = Color.Gray;
            humidityAxis.Scale.FontSpec.FontColor = Color.Blue;
            humidityAxis.IsVisible = true;
            chart.GraphPane.Y2Axis.MajorGrid.PenWidth = 2;
            chart.GraphPane.Y2Axis.Scale.FontSpec.FontColor = Color.LightBlue;
            chart.GraphPane.Y2Axis.MajorGrid.DashOn = 5;
            chart.GraphPane.Y2Axis.MajorGrid.DashOff = 5;
            chart.GraphPane.Y2Axis.MajorGrid.IsVisible = true;
            chart.GraphPane.Y2Axis.MajorGrid.Color = Color.LightGray;
            chart.GraphPane.Y2Axis.Color = Color.Black;
            chart.GraphPane.Y2Axis.IsVisible = true;

            // The pane's default Y and Y2 axes sit at index 0 of these lists, so each added axis
            // becomes index 1 in its list.
            chart.GraphPane.YAxisList.Add(pressureAxis);
            chart.GraphPane.Y2AxisList.Add(humidityAxis);
            chart.GraphPane.Legend.IsVisible = true;

            // Axis binding: ambient keeps the defaults (Y, index 0), pressure uses Y index 1, wind
            // uses Y2 index 0 and humidity uses Y2 index 1.
            this.chartLinePressure.ChartLine.YAxisIndex = 1;

            this.chartLineWind.ChartLine.IsY2Axis = true;
            this.chartLineHumidity.ChartLine.IsY2Axis = true;
            this.chartLineHumidity.ChartLine.YAxisIndex = 1;
            
            // Adds the designer-built check items to the chart's context menu, where their clicks
            // still reach toolStripMenuItem_Click.
            chart.ChartContextMenu.Items.Add(ambientToolStripMenuItem);
            chart.ChartContextMenu.Items.Add(humidityToolStripMenuItem);
            chart.ChartContextMenu.Items.Add(pressureToolStripMenuItem);
            chart.ChartContextMenu.Items.Add(windSpeedToolStripMenuItem);

            chart.OnSmoothingLevelChanged += chart_OnSmoothingLevelChanged;
            chart.SmoothingFilterLevel = projectManager.ApplicationSettings.GetFilterLevel(this.GetType().Name);
            projectManager.DistanceHoverTransmitter.RegisterDefaultDistanceChart(chart);
        }

        private void chart_OnSmoothingLevelChanged(object sender, EventArgs e)
        {
            projectManager.ApplicationSettings.SetFilterLevel(this.GetType().Name, chart.SmoothingFilterLevel);
        }

        internal void DisplayData(double[] distances, double[] temps, double[] humidities, double[] pressures, double[] windSpeeds)
        {
            // Data passed while the control is hidden is dropped, not stored. The chart shows new
            // data only after a later call made while the control is visible.
            if (!this.Visible)
            {
                return;
            }

            // Re-enters on the UI thread so that the chart updates below run there.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => this.DisplayData(distances, temps, humidities, pressures, windSpeeds)));
                return;
            }

            // Values are used as passed, with no unit conversion, and every series is paired with
            // the same distances array.
            chartLineAmbient.RawData = new PointPairList(distances, temps);
            chartLineHumidity.RawData = new PointPairList(distances, humidities);
            chartLinePressure.RawData = new PointPairList(distances, pressures);
            chartLineWind.RawData = new PointPairList(distances, windSpeeds);

            // Fits X to the first and last distance, which assumes ascending order. Empty input
            // keeps the previous range.
            if (distances.Length > 0)
            {
                chart.GraphPane.XAxis.Scale.Min = distances.First();
                chart.GraphPane.XAxis.Scale.Max = distances.Last();
            }

            chart.GraphPane.AxisChange();

            // Reapplies the menu check states so that hidden series stay hidden after new data
            // arrives. It then refreshes the captions, which also repaints the chart.
            updateChartLineVisibility();
            setCaptions();
        }

        private void toolStripMenuItem_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already flipped the item's Checked state, so reading it here gives
            // the new choice.
            updateChartLineVisibility();
        }

        /// <summary>
        /// Rebuilds the title, the X, Y and Y2 axis titles and the menu texts from the string table
        /// and the current unit names. The humidity and pressure axis titles are set only in the
        /// constructor.
        /// </summary>
        private void setCaptions()
        {
            chart.ChartTitle = Strings.GetInstance().GetString("WD_Name");
            chart.XAxisTitle = string.Format(Strings.GetInstance().GetString("DistanceIn"), Units.getInstance().HighDistance);
            chart.YAxisTitle = string.Format(Strings.GetInstance().GetString("WD_AmbientTemperature"), Units.getInstance().Degree);
            chart.GraphPane.Y2Axis.Title.Text = string.Format(Strings.GetInstance().GetString("WD_WindSpeed"), Units.getInstance().SpecialSpeed);

            ambientToolStripMenuItem.Text = Strings.GetInstance().GetString("WD_ContentsAmbientTemperature");
            humidityToolStripMenuItem.Text = Strings.GetInstance().GetString("WD_ContentsHumidity");
            pressureToolStripMenuItem.Text = Strings.GetInstance().GetString("WD_ContentsAirPressure");
            windSpeedToolStripMenuItem.Text = Strings.GetInstance().GetString("WD_ContentsWindSpeed");

            chart.Invalidate();
        }



        /// <summary>
        /// Each check item switches its curve and that curve's axis together, then the chart is
        /// repainted.
        /// </summary>
        private void updateChartLineVisibility()
        {
            this.chartLineAmbient.ChartLine.IsVisible = ambientToolStripMenuItem.Checked;
            chart.GraphPane.YAxis.IsVisible = ambientToolStripMenuItem.Checked;

            this.chartLineHumidity.ChartLine.IsVisible = humidityToolStripMenuItem.Checked;
            humidityAxis.IsVisible = humidityToolStripMenuItem.Checked;

            this.chartLinePressure.ChartLine.IsVisible = pressureToolStripMenuItem.Checked;
            pressureAxis.IsVisible = pressureToolStripMenuItem.Checked;

            this.chartLineWind.ChartLine.IsVisible = windSpeedToolStripMenuItem.Checked;
            chart.GraphPane.Y2Axis.IsVisible = windSpeedToolStripMenuItem.Checked;

            chart.Invalidate();
        }

        public string ToolTip => null;

        public ContextMenuStrip ContextMenu => this.chart.ContextMenuStrip;

    }
}
