/*
 * Runs the main window of the project manager. Almost every menu item and toolbar button raises a
 * typed event (OpenFileRequested, MenuActionSelected, DefaultViewSelected and others) for a
 * listening controller, and the controller drives the window back through public methods. Those
 * methods marshal onto the UI thread with Invoke, BeginInvoke or InvokeSafe. Calls must go in this
 * order: a constructor, then InitFromSettings, which trims the toolbar, localizes captions, sets
 * check marks and starts the one-shot load timer. Closing is a handshake through shutDownState: a
 * close request is cancelled and reported until ShutDown marks it Completed. A loaded logfile is
 * parked in a field and processed in OnPaint.
 */
using TELVORIX.PaveIR.AppFramework;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Logging;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Model.PropertyAttributes;
using TELVORIX.PaveIR.PPM.Properties;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Messaging;
using TELVORIX.PaveIR.PPM.SDK.Profile;
using TELVORIX.PaveIR.PPM.Views.Contract;
using TELVORIX.PaveIR.PPM.Views.Contract.Data;
using TELVORIX.PaveIR.PPM.Views.Controls;
using NLog;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
#pragma warning disable 612

namespace TELVORIX.PaveIR.PPM.Views
{
    /// <summary>
    /// Main Form.
    /// </summary>
    internal partial class MainForm : Form, IMainForm
    {
        #region Fields

        #region private Static Fields

        /// <summary>
        /// Shared singleton that supplies every localized string, the list of available cultures
        /// and the culture in use. Both the menu captions and the language check marks are built
        /// from it.
        /// </summary>
        private static readonly Strings.Strings _stringsInstance = PPM.Strings.Strings.GetInstance();

        /// <summary>
        /// RegisterWindowMessage returns the same id for the same string in every process. A sender
        /// only needs to post a message registered under exactly this name. Where there is no
        /// user32 (Mono on Linux), no message can be registered and none ever matches.
        /// </summary>
        private static readonly uint closeMessage = RegisterCloseMessage();

        /// <summary>
        /// On failure it returns uint.MaxValue rather than throwing, so the static initializer of
        /// the form cannot fail on a platform without user32. WndProc compares the int message id
        /// against this uint in a long comparison, and no int can reach 4294967295.
        /// </summary>
        private static uint RegisterCloseMessage()
        {
            // DllNotFoundException covers a missing user32 library. EntryPointNotFoundException
            // covers a library that exists but has no RegisterWindowMessage export. Any other
            // exception still propagates.
            try { return RegisterWindowMessage("HTTPUPDATE_CLOSE_PAVEPROJECTMANAGER"); }
            catch (DllNotFoundException) { return uint.MaxValue; }
            catch (EntryPointNotFoundException) { return uint.MaxValue; }
        }

        #endregion

        #region private Fields

        /// <summary>
        /// Set only by the IMessageHub constructor. TimerLoad_Tick publishes through it, so the
        /// form must be built with that constructor before InitFromSettings starts the timer.
        /// </summary>
        private readonly IMessageHub _messageHub;
        /// <summary>
        /// NLog logger named after this class. It is used for the startup banner and for exceptions
        /// caught during logfile handling and painting.
        /// </summary>
        private readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Texts of View menu items that are to be disabled at the next paint. OnPaint matches them
        /// against item Text, disables the hits and then empties the list. All access is inside a
        /// lock on the list itself.
        /// </summary>
        private readonly System.Collections.Generic.List<string> disabledDiagramMenuItems = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Created and wired to Menu_File_Convert_Click by InitializeComponent, even though the
        /// field is declared in this part of the class.
        /// </summary>
        private ToolStripMenuItem menu_File_Convert;

        /// <summary>
        /// Handoff slot between Handle_LogfileLoaded, which stores a result and invalidates the
        /// form, and OnPaint, which takes the result out and processes it. It is null whenever
        /// nothing is pending.
        /// </summary>
        private LogfileStreamingResult logFileResultWaitingAfterLoad = null;

        /// <summary>
        /// Read once from the Locale/DefaultValues entry of the ini file in the constructor.
        /// SetTitle shows it in square brackets when it is non-empty.
        /// </summary>
        private readonly string headerIniLocaleInformation = "";
        /// <summary>
        /// OnKeyPress feeds it every typed character. When it raises OnScreenCommand, the hidden
        /// screenshot menu item becomes visible.
        /// </summary>
        private readonly KeyInputHandler keyInputHandler = new KeyInputHandler();
        /// <summary>
        /// Backing field for EditorMode. Write it only through the property, so that the toolbar
        /// check states and ProfileEditorModeChanged stay in step with it.
        /// </summary>
        private EProfileEditorMode _profileEditorMode;
        private delegate void Handle_LogFileLoadedDelegate(LogfileStreamingResult result);
        /// <summary>
        /// Drives OnClosing. It only moves forward: OnClosing sets Requested, and ShutDown sets
        /// Completed.
        /// </summary>
        private ShutDownState shutDownState = ShutDownState.None;
        /// <summary>
        /// Project that the live-update button reopens. It is set to a fleet project from the
        /// recent list or through SetLastOpenedMetaInfo, and cleared when a local project is
        /// picked. SetProjectRelatedButtonsEnabled shows the update button only while this project
        /// is not finished.
        /// </summary>
        private ProjectMetaInformation _liveProjectMetaInfo;
        #endregion

        #endregion

        #region Structures - Enumerations


        /// <summary>
        /// Enumeration for ShutDown State.
        /// </summary>
        public enum ShutDownState
        {
            /// <summary>
            /// Nothing requested yet. The next OnClosing cancels the close, moves to Requested and
            /// raises ShutDownRequested.
            /// </summary>
            None,
            /// <summary>
            /// Shutdown is in progress elsewhere. Every further close attempt is cancelled so that
            /// the window stays open until the listener finishes.
            /// </summary>
            Requested,
            /// <summary>
            /// Set by ShutDown just before it calls Close. OnClosing then falls through to the base
            /// class and the form really closes.
            /// </summary>
            Completed
        }

        #endregion

        

        #region Constructor


        /// <summary>
        /// Initializes a new instance of the <see cref="MainForm"/> class.
        /// </summary>
        public MainForm()
        {
            // Fatal is NLog's highest level, so this banner gets past any minimum-level filter
            // that is configured for this logger.
            logger.Fatal("+-------------------------------+");
            logger.Fatal("|     Application starting      |");
            logger.Fatal("+-------------------------------+");
            // Must come before AssignDefaultViewButtons and the other lines below. They use items
            // created here and copy button images that ApplyResources has just loaded.
            InitializeComponent();

            // Tags the menu item and the toolbar button with the same view type. The shared
            // OnDefaultViewClicked handler can then raise DefaultViewSelected for either one
            // without knowing which control was clicked.
            AssignDefaultViewButtons(EDefaultViewType.Profile, menu_View_Profile, button_ProfileWindow);
            AssignDefaultViewButtons(EDefaultViewType.ColorMap, menu_View_ColourMapWindow, button_ColourMap);
            AssignDefaultViewButtons(EDefaultViewType.ProjectProperties, menu_View_ProjectPropertiesWindow, button_ProjectProperties);
            AssignDefaultViewButtons(EDefaultViewType.Properties, menu_View_PropertyWindow, button_Properties);
            AssignDefaultViewButtons(EDefaultViewType.Map, menu_View_MapWindow, button_MapWindow);

            // The handler checks InvokeRequired because this event may be raised away from the UI
            // thread.
            this.keyInputHandler.OnScreenCommand += this.KeyInputHandler_OnScreenCommand;

            // Keeps the window at 600 by 480 pixels or larger.
            MinimumSize = new Size(600, 480);

            // Locate starts hidden. It appears when SetProjectRelatedButtonsEnabled(true) runs or
            // a logfile finishes loading.
            button_Locate.Visible = false;

            // Must be read before SetTitle runs. LocalizeMenuCaptions calls SetTitle("") during
            // InitFromSettings and uses this value.
            this.headerIniLocaleInformation = IniFile.GetInstance().ReadString("Locale", "DefaultValues");

            // Stays hidden until keyInputHandler raises OnScreenCommand.
            // Menu_Help_makeScreenshots_Click hides it again after one use.
            makeScreenshotsToolStripMenuItem.Visible = false;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the designer controls exist before the hub
        /// is stored. The hub is only read later, when the load timer ticks.
        /// </summary>
        public MainForm(IMessageHub messageHub) : this()
        {
            this._messageHub = messageHub;
        }

        /// <summary>
        /// Marshals with the synchronous Invoke and runs itself again on the UI thread. The thread
        /// that raised the event waits until the item is visible.
        /// </summary>
        private void KeyInputHandler_OnScreenCommand(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke((MethodInvoker)delegate
                    {
                        this.KeyInputHandler_OnScreenCommand(sender, e);
                    });
                return;
            }

            this.makeScreenshotsToolStripMenuItem.Visible = true;
        }

        #endregion

        #region public members

        /// <summary>
        /// The custom status bar doubles as the progress display. Handle_LogfileLoaded_Save and
        /// Menu_File_Convert_Click show and hide progress on it directly.
        /// </summary>
        public IProgressDisplayInternal ProgressDisplay => this.statusBar;

        /// <summary>
        /// Exposes the docking panel named dockPanel, not dockPanel1. ShowDockContent shows content
        /// into this same panel.
        /// </summary>
        public DockPanel DockPanel => this.dockPanel;
        

        /// <summary>
        /// The getter returns the stored mode. The setter stores it and then, on the UI thread,
        /// checks exactly the button that matches it and none of them for Normal, so Measure checks
        /// only the measure tool. ProfileEditorModeChanged is raised inside the same block, so
        /// subscribers run on the UI thread after the check states are updated.
        /// </summary>
        public EProfileEditorMode EditorMode
        {
            get => this._profileEditorMode;
            set
            {
                this._profileEditorMode = value;
                InvokeSafe(() =>
                {
                    this.button_Marker.Checked = this._profileEditorMode == EProfileEditorMode.Marker;
                    this.button_MeasureTool.Checked = this._profileEditorMode == EProfileEditorMode.Measure;
                    this.button_IgnoreSensors.Checked = this._profileEditorMode == EProfileEditorMode.Ignore;
                    ProfileEditorModeChanged?.Invoke(this, EventArgs.Empty);
                });
            }
        }

        public bool IsCheckForInternalUpdateEnabled { get; set; }

        /// <summary>
        /// Raised with a file path from the drive dialog, or with a ProjectMetaInformation from the
        /// recent-projects list or the live-update button.
        /// </summary>
        public event EventHandler<OpenFileRequestedEventArgs> OpenFileRequested;

        /// <summary>
        /// Raised only by File &gt; Close. Whoever handles it does the actual unloading.
        /// </summary>
        public event EventHandler CloseFileRequested;

        /// <summary>
        /// Raised from the EditorMode setter on the UI thread, after the toolbar check marks
        /// reflect the new mode.
        /// </summary>
        public event EventHandler ProfileEditorModeChanged;

        /// <summary>
        /// Raised once, by the first close attempt. The form stays open until the handler, or later
        /// code, calls ShutDown.
        /// </summary>
        public event EventHandler ShutDownRequested;

        /// <summary>
        /// Raised only after the user confirms the restore dialog in Menu_View_Default_Click.
        /// </summary>
        public event EventHandler RestoreDefaultViewRequested;

        public event EventHandler ScreenshotsRequested;

        public event EventHandler DebugFileOpenerRequested;

        /// <summary>
        /// Carries the EDefaultViewType stored in the Tag of the clicked menu item or toolbar
        /// button.
        /// </summary>
        public event EventHandler<DefaultViewSelectedEventArgs> DefaultViewSelected;

        /// <summary>
        /// Single channel for actions that need no data from the form. The EMenuActions value tells
        /// the listener what was chosen.
        /// </summary>
        public event EventHandler<MenuActionEventArgs> MenuActionSelected;

        public event EventHandler<DataModeSelectedEventArgs> DataModeSelected;
        /// <summary>
        /// CheckOnClick has already flipped the menu check when the click handler runs, so the
        /// value carried is the state after the click.
        /// </summary>
        public event EventHandler<MenuOptionToggledEventArgs> GpsPostProcessingOptionChanged;
        public event EventHandler<MenuOptionToggledEventArgs> GpsSmoothingOptionChanged;

        /// <summary>
        /// Any window message whose id equals the registered close message is turned into a Close
        /// call. That call goes through the OnClosing handshake instead of ending the process. The
        /// message is still passed to the base class afterwards.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == closeMessage)
            {
                Close();
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Completed is set before Close, even when Close is marshalled, so OnClosing lets this
        /// close through. Invoke is synchronous, so a caller on another thread returns only after
        /// Close has run.
        /// </summary>
        public void ShutDown()
        {
            shutDownState = ShutDownState.Completed;

            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                    {
                        Close();
                    });
                return;
            }

            Close();
        }

        /// <summary>
        /// Uses the synchronous Invoke, so content is showing in dockPanel by the time the call
        /// returns on any thread.
        /// </summary>
        public void ShowDockContent(DockContent content)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                    {
                        ShowDockContent(content);
                    });

                return;
            }

            content.Show(dockPanel);
        }


        /// <summary>
        /// Touches menu_View directly without marshalling, so call it on the UI thread. The item
        /// Name is set to displayName because DisableModuleView matches on Name. With a null icon
        /// the item simply has no image.
        /// </summary>
        public void AddViewToMenu(string displayName, Icon icon, DockContent content)
        {
            Image img = null;
            if (icon != null)
            {
                img = icon.ToBitmap();
            }

            ToolStripMenuItem menuItem = new ToolStripMenuItem(displayName, img, new EventHandler(Menu_View_customModuleWindow_Click))
            {
                Tag = content,
                Name = displayName,
                ImageTransparentColor = Color.White
            };

            menu_View.DropDownItems.Add(menuItem);
        }

        /// <summary>
        /// Marshals with BeginInvoke, so a call from a worker thread returns before the controls
        /// change.
        /// </summary>
        public void SetProjectRelatedButtonsEnabled(bool enable)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate
                    {
                        SetProjectRelatedButtonsEnabled(enable);
                    });

                return;
            }

            menu_File_Export.Enabled = enable;
            menu_File_ExportSegment.Enabled = enable;
            menu_File_Close.Enabled = enable;
            menu_File_SaveCopy.Enabled = enable;
            this.button_Locate.Visible = enable;
            menu_Report_Generate.Enabled = enable;
            button_Marker.Enabled = enable;
            button_MeasureTool.Enabled = enable;
            button_IgnoreSensors.Enabled = enable;
            button_ToggleFilter.Enabled = enable;
            button_ToggleVerticalLine.Enabled = enable;
            // The update button is wanted only when live project information exists and is not
            // finished. A null reference falls back to true through ?? and yields false;
            // IsFinished false yields true. Call SetLastOpenedMetaInfo before this method for the
            // button to reflect the new project.
            var showUpdate = !(this._liveProjectMetaInfo?.IsFinished ?? true);
            toolStripSeparatorUpdateLiveView.Visible = enable && showUpdate;
            button_UpdateLiveView.Visible = enable && showUpdate;
        }

        /// <summary>
        /// Builds the caption from the fixed name, an optional bracketed locale tag and an optional
        /// title. With the ini value "X" and the title "Road 1" the caption is "Pave Project
        /// Manager [X] - Road 1". With a null or empty title the " - " part is dropped.
        /// </summary>
        public void SetTitle(string title)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate
                    {
                        SetTitle(title);
                    });
                return;
            }

            var localeName = "Pave Project Manager";
            if (this.headerIniLocaleInformation != null && this.headerIniLocaleInformation.Length > 0)
            {
                localeName = localeName + " [" + this.headerIniLocaleInformation + "]";
            }

            if (title != null && title != "")
            {
                localeName = localeName + " - " + title;
            }

            Text = localeName;
        }



        /// <summary>
        /// OfType skips separators. Items added through AddViewToMenu are covered as well, since
        /// they live in the same drop-down.
        /// </summary>
        public void EnableAllModuleViews()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate
                    {
                        EnableAllModuleViews();
                    });
                return;
            }

            foreach (ToolStripMenuItem tsmi in menu_View.DropDownItems.OfType<ToolStripMenuItem>())
            {
                tsmi.Enabled = true;
            }

        }

        /// <summary>
        /// Matches viewNames against item Name, whereas OnPaint matches the pending list against
        /// item Text. Invoke is synchronous, so the items are disabled when the call returns.
        /// </summary>
        public void DisableModuleView(string[] viewNames)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                    {
                        DisableModuleView(viewNames);
                    });
                return;
            }

            foreach (ToolStripItem item in menu_View.DropDownItems)
            {
                if (viewNames.Contains(item.Name))
                {
                    item.Enabled = false;
                }
            }
        }


        /// <summary>
        /// Adds the control directly without marshalling, so callers must already be on the UI
        /// thread.
        /// </summary>
        public void AddShadowControl(Control shadowControl)
        {
            Controls.Add(shadowControl);
        }

        /// <summary>
        /// Rebuilds the recent-projects submenu from scratch. Each entry is inserted at index 0, so
        /// the input [A, B, C] is displayed as C, B, A from top to bottom.
        /// </summary>
        public void SetLastUsedProjects(System.Collections.Generic.IEnumerable<ProjectMetaInformation> projects)
        {
            if (this.InvokeRequired)
            {
                // The loader does not wait; the UI thread gets the list as it is now.
                var current = projects.ToArray();
                this.BeginInvoke((MethodInvoker)delegate
                    {
                        SetLastUsedProjects(current);
                    });
                return;
            }

            this.menu_File_LastProjects.DropDownItems.Clear();
            foreach (var project in projects)
            {
                // Local projects show their file name with a drive icon. Projects with a Fleet
                // show the fleet name in brackets, then road, paver and start date with a cloud
                // icon.
                var projectName = project.FileName;
                Image image = Resources.HDD16x16;
                if (project.Fleet != null)
                {
                    projectName = "[" + project.Fleet.Name + "] " + project.RoadWayId + " " + project.PaverId + " " + project.StartDate.ToString();
                    image = Resources.Cloud16x16;
                }
                var menuItem = new ToolStripMenuItem(projectName)
                {
                    Tag = project,
                    Image = image
                };
                // The Tag carries the ProjectMetaInformation, which Menu_File_lastProjects_Click
                // reads back when the entry is clicked.
                menuItem.Click += Menu_File_lastProjects_Click;
                this.menu_File_LastProjects.DropDownItems.Insert(0,menuItem);
            }

        }

        public void ShowMessage(string message)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                    {
                        ShowMessage(message);
                    });
                return;
            }

            // The message box is modal and has no owner or caption. Because of the synchronous
            // Invoke, the calling thread blocks until the user dismisses it.
            MessageBox.Show(message);
        }

        public void SetFilterActive(bool active)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                    {
                        SetFilterActive(active);
                    });
                return;
            }

            // Only the icon signals the filter state. The click itself raises ToggleBadSpotFilter,
            // and the listener reports the resulting state back through this method.
            button_ToggleFilter.Image = active ? Resources.IconBadSpotFilterOn : Resources.IconBadSpotFilterOff;
        }

        public void SetDistanceHoveringActive(bool active)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    SetDistanceHoveringActive(active);
                });
                return;
            }

            // Same pattern as SetFilterActive: the listener reports the hover state, and this
            // method only swaps the icon.
            button_ToggleVerticalLine.Image = active ? Resources.IconVerticalDistanceLine : Resources.IconVerticalDistanceLineOff;
        }

        /// <summary>
        /// Only stores the reference, without marshalling or refreshing. The update button
        /// visibility changes at the next SetProjectRelatedButtonsEnabled call.
        /// </summary>
        public void SetLastOpenedMetaInfo(ProjectMetaInformation meta)
        {
            this._liveProjectMetaInfo = meta;
        }

        /// <summary>
        /// InvokeSafe runs the resize synchronously on the UI thread.
        /// </summary>
        public void SetSize(System.Drawing.Size size)
        {
            this.InvokeSafe(() => {
                this.Size = size;
            });
        }

        #endregion

        #region Handle_LogfileLoaded

        /// <summary>
        /// Handles Logfile loaded.
        /// </summary>
        /// <param name="result">
        /// The result.
        /// </param>
        private void Handle_LogfileLoaded(LogfileStreamingResult result)
        {
            // Callback passed to UpgradeLogfile in Menu_File_Convert_Click. Processing is
            // deferred: the result is parked, and Invalidate causes OnPaint to call
            // Handle_LogfileLoaded_Save on the UI thread.
            this.button_Locate.Visible = true;

            this.logFileResultWaitingAfterLoad = result;

            this.Invalidate();          
        }

        /// <summary>
        /// Handles Logfile loaded Save.
        /// </summary>
        /// <param name="result">
        /// The result.
        /// </param>
        private void Handle_LogfileLoaded_Save(LogfileStreamingResult result)
        {
            // Error results and logfiles with fewer than two data points are reported and the
            // method returns early, leaving the View items as they were. With a Count of 1, the
            // "not enough data" text is formatted with 1.
            try
            {
                this.statusBar.HideProgress();
                if (result.IsError)
                {
                    MessageBox.Show(result.Error.Message, GetLocalizedString("LogfileError"));
                    return;
                }

                if (((ILogfileData)result.Logfile).Data.Count < 2)
                {
                    System.Windows.Forms.MessageBox.Show(
                        string.Format(GetLocalizedString("LogfileError_NotEnoughData"), ((ILogfileData)result.Logfile).Data.Count),
                        GetLocalizedString("LogfileError"));
                    return;
                }

                // The color map's static temperature range is set from the logfile before the
                // profile receives it, so later color lookups use this project's minimum and
                // maximum.
                ColorMapTemperatureConverter.ProjectMinimumTemperature = ((ILogfileData)result.Logfile).MinTemperature;
                ColorMapTemperatureConverter.ProjectMaximumTemperature = ((ILogfileData)result.Logfile).MaxTemperature;

                // Hands the logfile to the profile singleton, zooms to the full range and flushes
                // queued profile actions, in that order.
                ProfileManager.GetInstance().Logfile = result.Logfile;
                ProfileManager.GetInstance().ZoomFull();
                ProfileManager.GetInstance().FlushProfileActions();
            }
            catch (Exception e)
            {
                // An exception is logged and then execution continues below, so the View items are
                // still enabled after a failure inside this block.
                logger.Error(e,"Exception in Mainform after logfile loaded");
            }

            foreach (var item in this.menu_View.DropDownItems)
            {
                ((ToolStripItem)item).Enabled = true;
            }
        }
        #endregion

        #region AssignDefaultViewButtons

        /// <summary>
        /// Assigns Default View Buttons.
        /// </summary>
        /// <param name="content">
        /// The content.
        /// </param>
        /// <param name="menuItem">
        /// The menu Item.
        /// </param>
        /// <param name="button">
        /// The button.
        /// </param>
        private void AssignDefaultViewButtons(EDefaultViewType content, ToolStripMenuItem menuItem, ToolStripButton button)
        {
            // The menu item copies the image the button received from resources in
            // InitializeComponent, so both controls show the same icon.
            menuItem.Tag = content;

            button.Tag = content;

            menuItem.Image = button.Image;
        }
        #endregion

        #region SetActiveSettingsChecked

        /// <summary>
        /// Sets Active SettingsChecked.
        /// </summary>
        /// <param name="settings">
        /// The Settings.
        /// </param>
        private void SetActiveSettingsChecked(ApplicationSettings settings)
        {
            // Each language item is checked when its Tag names the same language as the culture in
            // use, regardless of region. This expects items whose Tag holds a culture name, which
            // LocalizeMenuCaptions creates; InitFromSettings therefore calls it first.
            string used = _stringsInstance.UsedCulture.Name;
            foreach (ToolStripMenuItem item in this.menu_Options_Language.DropDownItems)
            {
                item.Checked = this.IsSameCulture(used, (item).Tag.ToString());
            }
            this.menu_Options_Postprocessing.Checked = settings.IsGpsPostProcessingUsed;
            this.menu_Options_GpsSmoothing.Checked = settings.IsGpsSmoothed;
        }
        #endregion
        

        #region IsSame Culture

        /// <summary>
        /// Determines whether Same Culture.
        /// </summary>
        /// <param name="cult1">
        /// The cult 1.
        /// </param>
        /// <param name="cult2">
        /// The cult 2.
        /// </param>
        /// <returns>
        /// True if Same Culture; otherwise false.
        /// </returns>
        private bool IsSameCulture(string cult1, string cult2)
        {
            // The CultureInfo constructor throws CultureNotFoundException for a name it does not
            // know, and that exception reaches the caller.
            CultureInfo c1 = new CultureInfo(cult1);
            CultureInfo c2 = new CultureInfo(cult2);

            // Compares only the two-letter language code, so "de-AT" and "de-DE" count as the same
            // language ("de").
            return c1.TwoLetterISOLanguageName == c2.TwoLetterISOLanguageName;
        }
        #endregion

        #region OnMenuActionSelected

        /// <summary>
        /// Raises the menu action selected event.
        /// </summary>
        /// <param name="menuAction">
        /// The menu Action.
        /// </param>
        private void OnMenuActionSelected(EMenuActions menuAction)
        {
            // The event is only raised when it has subscribers. Otherwise the menu action does
            // nothing.
            MenuActionSelected?.Invoke(this, new MenuActionEventArgs(menuAction));
        }

        #endregion

        #region OnDataModeSelected

        private void OnDataModeSelected(DataMode dataMode)
        {
            // Same pattern for the data mode: nothing happens without a subscriber, and the check
            // marks are not touched here.
            DataModeSelected?.Invoke(this, new DataModeSelectedEventArgs(dataMode));
        }
        #endregion

        #region OnPaint

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Form.Paint"/> event.
        /// </summary>
        /// <param name="paintEventArgs">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs paintEventArgs)
        {
            try
            {
                // The parked logfile result is processed here, on the UI thread, during the first
                // paint after it arrived.
                if (this.logFileResultWaitingAfterLoad != null)
                {
                    this.logger.Debug("OnPaint main form update log file loaded");
                    LogfileStreamingResult logFileData = this.logFileResultWaitingAfterLoad;
                    // The field is cleared before handling. A repaint triggered while the
                    // handler's message box is open then finds nothing and cannot process the same
                    // result twice.
                    this.logFileResultWaitingAfterLoad = null;
                    Handle_LogfileLoaded_Save(logFileData);
                }

                // The lock on the list guards against another thread changing it while this loop
                // reads and clears it.
                lock (this.disabledDiagramMenuItems)
                {
                    if (this.disabledDiagramMenuItems.Count > 0)
                    {
                        foreach (ToolStripItem view in this.menu_View.DropDownItems)
                        {
                            // This match uses the displayed Text, unlike DisableModuleView, which
                            // uses Name. After localization the stored entries must be in the
                            // current language.
                            if (this.disabledDiagramMenuItems.Contains(view.Text))
                            {
                                view.Enabled = false;
                            }
                        }

                        this.disabledDiagramMenuItems.Clear();
                    }
                }

            }
            catch (Exception exception)
            {
                // Paint-time failures are logged and swallowed, so base.OnPaint below still runs.
                this.logger.Error(exception, "Unhandled Exception in OnPaint");
            }

            base.OnPaint(paintEventArgs);
        }
        #endregion

        #region OnDefaultViewClicked

        /// <summary>
        /// Shared handler for the five built-in view menu items and toolbar buttons. A sender
        /// without an EDefaultViewType tag is ignored silently.
        /// </summary>
        private void OnDefaultViewClicked(object sender, EventArgs e)
        {
            if (sender is ToolStripItem toolStripItem)
            {
                if (toolStripItem.Tag is EDefaultViewType type)
                {
                    DefaultViewSelected?.Invoke(this, new DefaultViewSelectedEventArgs(type));
                }
            }
        }
        #endregion

        /// <summary>
        /// Runs the close handshake. On the first attempt the close is cancelled, the state becomes
        /// Requested and ShutDownRequested is raised. Further attempts are cancelled while the
        /// state is Requested. Only after ShutDown sets Completed does the close reach the base
        /// class. File &gt; Quit and the registered window message take the same path.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            NewSDKProjectManager.AddLastAction("MainForm.OnClosing");
            switch (this.shutDownState)
            {
                case ShutDownState.None:
                    e.Cancel = true;
                    this.shutDownState = ShutDownState.Requested;
                    ShutDownRequested?.Invoke(this, EventArgs.Empty);
                    break;
                case ShutDownState.Requested:
                    // we already requested shutdown, but UI is not yet closed down at this point
                    e.Cancel = true;
                    break;
                default:
                    base.OnClosing(e);
                    break;
            }
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees key presses before the
        /// focused child control. Every character is passed to keyInputHandler.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            this.keyInputHandler.HandleKey(e.KeyChar);
        }

        #region Menu Event Handlers

        /// <summary>
        /// Handles Load Data Logfile click.
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event.
        /// </param>
        private void Button_Open_Telvorix_Click(object sender, EventArgs e)
        {
            // Toolbar shortcut that takes the same path as the File > Open > from TELVORIX menu
            // entry.
            this.Menu_File_Open_FromTELVORIX_Click(sender, e);
        }

        /// <summary>
        /// Handles Locate click.
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event.
        /// </param>
        private void Button_Locate_Click(object sender, EventArgs e)
        {
            // Only raises the action; any location input is handled by the listener.
            OnMenuActionSelected(EMenuActions.InputCustomLocation);
        }

        /// <summary>
        /// Handles Load Data Logfile click.
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event.
        /// </param>
        private void Button_Open_Click(object sender, EventArgs e)
        {
            // Toolbar shortcut that takes the same path as File > Open > from drive, dialog
            // included.
            this.Menu_File_Open_FromDrive_Click(sender, e);
        }

        /// <summary>
        /// CheckOnClick has already flipped the button's check mark. Setting EditorMode rewrites
        /// all three editor buttons, so the mode is what counts. With Measure active, a click on
        /// Marker switches to Marker and unchecks Measure.
        /// </summary>
        private void Button_Marker_Click(object sender, EventArgs e)
        {
            if (EditorMode == EProfileEditorMode.Marker)
            {
                EditorMode = EProfileEditorMode.Normal;
            }
            else
            {
                EditorMode = EProfileEditorMode.Marker;
            }
        }

        /// <summary>
        /// Toggles between Ignore and Normal. Any other active mode is replaced by Ignore.
        /// </summary>
        private void Button_IgnoreSensors_Click(object sender, EventArgs e)
        {
            if (EditorMode == EProfileEditorMode.Ignore)
            {
                EditorMode = EProfileEditorMode.Normal;
            }
            else
            {
                EditorMode = EProfileEditorMode.Ignore;
            }
        }

        /// <summary>
        /// Toggles between Measure and Normal in the same way as the other two editor buttons.
        /// </summary>
        private void Button_MeasureTool_Click(object sender, EventArgs e)
        {
            if (EditorMode == EProfileEditorMode.Measure)
            {
                EditorMode = EProfileEditorMode.Normal;
            }
            else
            {
                EditorMode = EProfileEditorMode.Measure;
            }        
        }

        /// <summary>
        /// The icon is not changed here. It changes only when the listener calls SetFilterActive.
        /// </summary>
        private void Button_Filter_Click(object sender, EventArgs e)
        {
            OnMenuActionSelected(EMenuActions.ToggleBadSpotFilter);
        }

        /// <summary>
        /// As with the filter button, the icon follows SetDistanceHoveringActive, not this click.
        /// </summary>
        private void Button_ToggleVerticalLine_Click(object sender, EventArgs e)
        {
            OnMenuActionSelected(EMenuActions.ToggleDistanceHovering);
        }

        /// <summary>
        /// Re-requests the stored live project so that its newer data is loaded. Without stored
        /// project information the click does nothing.
        /// </summary>
        private void Button_UpdateLiveView_Click(object sender, EventArgs e)
        {
            if (this._liveProjectMetaInfo == null)
            {
                return;
            }

            try
            {
                // Exceptions thrown synchronously by OpenFileRequested subscribers are caught
                // below and shown to the user.
                this.OpenFileRequested?.Invoke(this, new OpenFileRequestedEventArgs(this._liveProjectMetaInfo));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not update Live Data: " + ex.Message);
            }          
        }

        /// <summary>
        /// Handles Load Data Logfile click.
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event.
        /// </param>
        private void Menu_File_Open_FromDrive_Click(object sender, EventArgs e)
        {
            // The filter offers three entries: all projects, .log files and .paveproj files. The
            // start folder comes from the OpenFileInitialDirectory app setting.
            var savefileDLG = new OpenPaveProjectDialog();
            savefileDLG.FileDlgFilter = "All Project Files (*.log;*.paveproj) |*.log;*.paveproj|Legacy Projects (*.log)|*.log|DraraRen Projects (*.paveproj)|*.paveproj";
            savefileDLG.FileDlgInitialDirectory = ConfigurationManager.AppSettings["OpenFileInitialDirectory"];
            if (savefileDLG.ShowDialog(this) == DialogResult.OK)
            {
                // The event is raised only when the dialog returns OK, with the chosen file name.
                this.OpenFileRequested?.Invoke(this, new OpenFileRequestedEventArgs(savefileDLG.FileDlgFileName));
            }
            try
            {
                // The dialog is disposed whether or not a file was chosen, and any exception from
                // Dispose is swallowed.
                savefileDLG.Dispose();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Handles Load Data Logfile Download click.
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event.
        /// </param>
        private void Menu_File_Open_FromTELVORIX_Click(object sender, EventArgs e)
        {
            OnMenuActionSelected(EMenuActions.OpenDownloadFromTelvorix);
        }

        /// <summary>
        /// Handles Export click.
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event.
        /// </param>
        private void Menu_File_Export_Click(object sender, EventArgs e)
        {
            OnMenuActionSelected(EMenuActions.Export);
        }

        private void Menu_File_ExportSegment_Click(object sender, EventArgs e)
        {
            OnMenuActionSelected(EMenuActions.ExportSegment);
        }

        /// <summary>
        /// Handles Save Data Logfile As click.
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event.
        /// </param>
        private void Menu_File_SaveCopy_Click(object sender, EventArgs e)
        {
            OnMenuActionSelected(EMenuActions.SaveCopy);
        }

        /// <summary>
        /// Handles Load Data MergeFiles click.
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event.
        /// </param>
        private void Menu_File_MergeProjects_Click(object sender, EventArgs e)
        {
            OnMenuActionSelected(EMenuActions.MergeProjects);
        }

        /// <summary>
        /// Handles Close Data Logfile click.
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event.
        /// </param>
        private void Menu_File_Close_Click(object sender, EventArgs e)
        {
            CloseFileRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handles Quit Application menu click.
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event.
        /// </param>
        private void Menu_File_Quit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Does nothing without a loaded logfile. Otherwise it upgrades the logfile, with
        /// Handle_LogfileLoaded as the reload callback, and then starts an asynchronous write whose
        /// handle drives the status bar progress.
        /// </summary>
        private void Menu_File_Convert_Click(object sender, EventArgs e)
        {
            var logFileManager = LogfileManager.GetInstance();
            if (logFileManager.Logfile == null)
            {
                return;
            }

            // call Logfile converter in logfile manager
            try
            {
                logFileManager.UpgradeLogfile(this.Handle_LogfileLoaded);

                // The upgraded logfile must support streaming to be written. Otherwise the user is
                // told and the method stops before any progress is shown.
                ILogfileStreaming streaming = logFileManager.Logfile as ILogfileStreaming;

                if (streaming == null)
                {
                    MessageBox.Show("Could not cast to ILogfileStreaming! Please contact your product manager.");
                    return;
                }

                // The completion callback can run off the UI thread, so it hides the progress and
                // shows the resulting file name inside Invoke.
                this.statusBar.ShowProgress(streaming.BeginWrite(result2 =>
                {
                    this.Invoke((EventHandler)(delegate
                    {
                        this.statusBar.HideProgress();
                        MessageBox.Show("The conversion has been finished successfully. The logfile name is '" +
                                        logFileManager.Logfile.FileName + "'.");
                    }), null, EventArgs.Empty);
                }));
            }
            catch (Exception ex)
            {
                // Exceptions thrown synchronously by the upgrade or by BeginWrite are reported
                // here. Failures inside the completion callback are not caught by this block.
                MessageBox.Show("Conversion failed. Details:\r\n" + ex.Message, "Error");
            }
        }

        private void Menu_File_lastProjects_Click(object sender, EventArgs e)
        {
            // Only menu items built by SetLastUsedProjects are expected. Any other sender is
            // ignored.
            if (!(sender is ToolStripMenuItem senderMenuItem))
            {
                return;
            }

            if (senderMenuItem.Tag is ProjectMetaInformation projMeta)
            {
                // A project without a fleet is local, so any live project is forgotten. A fleet
                // project is kept so that the update button can reopen it.
                if (projMeta.Fleet == null)
                {
                    this._liveProjectMetaInfo = null;
                }
                else
                {
                    this._liveProjectMetaInfo = projMeta;
                }
                
                this.OpenFileRequested?.Invoke(this, new OpenFileRequestedEventArgs(projMeta));
            }
        }

        private void Menu_View_Default_Click(object sender, EventArgs e)
        {
            // Asks for confirmation first. RestoreDefaultViewRequested is raised only on Yes.
            var restoreResult = MessageBox.Show(
                GetLocalizedString("Menu_View_DefaultRestoreConfirm"),
                GetLocalizedString("Menu_View_DefaultRestoreConfirmCaption"), 
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Question);

            if (restoreResult == DialogResult.Yes)
            {
                RestoreDefaultViewRequested?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows the module window assigned to the clicked menu item.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Menu_View_customModuleWindow_Click(object sender, EventArgs e)
        {
            // Handler for the items added by AddViewToMenu. The DockContent stored in the Tag is
            // shown through ShowDockContent.
            if (sender is ToolStripMenuItem toolStripItem)
            {
                if (toolStripItem.Tag is DockContent content)
                {
                    ShowDockContent(content);
                }
            }
        }

        /// <summary>
        /// Handles Report Settings.
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event.
        /// </param>
        private void Menu_Report_ManageReports_Click(object sender, EventArgs e)
        {
            OnMenuActionSelected(EMenuActions.ManageReports);
        }

        /// <summary>
        /// Handles Report Generate click.
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event.
        /// </param>
        private void Menu_Report_Generate_Click(object sender, EventArgs e)
        {
            OnMenuActionSelected(EMenuActions.GenerateReport);
        }

        private void Menu_Help_About_Click(object sender, EventArgs e)
        {
            // The about box is shown modally without an owner.
            AboutBox box = new AboutBox();
            box.ShowDialog();
        }

        /// <summary>
        /// Handles Settings menu click.
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event.
        /// </param>
        private void Menu_Options_Preferences_Click(object sender, EventArgs e)
        {
            OnMenuActionSelected(EMenuActions.OpenPreferences);
        }

        /// <summary>
        /// Handles Extras LivePave click: the MINDS cloud download settings.
        /// </summary>
        private void Menu_Extras_LivePave_Click(object sender, EventArgs e)
        {
            OnMenuActionSelected(EMenuActions.ManageCloud);
        }

        /// <summary>
        /// Handles English Language menu click.
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event.
        /// </param>
        private void Menu_Options_Language_English_Click(object sender, EventArgs e)
        {
            // The check marks are switched first, then the notice is shown, then the language
            // setting is saved as "en-us".
            this.menu_Options_Language_English.Checked = true;
            this.menu_Options_Language_German.Checked = false;
            MessageBox.Show(GetLocalizedString("LanguageChanged"), GetLocalizedString("LanguageChangedCaption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            CommonSettings.GetInstance().Language = "en-us";
        }

        /// <summary>
        /// Handles click event for languages
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event.
        /// </param>
        private void Menu_Options_Language_Other_Click(object sender, EventArgs e)
        {
            // Handler for the culture items built in LocalizeMenuCaptions. It clears every check,
            // checks the clicked item, shows the notice and saves that item's Tag as the language.
            ToolStripMenuItem selected = (ToolStripMenuItem)sender;

            foreach (ToolStripMenuItem language in this.menu_Options_Language.DropDownItems.OfType<ToolStripMenuItem>())
            {
                language.Checked = false;
            }
            selected.Checked = true;
            MessageBox.Show(GetLocalizedString("LanguageChanged"), GetLocalizedString("LanguageChangedCaption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            CommonSettings.GetInstance().Language = selected.Tag.ToString();

        }

        /// <summary>
        /// Handles German Language menu click.
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event.
        /// </param>
        private void Menu_Options_Language_German_Click(object sender, EventArgs e)
        {
            // Mirrors the English handler and saves "de-de".
            this.menu_Options_Language_German.Checked = true;
            this.menu_Options_Language_English.Checked = false;
            MessageBox.Show(GetLocalizedString("LanguageChanged"), GetLocalizedString("LanguageChangedCaption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            CommonSettings.GetInstance().Language = "de-de";
        }

        private void Menu_Options_Mode_PaveIR_Click(object sender, EventArgs e)
        {
            // Raises Temperature. The check marks change only when the listener calls SetDataMode.
            this.OnDataModeSelected(DataMode.Temperature);
        }
        private void Menu_Options_Mode_PaveTM_Click(object sender, EventArgs e)
        {
            // Raises Thickness. As for Temperature, the check marks follow SetDataMode.
            this.OnDataModeSelected(DataMode.Thickness);
        }

        /// <summary>
        /// Wired to the Postprocessing menu item. It reads that item's Checked value, which
        /// CheckOnClick has already flipped, and passes it on.
        /// </summary>
        private void Menu_Options_GPSbasedDistance_Click(object sender, EventArgs e)
        {
            // Raises the event with the post-click checked state of the post-processing item.
            this.GpsPostProcessingOptionChanged?.Invoke(this, new MenuOptionToggledEventArgs(this.menu_Options_Postprocessing.Checked));
        }

        private void Menu_Options_GpsSmoothing_Click(object sender, EventArgs e)
        {
            // Same pattern for the smoothing item: the value carried is the checked state after
            // the click.
            this.GpsSmoothingOptionChanged?.Invoke(this, new MenuOptionToggledEventArgs(this.menu_Options_GpsSmoothing.Checked));
        }

        private void Menu_Help_makeScreenshots_Click(object sender, EventArgs e)
        {
            // The item is hidden right after raising the event, so each reveal by keyInputHandler
            // allows one request.
            this.ScreenshotsRequested?.Invoke(this, EventArgs.Empty);
            this.makeScreenshotsToolStripMenuItem.Visible = false;
        }

        private void AutomaticFileOpenerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Raised from the Debug menu; the listener does the work.
            this.DebugFileOpenerRequested?.Invoke(this, EventArgs.Empty);
        }

        private void ConvertTsiProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The try block only catches exceptions that subscribers throw synchronously while
                // handling ConvertToTsiModel.
                this.OnMenuActionSelected(EMenuActions.ConvertToTsiModel);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to convert project to TSI-Data: " + ex.Message);
            }
        }

        #endregion

        // Importing the user32.dll function SetCursorPos
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool SetCursorPos(int X, int Y);

        /// <summary>
        /// SetLastError keeps the Win32 error code for Marshal.GetLastWin32Error. CharSet.Auto
        /// selects the wide-character entry point on Windows.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        static extern uint RegisterWindowMessage(string lpString);

        /// <summary>
        /// Converts a point in client coordinates to screen coordinates and moves the mouse pointer
        /// there. With the client origin on screen at (100, 200), the input (10, 20) places the
        /// cursor at (110, 220).
        /// </summary>
        public void SetCursorPositionRelative(int x, int y)
        {
            var screenLocation = default(Point);

            // Both the conversion and the cursor move happen on the UI thread, because
            // PointToScreen reads the window's position.
            this.InvokeSafe( () =>
            {
                screenLocation = PointToScreen(new Point(x, y));

                // Cursor.Position does what SetCursorPos does, also where no user32 exists (Mono).
                Cursor.Position = screenLocation;
            });
        }

        /// <summary>
        /// Runs the action on the UI thread. From another thread it uses the synchronous Invoke, so
        /// the caller blocks until the action has finished.
        /// </summary>
        public void InvokeSafe(Action unsafeOperation)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)unsafeOperation.Invoke);

                return;
            }

            unsafeOperation();
        }

        public void ShowAsChild(System.Windows.Forms.Form form)
        {
            // Shows the form modeless and owned by this window, without marshalling, so call it on
            // the UI thread.
            form.Show(this);
        }

        /// <summary>
        /// Checks the menu entry that matches the mode. A DataMode other than Temperature or
        /// Thickness leaves both entries unchecked.
        /// </summary>
        public void SetDataMode(DataMode dataMode)
        {
            InvokeSafe( () =>
           {
               this.menu_Options_Mode_PaveIR.Checked = dataMode == DataMode.Temperature;
               this.menu_Options_Mode_PaveTM.Checked = dataMode == DataMode.Thickness;
           });
        }

        /// <summary>
        /// Opens menus by control Name, up to two levels deep, and stops silently at the first name
        /// that does not match. OpenMenu("menu_Options", "menu_Options_Language") opens Options and
        /// selects the Language entry without expanding it, because subMenu is null.
        /// </summary>
        public void OpenMenu(string mainMenu, string mainMenuEntry = null, string subMenu = null)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() =>
                    this.OpenMenu(mainMenu, mainMenuEntry, subMenu)));
                return;
            }

            // Only items that can drop down are searched, and the match is on Name, not on the
            // localized Text.
            var rootMenu = this.menu.Items.OfType<ToolStripDropDownItem>().FirstOrDefault(i => i.Name == mainMenu);

            if (rootMenu == null)
            {
                return;
            }

            rootMenu.ShowDropDown();

            if (mainMenuEntry == null)
            {
                return;
            }

            var firstLevelMenuEntry =
                rootMenu.DropDownItems.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Name == mainMenuEntry);

            if (firstLevelMenuEntry == null)
            {
                return;
            }

            // An entry without children, or a call without subMenu, is only selected, not
            // expanded.
            if (firstLevelMenuEntry.DropDownItems.Count == 0 || subMenu == null)
            {
                firstLevelMenuEntry.Select();
                return;
            }

            firstLevelMenuEntry.ShowDropDown();

            var secondLevelMenuEntry =
                firstLevelMenuEntry.DropDownItems.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Name == subMenu);

            if (secondLevelMenuEntry == null)
            {
                return;
            }

            secondLevelMenuEntry.Select();
        }

        /// <summary>
        /// Hides the drop-down of each top-level item. The cast holds for all items that
        /// InitializeComponent adds to the main menu.
        /// </summary>
        public void CloseAllMenus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() =>
                    this.CloseAllMenus()));
                return;
            }

            foreach (var mainMenu in this.menu.Items)
            {
                ((ToolStripDropDownItem)mainMenu).HideDropDown();
            }
        }

        #region Utility Methods

        /// <summary>
        /// Applies the current culture's strings to the title, the menu captions, the message box
        /// button labels and the toolbar tooltips, and rebuilds the language submenu.
        /// InitFromSettings calls it after ConfigureAvailableButtons, so removed items keep their
        /// captions but are not shown.
        /// </summary>
        private void LocalizeMenuCaptions()
        {
            // An empty title resets the caption to the application name plus any locale tag.
            this.SetTitle("");
            this.menu_File.Text = GetLocalizedString("Menu_File");
            this.menu_File_Close.Text = GetLocalizedString("Menu_Close");
            this.menu_File_Open.Text = GetLocalizedString("Menu_Open");
            this.menu_File_SaveCopy.Text = GetLocalizedString("Menu_SaveCopy");
            this.menu_File_Export.Text = GetLocalizedString("Menu_Export");
            this.menu_File_LastProjects.Text = GetLocalizedString("Menu_Last_Projects");
            this.menu_File_Open_FromTELVORIX.Text = GetLocalizedString("Menu_Open_FromTELVORIX");
            this.menu_File_Open_FromDrive.Text = GetLocalizedString("Menu_Open_FromDrive");
            this.menu_File_Quit.Text = GetLocalizedString("Menu_Quit");

            this.menu_Help.Text = GetLocalizedString("Menu_Help");
            // The product name is appended to the localized "About" text.
            this.menu_Help_About.Text = GetLocalizedString("Menu_Help_About") + " Pave Project Manager";

            this.menu_View.Text = GetLocalizedString("Menu_View");
            this.menu_View_Default.Text = GetLocalizedString("Menu_View_Default");

            this.menu_View_ColourMapWindow.Text = GetLocalizedString("WindowName_ColorMap");
            this.menu_View_Profile.Text = GetLocalizedString("WindowName_Profile");
            this.menu_View_ProjectPropertiesWindow.Text = GetLocalizedString("WindowName_ProjectProperties");
            this.menu_View_PropertyWindow.Text = GetLocalizedString("WindowName_Properties");
            this.menu_View_MapWindow.Text = GetLocalizedString("MapDiagram_Name");

            this.menu_Report.Text = GetLocalizedString("Menu_Report");
            this.menu_Report_Generate.Text = GetLocalizedString("Menu_Report_Generate");
            this.menu_Report_ManageReports.Text = GetLocalizedString("Menu_Report_Manage");

            this.menu_Options.Text = GetLocalizedString("Menu_Options");
            this.menu_Options_Language.Text = GetLocalizedString("Menu_Options_Language");
            this.menu_Options_Language_English.Text = GetLocalizedString("Menu_Options_Language_English");
            this.menu_Options_Language_German.Text = GetLocalizedString("Menu_Options_Language_German");
            this.menu_Options_Postprocessing.Text = GetLocalizedString("Menu_Options_Postprocessing");
            this.menu_Options_GpsSmoothing.Text = GetLocalizedString("Menu_Options_GpsSmoothing");
            this.menu_Options_Mode.Text = GetLocalizedString("Menu_Options_Mode");
            this.menu_Options_Preferences.Text = GetLocalizedString("PreferencesEditor_Title");

            this.menu_Extras.Text = GetLocalizedString("Menu_Extras");
            this.menu_Extras_LivePave.Text = GetLocalizedString("Menu_Extras_LivePave");

            // update messagebox labels
            MessageBoxManager.Yes = GetLocalizedString("Yes");
            // All four labels are assigned before Register is called.
            MessageBoxManager.OK = GetLocalizedString("Ok");
            MessageBoxManager.No = GetLocalizedString("No");
            MessageBoxManager.Cancel = GetLocalizedString("Cancel");
            MessageBoxManager.Register();

            // update language options in menu
            menu_Options_Language.DropDownItems.Clear();
            // The Clear just above removes the designer's English and German items. The submenu
            // then holds one item per located culture, tagged with its culture name and checked
            // only when that name exactly equals the culture in use.
            foreach (string locatedCulture in _stringsInstance.LocatedCultures)
            {
                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Name = "menu_Options_Language_dynamic_" + locatedCulture;
                item.Checked = (_stringsInstance.UsedCulture.Name == locatedCulture);
                item.Tag = locatedCulture;
                item.Size = new Size(117, 22);
                item.Text = _stringsInstance.getCultureLanguageName(locatedCulture);
                item.Click += this.Menu_Options_Language_Other_Click;

                menu_Options_Language.DropDownItems.Add(item);
            }

            // button tooltips (avoid standard windows tooltip so that they are not asynchronously changing
            this.button_MapWindow.ToolTipText = GetLocalizedString("MapDiagram_Name");
            this.button_ColourMap.ToolTipText = GetLocalizedString("WindowName_ColorMap");
            this.button_ProfileWindow.ToolTipText = GetLocalizedString("WindowName_Profile");
            this.button_ProjectProperties.ToolTipText = GetLocalizedString("WindowName_ProjectProperties");
            this.button_Properties.ToolTipText = GetLocalizedString("WindowName_Properties");
            this.button_Open.ToolTipText = GetLocalizedString("Menu_Open");
            this.button_Open_Telvorix.ToolTipText = GetLocalizedString("Menu_Open_FromTELVORIX");
            this.button_IgnoreSensors.ToolTipText = GetLocalizedString("ToolTipIgnoreSensors");
            this.button_Marker.ToolTipText = GetLocalizedString("ToolTipMarkers");
            this.button_Locate.ToolTipText = GetLocalizedString("ToolTipLocate");
            this.button_ToggleFilter.ToolTipText = GetLocalizedString("ToolTipFilter");
            this.button_ToggleVerticalLine.ToolTipText = GetLocalizedString("ToolTipDistanceHovering");
        }

        /// <summary>
        /// Gets the localized string.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>String.</returns>
        private static string GetLocalizedString(string key)
        {
            // Every localized string in this form is looked up through the shared singleton, using
            // the key.
            return _stringsInstance.GetString(key);
        }

        #endregion

        private void DoDebugInitialization()
        {

        }

        /// <summary>
        /// Each disabled feature removes its toolbar button or menu entry from the collection
        /// instead of hiding it. The field still references the detached control. PaveTM mode is
        /// the exception: its menu is only hidden.
        /// </summary>
        private void ConfigureAvailableButtons(DefaultParameters parameters)
        {
            if (!parameters.IsDownloadFromTelvorixEnabled)
            {
                // Both entry points for opening from TELVORIX are removed together.
                this.maintoolStrip.Items.Remove(this.button_Open_Telvorix);
                this.menu_File_Open.DropDownItems.Remove(this.menu_File_Open_FromTELVORIX);
            }

            if (!parameters.IsSensorsIgnorable)
            {
                this.maintoolStrip.Items.Remove(this.button_IgnoreSensors);
            }

            if (!parameters.IsMarkerModeEnabled)
            {
                this.maintoolStrip.Items.Remove(this.button_Marker);
            }

            if (!parameters.IsBadSpotfilterEnabled)
            {
                this.maintoolStrip.Items.Remove(this.button_ToggleFilter);
            }

            if (!parameters.IsGpsLocationInputEnabled)
            {
                this.maintoolStrip.Items.Remove(this.button_Locate);
            }

            if (!parameters.IsLastOpenedProjectsEnabled)
            {
                // The recent-projects submenu and the separator are removed together.
                this.menu_File.DropDownItems.Remove(this.menu_File_LastProjects);
                this.menu_File.DropDownItems.Remove(this.toolStripSeparatorBeforeLastOpen);
            }

            if (!parameters.IsPaveTMEnabled)
            {
                menu_Options_Mode.Visible = false;
            }
        }

        /// <summary>
        /// Order matters. Buttons are trimmed and captions localized before project buttons are
        /// disabled and the check marks are set; SetActiveSettingsChecked needs the culture items
        /// built by LocalizeMenuCaptions. Enabling the timer comes last and leads to
        /// ApplicationLoadedMessage.
        /// </summary>
        public void InitFromSettings(ApplicationSettings settings, DefaultParameters parameters, UserPreferences userPreferences)
        {
            this.SetDataMode(settings.DataMode);

            ConfigureAvailableButtons(parameters);

            LocalizeMenuCaptions();

            SetProjectRelatedButtonsEnabled(false);

            DoDebugInitialization();

            SetActiveSettingsChecked(settings);

            // Maximizing happens here rather than in the designer, so this user preference decides
            // the initial window state.
            if (userPreferences.StartWindowMaximzed)
            {
                this.WindowState = FormWindowState.Maximized;
            }

            UpdateUserPreferences(userPreferences);

            // The Windows Forms timer ticks through the message loop. Its tick, and so the loaded
            // message, happens only once the form is processing messages.
            this.timerLoad.Enabled = true;
        }

        /// <summary>
        /// Can be called again later to refresh the preference. For now it only controls the
        /// visibility of the segment export entry.
        /// </summary>
        public void UpdateUserPreferences(UserPreferences userPreferences)
        {
            // The advanced preferences are read from the plugin properties of the user
            // preferences.
            var advUserPrefs = userPreferences.LoadPluginProperties<AdvancedUserPreferences>();

            menu_File_ExportSegment.Visible = advUserPrefs.IsExportSegmentEnabled;
        }

        private void TimerLoad_Tick(object sender, EventArgs e)
        {
            // The timer is disabled first, so the message is published exactly once per
            // InitFromSettings call.
            this.timerLoad.Enabled = false;

            // Published on the UI thread through the hub stored by the IMessageHub constructor.
            this._messageHub.PublishMessage<ApplicationLoadedMessage>(new ApplicationLoadedMessage());
        }
    }
}
#pragma warning restore 612
