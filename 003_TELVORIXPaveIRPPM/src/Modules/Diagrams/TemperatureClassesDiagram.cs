/*
 * Shows a histogram of temperature classes as gray bars: each bar sits at a class centre
 * temperature, and its height is a count or a percentage. Display settings are held in a
 * TemperatureClassesDiagramProperties object that can be saved and loaded as XML, and its change
 * event is re-raised as this control's PropertiesChanged. DisplayData moves itself onto the UI
 * thread and picks the X axis. Five or fewer classes get a text axis with range labels and value
 * tags; more get a linear axis. It then replaces the bar points and redraws. The chart starts
 * hidden and disabled.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Modules.Resources;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.Strings;
using ZedGraph;
using NLog;
using System.IO;
using System.Xml.Serialization;

namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    public class TemperatureClassesDiagram : UserControl, IModuleView, IWindowProperties
    {
        /// <summary>
        /// The only series; it is created once in the constructor, and DisplayData swaps its
        /// points.
        /// </summary>
        private readonly BarItem barGraph;
        private readonly Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private TemperatureClassesDiagramProperties properties;

        private System.ComponentModel.IContainer components;
        private ZedGraphControl chart;

        public TemperatureClassesDiagramProperties Properties => properties;

        public bool ChartVisible
        {
            get { return chart.Visible; }
            set
            {
                if (chart.InvokeRequired)
                {
                    chart.Invoke(new MethodInvoker(() => { chart.Visible = value; }));
                }
                else
                {
                    chart.Visible = value;
                }
            }
        }

        public TemperatureClassesDiagram()
        {
            InitializeComponent();

            properties = new TemperatureClassesDiagramProperties();
            properties.PropertiesChanged += properties_PropertiesChanged;

            chart.GraphPane.Title.Text = Strings.Strings.GetInstance().GetString("TCD_Name");
            barGraph = chart.GraphPane.AddBar(Strings.Strings.GetInstance().GetString("TCD_BarLegendName"), null, Color.Red);
            // Fills the bars with plain gray in place of the color given to AddBar.
            barGraph.Bar.Fill = new Fill(Color.Gray, Color.Gray, 90);
            chart.GraphPane.XAxis.Scale.MinGrace = 0;
            chart.GraphPane.XAxis.Scale.MaxGrace = 0;
            chart.GraphPane.YAxis.MajorGrid.PenWidth = 2;
            chart.GraphPane.YAxis.MajorGrid.DashOn = 5;
            chart.GraphPane.YAxis.MajorGrid.DashOff = 5;
            chart.GraphPane.YAxis.MajorGrid.IsVisible = true;
            chart.GraphPane.YAxis.MajorGrid.Color = Color.LightGray;
            // ChartVisible later changes only Visible, so the chart stays disabled.
            chart.Enabled = false;
            chart.Visible = false;
        }

        void properties_PropertiesChanged(object sender, EventArgs e)
        {
            // Re-raised with this control as the sender, so listeners see the diagram and not the
            // properties object.
            PropertiesChanged?.Invoke(this, e);
        }

        public Icon DisplayIcon => DiagramIcons.TempClassesDiagramIcon;

        public string DisplayName => Strings.Strings.GetInstance().GetString("TCD_Name");

        public UserControl View => this;

        public event EventHandler PropertiesChanged;

        public object GetProperties()
        {
            return this.properties;
        }

        public string WindowDisplayName => DisplayName;

        public void PersistProperties(string fileName)
        {
            try
            {
                XmlSerializer writer = new XmlSerializer(typeof(TemperatureClassesDiagramProperties));
                // FileMode.Create overwrites an existing file; a failure is logged as a warning
                // and not thrown.
                using (FileStream stream = new FileStream(fileName, FileMode.Create))
                {
                    writer.Serialize(stream, this.properties);
                }
            }
            catch (Exception ex)
            {
                logger.Warn("Could not persist properties: " + ex.Message);
            }
        }

        public void ReadPropertiesFromFile(string fileName)
        {
            // A missing file leaves the current properties unchanged.
            if (!File.Exists(fileName))
                return;
            try
            {
                XmlSerializer reader = new XmlSerializer(typeof(TemperatureClassesDiagramProperties));
                TemperatureClassesDiagramProperties props;
                using (FileStream stream = new FileStream(fileName, FileMode.Open))
                {
                    props = reader.Deserialize(stream) as TemperatureClassesDiagramProperties;
                }
                // A file holding another type deserializes to null here, and the old properties
                // are kept.
                if (props != null)
                {
                    this.properties = props;
                    // The loaded object gets its own subscription so its changes are still
                    // forwarded; loading does not raise PropertiesChanged.
                    properties.PropertiesChanged += properties_PropertiesChanged;
                }
            }
            catch (Exception ex)
            {
                logger.Warn("Could not load properties: " + ex.Message);
            }
        }

        internal void DisplayData(double[] temperatures, double[] counts)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => this.DisplayData(temperatures, counts)));
                return;
            }

            chart.GraphPane.XAxis.Title.Text = string.Format(Strings.Strings.GetInstance().GetString("TCD_TempRange"), " " + properties.TemperatureRange, Units.getInstance().Degree); ;
            chart.GraphPane.YAxis.Title.Text = string.Format(Strings.Strings.GetInstance().GetString("TCD_TempCount") + (properties.IsPercent ? " (%)" : "")); 

            chart.GraphPane.GraphObjList.Clear();

           
            // Few classes get named range labels; more use numeric ticks.
            if (temperatures.Length <= 5)
            {
                chart.GraphPane.XAxis.Type = AxisType.Text;
                chart.GraphPane.XAxis.Scale.TextLabels = new string[temperatures.Length];
                for (int i = 0; i < temperatures.Length; i++)
                {
                    // The label is the centre plus and minus half the range; for example, centre
                    // 20 with range 4 gives "18 - 22" followed by the degree unit.
                    chart.GraphPane.XAxis.Scale.TextLabels[i] = String.Format("{0} - {1}{2}", temperatures[i] - properties.TemperatureRange / 2, temperatures[i] + properties.TemperatureRange / 2, Units.getInstance().Degree);
                    // Text axis positions start at 1, hence i + 1. The tag is placed at the bar's
                    // top value and aligned by its top edge. Percentages get two decimals and
                    // counts none.
                    TextObj text = new TextObj(string.Format("{0}{1}",properties.IsPercent? counts[i].ToString("0.00") : counts[i].ToString("0"), (properties.IsPercent?"%":"")), i + 1, counts[i]);
                    text.Location.AlignH = AlignH.Center;
                    text.Location.AlignV = AlignV.Top;
                    text.FontSpec.Fill = new Fill(Color.White, Color.PowderBlue, 45);
                    text.FontSpec.StringAlignment = StringAlignment.Near;
                    chart.GraphPane.GraphObjList.Add(text);
                }

                chart.GraphPane.XAxis.Scale.MinAuto = true;
                chart.GraphPane.XAxis.Scale.MaxAuto = true;
            }
            else
            {
                chart.GraphPane.XAxis.Type = AxisType.Linear; 
                // Pads one full range on each side, so centres 10 to 50 with range 5 give an axis
                // from 5 to 55; temperatures must be ascending. An empty array takes the text
                // branch, so First() is never reached here.
                chart.GraphPane.XAxis.Scale.Min = temperatures.First() - properties.TemperatureRange;
                chart.GraphPane.XAxis.Scale.Max = temperatures.Last() + properties.TemperatureRange;
            }

            // counts is expected to be at least as long as temperatures, since the text branch
            // indexes it by the same i.
            barGraph.Points = new PointPairList(temperatures, counts);
            chart.GraphPane.AxisChange();
            chart.Invalidate();
        }

        public string ToolTip => null;

        public ContextMenuStrip ContextMenu => chart.ContextMenuStrip;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chart = new ZedGraphControl();
            this.SuspendLayout();
            // 
            // chart
            // 
            this.chart.Dock = DockStyle.Fill;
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
            this.chart.TabIndex = 0;
            // 
            // TemperatureClassesDiagram
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.chart);
            this.Name = "NewSDKTemperatureClassesDiagram";
            this.ResumeLayout(false);
        }
    }
}
