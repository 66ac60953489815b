/*
 * Draws a screed's width along the paved distance as nested filled bands around zero. A centre
 * part is split evenly above and below zero, fixed extensions lie beyond it on each side, and
 * per-point variable extensions lie beyond those; the left side is plotted positive and the right
 * side negative. The constructor builds the six curves, the hover tooltip and two formatting
 * converters. DisplayData converts the module's metre values to the current unit, stacks the bands
 * point by point and redraws. Mouse moves over the chart are forwarded to OnMouseMove, which maps
 * the pointer back to a distance, asks the module for the total width there and shows both values
 * in the tooltip. Base and fixed widths are held in a properties object set through
 * SetScreedWidthProperties and announced with PropertiesChanged.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Modules.Properties;
using TELVORIX.PaveIR.PPM.Modules.Resources;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.Views.Controls;
using ZedGraph;

namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    internal partial class ScreedWidthDiagram : UserControl, IModuleView, IWindowProperties
    {
        /// <summary>
        /// Created from the factory in the constructor; GetProperties returns this same instance,
        /// so changes made through it are seen here too.
        /// </summary>
        private readonly ScreedWidthProperties properties;
        /// <summary>
        /// For each side there is a centre, a fixed and a variable boundary, each filled;
        /// DisplayData stacks them outward from zero.
        /// </summary>
        private readonly LineItem leftVarioLine, leftFixedLine, leftCenterLine, rightCenterLine, rightFixedLine, rightVarioLine;
        /// <summary>
        /// Queried on every mouse move that passes the range checks, for the total width at the
        /// pointer's distance.
        /// </summary>
        private readonly ScreedWidthModule screedWidthModule;
        /// <summary>
        /// Its initializer sets AutomaticDelay first, which in WinForms also derives the other
        /// delays: 10000 would give InitialDelay 10000, AutoPopDelay 100000 and ReshowDelay 2000.
        /// The properties set after it then override those values, so the tooltip appears without
        /// delay.
        /// </summary>
        private readonly ToolTip toolTip;

        /// <summary>
        /// Used only to format the two tooltip values; distanceConverter works in metres or feet,
        /// widthConverter in millimetres or inches.
        /// </summary>
        private readonly IUnitConverter distanceConverter, widthConverter;
        private readonly IProjectManagerInternal projectManager;

        public ScreedWidthProperties Properties
        {
            get
            {
                return properties;
            }
        }

        public bool ChartVisible
        {
            get { return chart.Visible; }
            set
            {
                // Needed because the chart starts hidden and is shown through this property,
                // possibly from another thread.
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

        public ScreedWidthDiagram(IProjectManagerInternal projectManager, IUnitConverterFactory factory, ScreedWidthModule module)
        {
            InitializeComponent();

            this.projectManager = projectManager;
            chart.GraphPane.Title.Text = Strings.Strings.GetInstance().GetString("SWD_ScreedWidthDiagram");
            // Added centre, fixed, then variable for each side. The position in the curve list
            // sets the drawing order, and because the filled areas overlap, this order decides
            // which band shows where.
            leftCenterLine = chart.GraphPane.AddCurve(null, null, Color.Black, SymbolType.VDash);
            leftFixedLine = chart.GraphPane.AddCurve(null, null, Color.Blue, SymbolType.VDash);
            leftVarioLine = chart.GraphPane.AddCurve(null, null, Color.Red, SymbolType.VDash);
            rightCenterLine = chart.GraphPane.AddCurve(null, null, Color.Black, SymbolType.VDash);
            rightFixedLine = chart.GraphPane.AddCurve(null, null, Color.Blue, SymbolType.VDash);
            rightVarioLine = chart.GraphPane.AddCurve(null, null, Color.Red, SymbolType.VDash);

            // Grey fills the centre, light blue the fixed part and light pink the variable part on
            // both sides.
            leftVarioLine.Line.Fill = new Fill(Color.LightPink);
            leftFixedLine.Line.Fill = new Fill(Color.LightBlue);
            leftCenterLine.Line.Fill = new Fill(Color.Gray);
            rightCenterLine.Line.Fill = new Fill(Color.Gray);
            rightFixedLine.Line.Fill = new Fill(Color.LightBlue);
            rightVarioLine.Line.Fill = new Fill(Color.LightPink);

            leftVarioLine.Line.Width = 2; 
            leftFixedLine.Line.Width = 2; 
            leftCenterLine.Line.Width = 2;
            rightCenterLine.Line.Width = 2;
            rightFixedLine.Line.Width = 2;
            rightVarioLine.Line.Width = 2;

            // No grace margin, so the X axis ends at the data; DisplayData also sets Min and Max
            // explicitly.
            chart.GraphPane.XAxis.Scale.MinGrace = 0;
            chart.GraphPane.XAxis.Scale.MaxGrace = 0;
            
            // The curves carry no labels, so the legend is hidden.
            chart.GraphPane.Legend.IsVisible = false;

            chart.GraphPane.YAxis.MajorGrid.PenWidth = 2f;
            chart.GraphPane.YAxis.MajorGrid.DashOn = 5f;
            chart.GraphPane.YAxis.MajorGrid.DashOff = 5f;
            chart.GraphPane.YAxis.MajorGrid.IsVisible = true;
            chart.GraphPane.YAxis.MajorGrid.Color = Color.LightGray;

            properties = new ScreedWidthProperties(factory);

            // The chart stays hidden until ChartVisible is set to true.
            chart.Hide();

            screedWidthModule = module;

            // Register for mouse hover
            toolTip = new ToolTip
            {
                AutomaticDelay = 10000,
                InitialDelay = 0,
                ShowAlways = true,
                AutoPopDelay = Int32.MaxValue,
                ReshowDelay = 0
            };

            distanceConverter = factory.CreateDistanceConverter(MetricDistanceUnit.Meter, ImperialDistanceUnit.Feet, 1);
            widthConverter = factory.CreateDistanceConverter(MetricDistanceUnit.Millimeter, ImperialDistanceUnit.Inch, 0);

            this.projectManager.DistanceHoverTransmitter.RegisterDefaultDistanceChart(chart);

            // The controller is not stored in a field.
            new DefaultChartAxisController(projectManager, this, DefaultModules.ScreedWidthDiagram, chart);
        }

        public Icon DisplayIcon
        {
            get { return DiagramIcons.ScreedWidthDiagramIcon; }
        }

        public string DisplayName
        {
            get { return Strings.Strings.GetInstance().GetString("SWD_ScreedWidthDiagram"); }
        }

        public UserControl View
        {
            get { return this; }
        }

        public void DisplayData(double[] distances, double[] leftVariableWidths, double[] rightVariableWidths, double centerWidth, double leftFixedWidth, double rightFixedWidth)
        {
            if (this.InvokeRequired)
            {
                // Replays the call on the UI thread and returns; Invoke blocks until the chart has
                // been updated.
                this.Invoke(new MethodInvoker(() =>
                {
                    this.DisplayData(distances, leftVariableWidths, rightVariableWidths, centerWidth, leftFixedWidth, rightFixedWidth);
                }));
                return;
            }

            // The module hands over metres; they are plotted in the unit the axis titles name.
            var units = Units.getInstance();
            // The scalar widths go through the same high-distance conversion as the distances, so
            // both axes share one unit, which the Y-axis title also names.
            distances = distances.Select(units.ConvertHighDistanceToCurrent).ToArray();
            leftVariableWidths = leftVariableWidths.Select(units.ConvertHighDistanceToCurrent).ToArray();
            rightVariableWidths = rightVariableWidths.Select(units.ConvertHighDistanceToCurrent).ToArray();
            centerWidth = units.ConvertHighDistanceToCurrent(centerWidth);
            leftFixedWidth = units.ConvertHighDistanceToCurrent(leftFixedWidth);
            rightFixedWidth = units.ConvertHighDistanceToCurrent(rightFixedWidth);

            chart.GraphPane.XAxis.Title.Text = String.Format(Strings.Strings.GetInstance().GetString("DistanceIn"), Units.getInstance().HighDistance);
            chart.GraphPane.YAxis.Title.Text = String.Format(Strings.Strings.GetInstance().GetString("SWD_WidthIn"), Units.getInstance().HighDistance);

            double[] leftVarioLineData = new double[distances.Length];
            double[] leftFixedLineData = new double[distances.Length];
            double[] leftCenterLineData = new double[distances.Length];
            double[] rightCenterLineData = new double[distances.Length];
            double[] rightFixedLineData = new double[distances.Length];
            double[] rightVarioLineData = new double[distances.Length];
            // Half the centre width goes to each side of zero. Example: centre 2.5, left fixed
            // 0.5, right fixed 0.4, and left and right variable 1.0 and 0.75 at index i give 1.25,
            // 1.75 and 2.75 on the left, and -1.25, -1.65 and -2.4 on the right.
            double range = centerWidth / 2;

            // Both variable-width arrays are read by the index of distances, so each must be at
            // least as long; a shorter one throws IndexOutOfRangeException. With no distances the
            // loop does nothing and every curve gets an empty list.
            for (int i = 0; i < distances.Length; i++)
            {
                leftCenterLineData[i] = range;
                rightCenterLineData[i] = -range;
                leftFixedLineData[i] = leftCenterLineData[i] + leftFixedWidth;
                rightFixedLineData[i] = rightCenterLineData[i] - rightFixedWidth;
                leftVarioLineData[i] = leftFixedLineData[i] + leftVariableWidths[i];
                rightVarioLineData[i] = rightFixedLineData[i] - rightVariableWidths[i];
            }

            // Set the line data for every line
            leftVarioLine.Points = new PointPairList(distances, leftVarioLineData);
            leftFixedLine.Points = new PointPairList(distances, leftFixedLineData);
            leftCenterLine.Points = new PointPairList(distances, leftCenterLineData);
            rightCenterLine.Points = new PointPairList(distances, rightCenterLineData);
            rightFixedLine.Points = new PointPairList(distances, rightFixedLineData);
            rightVarioLine.Points = new PointPairList(distances, rightVarioLineData);

            // Assumes ascending distances; an empty array leaves the X range from the previous
            // call.
            if (distances.Length > 0)
            {
                chart.GraphPane.XAxis.Scale.Min = distances.First();
                chart.GraphPane.XAxis.Scale.Max = distances.Last();
            }

            // Refresh graph pane
            chart.GraphPane.AxisChange();
            chart.Invalidate();
        }

        public void SetScreedWidthProperties(double baseWidth, double fixedLeft, double fixedRigth)
        {
            // Only the stored properties change; the chart is not redrawn here. PropertiesChanged
            // is raised after all three values are set, so listeners see a consistent set, and the
            // null-conditional call skips it when there are no subscribers.
            properties.BaseScreedWidth = baseWidth;
            properties.FixScreedWidthLeft = fixedLeft;
            properties.FixScreedWidthRight = fixedRigth;
            this.PropertiesChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler PropertiesChanged;

        public object GetProperties()
        {
            // Returns the live instance, not a copy.
            return properties;
        }

        public string WindowDisplayName
        {
            get
            {
                return DisplayName;
            }
        }

        public void PersistProperties(string fileName)
        {
            // not needed
        }

        public void ReadPropertiesFromFile(string fileName)
        {
            // not needed
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The chart is docked to fill this control at (0, 0), so the chart's pixel coordinates
            // apply unchanged. ReverseTransform turns them into distance and width in axis units; the
            // distance goes back to metres for the module and the tooltip.
            chart.GraphPane.ReverseTransform(new PointF(e.X, e.Y), out double distance, out double width);

            // Check boundaries
            if (distance < chart.GraphPane.XAxis.Scale.Min || chart.GraphPane.XAxis.Scale.Max < distance)
            {
                // When the pointer is left or right of the X range, the tooltip is cleared.
                // Because of the early return, base.OnMouseMove is not called, so this control's
                // MouseMove event is not raised for this move.
                this.toolTip.RemoveAll();
                return;
            }
            // The same check on the Y range, so the axis labels and margins show no tooltip.
            if (width < chart.GraphPane.YAxis.Scale.Min || chart.GraphPane.YAxis.Scale.Max < width)
            {
                this.toolTip.RemoveAll();
                return;
            }

            // The module is given metres, so the axis-unit distance is converted back before the
            // lookup; distanceConverter then formats that metre value.
            distance = Units.getInstance().ConvertHighDistanceFromCurrent(distance);
            var screedWidth = screedWidthModule.GetTotalScreedWidthAtDistance(distance);

            // A zero or negative width from the module clears the tooltip and returns.
            if (screedWidth <= 0)
            {
                this.toolTip.RemoveAll();
                return;
            }
            else
            {
                var tooltipText = new System.Text.StringBuilder();
                tooltipText.Append(Strings.Strings.GetInstance().GetString("Distance"));
                tooltipText.Append(" ");
                tooltipText.Append(distanceConverter.Format(distance));
                tooltipText.AppendLine();
                tooltipText.Append(Strings.Strings.GetInstance().GetString("ScreedWidth"));
                tooltipText.Append(" ");
                tooltipText.Append(widthConverter.Format(screedWidth));

                // SetToolTip is called only when the text changes, so moves that give the same
                // distance and width do not set it again.
                if (toolTip.GetToolTip(chart) != tooltipText.ToString())
                {
                    toolTip.SetToolTip(chart, tooltipText.ToString());
                }
            }

            // Reached only after the tooltip was set, so subscribers to this control's MouseMove
            // see only those moves.
            base.OnMouseMove(e);
        }

        /// <summary>
        /// This view offers no help text, unlike the quality diagram.
        /// </summary>
        public string ToolTip { get { return null; } }

        private void chart_MouseMove(object sender, MouseEventArgs e)
        {
            // The chart fills the control and receives the mouse moves itself, so this forward is
            // how OnMouseMove runs; the event arguments keep the chart's coordinates.
            this.OnMouseMove(e);
        }

        public ContextMenuStrip ContextMenu
        {
            // Returns the chart's own ContextMenuStrip.
            get { return this.chart.ContextMenuStrip; }
        }
    }
}
