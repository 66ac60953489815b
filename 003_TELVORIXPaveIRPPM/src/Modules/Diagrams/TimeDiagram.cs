/*
 * Displays delay values against distance as a module view built on one hidden red ZedGraph curve.
 * The constructor styles the pane, registers the chart with the project manager's distance hover
 * transmitter and hands it to an axis controller. DisplayData replaces the curve's points on the
 * UI thread and rescales before redrawing.
 */
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;

namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    internal partial class TimeDiagram : UserControl, IModuleView
    {
        private readonly IProjectManagerInternal projectManager;
        /// <summary>
        /// The single curve the constructor creates; each DisplayData call replaces its points
        /// rather than adding curves.
        /// </summary>
        private readonly LineItem chartLine;

        public bool ChartVisible
        {
            get { return chart.Visible; }
            set
            {
                // Setting Visible from a worker thread is routed through Invoke so the change runs
                // on the chart's thread.
                if (chart.InvokeRequired)
                {
                    chart.Invoke(new MethodInvoker(() => chart.Visible = value));
                    return;
                }
                chart.Visible = value;
            }
        }

        public TimeDiagram(IProjectManagerInternal projectManager)
        {
            InitializeComponent();
            this.projectManager = projectManager;

            chart.GraphPane.Title.Text = Strings.Strings.GetInstance().GetString("TD_TimeDiagram");

            // Created with no points, so nothing is drawn until DisplayData supplies data.
            chartLine = chart.GraphPane.AddCurve(Strings.Strings.GetInstance().GetString("TD_FunctionLegendName"),
                                                 null,
                                                 Color.Red,
                                                 SymbolType.None);

            chartLine.Line.Width = 2f;
            // Zero grace keeps the X axis flush with the first and last distance instead of
            // padding it.
            chart.GraphPane.XAxis.Scale.MinGrace = 0;
            chart.GraphPane.XAxis.Scale.MaxGrace = 0;

            chart.GraphPane.YAxis.MajorGrid.PenWidth = 2f;
            chart.GraphPane.YAxis.MajorGrid.DashOn = 5f;
            chart.GraphPane.YAxis.MajorGrid.DashOff = 5f;
            chart.GraphPane.YAxis.MajorGrid.IsVisible = true;
            chart.GraphPane.YAxis.MajorGrid.Color = Color.LightGray;

            // The chart stays hidden until something sets ChartVisible.
            chart.Hide();

            projectManager.DistanceHoverTransmitter.RegisterDefaultDistanceChart(chart);
            new DefaultChartAxisController(projectManager, this, DefaultModules.TimeDiagram, chart);
        }

        public Icon DisplayIcon => Resources.DiagramIcons.TimeDiagramIcon;

        public string DisplayName => Strings.Strings.GetInstance().GetString("TD_TimeDiagram");

        public UserControl View => this;

        public string ToolTip => null;

        public void DisplayData(double[] distances, double[] delays, string timeUnit)
        {
            // Re-enters itself on the UI thread with the same arguments, so callers may use any
            // thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => DisplayData(distances, delays, timeUnit)));
                return;
            }

            chart.GraphPane.XAxis.Title.Text = string.Format(Strings.Strings.GetInstance().GetString("DistanceIn"), Units.getInstance().HighDistance);
            chart.GraphPane.YAxis.Title.Text = string.Format(Strings.Strings.GetInstance().GetString("TD_TimeIn"), timeUnit);

            // Points are paired by index: distances[i] with delays[i].
            chartLine.Points = new PointPairList(distances, delays);
            
            // An empty array leaves the previous X range; otherwise, e.g. distances {0, 0.5, 1.2}
            // fixes the axis to 0…1.2.
            if (distances.Length > 0)
            {
                chart.GraphPane.XAxis.Scale.Min = distances.First();
                chart.GraphPane.XAxis.Scale.Max = distances.Last();
            }

            // Recomputes the axis scales before Invalidate schedules a repaint.
            chart.GraphPane.AxisChange();
            chart.Invalidate();
        }

        public ContextMenuStrip ContextMenu => chart.ContextMenuStrip;
    }
}
