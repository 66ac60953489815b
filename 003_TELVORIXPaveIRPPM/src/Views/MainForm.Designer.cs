using TELVORIX.PaveIR.PPM.Properties;
using TELVORIX.PaveIR.PPM.Views.Contract;
using TELVORIX.PaveIR.PPM.Views.Contract.Data;
using TELVORIX.PaveIR.PPM.Views.Controls;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace TELVORIX.PaveIR.PPM.Views
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Fields - Components

        /// <summary>
        /// Main Menu.
        /// </summary>
        private MenuStrip menu;

        /// <summary>
        /// File Menu.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menu_File;

        /// <summary>
        /// File Menu - Open option.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menu_File_Open;

        /// <summary>
        /// File Menu - Close option.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menu_File_Close;

        /// <summary>
        /// File Menu - Quit option.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menu_File_Quit;

        private TELVORIX.PaveIR.PPM.Views.Controls.StatusBar statusBar;

        /// <summary>
        /// View Menu.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menu_View;

        /// <summary>
        /// View Menu - Profile Window.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menu_View_Profile;

        /// <summary>
        /// View Menu - Property Window.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menu_View_PropertyWindow;

        /// <summary>
        /// View Menu - Colour Map Window.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menu_View_ColourMapWindow;

        /// <summary>
        /// View Menu - Project Properties Window.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menu_View_ProjectPropertiesWindow;

        /// <summary>
        /// Report Menu.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menu_Report;

        /// <summary>
        /// Report Menu - Settings.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menu_Report_ManageReports;

        private ToolStripPanel BottomToolStripPanel;

        private ToolStripPanel TopToolStripPanel;

        private ToolStrip maintoolStrip;

        private ToolStripButton button_Open;

        private ToolStripSeparator toolStripSeparator2;

        private ToolStripButton button_ProjectProperties;

        private ToolStripButton button_ProfileWindow;

        private ToolStripButton button_Properties;

        private ToolStripButton button_ColourMap;

        private ToolStripPanel RightToolStripPanel;

        private ToolStripPanel LeftToolStripPanel;

        private ToolStripContentPanel ContentPanel;

        private ToolStripSeparator toolStripSeparator3;

        private ToolStripMenuItem menu_Report_Generate;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem menu_Help;
        private ToolStripMenuItem menu_Help_About;
        private ToolStripMenuItem menu_View_Default;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem menu_File_Open_FromDrive;
        private ToolStripMenuItem menu_Options;
        private ToolStripMenuItem menu_File_Open_FromTELVORIX;
        private ToolStripMenuItem menu_Extras;
        private ToolStripMenuItem menu_Extras_LivePave;
        private ToolStripMenuItem menu_File_SaveCopy;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem menu_File_Export;
        private ToolStripMenuItem menu_Options_Language;
        private ToolStripMenuItem menu_Options_Language_English;
        private ToolStripMenuItem menu_Options_Language_German;
        private ToolStripMenuItem menu_Options_Postprocessing;
        private ToolStripButton button_Marker;
        private ToolStripButton button_IgnoreSensors;
        private ToolStripButton button_Open_Telvorix;
        private ToolStripButton button_Locate;
        private ToolStripMenuItem menu_View_MapWindow;
        private ToolStripButton button_MapWindow;
        private DockPanel dockPanel1;
        private DockPanel dockPanel;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem menu_File_LastProjects;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripButton button_ToggleFilter;
        private ToolStripMenuItem makeScreenshotsToolStripMenuItem;
        private ToolStripMenuItem menu_Options_Preferences;
        private ToolStripMenuItem menu_Options_Mode;
        private ToolStripMenuItem menu_Options_Mode_PaveIR;
        private ToolStripMenuItem menu_Options_Mode_PaveTM;
        private ToolStripButton button_ToggleVerticalLine;
        private ToolStripMenuItem debugToolStripMenuItem;
        private ToolStripMenuItem automaticFileOpenerToolStripMenuItem;
        private ToolStripButton button_MeasureTool;
        private ToolStripMenuItem convertTsiProjectToolStripMenuItem;
        private ToolStripSeparator toolStripSeparatorBeforeLastOpen;
        private ToolStripSeparator toolStripSeparatorUpdateLiveView;
        private ToolStripButton button_UpdateLiveView;
        private ToolStripMenuItem menu_Options_GpsSmoothing;
        private ToolStripMenuItem menu_File_ExportSegment;
        private System.Windows.Forms.Timer timerLoad;
        private ToolStripMenuItem menu_File_MergeProjects;
        private ToolStripSeparator toolStripSeparator1;

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            DockPanelSkin dockPanelSkin2 = new DockPanelSkin();
            AutoHideStripSkin autoHideStripSkin2 = new AutoHideStripSkin();
            DockPanelGradient dockPanelGradient2 = new DockPanelGradient();
            TabGradient tabGradient3 = new TabGradient();
            DockPaneStripSkin dockPaneStripSkin2 = new DockPaneStripSkin();
            DockPaneStripGradient dockPaneStripGradient2 = new DockPaneStripGradient();
            TabGradient tabGradient4 = new TabGradient();
            DockPanelGradient dockPanelGradient3 = new DockPanelGradient();
            TabGradient tabGradient5 = new TabGradient();
            DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient2 = new DockPaneStripToolWindowGradient();
            TabGradient tabGradient6 = new TabGradient();
            TabGradient tabGradient7 = new TabGradient();
            DockPanelGradient dockPanelGradient4 = new DockPanelGradient();
            TabGradient tabGradient8 = new TabGradient();
            TabGradient tabGradient9 = new TabGradient();
            DockPanelSkin dockPanelSkin3 = new DockPanelSkin();
            AutoHideStripSkin autoHideStripSkin3 = new AutoHideStripSkin();
            DockPanelGradient dockPanelGradient5 = new DockPanelGradient();
            TabGradient tabGradient10 = new TabGradient();
            DockPaneStripSkin dockPaneStripSkin3 = new DockPaneStripSkin();
            DockPaneStripGradient dockPaneStripGradient3 = new DockPaneStripGradient();
            TabGradient tabGradient11 = new TabGradient();
            DockPanelGradient dockPanelGradient6 = new DockPanelGradient();
            TabGradient tabGradient12 = new TabGradient();
            DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient3 = new DockPaneStripToolWindowGradient();
            TabGradient tabGradient13 = new TabGradient();
            TabGradient tabGradient14 = new TabGradient();
            DockPanelGradient dockPanelGradient7 = new DockPanelGradient();
            TabGradient tabGradient15 = new TabGradient();
            TabGradient tabGradient16 = new TabGradient();
            this.menu = new System.Windows.Forms.MenuStrip();
            this.menu_File = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_File_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_File_Open_FromDrive = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_File_Open_FromTELVORIX = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_File_SaveCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_File_Close = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menu_File_Export = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_File_ExportSegment = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_File_Convert = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorBeforeLastOpen = new System.Windows.Forms.ToolStripSeparator();
            this.menu_File_MergeProjects = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menu_File_LastProjects = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.menu_File_Quit = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_View = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_View_Default = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menu_View_Profile = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_View_PropertyWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_View_ColourMapWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_View_ProjectPropertiesWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_View_MapWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.menu_Report = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Report_Generate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menu_Report_ManageReports = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Options = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Options_Language = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Options_Language_English = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Options_Language_German = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Options_Mode = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Options_Mode_PaveIR = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Options_Mode_PaveTM = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Options_Postprocessing = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Options_GpsSmoothing = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Options_Preferences = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Extras = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Extras_LivePave = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Help = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Help_About = new System.Windows.Forms.ToolStripMenuItem();
            this.makeScreenshotsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.debugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.automaticFileOpenerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.convertTsiProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BottomToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.TopToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.maintoolStrip = new System.Windows.Forms.ToolStrip();
            this.button_Open = new System.Windows.Forms.ToolStripButton();
            this.button_Open_Telvorix = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.button_MapWindow = new System.Windows.Forms.ToolStripButton();
            this.button_ProjectProperties = new System.Windows.Forms.ToolStripButton();
            this.button_ProfileWindow = new System.Windows.Forms.ToolStripButton();
            this.button_Properties = new System.Windows.Forms.ToolStripButton();
            this.button_ColourMap = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.button_Marker = new System.Windows.Forms.ToolStripButton();
            this.button_IgnoreSensors = new System.Windows.Forms.ToolStripButton();
            this.button_MeasureTool = new System.Windows.Forms.ToolStripButton();
            this.button_Locate = new System.Windows.Forms.ToolStripButton();
            this.button_ToggleFilter = new System.Windows.Forms.ToolStripButton();
            this.button_ToggleVerticalLine = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparatorUpdateLiveView = new System.Windows.Forms.ToolStripSeparator();
            this.button_UpdateLiveView = new System.Windows.Forms.ToolStripButton();
            this.RightToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.LeftToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.ContentPanel = new System.Windows.Forms.ToolStripContentPanel();
            this.dockPanel1 = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.dockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.statusBar = new TELVORIX.PaveIR.PPM.Views.Controls.StatusBar();
            this.timerLoad = new System.Windows.Forms.Timer(this.components);
            this.menu.SuspendLayout();
            this.maintoolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menu
            // 
            this.menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_File,
            this.menu_View,
            this.menu_Report,
            this.menu_Options,
            this.menu_Extras,
            this.menu_Help,
            this.debugToolStripMenuItem});
            resources.ApplyResources(this.menu, "menu");
            this.menu.Name = "menu";
            // 
            // menu_File
            // 
            this.menu_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_File_Open,
            this.menu_File_SaveCopy,
            this.menu_File_Close,
            this.toolStripSeparator6,
            this.menu_File_Export,
            this.menu_File_ExportSegment,
            this.menu_File_Convert,
            this.toolStripSeparatorBeforeLastOpen,
            this.menu_File_MergeProjects,
            this.toolStripSeparator1,
            this.menu_File_LastProjects,
            this.toolStripSeparator8,
            this.menu_File_Quit});
            this.menu_File.Name = "menu_File";
            resources.ApplyResources(this.menu_File, "menu_File");
            // 
            // menu_File_Open
            // 
            this.menu_File_Open.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_File_Open_FromDrive,
            this.menu_File_Open_FromTELVORIX});
            this.menu_File_Open.Name = "menu_File_Open";
            resources.ApplyResources(this.menu_File_Open, "menu_File_Open");
            // 
            // menu_File_Open_FromDrive
            // 
            this.menu_File_Open_FromDrive.Name = "menu_File_Open_FromDrive";
            resources.ApplyResources(this.menu_File_Open_FromDrive, "menu_File_Open_FromDrive");
            this.menu_File_Open_FromDrive.Click += new System.EventHandler(this.Menu_File_Open_FromDrive_Click);
            // 
            // menu_File_Open_FromTELVORIX
            // 
            this.menu_File_Open_FromTELVORIX.Name = "menu_File_Open_FromTELVORIX";
            resources.ApplyResources(this.menu_File_Open_FromTELVORIX, "menu_File_Open_FromTELVORIX");
            this.menu_File_Open_FromTELVORIX.Click += new System.EventHandler(this.Menu_File_Open_FromTELVORIX_Click);
            // 
            // menu_File_SaveCopy
            // 
            this.menu_File_SaveCopy.Name = "menu_File_SaveCopy";
            resources.ApplyResources(this.menu_File_SaveCopy, "menu_File_SaveCopy");
            this.menu_File_SaveCopy.Click += new System.EventHandler(this.Menu_File_SaveCopy_Click);
            // 
            // menu_File_Close
            // 
            this.menu_File_Close.Name = "menu_File_Close";
            resources.ApplyResources(this.menu_File_Close, "menu_File_Close");
            this.menu_File_Close.Click += new System.EventHandler(this.Menu_File_Close_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // menu_File_Export
            // 
            this.menu_File_Export.Name = "menu_File_Export";
            resources.ApplyResources(this.menu_File_Export, "menu_File_Export");
            this.menu_File_Export.Click += new System.EventHandler(this.Menu_File_Export_Click);
            // 
            // menu_File_ExportSegment
            // 
            this.menu_File_ExportSegment.Name = "menu_File_ExportSegment";
            resources.ApplyResources(this.menu_File_ExportSegment, "menu_File_ExportSegment");
            this.menu_File_ExportSegment.Click += new System.EventHandler(this.Menu_File_ExportSegment_Click);
            // 
            // menu_File_Convert
            // 
            this.menu_File_Convert.Name = "menu_File_Convert";
            resources.ApplyResources(this.menu_File_Convert, "menu_File_Convert");
            this.menu_File_Convert.Click += new System.EventHandler(this.Menu_File_Convert_Click);
            // 
            // toolStripSeparatorBeforeLastOpen
            // 
            this.toolStripSeparatorBeforeLastOpen.Name = "toolStripSeparatorBeforeLastOpen";
            resources.ApplyResources(this.toolStripSeparatorBeforeLastOpen, "toolStripSeparatorBeforeLastOpen");
            // 
            // menu_File_MergeProjects
            // 
            this.menu_File_MergeProjects.Name = "mergeProjectsToolStripMenuItem";
            resources.ApplyResources(this.menu_File_MergeProjects, "mergeProjectsToolStripMenuItem");
            this.menu_File_MergeProjects.Click += new System.EventHandler(this.Menu_File_MergeProjects_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // menu_File_LastProjects
            // 
            this.menu_File_LastProjects.Name = "menu_File_LastProjects";
            resources.ApplyResources(this.menu_File_LastProjects, "menu_File_LastProjects");
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // menu_File_Quit
            // 
            this.menu_File_Quit.Name = "menu_File_Quit";
            resources.ApplyResources(this.menu_File_Quit, "menu_File_Quit");
            this.menu_File_Quit.Click += new System.EventHandler(this.Menu_File_Quit_Click);
            // 
            // menu_View
            // 
            this.menu_View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_View_Default,
            this.toolStripSeparator5,
            this.menu_View_Profile,
            this.menu_View_PropertyWindow,
            this.menu_View_ColourMapWindow,
            this.menu_View_ProjectPropertiesWindow,
            this.menu_View_MapWindow,
            this.toolStripSeparator7});
            this.menu_View.Name = "menu_View";
            resources.ApplyResources(this.menu_View, "menu_View");
            // 
            // menu_View_Default
            // 
            this.menu_View_Default.Name = "menu_View_Default";
            resources.ApplyResources(this.menu_View_Default, "menu_View_Default");
            this.menu_View_Default.Click += new System.EventHandler(this.Menu_View_Default_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // menu_View_Profile
            // 
            this.menu_View_Profile.Name = "menu_View_Profile";
            resources.ApplyResources(this.menu_View_Profile, "menu_View_Profile");
            this.menu_View_Profile.Click += new System.EventHandler(this.OnDefaultViewClicked);
            // 
            // menu_View_PropertyWindow
            // 
            this.menu_View_PropertyWindow.Name = "menu_View_PropertyWindow";
            resources.ApplyResources(this.menu_View_PropertyWindow, "menu_View_PropertyWindow");
            this.menu_View_PropertyWindow.Click += new System.EventHandler(this.OnDefaultViewClicked);
            // 
            // menu_View_ColourMapWindow
            // 
            this.menu_View_ColourMapWindow.Name = "menu_View_ColourMapWindow";
            resources.ApplyResources(this.menu_View_ColourMapWindow, "menu_View_ColourMapWindow");
            this.menu_View_ColourMapWindow.Click += new System.EventHandler(this.OnDefaultViewClicked);
            // 
            // menu_View_ProjectPropertiesWindow
            // 
            this.menu_View_ProjectPropertiesWindow.Name = "menu_View_ProjectPropertiesWindow";
            resources.ApplyResources(this.menu_View_ProjectPropertiesWindow, "menu_View_ProjectPropertiesWindow");
            this.menu_View_ProjectPropertiesWindow.Click += new System.EventHandler(this.OnDefaultViewClicked);
            // 
            // menu_View_MapWindow
            // 
            this.menu_View_MapWindow.Name = "menu_View_MapWindow";
            resources.ApplyResources(this.menu_View_MapWindow, "menu_View_MapWindow");
            this.menu_View_MapWindow.Click += new System.EventHandler(this.OnDefaultViewClicked);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // menu_Report
            // 
            this.menu_Report.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_Report_Generate,
            this.toolStripSeparator4,
            this.menu_Report_ManageReports});
            this.menu_Report.Name = "menu_Report";
            resources.ApplyResources(this.menu_Report, "menu_Report");
            // 
            // menu_Report_Generate
            // 
            this.menu_Report_Generate.Name = "menu_Report_Generate";
            resources.ApplyResources(this.menu_Report_Generate, "menu_Report_Generate");
            this.menu_Report_Generate.Click += new System.EventHandler(this.Menu_Report_Generate_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // menu_Report_ManageReports
            // 
            this.menu_Report_ManageReports.Name = "menu_Report_ManageReports";
            resources.ApplyResources(this.menu_Report_ManageReports, "menu_Report_ManageReports");
            this.menu_Report_ManageReports.Click += new System.EventHandler(this.Menu_Report_ManageReports_Click);
            // 
            // menu_Options
            // 
            this.menu_Options.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_Options_Language,
            this.menu_Options_Mode,
            this.menu_Options_Postprocessing,
            this.menu_Options_GpsSmoothing,
            this.menu_Options_Preferences});
            this.menu_Options.Name = "menu_Options";
            resources.ApplyResources(this.menu_Options, "menu_Options");
            // 
            // menu_Options_Language
            // 
            this.menu_Options_Language.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_Options_Language_English,
            this.menu_Options_Language_German});
            this.menu_Options_Language.Name = "menu_Options_Language";
            resources.ApplyResources(this.menu_Options_Language, "menu_Options_Language");
            // 
            // menu_Options_Language_English
            // 
            this.menu_Options_Language_English.Name = "menu_Options_Language_English";
            resources.ApplyResources(this.menu_Options_Language_English, "menu_Options_Language_English");
            this.menu_Options_Language_English.Click += new System.EventHandler(this.Menu_Options_Language_English_Click);
            // 
            // menu_Options_Language_German
            // 
            this.menu_Options_Language_German.Checked = true;
            this.menu_Options_Language_German.CheckState = System.Windows.Forms.CheckState.Checked;
            this.menu_Options_Language_German.Name = "menu_Options_Language_German";
            resources.ApplyResources(this.menu_Options_Language_German, "menu_Options_Language_German");
            this.menu_Options_Language_German.Click += new System.EventHandler(this.Menu_Options_Language_German_Click);
            // 
            // menu_Options_Mode
            // 
            this.menu_Options_Mode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_Options_Mode_PaveIR,
            this.menu_Options_Mode_PaveTM});
            this.menu_Options_Mode.Name = "menu_Options_Mode";
            resources.ApplyResources(this.menu_Options_Mode, "menu_Options_Mode");
            // 
            // menu_Options_Mode_PaveIR
            // 
            this.menu_Options_Mode_PaveIR.Name = "menu_Options_Mode_PaveIR";
            resources.ApplyResources(this.menu_Options_Mode_PaveIR, "menu_Options_Mode_PaveIR");
            this.menu_Options_Mode_PaveIR.Click += new System.EventHandler(this.Menu_Options_Mode_PaveIR_Click);
            // 
            // menu_Options_Mode_PaveTM
            // 
            this.menu_Options_Mode_PaveTM.Name = "menu_Options_Mode_PaveTM";
            resources.ApplyResources(this.menu_Options_Mode_PaveTM, "menu_Options_Mode_PaveTM");
            this.menu_Options_Mode_PaveTM.Click += new System.EventHandler(this.Menu_Options_Mode_PaveTM_Click);
            // 
            // menu_Options_Postprocessing
            // 
            this.menu_Options_Postprocessing.CheckOnClick = true;
            this.menu_Options_Postprocessing.Name = "menu_Options_Postprocessing";
            resources.ApplyResources(this.menu_Options_Postprocessing, "menu_Options_Postprocessing");
            this.menu_Options_Postprocessing.Click += new System.EventHandler(this.Menu_Options_GPSbasedDistance_Click);
            // 
            // menu_Options_GpsSmoothing
            // 
            this.menu_Options_GpsSmoothing.CheckOnClick = true;
            this.menu_Options_GpsSmoothing.Name = "menu_Options_GpsSmoothing";
            resources.ApplyResources(this.menu_Options_GpsSmoothing, "menu_Options_GpsSmoothing");
            this.menu_Options_GpsSmoothing.Click += new System.EventHandler(this.Menu_Options_GpsSmoothing_Click);
            // 
            // menu_Options_Preferences
            // 
            this.menu_Options_Preferences.Name = "menu_Options_Preferences";
            resources.ApplyResources(this.menu_Options_Preferences, "menu_Options_Preferences");
            this.menu_Options_Preferences.Click += new System.EventHandler(this.Menu_Options_Preferences_Click);
            // 
            // menu_Extras
            // 
            this.menu_Extras.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_Extras_LivePave});
            this.menu_Extras.Name = "menu_Extras";
            resources.ApplyResources(this.menu_Extras, "menu_Extras");
            // 
            // menu_Extras_LivePave
            // 
            this.menu_Extras_LivePave.Name = "menu_Extras_LivePave";
            resources.ApplyResources(this.menu_Extras_LivePave, "menu_Extras_LivePave");
            this.menu_Extras_LivePave.Click += new System.EventHandler(this.Menu_Extras_LivePave_Click);
            // 
            // menu_Help
            // 
            this.menu_Help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_Help_About,
            this.makeScreenshotsToolStripMenuItem});
            this.menu_Help.Name = "menu_Help";
            resources.ApplyResources(this.menu_Help, "menu_Help");
            // 
            // menu_Help_About
            // 
            this.menu_Help_About.Name = "menu_Help_About";
            resources.ApplyResources(this.menu_Help_About, "menu_Help_About");
            this.menu_Help_About.Click += new System.EventHandler(this.Menu_Help_About_Click);
            // 
            // makeScreenshotsToolStripMenuItem
            // 
            this.makeScreenshotsToolStripMenuItem.Name = "makeScreenshotsToolStripMenuItem";
            resources.ApplyResources(this.makeScreenshotsToolStripMenuItem, "makeScreenshotsToolStripMenuItem");
            this.makeScreenshotsToolStripMenuItem.Click += new System.EventHandler(this.Menu_Help_makeScreenshots_Click);
            // 
            // debugToolStripMenuItem
            // 
            this.debugToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.automaticFileOpenerToolStripMenuItem,
            this.convertTsiProjectToolStripMenuItem});
            this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
            resources.ApplyResources(this.debugToolStripMenuItem, "debugToolStripMenuItem");
            // 
            // automaticFileOpenerToolStripMenuItem
            // 
            this.automaticFileOpenerToolStripMenuItem.Name = "automaticFileOpenerToolStripMenuItem";
            resources.ApplyResources(this.automaticFileOpenerToolStripMenuItem, "automaticFileOpenerToolStripMenuItem");
            this.automaticFileOpenerToolStripMenuItem.Click += new System.EventHandler(this.AutomaticFileOpenerToolStripMenuItem_Click);
            // 
            // convertTsiProjectToolStripMenuItem
            // 
            this.convertTsiProjectToolStripMenuItem.Name = "convertTsiProjectToolStripMenuItem";
            resources.ApplyResources(this.convertTsiProjectToolStripMenuItem, "convertTsiProjectToolStripMenuItem");
            this.convertTsiProjectToolStripMenuItem.Click += new System.EventHandler(this.ConvertTsiProjectToolStripMenuItem_Click);
            // 
            // BottomToolStripPanel
            // 
            resources.ApplyResources(this.BottomToolStripPanel, "BottomToolStripPanel");
            this.BottomToolStripPanel.Name = "BottomToolStripPanel";
            this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // TopToolStripPanel
            // 
            resources.ApplyResources(this.TopToolStripPanel, "TopToolStripPanel");
            this.TopToolStripPanel.Name = "TopToolStripPanel";
            this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // maintoolStrip
            // 
            this.maintoolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.button_Open,
            this.button_Open_Telvorix,
            this.toolStripSeparator2,
            this.button_MapWindow,
            this.button_ProjectProperties,
            this.button_ProfileWindow,
            this.button_Properties,
            this.button_ColourMap,
            this.toolStripSeparator3,
            this.button_Marker,
            this.button_IgnoreSensors,
            this.button_MeasureTool,
            this.button_Locate,
            this.button_ToggleFilter,
            this.button_ToggleVerticalLine,
            this.toolStripSeparatorUpdateLiveView,
            this.button_UpdateLiveView});
            resources.ApplyResources(this.maintoolStrip, "maintoolStrip");
            this.maintoolStrip.Name = "maintoolStrip";
            // 
            // button_Open
            // 
            this.button_Open.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.button_Open, "button_Open");
            this.button_Open.Name = "button_Open";
            this.button_Open.Click += new System.EventHandler(this.Button_Open_Click);
            // 
            // button_Open_Telvorix
            // 
            this.button_Open_Telvorix.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.button_Open_Telvorix, "button_Open_Telvorix");
            this.button_Open_Telvorix.Name = "button_Open_Telvorix";
            this.button_Open_Telvorix.Click += new System.EventHandler(this.Button_Open_Telvorix_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // button_MapWindow
            // 
            this.button_MapWindow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.button_MapWindow, "button_MapWindow");
            this.button_MapWindow.Name = "button_MapWindow";
            this.button_MapWindow.Click += new System.EventHandler(this.OnDefaultViewClicked);
            // 
            // button_ProjectProperties
            // 
            this.button_ProjectProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.button_ProjectProperties, "button_ProjectProperties");
            this.button_ProjectProperties.Name = "button_ProjectProperties";
            this.button_ProjectProperties.Click += new System.EventHandler(this.OnDefaultViewClicked);
            // 
            // button_ProfileWindow
            // 
            this.button_ProfileWindow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.button_ProfileWindow, "button_ProfileWindow");
            this.button_ProfileWindow.Name = "button_ProfileWindow";
            this.button_ProfileWindow.Click += new System.EventHandler(this.OnDefaultViewClicked);
            // 
            // button_Properties
            // 
            this.button_Properties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.button_Properties, "button_Properties");
            this.button_Properties.Name = "button_Properties";
            this.button_Properties.Click += new System.EventHandler(this.OnDefaultViewClicked);
            // 
            // button_ColourMap
            // 
            this.button_ColourMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.button_ColourMap, "button_ColourMap");
            this.button_ColourMap.Name = "button_ColourMap";
            this.button_ColourMap.Click += new System.EventHandler(this.OnDefaultViewClicked);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // button_Marker
            // 
            this.button_Marker.CheckOnClick = true;
            this.button_Marker.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.button_Marker, "button_Marker");
            this.button_Marker.Name = "button_Marker";
            this.button_Marker.Click += new System.EventHandler(this.Button_Marker_Click);
            // 
            // button_IgnoreSensors
            // 
            this.button_IgnoreSensors.CheckOnClick = true;
            this.button_IgnoreSensors.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.button_IgnoreSensors, "button_IgnoreSensors");
            this.button_IgnoreSensors.Name = "button_IgnoreSensors";
            this.button_IgnoreSensors.Click += new System.EventHandler(this.Button_IgnoreSensors_Click);
            // 
            // button_MeasureTool
            // 
            this.button_MeasureTool.CheckOnClick = true;
            this.button_MeasureTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.button_MeasureTool.Image = global::TELVORIX.PaveIR.PPM.Properties.Resources.IconMeasureTool;
            resources.ApplyResources(this.button_MeasureTool, "button_MeasureTool");
            this.button_MeasureTool.Name = "button_MeasureTool";
            this.button_MeasureTool.Click += new System.EventHandler(this.Button_MeasureTool_Click);
            // 
            // button_Locate
            // 
            this.button_Locate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.button_Locate, "button_Locate");
            this.button_Locate.Name = "button_Locate";
            this.button_Locate.Click += new System.EventHandler(this.Button_Locate_Click);
            // 
            // button_ToggleFilter
            // 
            this.button_ToggleFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.button_ToggleFilter.Image = global::TELVORIX.PaveIR.PPM.Properties.Resources.IconBadSpotFilterOff;
            resources.ApplyResources(this.button_ToggleFilter, "button_ToggleFilter");
            this.button_ToggleFilter.Name = "button_ToggleFilter";
            this.button_ToggleFilter.Click += new System.EventHandler(this.Button_Filter_Click);
            // 
            // button_ToggleVerticalLine
            // 
            this.button_ToggleVerticalLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.button_ToggleVerticalLine.Image = global::TELVORIX.PaveIR.PPM.Properties.Resources.IconVerticalDistanceLine;
            resources.ApplyResources(this.button_ToggleVerticalLine, "button_ToggleVerticalLine");
            this.button_ToggleVerticalLine.Name = "button_ToggleVerticalLine";
            this.button_ToggleVerticalLine.Click += new System.EventHandler(this.Button_ToggleVerticalLine_Click);
            // 
            // toolStripSeparatorUpdateLiveView
            // 
            this.toolStripSeparatorUpdateLiveView.Name = "toolStripSeparatorUpdateLiveView";
            resources.ApplyResources(this.toolStripSeparatorUpdateLiveView, "toolStripSeparatorUpdateLiveView");
            // 
            // button_UpdateLiveView
            // 
            this.button_UpdateLiveView.Image = global::TELVORIX.PaveIR.PPM.Properties.Resources.ReloadFromCloud16x16;
            resources.ApplyResources(this.button_UpdateLiveView, "button_UpdateLiveView");
            this.button_UpdateLiveView.Name = "button_UpdateLiveView";
            this.button_UpdateLiveView.Click += new System.EventHandler(this.Button_UpdateLiveView_Click);
            // 
            // RightToolStripPanel
            // 
            resources.ApplyResources(this.RightToolStripPanel, "RightToolStripPanel");
            this.RightToolStripPanel.Name = "RightToolStripPanel";
            this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // LeftToolStripPanel
            // 
            resources.ApplyResources(this.LeftToolStripPanel, "LeftToolStripPanel");
            this.LeftToolStripPanel.Name = "LeftToolStripPanel";
            this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // ContentPanel
            // 
            resources.ApplyResources(this.ContentPanel, "ContentPanel");
            // 
            // dockPanel1
            // 
            this.dockPanel1.ActiveAutoHideContent = null;
            this.dockPanel1.DockBackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.dockPanel1, "dockPanel1");
            this.dockPanel1.Name = "dockPanel1";
            dockPanelGradient2.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient2.StartColor = System.Drawing.SystemColors.ControlLight;
            autoHideStripSkin2.DockStripGradient = dockPanelGradient2;
            tabGradient3.EndColor = System.Drawing.SystemColors.Control;
            tabGradient3.StartColor = System.Drawing.SystemColors.Control;
            tabGradient3.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin2.TabGradient = tabGradient3;
            dockPanelSkin2.AutoHideStripSkin = autoHideStripSkin2;
            tabGradient4.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient4.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient4.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient2.ActiveTabGradient = tabGradient4;
            dockPanelGradient3.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient3.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient2.DockStripGradient = dockPanelGradient3;
            tabGradient5.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient5.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient5.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient2.InactiveTabGradient = tabGradient5;
            dockPaneStripSkin2.DocumentGradient = dockPaneStripGradient2;
            tabGradient6.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient6.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient6.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient2.ActiveCaptionGradient = tabGradient6;
            tabGradient7.EndColor = System.Drawing.SystemColors.Control;
            tabGradient7.StartColor = System.Drawing.SystemColors.Control;
            tabGradient7.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient2.ActiveTabGradient = tabGradient7;
            dockPanelGradient4.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient4.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient2.DockStripGradient = dockPanelGradient4;
            tabGradient8.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient8.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient8.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient8.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient2.InactiveCaptionGradient = tabGradient8;
            tabGradient9.EndColor = System.Drawing.Color.Transparent;
            tabGradient9.StartColor = System.Drawing.Color.Transparent;
            tabGradient9.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient2.InactiveTabGradient = tabGradient9;
            dockPaneStripSkin2.ToolWindowGradient = dockPaneStripToolWindowGradient2;
            dockPanelSkin2.DockPaneStripSkin = dockPaneStripSkin2;
            this.dockPanel1.Theme = new DefaultDockTheme(dockPanelSkin2);
            // 
            // dockPanel
            // 
            this.dockPanel.ActiveAutoHideContent = null;
            resources.ApplyResources(this.dockPanel, "dockPanel");
            this.dockPanel.DockBackColor = System.Drawing.SystemColors.ControlDark;
            this.dockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingWindow;
            this.dockPanel.Name = "dockPanel";
            dockPanelGradient5.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient5.StartColor = System.Drawing.SystemColors.ControlLight;
            autoHideStripSkin3.DockStripGradient = dockPanelGradient5;
            tabGradient10.EndColor = System.Drawing.SystemColors.Control;
            tabGradient10.StartColor = System.Drawing.SystemColors.Control;
            tabGradient10.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin3.TabGradient = tabGradient10;
            dockPanelSkin3.AutoHideStripSkin = autoHideStripSkin3;
            tabGradient11.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient11.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient11.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient3.ActiveTabGradient = tabGradient11;
            dockPanelGradient6.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient6.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient3.DockStripGradient = dockPanelGradient6;
            tabGradient12.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient12.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient12.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient3.InactiveTabGradient = tabGradient12;
            dockPaneStripSkin3.DocumentGradient = dockPaneStripGradient3;
            tabGradient13.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient13.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient13.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient13.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient3.ActiveCaptionGradient = tabGradient13;
            tabGradient14.EndColor = System.Drawing.SystemColors.Control;
            tabGradient14.StartColor = System.Drawing.SystemColors.Control;
            tabGradient14.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient3.ActiveTabGradient = tabGradient14;
            dockPanelGradient7.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient7.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient3.DockStripGradient = dockPanelGradient7;
            tabGradient15.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient15.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient15.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient15.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient3.InactiveCaptionGradient = tabGradient15;
            tabGradient16.EndColor = System.Drawing.Color.Transparent;
            tabGradient16.StartColor = System.Drawing.Color.Transparent;
            tabGradient16.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient3.InactiveTabGradient = tabGradient16;
            dockPaneStripSkin3.ToolWindowGradient = dockPaneStripToolWindowGradient3;
            dockPanelSkin3.DockPaneStripSkin = dockPaneStripSkin3;
            this.dockPanel.Theme = new DefaultDockTheme(dockPanelSkin3);
            // 
            // statusBar
            // 
            resources.ApplyResources(this.statusBar, "statusBar");
            this.statusBar.Name = "statusBar";
            // 
            // timerLoad
            // 
            this.timerLoad.Tick += new System.EventHandler(this.TimerLoad_Tick);
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.dockPanel);
            this.Controls.Add(this.dockPanel1);
            this.Controls.Add(this.maintoolStrip);
            this.Controls.Add(this.menu);
            this.Controls.Add(this.statusBar);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menu;
            this.Name = "MainForm";
            this.menu.ResumeLayout(false);
            this.menu.PerformLayout();
            this.maintoolStrip.ResumeLayout(false);
            this.maintoolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    #endregion

        event MouseEventHandler IMainForm.MouseWheel
        {
            add { this.MouseWheel += value; }
            remove { this.MouseWheel -= value; }
        }

        event System.EventHandler IMainForm.Load
        {
            add { this.Load += value; }
            remove { this.Load -= value; }
        }

        Point IMainForm.PointToScreen(Point point)
        {
            return this.PointToScreen(point);
        }
    }
}
