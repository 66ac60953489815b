namespace TELVORIX.PaveIR.PPM.Reports
{
	partial class AvailableReportsControl
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panel_Left = new System.Windows.Forms.Panel();
			this.listBox_AvailableReports = new System.Windows.Forms.ListBox();
			this.flowLayoutPanel_ReportButtons = new System.Windows.Forms.FlowLayoutPanel();
			this.button_New = new System.Windows.Forms.Button();
			this.button_Delete = new System.Windows.Forms.Button();
			this.button_Rename = new System.Windows.Forms.Button();
			this.panel_Right = new System.Windows.Forms.Panel();
			this.groupBox_ReportLayout = new System.Windows.Forms.GroupBox();
			this.panel_ReportLayoutGroupLine1 = new System.Windows.Forms.Panel();
			this.textBox_ReportLayoutFileName = new System.Windows.Forms.TextBox();
			this.label_ReportLayoutFileName = new System.Windows.Forms.Label();
			this.button_BrowseLayoutFile = new System.Windows.Forms.Button();
			this.button_ReportLayoutInfo = new System.Windows.Forms.Button();
			this.panel_ReportLayoutGroupTopSeperator = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.toolTip_File = new System.Windows.Forms.ToolTip(this.components);
			this.toolTip_Help = new System.Windows.Forms.ToolTip(this.components);
			this.panel_Left.SuspendLayout();
			this.flowLayoutPanel_ReportButtons.SuspendLayout();
			this.panel_Right.SuspendLayout();
			this.groupBox_ReportLayout.SuspendLayout();
			this.panel_ReportLayoutGroupLine1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel_Left
			// 
			this.panel_Left.Controls.Add(this.listBox_AvailableReports);
			this.panel_Left.Controls.Add(this.flowLayoutPanel_ReportButtons);
			this.panel_Left.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel_Left.Location = new System.Drawing.Point(0, 0);
			this.panel_Left.Name = "panel_Left";
			this.panel_Left.Size = new System.Drawing.Size(180, 263);
			this.panel_Left.TabIndex = 0;
			// 
			// listBox_AvailableReports
			// 
			this.listBox_AvailableReports.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listBox_AvailableReports.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBox_AvailableReports.FormattingEnabled = true;
			this.listBox_AvailableReports.Location = new System.Drawing.Point(0, 0);
			this.listBox_AvailableReports.Name = "listBox_AvailableReports";
			this.listBox_AvailableReports.Size = new System.Drawing.Size(180, 234);
			this.listBox_AvailableReports.TabIndex = 1;
			// 
			// flowLayoutPanel_ReportButtons
			// 
			this.flowLayoutPanel_ReportButtons.AutoSize = true;
			this.flowLayoutPanel_ReportButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel_ReportButtons.Controls.Add(this.button_New);
			this.flowLayoutPanel_ReportButtons.Controls.Add(this.button_Delete);
			this.flowLayoutPanel_ReportButtons.Controls.Add(this.button_Rename);
			this.flowLayoutPanel_ReportButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.flowLayoutPanel_ReportButtons.Location = new System.Drawing.Point(0, 234);
			this.flowLayoutPanel_ReportButtons.Name = "flowLayoutPanel_ReportButtons";
			this.flowLayoutPanel_ReportButtons.Size = new System.Drawing.Size(180, 29);
			this.flowLayoutPanel_ReportButtons.TabIndex = 2;
			// 
			// button_New
			// 
			this.button_New.AutoSize = true;
			this.button_New.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.button_New.Location = new System.Drawing.Point(3, 3);
			this.button_New.Name = "button_New";
			this.button_New.Size = new System.Drawing.Size(39, 23);
			this.button_New.TabIndex = 0;
			this.button_New.Text = "New";
			this.button_New.UseVisualStyleBackColor = true;
			this.button_New.Click += new System.EventHandler(this.button_New_Click);
			// 
			// button_Delete
			// 
			this.button_Delete.AutoSize = true;
			this.button_Delete.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.button_Delete.Location = new System.Drawing.Point(48, 3);
			this.button_Delete.Name = "button_Delete";
			this.button_Delete.Size = new System.Drawing.Size(48, 23);
			this.button_Delete.TabIndex = 1;
			this.button_Delete.Text = "Delete";
			this.button_Delete.UseVisualStyleBackColor = true;
			this.button_Delete.Click += new System.EventHandler(this.button_Delete_Click);
			// 
			// button_Rename
			// 
			this.button_Rename.AutoSize = true;
			this.button_Rename.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.button_Rename.Location = new System.Drawing.Point(102, 3);
			this.button_Rename.Name = "button_Rename";
			this.button_Rename.Size = new System.Drawing.Size(57, 23);
			this.button_Rename.TabIndex = 2;
			this.button_Rename.Text = "Rename";
			this.button_Rename.UseVisualStyleBackColor = true;
			this.button_Rename.Click += new System.EventHandler(this.button_Rename_Click);
			// 
			// panel_Right
			// 
			this.panel_Right.Controls.Add(this.groupBox_ReportLayout);
			this.panel_Right.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel_Right.Location = new System.Drawing.Point(180, 0);
			this.panel_Right.Name = "panel_Right";
			this.panel_Right.Size = new System.Drawing.Size(312, 263);
			this.panel_Right.TabIndex = 1;
			// 
			// groupBox_ReportLayout
			// 
			this.groupBox_ReportLayout.Controls.Add(this.panel_ReportLayoutGroupLine1);
			this.groupBox_ReportLayout.Controls.Add(this.panel_ReportLayoutGroupTopSeperator);
			this.groupBox_ReportLayout.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox_ReportLayout.Location = new System.Drawing.Point(0, 0);
			this.groupBox_ReportLayout.Name = "groupBox_ReportLayout";
			this.groupBox_ReportLayout.Size = new System.Drawing.Size(312, 100);
			this.groupBox_ReportLayout.TabIndex = 1;
			this.groupBox_ReportLayout.TabStop = false;
			this.groupBox_ReportLayout.Text = "Report Layout";
			// 
			// panel_ReportLayoutGroupLine1
			// 
			this.panel_ReportLayoutGroupLine1.Controls.Add(this.textBox_ReportLayoutFileName);
			this.panel_ReportLayoutGroupLine1.Controls.Add(this.label_ReportLayoutFileName);
			this.panel_ReportLayoutGroupLine1.Controls.Add(this.button_BrowseLayoutFile);
			this.panel_ReportLayoutGroupLine1.Controls.Add(this.button_ReportLayoutInfo);
			this.panel_ReportLayoutGroupLine1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel_ReportLayoutGroupLine1.Location = new System.Drawing.Point(3, 31);
			this.panel_ReportLayoutGroupLine1.Name = "panel_ReportLayoutGroupLine1";
			this.panel_ReportLayoutGroupLine1.Size = new System.Drawing.Size(306, 21);
			this.panel_ReportLayoutGroupLine1.TabIndex = 0;
			// 
			// textBox_ReportLayoutFileName
			// 
			this.textBox_ReportLayoutFileName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox_ReportLayoutFileName.Location = new System.Drawing.Point(26, 0);
			this.textBox_ReportLayoutFileName.Name = "textBox_ReportLayoutFileName";
			this.textBox_ReportLayoutFileName.ReadOnly = true;
			this.textBox_ReportLayoutFileName.Size = new System.Drawing.Size(231, 20);
			this.textBox_ReportLayoutFileName.TabIndex = 2;
			this.textBox_ReportLayoutFileName.MouseLeave += new System.EventHandler(this.textBox_ReportLayoutFileName_MouseLeave);
			this.textBox_ReportLayoutFileName.MouseMove += new System.Windows.Forms.MouseEventHandler(this.textBox_ReportLayoutFileName_MouseMove);
			// 
			// label_ReportLayoutFileName
			// 
			this.label_ReportLayoutFileName.AutoSize = true;
			this.label_ReportLayoutFileName.Dock = System.Windows.Forms.DockStyle.Left;
			this.label_ReportLayoutFileName.Location = new System.Drawing.Point(0, 0);
			this.label_ReportLayoutFileName.Name = "label_ReportLayoutFileName";
			this.label_ReportLayoutFileName.Size = new System.Drawing.Size(26, 13);
			this.label_ReportLayoutFileName.TabIndex = 0;
			this.label_ReportLayoutFileName.Text = "File:";
			this.label_ReportLayoutFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button_BrowseLayoutFile
			// 
			this.button_BrowseLayoutFile.Dock = System.Windows.Forms.DockStyle.Right;
			this.button_BrowseLayoutFile.Location = new System.Drawing.Point(257, 0);
			this.button_BrowseLayoutFile.Name = "button_BrowseLayoutFile";
			this.button_BrowseLayoutFile.Size = new System.Drawing.Size(30, 21);
			this.button_BrowseLayoutFile.TabIndex = 1;
			this.button_BrowseLayoutFile.Text = "...";
			this.button_BrowseLayoutFile.UseVisualStyleBackColor = true;
			this.button_BrowseLayoutFile.Click += new System.EventHandler(this.button_BrowseLayoutFile_Click);
			// 
			// button_ReportLayoutInfo
			// 
			this.button_ReportLayoutInfo.AutoSize = true;
			this.button_ReportLayoutInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.button_ReportLayoutInfo.Dock = System.Windows.Forms.DockStyle.Right;
			this.button_ReportLayoutInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button_ReportLayoutInfo.Location = new System.Drawing.Point(287, 0);
			this.button_ReportLayoutInfo.Name = "button_ReportLayoutInfo";
			this.button_ReportLayoutInfo.Size = new System.Drawing.Size(19, 21);
			this.button_ReportLayoutInfo.TabIndex = 3;
			this.button_ReportLayoutInfo.Text = "i";
			this.button_ReportLayoutInfo.UseVisualStyleBackColor = true;
			this.button_ReportLayoutInfo.MouseLeave += new System.EventHandler(this.button_ReportLayoutInfo_MouseLeave);
			this.button_ReportLayoutInfo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.button_ReportLayoutInfo_MouseMove);
			// 
			// panel_ReportLayoutGroupTopSeperator
			// 
			this.panel_ReportLayoutGroupTopSeperator.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel_ReportLayoutGroupTopSeperator.Location = new System.Drawing.Point(3, 16);
			this.panel_ReportLayoutGroupTopSeperator.Name = "panel_ReportLayoutGroupTopSeperator";
			this.panel_ReportLayoutGroupTopSeperator.Size = new System.Drawing.Size(306, 15);
			this.panel_ReportLayoutGroupTopSeperator.TabIndex = 1;
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.splitter1.Location = new System.Drawing.Point(180, 0);
			this.splitter1.MinSize = 100;
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(2, 263);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			// 
			// toolTip_File
			// 
			this.toolTip_File.AutoPopDelay = 10000;
			this.toolTip_File.InitialDelay = 100;
			this.toolTip_File.ReshowDelay = 500;
			this.toolTip_File.ShowAlways = true;
			// 
			// toolTip_Help
			// 
			this.toolTip_Help.ShowAlways = true;
			// 
			// AvailableReportsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel_Right);
			this.Controls.Add(this.panel_Left);
			this.Name = "AvailableReportsControl";
			this.Size = new System.Drawing.Size(492, 263);
			this.panel_Left.ResumeLayout(false);
			this.panel_Left.PerformLayout();
			this.flowLayoutPanel_ReportButtons.ResumeLayout(false);
			this.flowLayoutPanel_ReportButtons.PerformLayout();
			this.panel_Right.ResumeLayout(false);
			this.groupBox_ReportLayout.ResumeLayout(false);
			this.panel_ReportLayoutGroupLine1.ResumeLayout(false);
			this.panel_ReportLayoutGroupLine1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel panel_Left;
		private System.Windows.Forms.Button button_Delete;
		private System.Windows.Forms.Button button_New;
		private System.Windows.Forms.ListBox listBox_AvailableReports;
		private System.Windows.Forms.Panel panel_Right;
		private System.Windows.Forms.GroupBox groupBox_ReportLayout;
		private System.Windows.Forms.Panel panel_ReportLayoutGroupLine1;
		private System.Windows.Forms.Label label_ReportLayoutFileName;
		private System.Windows.Forms.TextBox textBox_ReportLayoutFileName;
		private System.Windows.Forms.Button button_BrowseLayoutFile;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_ReportButtons;
		private System.Windows.Forms.Button button_Rename;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel_ReportLayoutGroupTopSeperator;
		private System.Windows.Forms.ToolTip toolTip_File;
		private System.Windows.Forms.ToolTip toolTip_Help;
		private System.Windows.Forms.Button button_ReportLayoutInfo;
	}
}
