namespace TELVORIX.PaveIR.PPM.Views
{
    partial class ColourMapWindow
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColourMapWindow));
            this.SuspendLayout();
            this.colorMap1 = new TELVORIX.PaveIR.PPM.Views.Controls.ColorMap();
            // 
            // colorMap1
            // 
            this.colorMap1.ColorScheme = null;
            this.colorMap1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.colorMap1.Location = new System.Drawing.Point(0, 0);
            this.colorMap1.MaxTemp = 0D;
            this.colorMap1.MinTemp = 0D;
            this.colorMap1.Name = "colorMap1";
            this.colorMap1.Size = new System.Drawing.Size(292, 466);
            this.colorMap1.TabIndex = 0;
            this.colorMap1.Units = null;
            // 
            // ColourMapWindow
            // 
            this.ClientSize = new System.Drawing.Size(292, 466);
            this.Controls.Add(this.colorMap1);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)(((((WeifenLuo.WinFormsUI.Docking.DockAreas.Float
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom)));
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HideOnClose = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ColourMapWindow";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockTop;
            this.TabText = "Color Map";
            this.Text = "Color Map";
            this.ResumeLayout(false);
        }

        #endregion

        private TELVORIX.PaveIR.PPM.Views.Controls.ColorMap colorMap1;
    }
}
