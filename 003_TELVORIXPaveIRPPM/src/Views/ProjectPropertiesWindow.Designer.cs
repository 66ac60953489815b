namespace TELVORIX.PaveIR.PPM.Views
{
    partial class ProjectPropertiesWindow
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.projectPropertiesMetaInf = new TELVORIX.PaveIR.PPM.Views.Controls.ProjectPropertiesMetaInf();
            this.labelMetrics = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // projectPropertiesMetaInf
            // 
            this.projectPropertiesMetaInf.Dock = System.Windows.Forms.DockStyle.Fill;
            this.projectPropertiesMetaInf.Location = new System.Drawing.Point(0, 0);
            this.projectPropertiesMetaInf.Margin = new System.Windows.Forms.Padding(0);
            this.projectPropertiesMetaInf.Name = "projectPropertiesMetaInf";
            this.projectPropertiesMetaInf.ProjectMetaProperties = null;
            this.projectPropertiesMetaInf.Size = new System.Drawing.Size(292, 406);
            this.projectPropertiesMetaInf.TabIndex = 0;
            // 
            // labelMetrics
            // 
            this.labelMetrics.AutoSize = true;
            this.labelMetrics.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelMetrics.Location = new System.Drawing.Point(0, 406);
            this.labelMetrics.Name = "labelMetrics";
            this.labelMetrics.Padding = new System.Windows.Forms.Padding(10, 4, 0, 4);
            this.labelMetrics.Size = new System.Drawing.Size(10, 60);
            this.labelMetrics.TabIndex = 1;
            // 
            // ProjectPropertiesWindow
            // 
            this.ClientSize = new System.Drawing.Size(292, 466);
            this.Controls.Add(this.projectPropertiesMetaInf);
            this.Controls.Add(this.labelMetrics);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)(((((WeifenLuo.WinFormsUI.Docking.DockAreas.Float
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom)));
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HideOnClose = true;
            this.Name = "ProjectPropertiesWindow";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockRight;
            this.TabText = "Project Properties";
            this.Text = "Project Properties";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private TELVORIX.PaveIR.PPM.Views.Controls.ProjectPropertiesMetaInf projectPropertiesMetaInf;
        private System.Windows.Forms.Label labelMetrics;
    }
}
