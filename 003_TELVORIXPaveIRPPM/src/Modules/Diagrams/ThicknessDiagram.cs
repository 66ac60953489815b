/*
 * Draws left, right and average layer thickness curves, plus a flat target-thickness line, against
 * distance in a ZedGraph chart. Stored values are converted to the active display units by two
 * converters: one for distance and one for thickness. The constructor builds four empty curves,
 * styles the grid, hides the chart and hooks it to the project manager's distance hover
 * transmitter and an axis controller. DisplayData moves to the UI thread, keeps the raw arrays and
 * fills the curves. The mouse-move handler reads those raw arrays to show a tooltip for the first
 * sample at or beyond the pointer.
 */
namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using Controller.Contract;
    using SDK;
    using SDK.Modules;
    using SDK.Units;
    using Strings;
    using Views.Controls;
    using ZedGraph;

    /// <summary>
    /// Diagram control to view the left, right and average layer thickness along the distance.
    /// </summary>
    internal class ThicknessDiagram : UserControl, IModuleView, IWindowProperties
    {
        #region Members

        /// <summary>
        /// Thickness left line.
        /// </summary>
        private readonly LineItem leftLine;

        /// <summary>
        /// Thickness right line.
        /// </summary>
        private readonly LineItem rightLine;

        /// <summary>
        /// Thickness average line.
        /// </summary>
        private readonly LineItem averageLine;

        /// <summary>
        /// TargetValue line.
        /// </summary>
        private readonly LineItem targetValueLine;

        /// <summary>
        /// The thickness module.
        /// </summary>
        private readonly ThicknessModule screedWidthModule;

        /// <summary>
        /// Tool tip.
        /// </summary>
        private readonly ToolTip toolTip;

        /// <summary>
        /// Distance converter.
        /// </summary>
        private readonly IUnitConverter distanceConverter;

        /// <summary>
        /// Width converter.
        /// </summary>
        private readonly IUnitConverter widthConverter;

        /// <summary>
        /// Designer components.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The chart.
        /// </summary>
        private DefaultChartControl chart;

        /// <summary>
        /// Raw distances from the last DisplayData call that had two or more points. The tooltip
        /// handler indexes the three thickness arrays with the same index, so each must hold at
        /// least as many entries as this one.
        /// </summary>
        private double[] rawDistances = Array.Empty<double>();

        /// <summary>
        /// Raw left thickness values, read by index alongside rawDistances in the tooltip.
        /// </summary>
        private double[] rawLeftThickness = Array.Empty<double>();

        /// <summary>
        /// Raw right thickness values, read by index alongside rawDistances in the tooltip.
        /// </summary>
        private double[] rawRightThickness = Array.Empty<double>();

        /// <summary>
        /// Raw average thickness values, read by index alongside rawDistances in the tooltip.
        /// </summary>
        private double[] rawAverageThickness = Array.Empty<double>();

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ThicknessDiagram"/> class.
        /// </summary>
        /// <param name="projectManager">Project manager used to link within application.</param>
        /// <param name="factory">Unit converter factory.</param>
        /// <param name="module"> The <see cref="ThicknessModule"/>.</param>
        public ThicknessDiagram(IProjectManagerInternal projectManager, IUnitConverterFactory factory, ThicknessModule module)
        {
            // Must run first, because it creates the chart that every following line configures.
            this.InitializeComponent();
            this.chart.GraphPane.Title.Text = Strings.GetInstance().GetString("TMD_ThicknessDiagram");

            // Left
            this.leftLine = this.chart.GraphPane.AddCurve(
                                Strings.GetInstance().GetString("TMD_ThicknessLeft"),
                                (PointPairList)null,
                                Color.Black,
                                SymbolType.None);
            // Curves start with null point lists; DisplayData assigns their points later.
            this.leftLine.Line.Width = 2;

            // Right
            this.rightLine = this.chart.GraphPane.AddCurve(
                                 Strings.GetInstance().GetString("TMD_ThicknessRight"),
                                 (PointPairList)null,
                                 Color.Blue,
                                 SymbolType.None);
            this.rightLine.Line.Width = 2;

            // Average
            this.averageLine = this.chart.GraphPane.AddCurve(
                                   Strings.GetInstance().GetString("TMD_ThicknessAverage"),
                                   (PointPairList)null,
                                   Color.Red,
                                   SymbolType.None);
            this.averageLine.Line.Width = 2;

            // TArgetValue
            this.targetValueLine = this.chart.GraphPane.AddCurve(
                                       Strings.GetInstance().GetString("LogV4_LayerThickness"),
                                       (PointPairList)null,
                                       Color.Gray,
                                       SymbolType.None);
            // The target line is drawn at width 1 so it stands apart from the width 2 data curves.
            this.targetValueLine.Line.Width = 1;

            this.chart.GraphPane.Legend.IsVisible = true;
            // The Y major grid is a light gray dashed line, 5 on and 5 off.
            this.chart.GraphPane.YAxis.MajorGrid.PenWidth = 2;
            this.chart.GraphPane.YAxis.MajorGrid.DashOn = 5;
            this.chart.GraphPane.YAxis.MajorGrid.DashOff = 5;
            this.chart.GraphPane.YAxis.MajorGrid.IsVisible = true;
            this.chart.GraphPane.YAxis.MajorGrid.Color = Color.LightGray;

            // The chart stays hidden until ChartVisible is set to true; DisplayData does not show
            // it.
            this.chart.Hide();

            this.screedWidthModule = module;
            // AutomaticDelay comes first in the initializer because setting it also sets the other
            // delays. The later entries then override them: zero initial and reshow delay, and an
            // AutoPopDelay of int.MaxValue so the tip stays up while the pointer moves.
            this.toolTip = new ToolTip
            {
                AutomaticDelay = 10000,
                InitialDelay = 0,
                ShowAlways = true,
                AutoPopDelay = int.MaxValue,
                ReshowDelay = 0,
            };
            // Pairs meters with feet; ToCurrent and Format on this converter turn raw distances
            // into the active unit.
            this.distanceConverter = factory.CreateDistanceConverter(
                MetricDistanceUnit.Meter,
                ImperialDistanceUnit.Feet,
                1);
            // Pairs millimeters with inches for thickness values; its Unit also feeds the Y axis
            // title.
            this.widthConverter =
                factory.CreateDistanceConverter(MetricDistanceUnit.Millimeter, ImperialDistanceUnit.Inch, 1);
            var distanceTransmitter = projectManager.DistanceHoverTransmitter;
            // Registers the chart with the shared distance hover transmitter.
            distanceTransmitter.RegisterDefaultDistanceChart(this.chart);

            // Constructed only for its side effects; no reference to the controller is kept here.
            new DefaultChartAxisController(
                projectManager,
                this,
                DefaultModules.ThicknessDiagram,
                this.chart);

            this.chart.IsAxisRangeEditable = false;
        }
        #endregion

        #region Properties

        /// <inheritdoc />
        public Icon DisplayIcon
        {
            get
            {
                return Resources.DiagramIcons.ThicknessDiagramIcon;
            }
        }

        /// <inheritdoc />
        public string DisplayName
        {
            get
            {
                return Strings.GetInstance().GetString("TMD_ThicknessDiagram");
            }
        }

        /// <inheritdoc />
        public UserControl View
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the chart is visible.
        /// </summary>
        public bool ChartVisible
        {
            get
            {
                return this.chart.Visible;
            }

            set
            {
                // Invoke runs the change on the chart's UI thread and blocks until it has been
                // applied.
                if (this.chart.InvokeRequired)
                {
                    this.chart.Invoke(
                        (MethodInvoker)delegate { this.chart.Visible = value; });
                }
                else
                {
                    this.chart.Visible = value;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Display the diagram data on this instance.
        /// </summary>
        /// <param name="distances">Distance values.</param>
        /// <param name="leftThickness">Thickness from left / driver side.</param>
        /// <param name="rightThickness">Thickness from right / passenger side.</param>
        /// <param name="averageThickness">Thickness average from driver and passenger side.</param>
        /// <param name="targetValue">Target value of the thickness.</param>
        public void DisplayData(
            double[] distances,
            double[] leftThickness,
            double[] rightThickness,
            double[] averageThickness,
            double targetValue)
        {
            // Re-enters this method on the UI thread with the same arguments; Invoke waits for it
            // to finish.
            if (this.InvokeRequired)
            {
                this.Invoke(
                    (MethodInvoker)delegate
                {
                    this.DisplayData(distances, leftThickness, rightThickness, averageThickness, targetValue);
                });
            }
            else
            {
                // Axis titles are rebuilt on each call, so a change of active unit shows up on the
                // next data update.
                this.chart.GraphPane.XAxis.Title.Text = string.Format(
                    Strings.GetInstance().GetString("DistanceIn"),
                    this.distanceConverter.Unit);
                this.chart.GraphPane.YAxis.Title.Text = string.Format(
                    Strings.GetInstance().GetString("TMD_ThicknessIn"),
                    this.widthConverter.Unit);

                // With fewer than two distances, for example a single sample, all four curves are
                // emptied and the axes recomputed. The raw arrays keep their previous contents, so
                // the tooltip can still describe the earlier data.
                if (distances.Length < 2)
                {
                    this.leftLine.Clear();
                    this.rightLine.Clear();
                    this.averageLine.Clear();
                    this.targetValueLine.Clear();
                    this.chart.GraphPane.AxisChange();
                    this.chart.Invalidate();
                    return;
                }

                // Arrays are stored by reference, not copied, so later changes by the caller
                // affect what the tooltip shows.
                this.rawDistances = distances;
                this.rawLeftThickness = leftThickness;
                this.rawRightThickness = rightThickness;
                this.rawAverageThickness = averageThickness;

                // Target thickness in the active thickness unit, used both for the target line and
                // for the Y scale.
                double distToTraveledThickness = this.widthConverter.ToCurrent(targetValue);
                double[] currentDistances = distances.Select(d => this.distanceConverter.ToCurrent(d)).ToArray();
                double[] currentLeftThickness = leftThickness.Select(t => this.widthConverter.ToCurrent(t)).ToArray();
                double[] currentRightThickness = rightThickness.Select(t => this.widthConverter.ToCurrent(t)).ToArray();
                double[] currentAvgThickness = averageThickness.Select(t => this.widthConverter.ToCurrent(t)).ToArray();
                // On this path distances has at least two entries, so limits runs from the first
                // to the last converted distance.
                double[] limits = currentDistances.Any()
                                      ? new[] { currentDistances.First(), currentDistances.Last() }
                                      : new[] { 0.0, 1.0 };

                this.leftLine.Points = new PointPairList(currentDistances, currentLeftThickness);
                this.rightLine.Points = new PointPairList(currentDistances, currentRightThickness);
                this.averageLine.Points = new PointPairList(currentDistances, currentAvgThickness);
                // Two points make a horizontal line. For example, distances from 0 to 120 m with a
                // 40 mm target give (0, 40) and (120, 40).
                this.targetValueLine.Points = new PointPairList(limits, new[] { distToTraveledThickness, distToTraveledThickness });

                if (distances.Any())
                {
                    // Takes the first and last entries as the X ends, which match the minimum and
                    // maximum only when distances ascend.
                    this.chart.GraphPane.XAxis.Scale.Min = currentDistances.First();
                    this.chart.GraphPane.XAxis.Scale.Max = currentDistances.Last();
                }

                // The Y scale runs from 0 to twice the target: a 40 mm target gives 0 to 80 mm. A
                // zero or negative target gives 0 to 1, and values above the maximum fall outside
                // the plot.
                this.chart.GraphPane.YAxis.Scale.Min = 0.0;
                this.chart.GraphPane.YAxis.Scale.Max = distToTraveledThickness > 0
                                                           ? distToTraveledThickness * 2
                                                           : 1.0;

                // AxisChange recalculates the axis layout after the scale changes, and Invalidate
                // queues a repaint.
                this.chart.GraphPane.AxisChange();
                this.chart.Invalidate();
            }
        }

        #pragma warning disable CS0067

        /// <inheritdoc />
        public event EventHandler PropertiesChanged;

        #pragma warning restore CS0067

        /// <inheritdoc />
        public object GetProperties()
        {
            // No properties object is exposed, so callers receive null.
            return null;
        }

        /// <inheritdoc />
        public string WindowDisplayName
        {
            // Same localized text as DisplayName.
            get { return this.DisplayName; }
        }

        /// <inheritdoc />
        public void PersistProperties(string fileName)
        {
        }

        /// <inheritdoc />
        public void ReadPropertiesFromFile(string fileName)
        {
        }

        /// <inheritdoc />
        public string ToolTip
        {
            // No window tooltip text is provided.
            get { return null; }
        }

        /// <summary>
        /// Wired to this control's MouseMove in InitializeComponent; shows the values of the sample
        /// under the pointer.
        /// </summary>
        private void ScreedWidthDiagram_MouseMove(object sender, MouseEventArgs e)
        {
            // Converts the pointer's pixel position into X and Y axis values.
            this.chart.GraphPane.ReverseTransform(new PointF(e.X, e.Y), out var x, out var y);

            // A pointer outside the X scale clears any tooltip.
            if (x < this.chart.GraphPane.XAxis.Scale.Min || this.chart.GraphPane.XAxis.Scale.Max < x)
            {
                this.toolTip.RemoveAll();
                return;
            }

            // A pointer outside the Y scale also clears the tooltip.
            if (y < this.chart.GraphPane.YAxis.Scale.Min || this.chart.GraphPane.YAxis.Scale.Max < y)
            {
                this.toolTip.RemoveAll();
                return;
            }

            // Before any usable data has been displayed, there is nothing to describe.
            if (this.rawDistances.Length == 0)
            {
                this.toolTip.RemoveAll();
                return;
            }

            // Linear scan for the first sample whose converted distance is at or beyond the
            // pointer. With distances 0, 10 and 20 m and the pointer at 12, index 2 (20 m) is
            // chosen. If no sample qualifies, the existing tooltip is left unchanged.
            for (int i = 0; i < this.rawDistances.Length; i++)
            {
                if (this.distanceConverter.ToCurrent(this.rawDistances[i]) >= x)
                {
                    var toolTipText = new StringBuilder();
                    toolTipText.Append(Strings.GetInstance().GetString("Distance"));
                    toolTipText.Append(" ");
                    // Format receives the raw value and produces text in the active unit, as
                    // ToCurrent does for plotting.
                    toolTipText.AppendLine(this.distanceConverter.Format(this.rawDistances[i]));

                    toolTipText.Append(Strings.GetInstance().GetString("TMD_ThicknessLeft"));
                    toolTipText.Append(" ");
                    toolTipText.AppendLine(this.widthConverter.Format(this.rawLeftThickness[i]));

                    toolTipText.Append(Strings.GetInstance().GetString("TMD_ThicknessAverage"));
                    toolTipText.Append(" ");
                    toolTipText.AppendLine(this.widthConverter.Format(this.rawAverageThickness[i]));

                    toolTipText.Append(Strings.GetInstance().GetString("TMD_ThicknessRight"));
                    toolTipText.Append(" ");
                    toolTipText.AppendLine(this.widthConverter.Format(this.rawRightThickness[i]));

                    // The tooltip is set only when its text changes, so moving within the same
                    // sample does not reset it.
                    if (this.toolTip.GetToolTip(this) != toolTipText.ToString())
                    {
                        this.toolTip.SetToolTip(this, toolTipText.ToString());
                    }

                    return;
                }
            }
        }

        /// <inheritdoc />
        public ContextMenuStrip ContextMenu
        {
            get
            {
                // Exposes the chart's own context menu strip.
                return this.chart.ContextMenuStrip;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not during
            // finalization.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.chart = new DefaultChartControl();
            this.SuspendLayout();

            // chart
            this.chart.ChartTitle = "Title";
            this.chart.Dock = DockStyle.Fill;
            this.chart.IsAxisRangeEditable = false;
            this.chart.IsEnableHZoom = false;
            this.chart.IsEnableVZoom = false;
            this.chart.IsShowContextMenu = false;
            this.chart.IsSmoothingEnabled = false;
            this.chart.Location = new Point(0, 0);
            this.chart.Name = "chart";
            this.chart.ScrollGrace = 0D;
            this.chart.ScrollMaxX = 0D;
            this.chart.ScrollMaxY = 0D;
            this.chart.ScrollMaxY2 = 0D;
            this.chart.ScrollMinX = 0D;
            this.chart.ScrollMinY = 0D;
            this.chart.ScrollMinY2 = 0D;
            this.chart.Size = new Size(150, 150);
            this.chart.SmoothingFilterLevel = 0;
            this.chart.TabIndex = 0;
            this.chart.XAxisTitle = "X Axis";
            this.chart.YAxisTitle = "Y Axis";

            // ThicknessDiagram
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.chart);
            this.Name = "ThicknessDiagram";
            this.MouseMove += new MouseEventHandler(this.ScreedWidthDiagram_MouseMove);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
