namespace TELVORIX.PaveIR.PPM.Reports
{
    partial class ManageReportsForm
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
            this.tabStrip_Category = new TELVORIX.PaveIR.PPM.Views.Controls.TabStrip();
            this.tabStripButton_AvailableReports = new TELVORIX.PaveIR.PPM.Views.Controls.TabStripButton();
            this.panel_Bottom = new System.Windows.Forms.Panel();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.panel_Fill = new System.Windows.Forms.Panel();
            this.tabStrip_Category.SuspendLayout();
            this.panel_Bottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabStrip_Category
            // 
            this.tabStrip_Category.Dock = System.Windows.Forms.DockStyle.Left;
            this.tabStrip_Category.FlipButtons = false;
            this.tabStrip_Category.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tabStripButton_AvailableReports});
            this.tabStrip_Category.Location = new System.Drawing.Point(0, 0);
            this.tabStrip_Category.Name = "tabStrip_Category";
            this.tabStrip_Category.RenderStyle = System.Windows.Forms.ToolStripRenderMode.Custom;
            this.tabStrip_Category.SelectedTab = this.tabStripButton_AvailableReports;
            this.tabStrip_Category.Size = new System.Drawing.Size(98, 388);
            this.tabStrip_Category.TabIndex = 0;
            this.tabStrip_Category.Text = "tabStrip1";
            this.tabStrip_Category.UseVisualStyles = true;
            this.tabStrip_Category.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tabStrip_Category_ItemClicked);
            // 
            // tabStripButton_AvailableReports
            // 
            this.tabStripButton_AvailableReports.Checked = true;
            this.tabStripButton_AvailableReports.HotTextColor = System.Drawing.SystemColors.ControlText;
            this.tabStripButton_AvailableReports.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tabStripButton_AvailableReports.IsSelected = true;
            this.tabStripButton_AvailableReports.Margin = new System.Windows.Forms.Padding(0);
            this.tabStripButton_AvailableReports.Name = "tabStripButton_AvailableReports";
            this.tabStripButton_AvailableReports.Padding = new System.Windows.Forms.Padding(0);
            this.tabStripButton_AvailableReports.SelectedFont = new System.Drawing.Font("Tahoma", 8.25F);
            this.tabStripButton_AvailableReports.SelectedTextColor = System.Drawing.SystemColors.ControlText;
            this.tabStripButton_AvailableReports.Size = new System.Drawing.Size(97, 27);
            this.tabStripButton_AvailableReports.Text = "Available Reports";
            // 
            // panel_Bottom
            // 
            this.panel_Bottom.Controls.Add(this.button_OK);
            this.panel_Bottom.Controls.Add(this.button_Cancel);
            this.panel_Bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_Bottom.Location = new System.Drawing.Point(98, 367);
            this.panel_Bottom.Name = "panel_Bottom";
            this.panel_Bottom.Size = new System.Drawing.Size(420, 21);
            this.panel_Bottom.TabIndex = 1;
            // 
            // button_OK
            // 
            this.button_OK.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_OK.Location = new System.Drawing.Point(260, 0);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(80, 21);
            this.button_OK.TabIndex = 1;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_Cancel.Location = new System.Drawing.Point(340, 0);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(80, 21);
            this.button_Cancel.TabIndex = 0;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // panel_Fill
            // 
            this.panel_Fill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Fill.Location = new System.Drawing.Point(98, 0);
            this.panel_Fill.Name = "panel_Fill";
            this.panel_Fill.Size = new System.Drawing.Size(420, 367);
            this.panel_Fill.TabIndex = 2;
            // 
            // ManageReportsForm
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(518, 388);
            this.Controls.Add(this.panel_Fill);
            this.Controls.Add(this.panel_Bottom);
            this.Controls.Add(this.tabStrip_Category);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = "ManageReportsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Report Manager";
            this.tabStrip_Category.ResumeLayout(false);
            this.tabStrip_Category.PerformLayout();
            this.panel_Bottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private TELVORIX.PaveIR.PPM.Views.Controls.TabStrip tabStrip_Category;
        private TELVORIX.PaveIR.PPM.Views.Controls.TabStripButton tabStripButton_AvailableReports;
        private System.Windows.Forms.Panel panel_Bottom;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Panel panel_Fill;
    }
}
