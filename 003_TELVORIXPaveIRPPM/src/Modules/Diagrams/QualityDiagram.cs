/*
 * Shows temperature curves over distance: maximum, minimum, average, and lower and upper limit
 * curves, under a title that carries a quality factor and a count of paver stops. The constructor
 * builds the five curves once and styles the axes. DisplayData later swaps in new point lists,
 * sets the X range to the data, keeps the Y minimum at or above 80 in the converter's Celsius
 * unit, and redraws. Both property setters and DisplayData move to the UI thread through Invoke
 * before touching the chart. Average-line visibility is one state shared by a field, the
 * context-menu check box and the application settings: the constructor loads it from the settings,
 * and the check box writes it back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Modules.Resources;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.Strings;
using ZedGraph;

namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    internal partial class QualityDiagram : UserControl, IModuleView
    {
        /// <summary>
        /// Created once in the constructor and kept for the control's lifetime; DisplayData only
        /// replaces their point lists. The lower and upper limit curves have no label and share one
        /// colour, and only averageChartLine follows the average-line setting.
        /// </summary>
        private readonly LineItem minValueChartLine, maxValueChartLine, lowerAverageChartLine, averageChartLine, upperAverageChartLine;
        /// <summary>
        /// Backing state for IsAverageLineVisible. It starts false, so the average curve is hidden
        /// until the constructor applies the stored setting.
        /// </summary>
        private bool isAverageLineVisible;
        /// <summary>
        /// Built with Celsius as its unit; DisplayData uses it to express the Y-axis floor in the
        /// current display unit.
        /// </summary>
        private readonly SDK.Units.IUnitConverter temperatureConverter;
        private readonly IProjectManagerInternal projectManager;

        public bool ChartVisible
        {
            get { return chart.Visible; }
            set
            {
                // When called off the UI thread, the set is replayed on the chart's thread through
                // Invoke, which blocks until it has run. The early return keeps the value from
                // being set a second time on the calling thread.
                if (chart.InvokeRequired)
                {
                    chart.Invoke(new MethodInvoker(() => {
                        chart.Visible = value;
                    }));
                    return;
                }

                chart.Visible = value;
            }
        }

        public Icon DisplayIcon
        {
            get
            {
                return DiagramIcons.QualityDiagramIcon;
            }
        }

        public string DisplayName
        {
            get
            {
                return Strings.Strings.GetInstance().GetString("Title_RiskFactor");
            }
        }

        public UserControl View
        {
            get { return this; }
        }

        public bool IsAverageLineVisible
        {
            get
            {
                return isAverageLineVisible;
            }
            set
            {
                // Re-enters the setter on the UI thread, so the field, menu item and curve below
                // are only ever changed there.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() => { this.IsAverageLineVisible = value; }));
                    return;
                }

                isAverageLineVisible = value;
                // If Checked actually changes, the menu item raises CheckedChanged, and its
                // handler sets this property again and stores the value in the settings. On that
                // nested set Checked already matches, so no further event fires and the round trip
                // ends after one pass.
                showAverageLineToolStripMenuItem.Checked = value;
                averageChartLine.IsVisible = value;
                // Only a repaint is needed here, because no points or scales change.
                chart.Invalidate();
            }
        }

        public QualityDiagram(IProjectManagerInternal projectManager)
        {
            InitializeComponent();

            this.projectManager = projectManager;

            // The position in the pane's curve list sets the drawing order. No points are given
            // here; DisplayData supplies them.
            maxValueChartLine = chart.GraphPane.AddCurve("Max Temp", null, Color.Red, SymbolType.VDash);
            minValueChartLine = chart.GraphPane.AddCurve("Min Temp", null, Color.Blue, SymbolType.VDash);
            lowerAverageChartLine = chart.GraphPane.AddCurve(null, null, Color.LightPink, SymbolType.VDash);
            upperAverageChartLine = chart.GraphPane.AddCurve(null, null, Color.LightPink, SymbolType.VDash);
            averageChartLine = chart.GraphPane.AddCurve("Avg Temp", null, Color.Orange, SymbolType.VDash);
            averageChartLine.IsVisible = isAverageLineVisible;

            maxValueChartLine.Line.Width = 2;
            minValueChartLine.Line.Width = 2;
            lowerAverageChartLine.Line.Width = 2;
            averageChartLine.Line.Width = 2;
            upperAverageChartLine.Line.Width = 2;
            
            // No grace margin on the X axis, so the plot starts and ends at the data; DisplayData
            // also pins Min and Max to the first and last distance.
            chart.GraphPane.XAxis.Scale.MinGrace = 0;
            chart.GraphPane.XAxis.Scale.MaxGrace = 0;

            chart.GraphPane.YAxis.MajorGrid.PenWidth = 2f;
            chart.GraphPane.YAxis.MajorGrid.DashOn = 5f;
            chart.GraphPane.YAxis.MajorGrid.DashOff = 5f;
            chart.GraphPane.YAxis.MajorGrid.IsVisible = true;
            chart.GraphPane.YAxis.MajorGrid.Color = Color.LightGray;
          
            chart.IsEnableZoom = false;
            chart.IsShowContextMenu = false;

            // The help icon's tooltip and the ToolTip property read the same localized string.
            toolTip.SetToolTip(pictureBoxHelp, Strings.Strings.GetInstance().GetString("ToolTipQualityDiagram"));

            showAverageLineToolStripMenuItem.Text = Strings.Strings.GetInstance().GetString("QF_ShowAverageLine");

            temperatureConverter = projectManager.UnitConverterFactory.CreateTemperatureConverter(TemperatureUnit.Celsius);

            // This must come after the curves are created, because the setter dereferences
            // averageChartLine. If the stored value is true, the menu item's CheckedChanged
            // handler runs and writes the same value back to the settings.
            this.IsAverageLineVisible = projectManager.ApplicationSettings.IsQualityAverageVisible;

            projectManager.DistanceHoverTransmitter.RegisterDefaultDistanceChart(this.chart);

            // The controller is not stored in a field; this class keeps no reference to it.
            new DefaultChartAxisController(projectManager, this, DefaultModules.QualityFactorDiagram, this.chart);
        }

        /// <summary>
        /// Like the property setters, this method runs on the UI thread. Every value array pairs
        /// with distances by index.
        /// </summary>
        internal void DisplayData(double[] distances, double[] upperLimit, double[] average, double[] lowerLimit,
                                  double[] minValues, double[] maxValues, int paverStops, double qualityFactor)
        {
            if (this.InvokeRequired)
            {
                // Replays the whole call on the UI thread and returns. Invoke waits, so the caller
                // sees the chart updated once the call returns.
                this.Invoke(new MethodInvoker(() => this.DisplayData(distances, upperLimit, average, lowerLimit, minValues, maxValues, paverStops, qualityFactor)));
                return;
            }

            // The axis titles are rebuilt on every call so they follow the currently selected
            // units; the distances themselves are plotted as given.
            chart.GraphPane.XAxis.Title.Text = String.Format(Strings.Strings.GetInstance().GetString("DistanceIn"),
                                                    Units.getInstance().HighDistance);
            chart.GraphPane.YAxis.Title.Text = String.Format(Strings.Strings.GetInstance().GetString("TemperatureIn"), Units.getInstance().Degree);

            // Each curve gets a new list that pairs the shared distances array, by index, with
            // that curve's own value array.
            minValueChartLine.Points = new PointPairList(distances, minValues);
            maxValueChartLine.Points = new PointPairList(distances, maxValues);
            averageChartLine.Points = new PointPairList(distances, average);
            lowerAverageChartLine.Points = new PointPairList(distances, lowerLimit);
            upperAverageChartLine.Points = new PointPairList(distances, upperLimit);

            //Diagramm-Title
            var title = string.Format(Strings.Strings.GetInstance().GetString("Title_RiskFactorValue"), qualityFactor, paverStops);

            // In the localized format string, argument 0 is the quality factor and argument 1 the
            // paver-stop count, so the string must use them in that order.
            chart.GraphPane.Title.Text = title;

            // Assumes distances are in ascending order. For example, distances 0, 0.5 … 120 give
            // an axis from 0 to 120. With an empty array, the X range from the previous call is
            // kept.
            if (distances.Length > 0)
            {
                chart.GraphPane.XAxis.Scale.Min = distances.First();
                chart.GraphPane.XAxis.Scale.Max = distances.Last();
            }

            // Floors the Y minimum at 80 in the converter's Celsius unit, converted to the display
            // unit, so lower values fall outside the visible range. Assigning Scale.Min turns off
            // ZedGraph's automatic minimum, so once raised it stays there on later calls unless
            // something else resets it.
            if (chart.GraphPane.YAxis.Scale.Min < temperatureConverter.ToCurrent(0 + 80))
            {
                chart.GraphPane.YAxis.Scale.Min = temperatureConverter.ToCurrent(0 + 80);
            }

            // AxisChange recomputes the scales for the new points and range, and must run before
            // the repaint that Invalidate schedules.
            chart.GraphPane.AxisChange();
            chart.Invalidate();
        }

        /// <summary>
        /// Event is triggered by clicking 'Show Averageline'-Check-box in context-menu.
        /// Show/Hide average lines of chart in quality diagram.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void showAverageLineToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // Storing the state in the settings makes it the starting value for the next
            // QualityDiagram, which reads it in its constructor.
            this.IsAverageLineVisible = showAverageLineToolStripMenuItem.Checked;
            this.projectManager.ApplicationSettings.IsQualityAverageVisible = this.IsAverageLineVisible;
        }

        /// <summary>
        /// Event is triggered by clicking on the chart in the quality diagram.
        /// Show context-menu with option 'Show average-Line' on right-click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chart_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // e.Location is in chart coordinates, but the menu is placed relative to this
                // control; the two coincide because the chart is docked to fill it from (0, 0).
                contextMenuStrip.Show(this, e.Location);
            }
        }

        public string ToolTip { get { return Strings.Strings.GetInstance().GetString("ToolTipQualityDiagram"); } } 

        private void pictureBoxHelp_MouseClick(object sender, MouseEventArgs e)
        {
            // A click shows the icon's tooltip text at once for 10000 ms, without waiting for the
            // hover delay.
            toolTip.Show(toolTip.GetToolTip(this.pictureBoxHelp), this.pictureBoxHelp, 10000);
        }

        private void pictureBoxHelp_MouseEnter(object sender, EventArgs e)
        {
            // Entering and leaving swap between the hovered and the normal info image.
            this.pictureBoxHelp.Image = global::TELVORIX.PaveIR.PPM.Properties.Resources.InfoHovered24x24;
        }

        private void pictureBoxHelp_MouseLeave(object sender, EventArgs e)
        {
            this.pictureBoxHelp.Image = global::TELVORIX.PaveIR.PPM.Properties.Resources.Info24x24;
        }

        public ContextMenuStrip ContextMenu
        {
            // Returns the chart's ContextMenuStrip, not the contextMenuStrip field that
            // chart_MouseClick shows.
            get { return this.chart.ContextMenuStrip; }
        }
    }
}
