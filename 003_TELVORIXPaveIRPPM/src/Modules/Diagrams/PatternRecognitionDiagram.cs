/*
 * Plots recognized error patterns as one curve per pattern name over distance, with quality on the
 * Y axis, and shows progress or error state in a status strip above the chart. DisplayData is the
 * entry point for data; it reuses curves stored in _lineItems so that each pattern keeps its color
 * and symbol across updates. Status calls made while the control is hidden are saved in the
 * pending fields and applied by the VisibleChanged handler once it is shown. Calls from other
 * threads are passed to the UI thread with a blocking Invoke before any control is touched.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Modules.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.Strings;
using ZedGraph;
using TELVORIX.PaveIR.PPM.Model;

namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    internal class PatternRecognitionDiagram : UserControl, IModuleView
    {
        public bool ChartVisible
        {
            get { return chart.Visible; }
            // Runs the assignment on the chart's thread with a blocking Invoke when called from
            // another thread.
            set
            {
               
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

        public Icon DisplayIcon => Resources.DiagramIcons.PatternRecognitionDiagramIcon;
        public string DisplayName => Strings.Strings.GetInstance().GetString("PR_Name");
        public UserControl View => this;

        private readonly IProjectManagerInternal projectManager;

        private readonly Dictionary<string, LineItem> _lineItems = new Dictionary<string, LineItem>();

        public PatternRecognitionDiagram(IProjectManagerInternal projectManager)
        {
            InitializeComponent();
            this.projectManager = projectManager;
            SetCaptions();

            chart.GraphPane.Legend.IsVisible = true;
            chart.GraphPane.Legend.Position = LegendPos.Right;
            // The smoothing level is read from application settings keyed by this class's type
            // name.
            chart.SmoothingFilterLevel = projectManager.ApplicationSettings.GetFilterLevel(GetType().Name);

            projectManager.DistanceHoverTransmitter.RegisterDefaultDistanceChart(chart);
            // The strip stays hidden until SetStatus or SetError shows it.
            statusStrip.Visible = false;
        }

        internal void DisplayData(IEnumerable<RecognizedErrorPatternChartData> patternTraces)
        {
            // Section workers and the analysis continuation call this; the chart is updated on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => this.DisplayData(patternTraces)));
                return;
            }

            // Empties every known curve but keeps it on the pane, so patterns missing from the new
            // data remain as empty curves.
            _lineItems.Values.ToList().ForEach(l => l.Clear());
            if (patternTraces == null || !patternTraces.Any())
            {
                chart.Invalidate();
                return;
            }

            foreach (var data in patternTraces)
            {
              var lineItem = GetOrCreateLineItem(data);
              // Replaces the curve's point list rather than appending to it.
              lineItem.Points = Convert(data.Spots);
            }
            
            // Each trace must have at least one spot, because First and Last throw on an empty
            // sequence. The X range runs from the smallest first-spot distance to the largest
            // last-spot distance; for example, traces spanning 0.2–1.5 and 0.1–1.2 give a raw
            // range of 0.1 to 1.5 before unit conversion.
            chart.GraphPane.XAxis.Scale.Min = Units.getInstance().ConvertHighDistanceToCurrent(patternTraces.Min(p => p.Spots.First().Distance));
            chart.GraphPane.XAxis.Scale.Max = Units.getInstance().ConvertHighDistanceToCurrent(patternTraces.Max(p => p.Spots.Last().Distance));

            // The Y range is fixed rather than fitted to the data, leaving a 0.05 margin beyond 0
            // and 1.
            chart.GraphPane.YAxis.Scale.Min = -0.05;
            chart.GraphPane.YAxis.Scale.Max = 1.05;

            chart.GraphPane.AxisChange();
            chart.Invalidate();
        }
        
        internal void SetStatus(bool statusVisible, int percentage, string message, bool isError = false)
        {
            // The visibility check runs before the thread check, so a call made while hidden is
            // only saved; a later call overwrites it, and only the latest one is applied.
            if (!this.Visible)
            {
                _isStatusUpdatePending = true;
                _pendingStatusVisible = statusVisible;
                _pendingStatusMessage = message;
                _pendingStatusPercentage = percentage;
                _isError = isError;
                return;
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker( delegate
                {
                    SetStatus(statusVisible,percentage,message,isError);
                }));
                return;
            }
            
            statusStrip.Visible = statusVisible;
            toolStripProgressBar.Value = percentage;
            toolStripStatusLabel1.Text = message;
            // The progress bar and the error icon are mutually exclusive.
            toolStripProgressBar.Visible = !isError;
            toolStripStatusErrorIcon.Visible = isError;
        }

        internal void SetError(string errorMessage)
        {
            // Shows the strip with progress 0 and the error icon in place of the progress bar.
            SetStatus(true, 0, errorMessage, true);
        }

        private LineItem GetOrCreateLineItem(RecognizedErrorPatternChartData chartData)
        {
            var patternName = chartData.PatternName;
            // The pattern name is the key, so traces sharing a name share one curve, along with
            // the color, symbol and print type of the first trace seen under that name.
            if (_lineItems.ContainsKey(patternName))
            {
                return _lineItems[patternName];
            }

            var symbol = GetNextSymbolType(chartData);
            LineItem curve = chart.GraphPane.AddCurve(patternName, null, chartData.Color,symbol );
            // Only the Line print type draws a connecting line; the other print types draw symbols
            // only.
            curve.Line.IsVisible = chartData.PrintType == ChartPrintType.Line;

            curve.Symbol.Fill.Color = chartData.Color;
            curve.Symbol.Fill.IsVisible = true;
            curve.Symbol.Size = 5;
            _lineItems.Add(patternName, curve);
            return curve;
        }

        private SymbolType GetNextSymbolType(RecognizedErrorPatternChartData chartData)
        {
            if (chartData.PrintType == ChartPrintType.Line)
            {
                return SymbolType.None;
            }

            if (chartData.PrintType == ChartPrintType.KnownSpot)
            {
                return SymbolType.Circle;
            }
            else
            {
                // The current curve count modulo 12 is cast to a SymbolType value, so the value
                // changes with each new curve. For example, with 14 curves already present, 14 %
                // 12 = 2 and the member with value 2 is used.
                var symbolCount = 12;
                return (SymbolType)(_lineItems.Count % symbolCount);
            }
        }

        private PointPairList Convert(IEnumerable<ErrorPatternSpot> spots)
        {
            // Builds parallel arrays by enumerating spots twice: distances converted to the
            // current unit, and qualities left as they are.
            var distances = spots.Select(s => Units.getInstance().ConvertHighDistanceToCurrent(s.Distance)).ToArray();
            var qualities = spots.Select(s => s.Quality).ToArray();
            return new PointPairList(distances, qualities);
        }

        private void ToolStripMenuItem_Click(object sender, System.EventArgs e) => UpdateChartLineVisibility();

        private void SetCaptions()
        {
            chart.ChartTitle = Strings.Strings.GetInstance().GetString("PR_Name");
            chart.XAxisTitle = string.Format(Strings.Strings.GetInstance().GetString("DistanceIn"), Units.getInstance().HighDistance);
            chart.YAxisTitle = string.Format(Strings.Strings.GetInstance().GetString("PR_AxisLabelErrorQuality"), Units.getInstance().Degree);
            ambientToolStripMenuItem.Text = Strings.Strings.GetInstance().GetString("WD_ContentsAmbientTemperature");
            humidityToolStripMenuItem.Text = Strings.Strings.GetInstance().GetString("WD_ContentsHumidity");
            pressureToolStripMenuItem.Text = Strings.Strings.GetInstance().GetString("WD_ContentsAirPressure");
            windSpeedToolStripMenuItem.Text = Strings.Strings.GetInstance().GetString("WD_ContentsWindSpeed");
            chart.Invalidate();
        }

        private void UpdateChartLineVisibility() => chart.Invalidate();

        public string ToolTip => null;
        public ContextMenuStrip ContextMenu => chart.ContextMenuStrip;
        
        /// <summary>
        /// Applies any status that SetStatus saved while the control was hidden, then clears the
        /// flag so it is applied only once.
        /// </summary>
        private void PatternRecognitionDiagram_VisibleChanged(object sender, System.EventArgs e)
        {
            if (!this.Visible)
            {
                return;
            }

            if (_isStatusUpdatePending)
            {
                statusStrip.Visible = _pendingStatusVisible;
                toolStripProgressBar.Value = _pendingStatusPercentage;
                toolStripStatusLabel1.Text = _pendingStatusMessage;
                toolStripProgressBar.Visible = !_isError;
                toolStripStatusErrorIcon.Visible = _isError;
                _isStatusUpdatePending = false;
            }
        }

        /// <summary>
        /// Written by SetStatus while the control is hidden and read by the VisibleChanged handler.
        /// </summary>
        private bool _isStatusUpdatePending;
        private string _pendingStatusMessage;
        private bool _pendingStatusVisible;
        private bool _isError;
        private int _pendingStatusPercentage;

        private System.ComponentModel.IContainer components;
        private TELVORIX.PaveIR.PPM.Views.Controls.DefaultChartControl chart;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem ambientToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem humidityToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pressureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem windSpeedToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusErrorIcon;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The status strip is added after the chart, so it takes the top edge and the filled chart
        /// gets the remaining area. All four checkable menu items send their clicks to
        /// ToolStripMenuItem_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chart = new TELVORIX.PaveIR.PPM.Views.Controls.DefaultChartControl();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ambientToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.humidityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pressureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windSpeedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusErrorIcon = new System.Windows.Forms.ToolStripStatusLabel();
            this.contextMenuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // chart
            // 
            this.chart.ChartTitle = "Title";
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart.HoveredDistance = 0D;
            this.chart.IsAxisRangeEditable = false;
            this.chart.IsEnableHZoom = false;
            this.chart.IsEnableVZoom = false;
            this.chart.IsShowContextMenu = false;
            this.chart.IsSmoothingEnabled = false;
            this.chart.Location = new System.Drawing.Point(0, 22);
            this.chart.Name = "chart";
            this.chart.ScrollGrace = 0D;
            this.chart.ScrollMaxX = 0D;
            this.chart.ScrollMaxY = 0D;
            this.chart.ScrollMaxY2 = 0D;
            this.chart.ScrollMinX = 0D;
            this.chart.ScrollMinY = 0D;
            this.chart.ScrollMinY2 = 0D;
            this.chart.Size = new System.Drawing.Size(708, 372);
            this.chart.SmoothingFilterLevel = 0;
            this.chart.TabIndex = 0;
            this.chart.XAxisTitle = "X Axis";
            this.chart.YAxisTitle = "Y Axis";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ambientToolStripMenuItem,
            this.humidityToolStripMenuItem,
            this.pressureToolStripMenuItem,
            this.windSpeedToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip1";
            this.contextMenuStrip.Size = new System.Drawing.Size(133, 92);
            // 
            // ambientToolStripMenuItem
            // 
            this.ambientToolStripMenuItem.Checked = true;
            this.ambientToolStripMenuItem.CheckOnClick = true;
            this.ambientToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ambientToolStripMenuItem.Name = "ambientToolStripMenuItem";
            this.ambientToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.ambientToolStripMenuItem.Text = "ambient";
            this.ambientToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // humidityToolStripMenuItem
            // 
            this.humidityToolStripMenuItem.Checked = true;
            this.humidityToolStripMenuItem.CheckOnClick = true;
            this.humidityToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.humidityToolStripMenuItem.Name = "humidityToolStripMenuItem";
            this.humidityToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.humidityToolStripMenuItem.Text = "humidity";
            this.humidityToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // pressureToolStripMenuItem
            // 
            this.pressureToolStripMenuItem.Checked = true;
            this.pressureToolStripMenuItem.CheckOnClick = true;
            this.pressureToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.pressureToolStripMenuItem.Name = "pressureToolStripMenuItem";
            this.pressureToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.pressureToolStripMenuItem.Text = "pressure";
            this.pressureToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // windSpeedToolStripMenuItem
            // 
            this.windSpeedToolStripMenuItem.Checked = true;
            this.windSpeedToolStripMenuItem.CheckOnClick = true;
            this.windSpeedToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.windSpeedToolStripMenuItem.Name = "windSpeedToolStripMenuItem";
            this.windSpeedToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.windSpeedToolStripMenuItem.Text = "windSpeed";
            this.windSpeedToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Dock = System.Windows.Forms.DockStyle.Top;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar,
            this.toolStripStatusErrorIcon,
            this.toolStripStatusLabel1});
            this.statusStrip.Location = new System.Drawing.Point(0, 0);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(708, 22);
            this.statusStrip.TabIndex = 1;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripProgressBar
            // 
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            this.toolStripProgressBar.Size = new System.Drawing.Size(100, 16);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(112, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel";
            // 
            // toolStripStatusErrorIcon
            // 
            this.toolStripStatusErrorIcon.Image = TELVORIX.PaveIR.PPM.Properties.Resources.Error64x64;
            this.toolStripStatusErrorIcon.Name = "toolStripStatusErrorIcon";
            this.toolStripStatusErrorIcon.Size = new System.Drawing.Size(16, 17);
            // 
            // PatternRecognitionDiagram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chart);
            this.Controls.Add(this.statusStrip);
            this.Name = "PatternRecognitionDiagram";
            this.Size = new System.Drawing.Size(708, 394);
            this.VisibleChanged += new System.EventHandler(this.PatternRecognitionDiagram_VisibleChanged);
            this.contextMenuStrip.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
