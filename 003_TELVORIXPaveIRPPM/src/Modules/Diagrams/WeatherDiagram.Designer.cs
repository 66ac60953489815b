using TELVORIX.PaveIR.PPM.Views.Controls;
using System.ComponentModel;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    partial class WeatherDiagram
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chart = new TELVORIX.PaveIR.PPM.Views.Controls.DefaultChartControl();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ambientToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.humidityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pressureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windSpeedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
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
            this.chart.IsSmoothingEnabled = false;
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
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ambientToolStripMenuItem,
            this.humidityToolStripMenuItem,
            this.pressureToolStripMenuItem,
            this.windSpeedToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(133, 92);
            // 
            // ambientToolStripMenuItem
            // 
            this.ambientToolStripMenuItem.Checked = true;
            this.ambientToolStripMenuItem.CheckOnClick = true;
            this.ambientToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ambientToolStripMenuItem.Name = "ambientToolStripMenuItem";
            this.ambientToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.ambientToolStripMenuItem.Text = "ambient";
            this.ambientToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // humidityToolStripMenuItem
            // 
            this.humidityToolStripMenuItem.Checked = true;
            this.humidityToolStripMenuItem.CheckOnClick = true;
            this.humidityToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.humidityToolStripMenuItem.Name = "humidityToolStripMenuItem";
            this.humidityToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.humidityToolStripMenuItem.Text = "humidity";
            this.humidityToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // pressureToolStripMenuItem
            // 
            this.pressureToolStripMenuItem.Checked = true;
            this.pressureToolStripMenuItem.CheckOnClick = true;
            this.pressureToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.pressureToolStripMenuItem.Name = "pressureToolStripMenuItem";
            this.pressureToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.pressureToolStripMenuItem.Text = "pressure";
            this.pressureToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // windSpeedToolStripMenuItem
            // 
            this.windSpeedToolStripMenuItem.Checked = true;
            this.windSpeedToolStripMenuItem.CheckOnClick = true;
            this.windSpeedToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.windSpeedToolStripMenuItem.Name = "windSpeedToolStripMenuItem";
            this.windSpeedToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.windSpeedToolStripMenuItem.Text = "windSpeed";
            this.windSpeedToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // WeatherDiagram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chart);
            this.Name = "WeatherDiagram";
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DefaultChartControl chart;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem ambientToolStripMenuItem;
        private ToolStripMenuItem humidityToolStripMenuItem;
        private ToolStripMenuItem pressureToolStripMenuItem;
        private ToolStripMenuItem windSpeedToolStripMenuItem;
    }
}
