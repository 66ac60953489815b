/*
 * Draws temperature over distance as one curve per single IR sensor, plus an optional orange
 * average curve, on a DefaultChartControl. Its context menu has two submenus, one to show or hide
 * each curve and one to pick the channels printed in the report. DisplayData is the entry point.
 * It moves itself onto the UI thread and compares sensor count and names with the existing curves.
 * On a mismatch it rebuilds the curves and menu items; otherwise it only swaps their data. It then
 * fits the X axis to the distances shown. Menu checks write into the project's user settings, and
 * the smoothing level is stored in application settings under this type's name.
 */
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Modules.Resources;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.Views.Controls;
using NLog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;
using static TELVORIX.PaveIR.PPM.Views.Controls.DefaultChartControl;

namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    internal class SingleSensorDiagram : UserControl, IModuleView
    {
        private readonly IProjectManagerInternal projectManager;

        private readonly ToolStripMenuItem averageMenuItem;
        private readonly ToolStripMenuItem averageInReportMenuItem;
        private readonly ToolStripMenuItem channelsMenuItem;
        private readonly ToolStripMenuItem channelsForReportMenuItem;

        /// <summary>
        /// Stays null until average data first arrives, and is reset to null whenever the curves
        /// are rebuilt.
        /// </summary>
        private SmoothableLineItem averageLineItem;

        /// <summary>
        /// Colors are handed out in sensor order and wrap around, so a fifth sensor is drawn black
        /// again.
        /// </summary>
        private readonly Color[] chartColors = new[] { Color.Black, Color.Red, Color.Blue, Color.Green };
        /// <summary>
        /// Kept in the same order as the sensors passed to DisplayData, so chartLines[i] belongs to
        /// sensors[i]; the label texts are what DisplayData compares to spot a changed sensor set.
        /// </summary>
        private readonly List<SmoothableLineItem> chartLines = new List<SmoothableLineItem>();
        private readonly DefaultChartAxisController chartAxisController;

        private System.ComponentModel.IContainer components;
        private DefaultChartControl chart;

        public int SmoothingLevel => chart.SmoothingFilterLevel;

        public bool IsAverageSelected => averageMenuItem.Checked;

        public Icon DisplayIcon => DiagramIcons.SingleIRSensorsDiagramIcon;

        public string DisplayName => Strings.Strings.GetInstance().GetString("SingleIRSensorsDiagram_DisplayName");

        public UserControl View => this;

        public bool ChartVisible
        {
            get { return chart.Visible; }
            set
            {
                // The setter may be called from a worker thread, so the change is marshalled onto
                // the chart's UI thread.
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

        public string ToolTip => null;

        public SingleSensorDiagram(IProjectManagerInternal projectManager)
        {
            this.projectManager = projectManager;

            InitializeComponent();

            chart.ChartTitle = Strings.Strings.GetInstance().GetString("SingleIRSensorsDiagram_DiagramName");

            channelsMenuItem = new ToolStripMenuItem(Strings.Strings.GetInstance().GetString("SingleSensorMenuCaptionSelectedSensors"));
            channelsForReportMenuItem = new ToolStripMenuItem(Strings.Strings.GetInstance().GetString("SingleSensorMenuCaptionChannelsForReport"));
            chart.ChartContextMenu.Items.Add(channelsMenuItem);
            chart.ChartContextMenu.Items.Add(channelsForReportMenuItem);
            chart.OnSmoothingLevelChanged += Chart_OnSmoothingLevelChanged;

            averageInReportMenuItem = new ToolStripMenuItem(Strings.Strings.GetInstance().GetString("ScannerAverageTemperature")) { CheckOnClick = true };
            averageInReportMenuItem.CheckedChanged += AverageInReportMenuItem_CheckedChanged;
            // Starts checked because new curves are created visible; its handler only acts once an
            // average curve exists.
            averageMenuItem = new ToolStripMenuItem(Strings.Strings.GetInstance().GetString("ScannerAverageTemperature")) { Checked = true, CheckOnClick = true };
            averageMenuItem.CheckedChanged += AverageMenuItem_CheckedChanged;
            channelsMenuItem.DropDownItems.Add(averageMenuItem);
            channelsForReportMenuItem.DropDownItems.Add(averageInReportMenuItem);

            // The type name is the settings key, the same key Chart_OnSmoothingLevelChanged writes
            // back to, so the level survives between sessions.
            chart.SmoothingFilterLevel = projectManager.ApplicationSettings.GetFilterLevel(GetType().Name);

            chartAxisController = new DefaultChartAxisController(projectManager, this, DefaultModules.SingleIrSensorsDiagram, chart);

            projectManager.DistanceHoverTransmitter.RegisterDefaultDistanceChart(chart);
        }

        void AverageInReportMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // Reads CurrentProject without a null check, so it needs a loaded project.
            projectManager.CurrentProject.ProjectUserSettings.IsAverageChannelPrintedInReport = averageInReportMenuItem.Checked;
        }

        void Chart_OnSmoothingLevelChanged(object sender, EventArgs e)
        {
            projectManager.ApplicationSettings.SetFilterLevel(GetType().Name, chart.SmoothingFilterLevel);
        }

        void AverageMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (averageLineItem != null)
            {
                ((CurveItem)averageLineItem.ChartLine).IsVisible = averageMenuItem.Checked;
                ((CurveItem)averageLineItem.ChartLine).Label.IsVisible = averageMenuItem.Checked;
            }

            chart.Invalidate();
        }

        void ChannelItem_CheckedChanged(object sender, EventArgs e)
        {
            // The Tag, set when the item is built in DisplayData, is the link from a display menu
            // item to its curve; items without one are ignored.
            if (!(sender is ToolStripMenuItem item))
            {
                return;
            }

            if (!(item.Tag is SmoothableLineItem item2))
            {
                return;
            }

            ((CurveItem)item2.ChartLine).IsVisible = item.Checked;
            ((CurveItem)item2.ChartLine).Label.IsVisible = item.Checked;
            chart.Invalidate();
        }

        void ChannelForReportItem_CheckedChanged(object sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem item))
            {
                return;
            }

            // Stored by the item's text, which is the sensor name, so two sensors with the same
            // name share one report setting.
            projectManager.CurrentProject.ProjectUserSettings.SetChannelIsPrintedInReport(item.Text, item.Checked);
        }

        internal void DisplayData(SingleIRSensor[] sensors, double[] avgDistances, double[] avgScannerValues)
        {
            // Data sent while the control is hidden is dropped, not cached; the chart shows old
            // values until the next call made while visible.
            if (!Visible)
            {
                return;
            }

            if (InvokeRequired)
            {
                // Re-enters this method on the UI thread with the same arguments, and the original
                // call returns without touching the chart.
                Invoke(new MethodInvoker(() => { DisplayData(sensors, avgDistances, avgScannerValues); }));
                return;
            }

            bool isFirstStart = false;
            // Rebuilds when the count differs or when any name differs at the same position; for
            // example, the same two sensors in swapped order also cause a rebuild.
            if (sensors.Length != chartLines.Count)
            {
                isFirstStart = true;
            }
            else
            {
                for (int i = 0; i < sensors.Length; i++)
                {
                    if (sensors[i].Name != chartLines[i].ChartLine.Label.Text)
                    {
                        isFirstStart = true;
                        break;
                    }
                }
            }

            if (isFirstStart)
            {
                // Project has changed, so regenerate the menu items

                channelsMenuItem.DropDownItems.Clear();
                // The average items are put back first so they stay at the top of each submenu
                // after clearing.
                channelsMenuItem.DropDownItems.Add(averageMenuItem);
                channelsForReportMenuItem.DropDownItems.Clear();
                channelsForReportMenuItem.DropDownItems.Add(averageInReportMenuItem);

                chartLines.Clear();
                chart.ClearAllCurves();
                averageLineItem = null;
            }

            if (projectManager.CurrentProject != null)
            {
                averageInReportMenuItem.Checked = projectManager.CurrentProject.ProjectUserSettings.IsAverageChannelPrintedInReport;
            }

            // Assign values and title
            chart.XAxisTitle = string.Format(Strings.Strings.GetInstance().GetString("DistanceIn"), Units.getInstance().HighDistance);
            chart.YAxisTitle = string.Format(Strings.Strings.GetInstance().GetString("SingleIRSensorsDiagram_TemperatureIn"), Units.getInstance().Degree);

            int chartColorIndex = 0;
            // These start at the extremes; if no sensor has spots and no average data is given,
            // the axis is set to these values.
            double minDist = double.MaxValue;
            double maxDist = double.MinValue;

            for (int i = 0; i < sensors.Length; i++)
            {
                SingleIRSensor sensor = sensors[i];

                // A sensor with no spots that already has a curve just gets an empty point list.
                // During a rebuild chartLines is empty, so the sensor falls through and still gets
                // an empty curve, which keeps the indexes lined up.
                if ((sensor.Spots.Count == 0) && (chartLines.Count > i))
                {
                    chartLines[i].RawData = new PointPairList();
                    continue;
                }

                List<double> distances = sensor.Spots.Select(s => Units.getInstance().ConvertHighDistanceToCurrent(s.Distance)).ToList();
                List<double> scannerValues = sensor.Spots.Select(s => Units.getInstance().ConvertDegreesToCurrent(s.Temperature)).ToList();

                if (distances.Count > 0)
                {
                    // Only the first and last spot are used, so the spots are expected in
                    // ascending distance order.
                    minDist = Math.Min(minDist, distances.First());
                    maxDist = Math.Max(maxDist, distances.Last());
                }

                if (isFirstStart)
                {
                    // create
                    SmoothableLineItem chartLine = chart.AddSmoothableCurve(sensor.Name,
                        new PointPairList(distances.ToArray(), scannerValues.ToArray()), chartColors[chartColorIndex++ % chartColors.Length]);

                    // Tag links this item to its curve for ChannelItem_CheckedChanged; the item
                    // starts checked to match the visible new curve.
                    ToolStripMenuItem itemForDisplay = new ToolStripMenuItem(sensor.Name)
                    {
                        Tag = chartLine,
                        Checked = true,
                        CheckOnClick = true
                    };
                    itemForDisplay.CheckedChanged += ChannelItem_CheckedChanged;
                    channelsMenuItem.DropDownItems.Add(itemForDisplay);

                    // create
                    ToolStripMenuItem itemForReport = new ToolStripMenuItem(sensor.Name)
                    {
                        Checked = projectManager.CurrentProject.ProjectUserSettings.IsChannelPrintedInReport(sensor.Name),
                        CheckOnClick = true
                    };
                    itemForReport.CheckedChanged += ChannelForReportItem_CheckedChanged;
                    channelsForReportMenuItem.DropDownItems.Add(itemForReport);

                    chartLines.Add(chartLine);
                }
                else
                {
                    // update
                    chartLines[i].RawData = new PointPairList(distances.ToArray(), scannerValues.ToArray());
                }
            }

            // Add average data, if given.
            if (avgDistances.Length != 0)
            {
                minDist = Math.Min(minDist, avgDistances.First());
                maxDist = Math.Max(maxDist, avgDistances.Last());

                // Also creates the curve when data arrives for the first time after a rebuild.
                // When avgDistances is empty, an existing average curve keeps its old data.
                if (isFirstStart || averageLineItem == null)
                {
                    // create
                    averageLineItem = chart.AddSmoothableCurve(Strings.Strings.GetInstance().GetString("ScannerAverageTemperature"),
                        new PointPairList(avgDistances, avgScannerValues), Color.Orange);
                }
                else
                {
                    // update
                    averageLineItem.RawData = new PointPairList(avgDistances, avgScannerValues);
                }
            }


            // Commit changes
            chart.GraphPane.XAxis.Scale.Min = minDist;
            chart.GraphPane.XAxis.Scale.Max = maxDist;
            // Lets ZedGraph recompute the scales it still sets itself after the manual X range,
            // and Invalidate then triggers the repaint.
            chart.GraphPane.AxisChange();
            chart.Invalidate();
        }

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
            this.chart = new DefaultChartControl();
            this.SuspendLayout();
            // 
            // chart
            // 
            this.chart.ChartTitle = "Title";
            this.chart.Dock = DockStyle.Fill;
            this.chart.IsAxisRangeEditable = false;
            this.chart.IsEnableHZoom = false;
            this.chart.IsEnableVZoom = false;
            this.chart.IsShowContextMenu = false;
            this.chart.IsSmoothingEnabled = true;
            this.chart.Location = new Point(0, 0);
            this.chart.Name = "chart";
            this.chart.ScrollGrace = 0D;
            this.chart.ScrollMaxX = 0D;
            this.chart.ScrollMaxY = 0D;
            this.chart.ScrollMaxY2 = 0D;
            this.chart.ScrollMinX = 0D;
            this.chart.ScrollMinY = 0D;
            this.chart.ScrollMinY2 = 0D;
            this.chart.Size = new Size(487, 363);
            this.chart.SmoothingFilterLevel = 0;
            this.chart.TabIndex = 0;
            this.chart.XAxisTitle = "X Axis";
            this.chart.YAxisTitle = "Y Axis";
            // 
            // SingleSensorDiagram
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.chart);
            this.Name = "SingleSensorDiagram";
            this.Size = new Size(487, 363);
            this.ResumeLayout(false);
        }
    }
}
