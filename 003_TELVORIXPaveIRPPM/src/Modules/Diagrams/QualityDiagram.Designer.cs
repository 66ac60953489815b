namespace TELVORIX.PaveIR.PPM.Modules.Diagrams
{
    partial class QualityDiagram
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chart = new TELVORIX.PaveIR.PPM.Views.Controls.DefaultChartControl();
            this.pictureBoxHelp = new System.Windows.Forms.PictureBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showAverageLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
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
            this.chart.Size = new System.Drawing.Size(1038, 528);
            this.chart.SmoothingFilterLevel = 0;
            this.chart.TabIndex = 0;
            this.chart.XAxisTitle = "X Axis";
            this.chart.YAxisTitle = "Y Axis";
            this.chart.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chart_MouseClick);
            // 
            // pictureBoxHelp
            // 
            this.pictureBoxHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxHelp.BackColor = System.Drawing.Color.White;
            this.pictureBoxHelp.Image = global::TELVORIX.PaveIR.PPM.Properties.Resources.Info24x24;
            this.pictureBoxHelp.Location = new System.Drawing.Point(1013, 1);
            this.pictureBoxHelp.Name = "pictureBoxHelp";
            this.pictureBoxHelp.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxHelp.TabIndex = 1;
            this.pictureBoxHelp.TabStop = false;
            this.pictureBoxHelp.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBoxHelp_MouseClick);
            this.pictureBoxHelp.MouseEnter += new System.EventHandler(this.pictureBoxHelp_MouseEnter);
            this.pictureBoxHelp.MouseLeave += new System.EventHandler(this.pictureBoxHelp_MouseLeave);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 20000;
            this.toolTip.InitialDelay = 300;
            this.toolTip.ReshowDelay = 100;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showAverageLineToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(169, 26);
            // 
            // showAverageLineToolStripMenuItem
            // 
            this.showAverageLineToolStripMenuItem.CheckOnClick = true;
            this.showAverageLineToolStripMenuItem.Name = "showAverageLineToolStripMenuItem";
            this.showAverageLineToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.showAverageLineToolStripMenuItem.Text = "ShowAverageLine";
            this.showAverageLineToolStripMenuItem.CheckedChanged += new System.EventHandler(this.showAverageLineToolStripMenuItem_CheckedChanged);
            // 
            // QualityDiagram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBoxHelp);
            this.Controls.Add(this.chart);
            this.Name = "QualityDiagram";
            this.Size = new System.Drawing.Size(1038, 528);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Views.Controls.DefaultChartControl chart;
        private System.Windows.Forms.PictureBox pictureBoxHelp;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem showAverageLineToolStripMenuItem;
    }
}
