namespace TELVORIX.PaveIR.PPM.Cloud
{
    partial class ManageCloudDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_Info = new System.Windows.Forms.TabPage();
            this.label_Info_Name_Key = new System.Windows.Forms.Label();
            this.label_Info_Description_Key = new System.Windows.Forms.Label();
            this.label_Info_Name_Value = new System.Windows.Forms.Label();
            this.label_Info_Description_Value = new System.Windows.Forms.Label();
            this.tabPage_Login = new System.Windows.Forms.TabPage();
            this.label_Login_DomainID = new System.Windows.Forms.Label();
            this.textBox_Login_DomainID = new System.Windows.Forms.TextBox();
            this.groupBox_Description_Login = new System.Windows.Forms.GroupBox();
            this.label_Description_Login = new System.Windows.Forms.Label();
            this.label_Login_Url = new System.Windows.Forms.Label();
            this.label_Login_UserName = new System.Windows.Forms.Label();
            this.label_Login_UserPassword = new System.Windows.Forms.Label();
            this.textBox_Login_Url = new System.Windows.Forms.TextBox();
            this.textBox_Login_UserName = new System.Windows.Forms.TextBox();
            this.textBox_Login_UserPassword = new System.Windows.Forms.TextBox();
            this.tabPage_Download = new System.Windows.Forms.TabPage();
            this.groupBox_DownloadStatus = new System.Windows.Forms.GroupBox();
            this.label_Download_Status = new System.Windows.Forms.Label();
            this.progressBar_Download_Status_Single = new System.Windows.Forms.ProgressBar();
            this.progressBar_Download_Status_Complete = new System.Windows.Forms.ProgressBar();
            this.button_Download_DownloadNow = new System.Windows.Forms.Button();
            this.button_Download_Folder_Browse = new System.Windows.Forms.Button();
            this.groupBox_Description_Download = new System.Windows.Forms.GroupBox();
            this.label_Description_Download = new System.Windows.Forms.Label();
            this.label_Download_Folder = new System.Windows.Forms.Label();
            this.textBox_Download_Folder = new System.Windows.Forms.TextBox();
            this.tabPage_Log = new System.Windows.Forms.TabPage();
            this.listView_Log = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.label_LastDownload = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage_Info.SuspendLayout();
            this.tabPage_Login.SuspendLayout();
            this.groupBox_Description_Login.SuspendLayout();
            this.tabPage_Download.SuspendLayout();
            this.groupBox_DownloadStatus.SuspendLayout();
            this.groupBox_Description_Download.SuspendLayout();
            this.tabPage_Log.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
            this.tableLayoutPanel1.Controls.Add( this.tabControl1, 0, 1 );
            this.tableLayoutPanel1.Controls.Add( this.label_LastDownload, 0, 0 );
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point( 0, 0 );
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 100F ) );
            this.tableLayoutPanel1.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
            this.tableLayoutPanel1.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 25F ) );
            this.tableLayoutPanel1.Size = new System.Drawing.Size( 1014, 731 );
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add( this.tabPage_Info );
            this.tabControl1.Controls.Add( this.tabPage_Login );
            this.tabControl1.Controls.Add( this.tabPage_Download );
            this.tabControl1.Controls.Add( this.tabPage_Log );
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point( 3, 103 );
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size( 1008, 600 );
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler( this.tabControl1_SelectedIndexChanged );
            // 
            // tabPage_Info
            // 
            this.tabPage_Info.Controls.Add( this.label_Info_Name_Key );
            this.tabPage_Info.Controls.Add( this.label_Info_Description_Key );
            this.tabPage_Info.Controls.Add( this.label_Info_Name_Value );
            this.tabPage_Info.Controls.Add( this.label_Info_Description_Value );
            this.tabPage_Info.Location = new System.Drawing.Point( 4, 25 );
            this.tabPage_Info.Name = "tabPage_Info";
            this.tabPage_Info.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPage_Info.Size = new System.Drawing.Size( 1000, 571 );
            this.tabPage_Info.TabIndex = 0;
            this.tabPage_Info.Text = "Info";
            this.tabPage_Info.UseVisualStyleBackColor = true;
            // 
            // label_Info_Name_Key
            // 
            this.label_Info_Name_Key.Location = new System.Drawing.Point( 3, 30 );
            this.label_Info_Name_Key.Name = "label_Info_Name_Key";
            this.label_Info_Name_Key.Size = new System.Drawing.Size( 194, 30 );
            this.label_Info_Name_Key.TabIndex = 4;
            this.label_Info_Name_Key.Text = "Cloud name:";
            this.label_Info_Name_Key.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_Info_Description_Key
            // 
            this.label_Info_Description_Key.Location = new System.Drawing.Point( 3, 60 );
            this.label_Info_Description_Key.Name = "label_Info_Description_Key";
            this.label_Info_Description_Key.Size = new System.Drawing.Size( 194, 50 );
            this.label_Info_Description_Key.TabIndex = 5;
            this.label_Info_Description_Key.Text = "Description:";
            this.label_Info_Description_Key.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_Info_Name_Value
            // 
            this.label_Info_Name_Value.Location = new System.Drawing.Point( 203, 30 );
            this.label_Info_Name_Value.Name = "label_Info_Name_Value";
            this.label_Info_Name_Value.Size = new System.Drawing.Size( 788, 30 );
            this.label_Info_Name_Value.TabIndex = 6;
            this.label_Info_Name_Value.Text = "MINDSCloud";
            // 
            // label_Info_Description_Value
            // 
            this.label_Info_Description_Value.Location = new System.Drawing.Point( 203, 60 );
            this.label_Info_Description_Value.Name = "label_Info_Description_Value";
            this.label_Info_Description_Value.Size = new System.Drawing.Size( 788, 60 );
            this.label_Info_Description_Value.TabIndex = 7;
            this.label_Info_Description_Value.Text = "Internet storage for pave projects created by DraraRen version 2.0 or higher. Projects are downloaded automatically. You can open the downloaded projects by File->Open->From Cloud.";
            // 
            // tabPage_Login
            // 
            this.tabPage_Login.Controls.Add( this.label_Login_DomainID );
            this.tabPage_Login.Controls.Add( this.textBox_Login_DomainID );
            this.tabPage_Login.Controls.Add( this.groupBox_Description_Login );
            this.tabPage_Login.Controls.Add( this.label_Login_Url );
            this.tabPage_Login.Controls.Add( this.label_Login_UserName );
            this.tabPage_Login.Controls.Add( this.label_Login_UserPassword );
            this.tabPage_Login.Controls.Add( this.textBox_Login_Url );
            this.tabPage_Login.Controls.Add( this.textBox_Login_UserName );
            this.tabPage_Login.Controls.Add( this.textBox_Login_UserPassword );
            this.tabPage_Login.Location = new System.Drawing.Point( 4, 25 );
            this.tabPage_Login.Name = "tabPage_Login";
            this.tabPage_Login.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPage_Login.Size = new System.Drawing.Size( 1000, 571 );
            this.tabPage_Login.TabIndex = 1;
            this.tabPage_Login.Text = "Login";
            this.tabPage_Login.UseVisualStyleBackColor = true;
            // 
            // label_Login_DomainID
            // 
            this.label_Login_DomainID.Location = new System.Drawing.Point( 3, 120 );
            this.label_Login_DomainID.Name = "label_Login_DomainID";
            this.label_Login_DomainID.Size = new System.Drawing.Size( 194, 30 );
            this.label_Login_DomainID.TabIndex = 15;
            this.label_Login_DomainID.Text = "Domain Id:";
            this.label_Login_DomainID.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.label_Login_DomainID.Visible = false;
            // 
            // textBox_Login_DomainID
            // 
            this.textBox_Login_DomainID.Location = new System.Drawing.Point( 203, 117 );
            this.textBox_Login_DomainID.Name = "textBox_Login_DomainID";
            this.textBox_Login_DomainID.Size = new System.Drawing.Size( 788, 22 );
            this.textBox_Login_DomainID.TabIndex = 16;
            this.textBox_Login_DomainID.Visible = false;
            this.textBox_Login_DomainID.MouseEnter += new System.EventHandler( this.Handle_DescriptiveControlChanged );
            // 
            // groupBox_Description_Login
            // 
            this.groupBox_Description_Login.Controls.Add( this.label_Description_Login );
            this.groupBox_Description_Login.Font = new System.Drawing.Font( "Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.groupBox_Description_Login.Location = new System.Drawing.Point( 6, 163 );
            this.groupBox_Description_Login.Name = "groupBox_Description_Login";
            this.groupBox_Description_Login.Padding = new System.Windows.Forms.Padding( 10, 20, 10, 3 );
            this.groupBox_Description_Login.Size = new System.Drawing.Size( 991, 229 );
            this.groupBox_Description_Login.TabIndex = 14;
            this.groupBox_Description_Login.TabStop = false;
            this.groupBox_Description_Login.Text = "Description";
            // 
            // label_Description_Login
            // 
            this.label_Description_Login.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_Description_Login.Font = new System.Drawing.Font( "Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.label_Description_Login.Location = new System.Drawing.Point( 10, 35 );
            this.label_Description_Login.Name = "label_Description_Login";
            this.label_Description_Login.Size = new System.Drawing.Size( 971, 191 );
            this.label_Description_Login.TabIndex = 0;
            this.label_Description_Login.Text = "label1";
            // 
            // label_Login_Url
            // 
            this.label_Login_Url.Location = new System.Drawing.Point( 3, 30 );
            this.label_Login_Url.Name = "label_Login_Url";
            this.label_Login_Url.Size = new System.Drawing.Size( 194, 30 );
            this.label_Login_Url.TabIndex = 8;
            this.label_Login_Url.Text = "Cloud url:";
            this.label_Login_Url.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_Login_UserName
            // 
            this.label_Login_UserName.Location = new System.Drawing.Point( 3, 60 );
            this.label_Login_UserName.Name = "label_Login_UserName";
            this.label_Login_UserName.Size = new System.Drawing.Size( 194, 30 );
            this.label_Login_UserName.TabIndex = 9;
            this.label_Login_UserName.Text = "Login name:";
            this.label_Login_UserName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_Login_UserPassword
            // 
            this.label_Login_UserPassword.Location = new System.Drawing.Point( 3, 90 );
            this.label_Login_UserPassword.Name = "label_Login_UserPassword";
            this.label_Login_UserPassword.Size = new System.Drawing.Size( 194, 30 );
            this.label_Login_UserPassword.TabIndex = 10;
            this.label_Login_UserPassword.Text = "Login password:";
            this.label_Login_UserPassword.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBox_Login_Url
            // 
            this.textBox_Login_Url.Location = new System.Drawing.Point( 203, 27 );
            this.textBox_Login_Url.Name = "textBox_Login_Url";
            this.textBox_Login_Url.Size = new System.Drawing.Size( 788, 22 );
            this.textBox_Login_Url.TabIndex = 11;
            this.textBox_Login_Url.MouseEnter += new System.EventHandler( this.Handle_DescriptiveControlChanged );
            // 
            // textBox_Login_UserName
            // 
            this.textBox_Login_UserName.Location = new System.Drawing.Point( 203, 57 );
            this.textBox_Login_UserName.Name = "textBox_Login_UserName";
            this.textBox_Login_UserName.Size = new System.Drawing.Size( 788, 22 );
            this.textBox_Login_UserName.TabIndex = 12;
            this.textBox_Login_UserName.MouseEnter += new System.EventHandler( this.Handle_DescriptiveControlChanged );
            // 
            // textBox_Login_UserPassword
            // 
            this.textBox_Login_UserPassword.Location = new System.Drawing.Point( 203, 87 );
            this.textBox_Login_UserPassword.Name = "textBox_Login_UserPassword";
            this.textBox_Login_UserPassword.PasswordChar = '*';
            this.textBox_Login_UserPassword.Size = new System.Drawing.Size( 788, 22 );
            this.textBox_Login_UserPassword.TabIndex = 13;
            this.textBox_Login_UserPassword.UseSystemPasswordChar = true;
            this.textBox_Login_UserPassword.MouseEnter += new System.EventHandler( this.Handle_DescriptiveControlChanged );
            // 
            // tabPage_Download
            // 
            this.tabPage_Download.Controls.Add( this.groupBox_DownloadStatus );
            this.tabPage_Download.Controls.Add( this.button_Download_DownloadNow );
            this.tabPage_Download.Controls.Add( this.button_Download_Folder_Browse );
            this.tabPage_Download.Controls.Add( this.groupBox_Description_Download );
            this.tabPage_Download.Controls.Add( this.label_Download_Folder );
            this.tabPage_Download.Controls.Add( this.textBox_Download_Folder );
            this.tabPage_Download.Location = new System.Drawing.Point( 4, 25 );
            this.tabPage_Download.Name = "tabPage_Download";
            this.tabPage_Download.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPage_Download.Size = new System.Drawing.Size( 1000, 571 );
            this.tabPage_Download.TabIndex = 2;
            this.tabPage_Download.Text = "Download";
            this.tabPage_Download.UseVisualStyleBackColor = true;
            // 
            // groupBox_DownloadStatus
            // 
            this.groupBox_DownloadStatus.Controls.Add( this.label_Download_Status );
            this.groupBox_DownloadStatus.Controls.Add( this.progressBar_Download_Status_Single );
            this.groupBox_DownloadStatus.Controls.Add( this.progressBar_Download_Status_Complete );
            this.groupBox_DownloadStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox_DownloadStatus.Font = new System.Drawing.Font( "Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.groupBox_DownloadStatus.Location = new System.Drawing.Point( 3, 248 );
            this.groupBox_DownloadStatus.Name = "groupBox_DownloadStatus";
            this.groupBox_DownloadStatus.Padding = new System.Windows.Forms.Padding( 20 );
            this.groupBox_DownloadStatus.Size = new System.Drawing.Size( 994, 166 );
            this.groupBox_DownloadStatus.TabIndex = 24;
            this.groupBox_DownloadStatus.TabStop = false;
            this.groupBox_DownloadStatus.Text = "Status";
            // 
            // label_Download_Status
            // 
            this.label_Download_Status.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_Download_Status.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.label_Download_Status.Location = new System.Drawing.Point( 20, 35 );
            this.label_Download_Status.Name = "label_Download_Status";
            this.label_Download_Status.Size = new System.Drawing.Size( 954, 65 );
            this.label_Download_Status.TabIndex = 0;
            this.label_Download_Status.Text = "Next download scheduled at 9:05 am.";
            this.label_Download_Status.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progressBar_Download_Status_Single
            // 
            this.progressBar_Download_Status_Single.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar_Download_Status_Single.Location = new System.Drawing.Point( 20, 100 );
            this.progressBar_Download_Status_Single.Name = "progressBar_Download_Status_Single";
            this.progressBar_Download_Status_Single.Size = new System.Drawing.Size( 954, 23 );
            this.progressBar_Download_Status_Single.Step = 1;
            this.progressBar_Download_Status_Single.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar_Download_Status_Single.TabIndex = 2;
            // 
            // progressBar_Download_Status_Complete
            // 
            this.progressBar_Download_Status_Complete.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar_Download_Status_Complete.Location = new System.Drawing.Point( 20, 123 );
            this.progressBar_Download_Status_Complete.Name = "progressBar_Download_Status_Complete";
            this.progressBar_Download_Status_Complete.Size = new System.Drawing.Size( 954, 23 );
            this.progressBar_Download_Status_Complete.Step = 1;
            this.progressBar_Download_Status_Complete.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar_Download_Status_Complete.TabIndex = 1;
            // 
            // button_Download_DownloadNow
            // 
            this.button_Download_DownloadNow.Location = new System.Drawing.Point( 691, 66 );
            this.button_Download_DownloadNow.Name = "button_Download_DownloadNow";
            this.button_Download_DownloadNow.Size = new System.Drawing.Size( 296, 30 );
            this.button_Download_DownloadNow.TabIndex = 23;
            this.button_Download_DownloadNow.Text = "Download now!";
            this.button_Download_DownloadNow.UseVisualStyleBackColor = true;
            this.button_Download_DownloadNow.Click += new System.EventHandler( this.button_Download_DownloadNow_Click );
            this.button_Download_DownloadNow.MouseEnter += new System.EventHandler( this.Handle_DescriptiveControlChanged );
            // 
            // button_Download_Folder_Browse
            // 
            this.button_Download_Folder_Browse.Location = new System.Drawing.Point( 912, 26 );
            this.button_Download_Folder_Browse.Name = "button_Download_Folder_Browse";
            this.button_Download_Folder_Browse.Size = new System.Drawing.Size( 75, 23 );
            this.button_Download_Folder_Browse.TabIndex = 22;
            this.button_Download_Folder_Browse.Text = "...";
            this.button_Download_Folder_Browse.UseVisualStyleBackColor = true;
            this.button_Download_Folder_Browse.Click += new System.EventHandler( this.button_Download_Folder_Browse_Click );
            // 
            // groupBox_Description_Download
            // 
            this.groupBox_Description_Download.Controls.Add( this.label_Description_Download );
            this.groupBox_Description_Download.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox_Description_Download.Font = new System.Drawing.Font( "Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.groupBox_Description_Download.Location = new System.Drawing.Point( 3, 414 );
            this.groupBox_Description_Download.Name = "groupBox_Description_Download";
            this.groupBox_Description_Download.Padding = new System.Windows.Forms.Padding( 10, 20, 10, 3 );
            this.groupBox_Description_Download.Size = new System.Drawing.Size( 994, 154 );
            this.groupBox_Description_Download.TabIndex = 21;
            this.groupBox_Description_Download.TabStop = false;
            this.groupBox_Description_Download.Text = "Description";
            // 
            // label_Description_Download
            // 
            this.label_Description_Download.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_Description_Download.Font = new System.Drawing.Font( "Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.label_Description_Download.Location = new System.Drawing.Point( 10, 35 );
            this.label_Description_Download.Name = "label_Description_Download";
            this.label_Description_Download.Size = new System.Drawing.Size( 974, 116 );
            this.label_Description_Download.TabIndex = 0;
            this.label_Description_Download.Text = "label1";
            // 
            // label_Download_Folder
            // 
            this.label_Download_Folder.Location = new System.Drawing.Point( 3, 30 );
            this.label_Download_Folder.Name = "label_Download_Folder";
            this.label_Download_Folder.Size = new System.Drawing.Size( 194, 30 );
            this.label_Download_Folder.TabIndex = 15;
            this.label_Download_Folder.Text = "Save to:";
            this.label_Download_Folder.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBox_Download_Folder
            // 
            this.textBox_Download_Folder.Location = new System.Drawing.Point( 203, 27 );
            this.textBox_Download_Folder.Name = "textBox_Download_Folder";
            this.textBox_Download_Folder.Size = new System.Drawing.Size( 693, 22 );
            this.textBox_Download_Folder.TabIndex = 18;
            this.textBox_Download_Folder.MouseEnter += new System.EventHandler( this.Handle_DescriptiveControlChanged );
            // 
            // tabPage_Log
            // 
            this.tabPage_Log.Controls.Add( this.listView_Log );
            this.tabPage_Log.Location = new System.Drawing.Point( 4, 25 );
            this.tabPage_Log.Name = "tabPage_Log";
            this.tabPage_Log.Padding = new System.Windows.Forms.Padding( 3 );
            this.tabPage_Log.Size = new System.Drawing.Size( 1000, 571 );
            this.tabPage_Log.TabIndex = 3;
            this.tabPage_Log.Text = "Log";
            this.tabPage_Log.UseVisualStyleBackColor = true;
            // 
            // listView_Log
            // 
            this.listView_Log.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3} );
            this.listView_Log.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_Log.FullRowSelect = true;
            this.listView_Log.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView_Log.Location = new System.Drawing.Point( 3, 3 );
            this.listView_Log.MultiSelect = false;
            this.listView_Log.Name = "listView_Log";
            this.listView_Log.Size = new System.Drawing.Size( 994, 565 );
            this.listView_Log.TabIndex = 0;
            this.listView_Log.UseCompatibleStateImageBehavior = false;
            this.listView_Log.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Kind";
            this.columnHeader1.Width = 80;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Time";
            this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader2.Width = 150;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Message";
            this.columnHeader3.Width = 900;
            // 
            // label_LastDownload
            // 
            this.label_LastDownload.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_LastDownload.Font = new System.Drawing.Font( "Microsoft Sans Serif", 19.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.label_LastDownload.ForeColor = System.Drawing.Color.Lime;
            this.label_LastDownload.Location = new System.Drawing.Point( 3, 0 );
            this.label_LastDownload.Name = "label_LastDownload";
            this.label_LastDownload.Size = new System.Drawing.Size( 1008, 100 );
            this.label_LastDownload.TabIndex = 1;
            this.label_LastDownload.Text = "Last Download was 4/11/2011 8:30 pm";
            this.label_LastDownload.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ManageCloudDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 8F, 16F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 1014, 731 );
            this.Controls.Add( this.tableLayoutPanel1 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManageCloudDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manage Cloud";
            this.tableLayoutPanel1.ResumeLayout( false );
            this.tabControl1.ResumeLayout( false );
            this.tabPage_Info.ResumeLayout( false );
            this.tabPage_Login.ResumeLayout( false );
            this.tabPage_Login.PerformLayout();
            this.groupBox_Description_Login.ResumeLayout( false );
            this.tabPage_Download.ResumeLayout( false );
            this.tabPage_Download.PerformLayout();
            this.groupBox_DownloadStatus.ResumeLayout( false );
            this.groupBox_Description_Download.ResumeLayout( false );
            this.tabPage_Log.ResumeLayout( false );
            this.ResumeLayout( false );
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_Info;
        private System.Windows.Forms.TabPage tabPage_Login;
        private System.Windows.Forms.TabPage tabPage_Download;
        private System.Windows.Forms.TabPage tabPage_Log;
        private System.Windows.Forms.Label label_LastDownload;
        private System.Windows.Forms.Label label_Login_Url;
        private System.Windows.Forms.Label label_Login_UserName;
        private System.Windows.Forms.Label label_Login_UserPassword;
        private System.Windows.Forms.TextBox textBox_Login_Url;
        private System.Windows.Forms.TextBox textBox_Login_UserName;
        private System.Windows.Forms.TextBox textBox_Login_UserPassword;
        private System.Windows.Forms.Label label_Info_Name_Key;
        private System.Windows.Forms.Label label_Info_Description_Key;
        private System.Windows.Forms.Label label_Info_Name_Value;
        private System.Windows.Forms.Label label_Info_Description_Value;
        private System.Windows.Forms.GroupBox groupBox_Description_Login;
        private System.Windows.Forms.Label label_Description_Login;
        private System.Windows.Forms.GroupBox groupBox_Description_Download;
        private System.Windows.Forms.Label label_Description_Download;
        private System.Windows.Forms.Label label_Download_Folder;
        private System.Windows.Forms.TextBox textBox_Download_Folder;
        private System.Windows.Forms.Button button_Download_Folder_Browse;
        private System.Windows.Forms.ListView listView_Log;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Label label_Login_DomainID;
        private System.Windows.Forms.TextBox textBox_Login_DomainID;
        private System.Windows.Forms.Button button_Download_DownloadNow;
        private System.Windows.Forms.GroupBox groupBox_DownloadStatus;
        private System.Windows.Forms.ProgressBar progressBar_Download_Status_Complete;
        private System.Windows.Forms.Label label_Download_Status;
        private System.Windows.Forms.ProgressBar progressBar_Download_Status_Single;
    }
}
