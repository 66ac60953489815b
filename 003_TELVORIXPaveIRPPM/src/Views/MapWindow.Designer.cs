namespace TELVORIX.PaveIR.PPM.Views
{
    partial class MapWindow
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
            this.components = new System.ComponentModel.Container();
            this.mapControl = new TELVORIX.PaveIR.PPM.Views.Controls.ExtendedGmapControl();
            this.contextMenuMap = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemMarkLocation = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuMap.SuspendLayout();
            this.SuspendLayout();
            // 
            // mapControl
            // 
            this.mapControl.ContextMenuStrip = this.contextMenuMap;
            this.mapControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mapControl.Location = new System.Drawing.Point(0, 0);
            this.mapControl.Name = "mapControl";
            this.mapControl.Size = new System.Drawing.Size(292, 266);
            this.mapControl.TabIndex = 0;
            this.mapControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MapControl_MouseDown);
            // 
            // contextMenuMap
            // 
            this.contextMenuMap.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemMarkLocation});
            this.contextMenuMap.Name = "contextMenuMap";
            this.contextMenuMap.Size = new System.Drawing.Size(160, 26);
            // 
            // menuItemMarkLocation
            // 
            this.menuItemMarkLocation.Image = global::TELVORIX.PaveIR.PPM.Properties.Resources.POI16x16;
            this.menuItemMarkLocation.Name = "menuItemMarkLocation";
            this.menuItemMarkLocation.Size = new System.Drawing.Size(159, 22);
            this.menuItemMarkLocation.Text = "Mark location";
            this.menuItemMarkLocation.Click += new System.EventHandler(this.MenuItemMarkLocation_Click);
            // 
            // MapWindow
            // 
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.mapControl);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((((((WeifenLuo.WinFormsUI.Docking.DockAreas.Float
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.Document)));
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HideOnClose = true;
            this.Name = "MapWindow";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
            this.TabText = "Map";
            this.Text = "Map";
            this.contextMenuMap.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private TELVORIX.PaveIR.PPM.Views.Controls.ExtendedGmapControl mapControl;
        private System.Windows.Forms.ContextMenuStrip contextMenuMap;
        private System.Windows.Forms.ToolStripMenuItem menuItemMarkLocation;
    }
}
