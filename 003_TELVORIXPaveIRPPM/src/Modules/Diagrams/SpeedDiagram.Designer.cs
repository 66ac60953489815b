using TELVORIX.PaveIR.PPM.Views.Controls;
using System.ComponentModel;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    partial class SpeedDiagram
    {

        private IContainer components = null;
        private DefaultChartControl chart;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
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
            // SpeedDiagram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.chart);
            this.Name = "SpeedDiagram";
            this.ResumeLayout(false);

        }
    }
}
