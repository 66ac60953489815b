using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.SDK.Data;
using NLog;
using System.ComponentModel;
using TELVORIX.PaveIR.PPM.Views.Properties;

namespace TELVORIX.PaveIR.PPM.Views.Controls
{
    /// <summary>
    /// User control for changing the ProjectPropertiesMetaInf
    /// </summary>
    public class ProjectPropertiesMetaInf : UserControl
    {
        private readonly Logger logger = LogManager.GetCurrentClassLogger();
        private TELVORIX.PaveIR.PPM.Views.Properties.ProjectMetaInformationProperties properties;
        private IContainer components;
        private PropertyGrid propertyGrid;
        private Button button_Save;
        private Panel panel_Bottom;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectPropertiesMetaInf"/> class.
        /// </summary>
        public ProjectPropertiesMetaInf()
        {
            InitializeComponent();

            // The localized caption replaces the designer text. The button stays hidden, so the
            // control only offers the grid.
            button_Save.Text = Strings.Strings.GetInstance().GetString("Save");
            button_Save.Visible = false;
        }

        /// <summary>
        /// Gets or sets the ProjectProperties to Change.
        /// </summary>
        /// <value>
        /// The ProjectProperties.
        /// </value>
        public TELVORIX.PaveIR.PPM.Views.Properties.ProjectMetaInformationProperties ProjectMetaProperties
        {
            get { return properties; }
            // The grid edits the assigned object itself. Assigning null empties the grid.
            set
            {
                properties = value;
                propertyGrid.SelectedObject = value;
                // Redisplays values even when the same object is assigned again.
                propertyGrid.Refresh();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            propertyGrid = new System.Windows.Forms.PropertyGrid();
            button_Save = new System.Windows.Forms.Button();
            panel_Bottom = new System.Windows.Forms.Panel();
            panel_Bottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            propertyGrid.Location = new System.Drawing.Point(10, 0);
            propertyGrid.Name = "propertyGrid";
            propertyGrid.Size = new System.Drawing.Size(296, 225);
            propertyGrid.TabIndex = 0;
            propertyGrid.ToolbarVisible = false;
            // 
            // button_Save
            // 
            button_Save.AutoSize = true;
            button_Save.Dock = System.Windows.Forms.DockStyle.Right;
            button_Save.Enabled = false;
            button_Save.Location = new System.Drawing.Point(221, 0);
            button_Save.Name = "button_Save";
            button_Save.Size = new System.Drawing.Size(75, 22);
            button_Save.TabIndex = 1;
            button_Save.Text = "Save";
            button_Save.UseVisualStyleBackColor = true;
            // 
            // panel_Bottom
            // 
            panel_Bottom.Controls.Add(button_Save);
            panel_Bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel_Bottom.Location = new System.Drawing.Point(10, 225);
            panel_Bottom.Name = "panel_Bottom";
            panel_Bottom.Size = new System.Drawing.Size(296, 22);
            panel_Bottom.TabIndex = 3;
            // 
            // ProjectPropertiesMetaInf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(propertyGrid);
            this.Controls.Add(panel_Bottom);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ProjectPropertiesMetaInf";
            this.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Size = new System.Drawing.Size(306, 247);
            panel_Bottom.ResumeLayout(false);
            panel_Bottom.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
