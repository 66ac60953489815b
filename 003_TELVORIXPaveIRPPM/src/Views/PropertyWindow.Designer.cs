namespace TELVORIX.PaveIR.PPM.Views
{
    partial class PropertyWindow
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
            this.labelWindowName = new System.Windows.Forms.Label();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // labelWindowName
            // 
            this.labelWindowName.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelWindowName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelWindowName.Location = new System.Drawing.Point(0, 0);
            this.labelWindowName.Name = "labelWindowName";
            this.labelWindowName.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.labelWindowName.Size = new System.Drawing.Size(292, 20);
            this.labelWindowName.TabIndex = 0;
            this.labelWindowName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Location = new System.Drawing.Point(0, 20);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(292, 446);
            this.propertyGrid.TabIndex = 1;
            this.propertyGrid.ToolbarVisible = false;
            // 
            // PropertyWindow
            // 
            this.ClientSize = new System.Drawing.Size(292, 466);
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.labelWindowName);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)(((((WeifenLuo.WinFormsUI.Docking.DockAreas.Float
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom)));
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HideOnClose = true;
            this.Name = "PropertyWindow";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockRight;
            this.TabText = "Properties";
            this.Text = "Properties";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelWindowName;
        private System.Windows.Forms.PropertyGrid propertyGrid;
    }
}
