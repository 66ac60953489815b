namespace TELVORIX.PaveIR.PPM.ProjectMerger.View
{
    partial class ProjectMergerDialog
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBoxProjects = new System.Windows.Forms.GroupBox();
            this.dataGridViewProjects = new System.Windows.Forms.DataGridView();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnRoadwayId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLift = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnStationStart = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnStationEnd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bindingSourceProjects = new System.Windows.Forms.BindingSource(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonMergeProjects = new System.Windows.Forms.Button();
            this.buttonDeleteProjects = new System.Windows.Forms.Button();
            this.buttonOpenProjects = new System.Windows.Forms.Button();
            this.openFileDialogProjects = new System.Windows.Forms.OpenFileDialog();
            this.groupBoxMergeResult = new System.Windows.Forms.GroupBox();
            this.buttonOpenSaveFileDialog = new System.Windows.Forms.Button();
            this.textBoxOutputFilePath = new System.Windows.Forms.TextBox();
            this.saveFileDialogResultFile = new System.Windows.Forms.SaveFileDialog();
            this.panelProgress = new System.Windows.Forms.Panel();
            this.labelProgressState = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.groupBoxProjects.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewProjects)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceProjects)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBoxMergeResult.SuspendLayout();
            this.panelProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxProjects
            // 
            this.groupBoxProjects.Controls.Add(this.dataGridViewProjects);
            this.groupBoxProjects.Controls.Add(this.panel1);
            this.groupBoxProjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxProjects.Location = new System.Drawing.Point(0, 5);
            this.groupBoxProjects.Name = "groupBoxProjects";
            this.groupBoxProjects.Padding = new System.Windows.Forms.Padding(5, 10, 5, 5);
            this.groupBoxProjects.Size = new System.Drawing.Size(800, 348);
            this.groupBoxProjects.TabIndex = 0;
            this.groupBoxProjects.TabStop = false;
            this.groupBoxProjects.Text = "Projects to merge";
            // 
            // bindingSourceProjects
            // 
            this.bindingSourceProjects.DataSource = typeof(TELVORIX.PaveIR.PPM.ProjectMerger.Data.PartialProject);
            // 
            // dataGridViewProjects
            // 
            this.dataGridViewProjects.AllowUserToAddRows = false;
            this.dataGridViewProjects.AllowUserToDeleteRows = false;
            this.dataGridViewProjects.AllowUserToResizeRows = false;
            this.dataGridViewProjects.AutoGenerateColumns = false;
            this.dataGridViewProjects.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewProjects.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnName,
            this.ColumnRoadwayId,
            this.ColumnLift,
            this.ColumnStationStart,
            this.ColumnStationEnd});
            this.dataGridViewProjects.DataSource = this.bindingSourceProjects;
            this.dataGridViewProjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewProjects.Location = new System.Drawing.Point(5, 23);
            this.dataGridViewProjects.Name = "dataGridViewProjects";
            this.dataGridViewProjects.ReadOnly = true;
            this.dataGridViewProjects.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewProjects.Size = new System.Drawing.Size(674, 320);
            this.dataGridViewProjects.TabIndex = 0;
            // 
            // ColumnName
            // 
            this.ColumnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnName.DataPropertyName = "Name";
            this.ColumnName.HeaderText = "Name";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            // 
            // ColumnRoadwayId
            // 
            this.ColumnRoadwayId.DataPropertyName = "RoadwayId";
            this.ColumnRoadwayId.HeaderText = "RoadwayId";
            this.ColumnRoadwayId.Name = "ColumnRoadwayId";
            this.ColumnRoadwayId.ReadOnly = true;
            // 
            // ColumnLift
            // 
            this.ColumnLift.DataPropertyName = "Lift";
            this.ColumnLift.HeaderText = "Lift";
            this.ColumnLift.Name = "ColumnLift";
            this.ColumnLift.ReadOnly = true;
            // 
            // ColumnStationStart
            // 
            this.ColumnStationStart.DataPropertyName = "StationStart";
            this.ColumnStationStart.HeaderText = "Start";
            this.ColumnStationStart.Name = "ColumnStationStart";
            this.ColumnStationStart.ReadOnly = true;
            // 
            // ColumnStationEnd
            // 
            this.ColumnStationEnd.DataPropertyName = "StationEnd";
            dataGridViewCellStyle1.Format = "0";
            this.ColumnStationEnd.DefaultCellStyle = dataGridViewCellStyle1;
            this.ColumnStationEnd.HeaderText = "End";
            this.ColumnStationEnd.Name = "ColumnStationEnd";
            this.ColumnStationEnd.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonMergeProjects);
            this.panel1.Controls.Add(this.buttonDeleteProjects);
            this.panel1.Controls.Add(this.buttonOpenProjects);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(679, 23);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(116, 320);
            this.panel1.TabIndex = 1;
            // 
            // buttonMergeProjects
            // 
            this.buttonMergeProjects.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonMergeProjects.Enabled = false;
            this.buttonMergeProjects.Location = new System.Drawing.Point(6, 294);
            this.buttonMergeProjects.Name = "buttonMergeProjects";
            this.buttonMergeProjects.Size = new System.Drawing.Size(105, 23);
            this.buttonMergeProjects.TabIndex = 3;
            this.buttonMergeProjects.Text = "Merge Projects";
            this.buttonMergeProjects.UseVisualStyleBackColor = true;
            this.buttonMergeProjects.Click += new System.EventHandler(this.ButtonMergeProjects_Click);
            // 
            // buttonDeleteProjects
            // 
            this.buttonDeleteProjects.Location = new System.Drawing.Point(6, 57);
            this.buttonDeleteProjects.Name = "buttonDeleteProjects";
            this.buttonDeleteProjects.Size = new System.Drawing.Size(105, 23);
            this.buttonDeleteProjects.TabIndex = 2;
            this.buttonDeleteProjects.Text = "Delete Selected";
            this.buttonDeleteProjects.UseVisualStyleBackColor = true;
            this.buttonDeleteProjects.Click += new System.EventHandler(this.ButtonDeleteProjects_Click);
            // 
            // buttonOpenProjects
            // 
            this.buttonOpenProjects.Location = new System.Drawing.Point(6, 14);
            this.buttonOpenProjects.Name = "buttonOpenProjects";
            this.buttonOpenProjects.Size = new System.Drawing.Size(105, 23);
            this.buttonOpenProjects.TabIndex = 1;
            this.buttonOpenProjects.Text = "Add Projects ...";
            this.buttonOpenProjects.UseVisualStyleBackColor = true;
            this.buttonOpenProjects.Click += new System.EventHandler(this.ButtonOpenProjects_Click);
            // 
            // openFileDialogProjects
            // 
            this.openFileDialogProjects.Filter = "Project files |*.paveproj";
            this.openFileDialogProjects.Multiselect = true;
            this.openFileDialogProjects.Title = "Select project(s) to add";
            // 
            // groupBoxMergeResult
            // 
            this.groupBoxMergeResult.Controls.Add(this.buttonOpenSaveFileDialog);
            this.groupBoxMergeResult.Controls.Add(this.textBoxOutputFilePath);
            this.groupBoxMergeResult.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBoxMergeResult.Location = new System.Drawing.Point(0, 401);
            this.groupBoxMergeResult.Name = "groupBoxMergeResult";
            this.groupBoxMergeResult.Size = new System.Drawing.Size(800, 49);
            this.groupBoxMergeResult.TabIndex = 2;
            this.groupBoxMergeResult.TabStop = false;
            this.groupBoxMergeResult.Text = "Result file";
            // 
            // buttonOpenSaveFileDialog
            // 
            this.buttonOpenSaveFileDialog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOpenSaveFileDialog.Location = new System.Drawing.Point(767, 17);
            this.buttonOpenSaveFileDialog.Name = "buttonOpenSaveFileDialog";
            this.buttonOpenSaveFileDialog.Size = new System.Drawing.Size(28, 23);
            this.buttonOpenSaveFileDialog.TabIndex = 1;
            this.buttonOpenSaveFileDialog.Text = "...";
            this.buttonOpenSaveFileDialog.UseVisualStyleBackColor = true;
            this.buttonOpenSaveFileDialog.Click += new System.EventHandler(this.ButtonOpenSaveFileDialog_Click);
            // 
            // textBoxOutputFilePath
            // 
            this.textBoxOutputFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxOutputFilePath.Location = new System.Drawing.Point(5, 19);
            this.textBoxOutputFilePath.Name = "textBoxOutputFilePath";
            this.textBoxOutputFilePath.ReadOnly = true;
            this.textBoxOutputFilePath.Size = new System.Drawing.Size(756, 20);
            this.textBoxOutputFilePath.TabIndex = 0;
            // 
            // saveFileDialogResultFile
            // 
            this.saveFileDialogResultFile.Filter = "Project files |*.paveproj";
            this.saveFileDialogResultFile.Title = "Select output file path";
            // 
            // panelProgress
            // 
            this.panelProgress.Controls.Add(this.progressBar);
            this.panelProgress.Controls.Add(this.labelProgressState);
            this.panelProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelProgress.Location = new System.Drawing.Point(0, 353);
            this.panelProgress.Name = "panelProgress";
            this.panelProgress.Size = new System.Drawing.Size(800, 48);
            this.panelProgress.TabIndex = 3;
            // 
            // labelProgressState
            // 
            this.labelProgressState.AutoSize = true;
            this.labelProgressState.Location = new System.Drawing.Point(3, 3);
            this.labelProgressState.Name = "labelProgressState";
            this.labelProgressState.Size = new System.Drawing.Size(48, 13);
            this.labelProgressState.TabIndex = 0;
            this.labelProgressState.Text = "Progress";
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(6, 19);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(791, 23);
            this.progressBar.TabIndex = 1;
            // 
            // ProjectMergerDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.groupBoxProjects);
            this.Controls.Add(this.panelProgress);
            this.Controls.Add(this.groupBoxMergeResult);
            this.Name = "ProjectMergerDialog";
            this.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.Text = "Merge Projects";
            this.groupBoxProjects.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewProjects)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceProjects)).EndInit();
            this.panel1.ResumeLayout(false);
            this.groupBoxMergeResult.ResumeLayout(false);
            this.groupBoxMergeResult.PerformLayout();
            this.panelProgress.ResumeLayout(false);
            this.panelProgress.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxProjects;
        private System.Windows.Forms.DataGridView dataGridViewProjects;
        private System.Windows.Forms.BindingSource bindingSourceProjects;
        private System.Windows.Forms.Button buttonOpenProjects;
        private System.Windows.Forms.OpenFileDialog openFileDialogProjects;        
        private System.Windows.Forms.GroupBox groupBoxMergeResult;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonOpenSaveFileDialog;
        private System.Windows.Forms.TextBox textBoxOutputFilePath;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnRoadwayId;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLift;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnStationStart;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnStationEnd;
        private System.Windows.Forms.Button buttonDeleteProjects;
        private System.Windows.Forms.Button buttonMergeProjects;
        private System.Windows.Forms.SaveFileDialog saveFileDialogResultFile;
        private System.Windows.Forms.Panel panelProgress;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label labelProgressState;
    }
}
