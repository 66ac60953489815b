namespace TELVORIX.PaveIR.PPM.Reports
{
    partial class LoadReportDataAndLayoutForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel_Bottom = new System.Windows.Forms.Panel();
            this.button_Generate = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.label_ReportName = new System.Windows.Forms.Label();
            this.comboBox_ReportNames = new System.Windows.Forms.ComboBox();
            this.pictureBox_GenerateReport = new System.Windows.Forms.PictureBox();
            this.textBox_Description = new System.Windows.Forms.TextBox();
            this.panel_ReportName = new System.Windows.Forms.Panel();
            this.panel_Bottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_GenerateReport)).BeginInit();
            this.panel_ReportName.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_Bottom
            // 
            this.panel_Bottom.Controls.Add(this.button_Generate);
            this.panel_Bottom.Controls.Add(this.button_Cancel);
            this.panel_Bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_Bottom.Location = new System.Drawing.Point(0, 119);
            this.panel_Bottom.Name = "panel_Bottom";
            this.panel_Bottom.Padding = new System.Windows.Forms.Padding(0, 0, 10, 10);
            this.panel_Bottom.Size = new System.Drawing.Size(370, 31);
            this.panel_Bottom.TabIndex = 0;
            // 
            // button_Generate
            // 
            this.button_Generate.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_Generate.Location = new System.Drawing.Point(210, 0);
            this.button_Generate.Name = "button_Generate";
            this.button_Generate.Size = new System.Drawing.Size(75, 21);
            this.button_Generate.TabIndex = 1;
            this.button_Generate.Text = "Generate";
            this.button_Generate.UseVisualStyleBackColor = true;
            this.button_Generate.Click += new System.EventHandler(this.button_Generate_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_Cancel.Location = new System.Drawing.Point(285, 0);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 21);
            this.button_Cancel.TabIndex = 0;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // label_ReportName
            // 
            this.label_ReportName.AutoSize = true;
            this.label_ReportName.Dock = System.Windows.Forms.DockStyle.Left;
            this.label_ReportName.Location = new System.Drawing.Point(0, 0);
            this.label_ReportName.Name = "label_ReportName";
            this.label_ReportName.Size = new System.Drawing.Size(71, 13);
            this.label_ReportName.TabIndex = 1;
            this.label_ReportName.Text = "Report name:";
            // 
            // comboBox_ReportNames
            // 
            this.comboBox_ReportNames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBox_ReportNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_ReportNames.FormattingEnabled = true;
            this.comboBox_ReportNames.Location = new System.Drawing.Point(71, 0);
            this.comboBox_ReportNames.Name = "comboBox_ReportNames";
            this.comboBox_ReportNames.Size = new System.Drawing.Size(275, 21);
            this.comboBox_ReportNames.TabIndex = 2;
            // 
            // pictureBox_GenerateReport
            // 
            this.pictureBox_GenerateReport.Location = new System.Drawing.Point(12, 12);
            this.pictureBox_GenerateReport.Name = "pictureBox_GenerateReport";
            this.pictureBox_GenerateReport.Size = new System.Drawing.Size(43, 41);
            this.pictureBox_GenerateReport.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_GenerateReport.TabIndex = 3;
            this.pictureBox_GenerateReport.TabStop = false;
            this.pictureBox_GenerateReport.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_GenerateReport_Paint);
            // 
            // textBox_Description
            // 
            this.textBox_Description.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox_Description.Location = new System.Drawing.Point(62, 13);
            this.textBox_Description.Multiline = true;
            this.textBox_Description.Name = "textBox_Description";
            this.textBox_Description.ReadOnly = true;
            this.textBox_Description.Size = new System.Drawing.Size(296, 40);
            this.textBox_Description.TabIndex = 4;
            // 
            // panel_ReportName
            // 
            this.panel_ReportName.Controls.Add(this.comboBox_ReportNames);
            this.panel_ReportName.Controls.Add(this.label_ReportName);
            this.panel_ReportName.Location = new System.Drawing.Point(12, 68);
            this.panel_ReportName.Name = "panel_ReportName";
            this.panel_ReportName.Size = new System.Drawing.Size(346, 21);
            this.panel_ReportName.TabIndex = 3;
            // 
            // LoadReportDataAndLayoutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(370, 150);
            this.Controls.Add(this.panel_Bottom);
            this.Controls.Add(this.panel_ReportName);
            this.Controls.Add(this.textBox_Description);
            this.Controls.Add(this.pictureBox_GenerateReport);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoadReportDataAndLayoutForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Generate Report";
            this.panel_Bottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_GenerateReport)).EndInit();
            this.panel_ReportName.ResumeLayout(false);
            this.panel_ReportName.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panel_Bottom;
        private System.Windows.Forms.Button button_Generate;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Label label_ReportName;
        private System.Windows.Forms.ComboBox comboBox_ReportNames;
        private System.Windows.Forms.PictureBox pictureBox_GenerateReport;
        private System.Windows.Forms.TextBox textBox_Description;
        private System.Windows.Forms.Panel panel_ReportName;
    }
}
