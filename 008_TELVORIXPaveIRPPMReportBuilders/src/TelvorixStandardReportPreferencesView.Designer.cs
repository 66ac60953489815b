namespace TELVORIX.PaveIR.PPM.ReportBuilders
{
    partial class TelvorixStandardReportPreferencesView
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
            this.checkBoxEnableTexDataPrinting = new System.Windows.Forms.CheckBox();
            this.groupBoxPartialReport = new System.Windows.Forms.GroupBox();
            this.radioButtonAsk = new System.Windows.Forms.RadioButton();
            this.radioButtonFullReport = new System.Windows.Forms.RadioButton();
            this.radioButtonPartialReport = new System.Windows.Forms.RadioButton();
            this.groupBoxPartialReport.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxEnableTexDataPrinting
            // 
            this.checkBoxEnableTexDataPrinting.AutoSize = true;
            this.checkBoxEnableTexDataPrinting.Location = new System.Drawing.Point(20, 16);
            this.checkBoxEnableTexDataPrinting.Name = "checkBoxEnableTexDataPrinting";
            this.checkBoxEnableTexDataPrinting.Size = new System.Drawing.Size(94, 17);
            this.checkBoxEnableTexDataPrinting.TabIndex = 0;
            this.checkBoxEnableTexDataPrinting.Text = "Print Tex-Data";
            this.checkBoxEnableTexDataPrinting.UseVisualStyleBackColor = true;
            // 
            // groupBoxPartialReport
            // 
            this.groupBoxPartialReport.Controls.Add(this.radioButtonPartialReport);
            this.groupBoxPartialReport.Controls.Add(this.radioButtonFullReport);
            this.groupBoxPartialReport.Controls.Add(this.radioButtonAsk);
            this.groupBoxPartialReport.Location = new System.Drawing.Point(3, 39);
            this.groupBoxPartialReport.Name = "groupBoxPartialReport";
            this.groupBoxPartialReport.Size = new System.Drawing.Size(328, 90);
            this.groupBoxPartialReport.TabIndex = 1;
            this.groupBoxPartialReport.TabStop = false;
            this.groupBoxPartialReport.Text = "Create Partial Report";
            // 
            // radioButtonAsk
            // 
            this.radioButtonAsk.AutoSize = true;
            this.radioButtonAsk.Location = new System.Drawing.Point(6, 19);
            this.radioButtonAsk.Name = "radioButtonAsk";
            this.radioButtonAsk.Size = new System.Drawing.Size(78, 17);
            this.radioButtonAsk.TabIndex = 0;
            this.radioButtonAsk.TabStop = true;
            this.radioButtonAsk.Text = "Ask always";
            this.radioButtonAsk.UseVisualStyleBackColor = true;
            // 
            // radioButtonFullReport
            // 
            this.radioButtonFullReport.AutoSize = true;
            this.radioButtonFullReport.Location = new System.Drawing.Point(6, 42);
            this.radioButtonFullReport.Name = "radioButtonFullReport";
            this.radioButtonFullReport.Size = new System.Drawing.Size(102, 17);
            this.radioButtonFullReport.TabIndex = 1;
            this.radioButtonFullReport.TabStop = true;
            this.radioButtonFullReport.Text = "Create full report";
            this.radioButtonFullReport.UseVisualStyleBackColor = true;
            // 
            // radioButtonPartialReport
            // 
            this.radioButtonPartialReport.AutoSize = true;
            this.radioButtonPartialReport.Location = new System.Drawing.Point(6, 65);
            this.radioButtonPartialReport.Name = "radioButtonPartialReport";
            this.radioButtonPartialReport.Size = new System.Drawing.Size(193, 17);
            this.radioButtonPartialReport.TabIndex = 2;
            this.radioButtonPartialReport.TabStop = true;
            this.radioButtonPartialReport.Text = "Create partial report (zoomed range)";
            this.radioButtonPartialReport.UseVisualStyleBackColor = true;
            // 
            // TelvorixStandardReportPreferencesView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxPartialReport);
            this.Controls.Add(this.checkBoxEnableTexDataPrinting);
            this.Name = "TelvorixStandardReportPreferencesView";
            this.Size = new System.Drawing.Size(334, 222);
            this.groupBoxPartialReport.ResumeLayout(false);
            this.groupBoxPartialReport.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox checkBoxEnableTexDataPrinting;
        private System.Windows.Forms.GroupBox groupBoxPartialReport;
        private System.Windows.Forms.RadioButton radioButtonPartialReport;
        private System.Windows.Forms.RadioButton radioButtonFullReport;
        private System.Windows.Forms.RadioButton radioButtonAsk;
    }
}
