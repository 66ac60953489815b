/*
 * Runs a dialog where the user picks a fleet, optionally a paver, and a month on a calendar, sees
 * that month's server projects in a grid, and downloads one project in the background. The form
 * owns a FetchProjectWindowController created in the constructor and implements its window
 * contract; most contract members check InvokeRequired and re-enter themselves on the UI thread.
 * Load starts fleet loading, and the fleet choice decides by role how the paver is entered.
 * Changes of paver, month or filter checkbox call UpdateAvailableProjects, which asks the
 * controller for the month's projects. A date change inside the same month only narrows the range
 * through SelectDateRange. A successful download fills ResultFileData, Filename,
 * DownloadedMetaInfo and ResultTmData before the dialog closes with OK, and FetchSettings must be
 * set before fleets arrive for the fleet preselection to work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using TelvorixAccessFileFormat.SDK;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Properties;
using TELVORIX.PaveIR.PPM.SDK.Data;
using NLog;
using CybeNor.SDK.WCF.Contracts;
using TELVORIX.PaveIR.PPM.SDK;

namespace TELVORIX.PaveIR.PPM.Views
{
    /// <summary>
    /// Implements the fetch-window contract so the controller can push fleets, project dates,
    /// pavers, projects and status text back into this form.
    /// </summary>
    public class Dialog_FetchProjectData : Form, Contract.IFetchProjectWindow
    {
        /// <summary>
        /// The logger is named after the declaring type, found by reflection. UpdateStatus and
        /// SetStatusText write every status message to it at Info level.
        /// </summary>
        private static readonly Logger s_Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType.Name);

        /// <summary>
        /// Created in the constructor with this form as its window, and every handler below goes
        /// through whatever instance this field currently holds.
        /// </summary>
        private FetchProjectWindowController controller;

        public FetchProjectWindowController Controller
        {
            get { return this.controller; }
            set { this.controller = value; }
        }

        private bool isWindowBusy;

        /// <summary>
        /// The setter re-runs itself on the UI thread and blocks the caller until it has run. A
        /// control is enabled only when the window is not busy and a fleet is selected: with busy
        /// false and no fleet, all five controls stay disabled. The calendar update is posted with
        /// BeginInvoke, so it runs after the current message has been handled.
        /// </summary>
        public bool IsBusy
        {
            get { return this.isWindowBusy; }
            set
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker) delegate
                       {
                           this.IsBusy = value;
                       });
                    return;
                }

                this.isWindowBusy = value;
                this.btn_DownloadProject.Enabled = !this.isWindowBusy && isFleetSelected;
                this.checkBox_OnlyNotFetched.Enabled = !this.isWindowBusy && isFleetSelected;
                this.checkBoxShowDeletedProjects.Enabled = !this.isWindowBusy && isFleetSelected;
                this.dataGridView_ProjectList.Enabled = !this.isWindowBusy && isFleetSelected;
                this.BeginInvoke((MethodInvoker)delegate
                                 {
                                     this.calendar.Enabled = !this.isWindowBusy && isFleetSelected;
                                 });
                this.Cursor = this.isWindowBusy ? Cursors.WaitCursor : Cursors.Default;
            }
        }
        /// <summary>
        /// Both filter flags are read live from the checkboxes and are not cached.
        /// </summary>
        public bool IsNotFetchedProjectsSelected
        {
            get { return this.checkBox_OnlyNotFetched.Checked; }
        }

        public bool IsShowDeletedProjectsSelected
        {
            get { return this.checkBoxShowDeletedProjects.Checked; }
        }

        /// <summary>
        /// The array last given to AvailableFleets; null leaves the fleet combo empty.
        /// </summary>
        private MaffEntry[] availableFleets;

        /// <summary>
        /// Set when a fleet is chosen. IsBusy reads it to decide whether the filter controls, the
        /// grid and the calendar may be enabled.
        /// </summary>
        private bool isFleetSelected;
        /// <summary>
        /// True only while the selected fleet's roles contain "ServiceUser". The grid's
        /// delete/restore context menu appears only in that case.
        /// </summary>
        private bool isFleetServiceUser;

        public MaffEntry[] AvailableFleets
        {
            get { return this.availableFleets; }
            set
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((System.Windows.Forms.MethodInvoker)delegate
                       {
                           this.AvailableFleets = value;
                       });
                    return;
                }

                // The combo items are cleared before the null check, so a null array empties the
                // list and skips preselection.
                this.availableFleets = value;
                this.comboBoxFleet.Items.Clear();
                if (this.availableFleets == null)
                    return;
                this.comboBoxFleet.Items.AddRange(this.availableFleets);
                // The preselection matches the fleet Name stored by the FetchSettings setter, and
                // the first match wins. The calendar is moved to the stored month before
                // SelectedItem is set, so its date handler runs while no fleet is selected yet.
                // Setting SelectedItem then raises ComboBoxFleet_SelectedIndexChanged.
                if (preselectedFleet != null)
                {
                    foreach (var fleet in this.availableFleets)
                    {
                        if (fleet.Name == preselectedFleet)
                        {
                            this.calendar.SetSelectionRange(this.selectedMonth, this.selectedMonth);
                            this.comboBoxFleet.SelectedItem = fleet;
                            isFleetSelected = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only stores the array; the grid is filled separately by DisplayAvailableProjects.
        /// </summary>
        private ProjectInfo[] displayedProjects;

        public ProjectInfo[] DisplayedProjects
        {
            get { return this.displayedProjects; }
            set
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((System.Windows.Forms.MethodInvoker)delegate
                                                                     {
                                                                         this.DisplayedProjects = value;
                                                                     });
                    return;
                }

                this.displayedProjects = value;
            }
        }

        /// <summary>
        /// Ids of projects downloaded while this dialog lives. A successful fetch appends its id,
        /// and the same id can be added twice. The grid shows these rows in regular instead of bold
        /// font.
        /// </summary>
        private readonly List<Guid> loadedGuids = new List<Guid>();

        public FetchProjectSettings FetchSettings
        {
            // Builds a new settings object on each read. The fleet comes from the combo Text,
            // which is the fleet's Name because DisplayMember is "Name".
            get
            {
                return new FetchProjectSettings
                {
                    LastSelectedDate = this.calendar.SelectionStart,
                    Fleet = this.comboBoxFleet.Text,
                    WindowBounds = this.Bounds
                };
            }
            // Stores the fleet name and month for AvailableFleets to use later. The bounds are
            // applied only when a non-empty rectangle was saved.
            set
            {
                this.preselectedFleet = value.Fleet;
                this.selectedMonth = value.LastSelectedDate;
                if (value.WindowBounds != Rectangle.Empty)
                    this.Bounds = value.WindowBounds;
            }
        }

        /// <summary>
        /// The fleet used for every server call here. Both the fleet-change handler and
        /// SetButtonStates refresh it from the combo.
        /// </summary>
        private MaffEntry m_SelectedFleet;
        private ProjectMetaInformation m_downloadedMeta;

        public ProjectMetaInformation DownloadedMetaInfo
        {
            get { return this.m_downloadedMeta; }
        }

        /// <summary>
        /// A new worker is made for each download click, and the previous one is disposed first.
        /// </summary>
        private BackgroundWorker m_BackgroundWorker;

        /// <summary>
        /// Stays null until a fetch returns data. A non-null value is the signal that closes the
        /// dialog with OK.
        /// </summary>
        private byte[] m_ResultFileData;


        public byte[] ResultFileData { get { return this.m_ResultFileData; } }

        /// <summary>
        /// Built from the paver id and creation time before the fetch, so it is set even when the
        /// fetch returns null.
        /// </summary>
        private string m_Filename;

        /// <summary>
        /// Thickness data that the controller downloads only after the project bytes have arrived.
        /// </summary>
        private List<SerTypes.Thickness> m_resultTMData = null;
        public List<SerTypes.Thickness> ResultTmData { get { return this.m_resultTMData; } }

        public string Filename { get { return this.m_Filename; } }

        private string preselectedFleet;
        /// <summary>
        /// Kept in a field so the same delegate instance is attached to both calendar events.
        /// </summary>
        private readonly DateRangeEventHandler dateEventHandler;
        /// <summary>
        /// Passed to the project fetch so that server progress text reaches the status label.
        /// </summary>
        private readonly CybeNorController.WebServiceStatusHandler statusHandler;

        #region Constructors

        /// <summary>
        /// Localizes the texts, blocks the mouse wheel on the selectors, and wires the calendar.
        /// The controller is created last, after every control it may touch exists.
        /// </summary>
        public Dialog_FetchProjectData()
        {
            this.InitializeComponent();
            this.Text = Strings.Strings.GetInstance().GetString("FetchProjectDlg_Title");
            this.checkBox_OnlyNotFetched.Text = Strings.Strings.GetInstance().GetString("FetchProjectDlg_OnlyNotFetched");
            this.checkBoxShowDeletedProjects.Text = Strings.Strings.GetInstance().GetString("FetchProjectDlg_ShowDeletedProjects");
            this.deleteProjectToolStripMenuItem.Text = Strings.Strings.GetInstance().GetString("FetchProjectDlg_CtxtDeleteProject");
            this.restoreProjectToolStripMenuItem.Text = Strings.Strings.GetInstance().GetString("FetchProjectDlg_CtxtRestoreProject");
            this.btn_Abort.Text = Strings.Strings.GetInstance().GetString("Cancel");
            this.groupBox_FetchProjectList.Text = Strings.Strings.GetInstance().GetString("FetchProjectDlg_RequestProjects") + ":";
            this.label_Fleet.Text = Strings.Strings.GetInstance().GetString("Fleet") + ":";
            this.label_Paver.Text = Strings.Strings.GetInstance().GetString("FetchProjectDlg_Paver") + ":";
            this.label_Projects.Text = Strings.Strings.GetInstance().GetString("Projects") + ":";
            this.label_Description.Text = Strings.Strings.GetInstance().GetString("FetchProjectDlg_Description");
            this.linkLabelDownloadedProjects.Text = Strings.Strings.GetInstance().GetString("FetchProjectDlg_Link");
            this.label_StatusText.Text = "";
            this.comboBoxFleet.DisplayMember = "Name";

            // Marking the wheel event as handled keeps wheel scrolling from changing the fleet,
            // paver or month.
            this.comboBoxFleet.MouseWheel += CancelMouseWheel;
            this.calendar.MouseWheel += CancelMouseWheel;
            this.comboBoxPaver.MouseWheel += CancelMouseWheel;

            this.dateEventHandler = Calendar_DateChanged;
            this.statusHandler = this.SetStatusText;

            // One click can raise both events. The second run finds the same month and only
            // forwards the range to the controller.
            this.calendar.DateChanged += this.dateEventHandler;
            this.calendar.DateSelected += this.dateEventHandler;
            this.calendar.UpdateBoldedDates();

            this.controller = new FetchProjectWindowController(this);
        }

        #endregion Constructors

        #region Interface implementation

        /// <summary>
        /// Clears the grid and bolds the days that have projects. It then hands the current
        /// calendar selection back to the controller so the grid refills for that range.
        /// </summary>
        public void SetAvailableProjectDates(DateTime[] dates)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((System.Windows.Forms.MethodInvoker)delegate
                                                                 {
                                                                     this.SetAvailableProjectDates(dates);
                                                                 });
                return;
            }

            this.FillProjectListDataGrid(null);

            this.calendar.BoldedDates = dates;
            this.calendar.UpdateBoldedDates();
            this.controller.SelectDateRange(this.calendar.SelectionStart, this.calendar.SelectionEnd);
        }

        public void DisplayAvailableProjects(ProjectInfo[] projects)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((System.Windows.Forms.MethodInvoker)delegate
                                                                 {
                                                                     this.DisplayAvailableProjects(projects);
                                                                 });
                return;
            }

            this.FillProjectListDataGrid(projects);
        }

        /// <summary>
        /// Index 0 is the localized "all" option. The pavers list must not be null, because ToArray
        /// is called on it.
        /// </summary>
        public void SetAvailablePavers(List<string> pavers)
        {
            this.comboBoxPaver.Items.Clear();
            this.comboBoxPaver.Items.Add(Strings.Strings.GetInstance().GetString("FetchProjectDlg_OptionAll"));
            this.comboBoxPaver.Items.AddRange(pavers.ToArray());
            // When SelectedIndex moves from -1 to 0, SelectedIndexChanged already requests
            // projects. The explicit call below covers an index that was already 0, so the request
            // can be issued twice.
            this.comboBoxPaver.SelectedIndex = 0;

            this.UpdateAvailableProjects();
        }

        /// <summary>
        /// A negative progress, the default -1, hides the bar. Any other value shows the bar and
        /// sets Value, which must lie inside the bar's Minimum..Maximum range. The call blocks
        /// until the UI thread has repainted.
        /// </summary>
        public void UpdateStatus(string statusMessage, int progress = -1)
        {
            this.Invoke((MethodInvoker) delegate
               {
                   if (progress < 0)
                       this.progressBar.Visible = false;
                   else
                   {
                       this.progressBar.Visible = true;
                       this.progressBar.Value = progress;
                   }
                   this.label_StatusText.Text = statusMessage;
                   this.Refresh();
               });
            s_Logger.Info(statusMessage);
        }

        #endregion

        #region Eventhandler Implementations

        /// <summary>
        /// Fleets come back later through the AvailableFleets setter.
        /// </summary>
        private void Dialog_FetchProjectData_Load(object sender, EventArgs e)
        {
            this.controller.StartLoadAvailableFleets();
        }

        /// <summary>
        /// WinForms delivers MouseWheel arguments as HandledMouseEventArgs, which makes the cast
        /// valid.
        /// </summary>
        private void CancelMouseWheel(object sender, MouseEventArgs e)
        {
            ((HandledMouseEventArgs)e).Handled = true;
        }

        /// <summary>
        /// The grid and the controller's project list are cleared first, so projects from the
        /// previous fleet never stay visible.
        /// </summary>
        private void ComboBoxFleet_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.FillProjectListDataGrid(null);
            this.controller.ClearAvailableProjects();
            this.m_SelectedFleet = this.comboBoxFleet.SelectedItem as MaffEntry;
            this.isFleetSelected = this.m_SelectedFleet != null;
            this.isFleetServiceUser = false;
            if (this.m_SelectedFleet == null)
                return;
            // "ServiceUser" is checked before "Renter", so a fleet with both roles gets the paver
            // combo. Loading pavers leads to SetAvailablePavers, which then requests projects.
            if (this.m_SelectedFleet.UrlEntry.Roles.Contains("ServiceUser"))
            {
                this.textBoxPaver.Visible = false;
                this.buttonFetchProjects.Visible = false;
                this.comboBoxPaver.Visible = true;
                this.comboBoxPaver.Enabled = true;
                this.isFleetServiceUser = true;
                this.controller.StartLoadAvailablePavers(this.m_SelectedFleet);
            }
            else if (this.m_SelectedFleet.UrlEntry.Roles.Contains("Renter"))
            {
                this.textBoxPaver.Visible = true;
                this.buttonFetchProjects.Visible = true;
                this.comboBoxPaver.Visible = false;
            }
            else
            {
                // Any other role sees a disabled paver combo and gets no paver input;
                // UpdateAvailableProjects returns early for it.
                this.comboBoxPaver.Visible = true;
                this.comboBoxPaver.Enabled = false;
                this.textBoxPaver.Visible = false;
                this.buttonFetchProjects.Visible = false;
            }
        }


        private void ComboBoxPaver_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateAvailableProjects();
        }

        /// <summary>
        /// A different month records the new month and reloads that month's projects. Inside the
        /// same month only the range is narrowed. Example: with day 10 of a month loaded, picking
        /// day 20 sends (20, 20) to SelectDateRange, while picking a day of the next month makes
        /// that day the selected month and reloads.
        /// </summary>
        private void Calendar_DateChanged(object sender, DateRangeEventArgs e)
        {
            var start = e.Start;
            if (!this.IsCurrentSelectedMonth(start))
            {
                this.selectedMonth = start;
                this.FetchSettings.LastSelectedDate = start;
                this.UpdateAvailableProjects();
            }
            else
            {
                this.controller.SelectDateRange(e.Start, e.End);
            }
        }

        private void CheckBox_OnlyNotFetched_CheckedChanged(object sender, EventArgs e)
        {
            // Passes reload=true, while the deleted-projects checkbox uses the default false.
            this.UpdateAvailableProjects(true);
        }

        private void CheckBoxShowDeletedProjects_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateAvailableProjects();
        }

        /// <summary>
        /// Download is enabled only while a grid row is selected, and FetchProjectData relies on
        /// that row.
        /// </summary>
        private void Btn_DownloadProject_Click(object sender, EventArgs e)
        {
            if (this.m_BackgroundWorker != null)
                this.m_BackgroundWorker.Dispose();

            this.m_BackgroundWorker = new BackgroundWorker();

            // Runs on a worker thread. StartProgress disables the download button and shows the
            // marquee, and StopProgress hides it and re-evaluates the button. FetchProjectData has
            // built the metadata and thickness data before the result check, so callers see
            // complete results after OK.
            this.m_BackgroundWorker.DoWork += (s, ev) =>
                                              {
                                                  Cursor.Current = Cursors.WaitCursor;
                                                  this.StartProgress();
                                                  this.FetchProjectData();
                                                  this.StopProgress();
                                                  Cursor.Current = Cursors.Default;
                                                  // The dialog only closes with OK when project data
                                                  // arrived; otherwise it stays open for another try.
                                                  // It closes on the UI thread, which owns it.
                                                  if (this.m_ResultFileData != null)
                                                  {
                                                      this.Invoke((MethodInvoker) delegate { this.DialogResult = DialogResult.OK; });
                                                  }
                                              };

            this.m_BackgroundWorker.RunWorkerAsync();
        }

        private void Btn_Abort_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which aborts the controller.
            this.DialogResult = DialogResult.Abort;
            this.Close();
        }

        /// <summary>
        /// Opens Explorer on the download directory.
        /// </summary>
        private void LinkLabelDownloadedProjects_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("explorer.exe", MainFormController.DownloadDirectory);
        }

        private void DeleteProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The Tag holds the Guid stored by the right-click handler. Without a right-click
            // first there is no Guid and nothing happens.
            if (!(this.deleteProjectToolStripMenuItem.Tag is Guid))
                return;

            var id = (Guid)this.deleteProjectToolStripMenuItem.Tag;
            CybeNorController.getInstance().DeleteProject(this.m_SelectedFleet, id, null);
            // The grid is cleared and then reloaded with reload=true so the deleted flag shows.
            this.FillProjectListDataGrid(null);
            this.UpdateAvailableProjects(true);
        }

        private void RestoreProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The right-click handler stores the same id on both menu items, so reading the delete
            // item's Tag gives the project to restore.
            if (!(this.deleteProjectToolStripMenuItem.Tag is Guid))
                return;

            var id = (Guid)this.deleteProjectToolStripMenuItem.Tag;
            CybeNorController.getInstance().RestoreProject(this.m_SelectedFleet, id, null);
            this.FillProjectListDataGrid(null);
            this.UpdateAvailableProjects(true);
        }

        private void DataGridView_ProjectList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A click on a column header (row -1) has no project.
            if (e.Button != MouseButtons.Right || e.RowIndex < 0)
                return;

            // The click offset inside the cell is added to the cell rectangle to get grid
            // coordinates. Example: a cell at (120, 40) clicked at (5, 8) opens the menu at (125,
            // 48).
            var eventLocation = this.dataGridView_ProjectList.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
            var menuLocation = new Point(eventLocation.Left + e.X, eventLocation.Top + e.Y);
            var projectId = (Guid)this.dataGridView_ProjectList.Rows[e.RowIndex].Cells["UniqueID"].Value;
            var project = this.controller.GetProjectInfo(projectId);
            // The menu appears only for service users and projects the controller knows.
            if (project == null || !this.isFleetServiceUser)
                return;

            this.deleteProjectToolStripMenuItem.Tag = projectId;
            this.restoreProjectToolStripMenuItem.Tag = projectId;
            // Exactly one of the two items is visible, chosen by the project's deleted flag.
            this.deleteProjectToolStripMenuItem.Visible = !project.IsMarkedToDelete;
            this.restoreProjectToolStripMenuItem.Visible = project.IsMarkedToDelete;
            this.contextMenuStripProjects.Show(this.dataGridView_ProjectList, menuLocation);
        }

        private void DataGridView_ProjectList_MouseEnter(object sender, EventArgs e)
        {
            // Focus on hover sends wheel scrolling to the grid without a click first.
            this.dataGridView_ProjectList.Focus();
        }

        private void DataGridView_ProjectList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            this.SetButtonStates();
        }

        private void Dialog_FetchProjectData_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including the OK set by the download worker.
            this.controller.Abort();
        }

        private void ButtonFetchProjects_Click(object sender, EventArgs e)
        {
            if (this.m_SelectedFleet != null)
            {
                // The renter path uses the typed paver and always passes reload=true.
                this.controller.StartLoadAvailableProjectsInMonth(this.m_SelectedFleet, this.selectedMonth, this.textBoxPaver.Text, true);
            }
        }

        #endregion Eventhandler Implementations

        #region Worker thread methods

        /// <summary>
        /// Always marshals with Invoke, so the worker thread can call it. forceDisabled only turns
        /// download off. Otherwise the fleet is refreshed from the combo and download is enabled
        /// exactly when a row is selected.
        /// </summary>
        private void SetButtonStates(bool forceDisabled = false)
        {
            this.Invoke((MethodInvoker) delegate
               {
                   if (forceDisabled)
                       this.btn_DownloadProject.Enabled = false;
                   else
                   {
                       if (this.comboBoxFleet.SelectedItem != null)
                           this.m_SelectedFleet = (MaffEntry)this.comboBoxFleet.SelectedItem;
                       else
                           this.m_SelectedFleet = null;
                       this.btn_DownloadProject.Enabled = this.dataGridView_ProjectList.SelectedRows.Count > 0;
                   }
               });
        }

        /// <summary>
        /// Only year and month count. Day 5 and day 28 of one month match, and the same day in the
        /// next month does not.
        /// </summary>
        private bool IsCurrentSelectedMonth(DateTime newDate)
        {
            return newDate.Year == this.selectedMonth.Year && newDate.Month == this.selectedMonth.Month;
        }

        /// <summary>
        /// Runs on the download worker. The grid must still have a selected row, and the filename
        /// is set before the server call.
        /// </summary>
        private void FetchProjectData()
        {
            UpdateStatus(Strings.Strings.GetLocalizedString("FetchProjectDlg_StatusFetchingData"));
            Guid projectId = Guid.Empty;
            this.Invoke((MethodInvoker) delegate { projectId = (Guid) this.dataGridView_ProjectList.SelectedRows[0].Cells["UniqueID"].Value; });
            var paverId = (string)this.dataGridView_ProjectList.SelectedRows[0].Cells["PaverID"].Value;
            var creationDateTime = (DateTime)this.dataGridView_ProjectList.SelectedRows[0].Cells["CreatedDateTime"].Value;
            var isFinished = (bool)this.dataGridView_ProjectList.SelectedRows[0].Cells["IsFinished"].Value;
            this.m_Filename = Utils.CreateDownloadFileName(paverId, creationDateTime);
            // A null result leaves the loaded ids, the metadata and the thickness data untouched,
            // and the dialog stays open.
            this.m_ResultFileData = CybeNorController.getInstance().FetchProjectData(this.m_SelectedFleet, projectId, this.statusHandler);
            if (this.m_ResultFileData != null)
            {
                this.loadedGuids.Add(projectId);
                // The metadata gets the row's paver id with two empty strings, the creation time,
                // the current time twice, the finished flag and 0.
                var builder = new ProjectMetaInformationBuilder(projectId, this.m_Filename, this.m_SelectedFleet);
                builder.SetPaverId(paverId, "", "");
                builder.SetDates(creationDateTime, DateTime.Now, DateTime.Now, isFinished, 0);
                this.m_downloadedMeta = builder.Create();

                this.m_resultTMData = this.controller.DownloadPaveTMData(projectId);
            }
        }

        /// <summary>
        /// Builds a fresh seven-column table on each call. Every caller passing null runs on the UI
        /// thread, so the empty table is bound directly without Invoke.
        /// </summary>
        private void FillProjectListDataGrid(ProjectInfo[] projects)
        {
            var dt = new DataTable();
            dt.Columns.Add("UniqueID", typeof (Guid));
            dt.Columns.Add("PaverID", typeof (string)).Caption = "Paver (CPID)";
            dt.Columns.Add("Details", typeof (string)).Caption = "Details";
            dt.Columns.Add("CreatedDateTime", typeof (DateTime)).Caption = "Created";
            dt.Columns.Add("LastChangedDateTime", typeof (DateTime)).Caption = "Last changed";
            dt.Columns.Add("IsFinishedIcon", typeof(Image)).Caption = "Finished?";
            dt.Columns.Add("IsFinished", typeof(Boolean));

            if (projects == null)
            {
                this.dataGridView_ProjectList.DataSource = dt;
                return;
            }

            foreach (var info in projects)
            {
                // Projects marked for deletion are filtered out here unless the deleted-projects
                // checkbox is ticked.
                if (info.IsMarkedToDelete && !this.checkBoxShowDeletedProjects.Checked)
                    continue;

                var details = new StringBuilder();
                details.AppendFormat("Straßen-ID: {0}{1}", info.RoadwayID, Environment.NewLine);
                details.AppendFormat("Standort: {0}{1}", info.StartLocation, Environment.NewLine);
                details.AppendFormat("Schichtnummer: {0}{1}", info.Lift, Environment.NewLine);
                // The values follow the column order above. Times are converted from UTC to local
                // time, and the icon is chosen from IsFinished.
                dt.Rows.Add(info.UniqueID,
                    info.PaverID,
                    details.ToString(),
                    info.CreationDateUTC.ToLocalTime(),
                    info.LastUpdatedUTC.ToLocalTime(),
                    info.IsFinished ? Resources.Finished32x32 : Resources.Busy32x32,
                    info.IsFinished);
            }

            this.Invoke((MethodInvoker) delegate
               {
                   this.dataGridView_ProjectList.DataSource = dt;
                   // Grid columns are addressed by index, which matches the table order. The
                   // UniqueID at 0 and IsFinished at 6 are hidden but still read by
                   // FetchProjectData and the right-click handler.
                   this.dataGridView_ProjectList.Columns[0].Visible = false;
                   CultureInfo enCulture = CultureInfo.CurrentCulture;
                   // Dates are shown with the current culture's short date followed by its long
                   // time.
                   var dateTimePattern = enCulture.DateTimeFormat.ShortDatePattern + " " +
                                         enCulture.DateTimeFormat.LongTimePattern;
                   var column_paverID = this.dataGridView_ProjectList.Columns[1];
                   var column_Details = this.dataGridView_ProjectList.Columns[2];
                   var column_CreationDateUTC = this.dataGridView_ProjectList.Columns[3];
                   var column_LastChangedDateUTC = this.dataGridView_ProjectList.Columns[4];
                   var column_IsFinished = this.dataGridView_ProjectList.Columns[5];
                   this.dataGridView_ProjectList.Columns[6].Visible = false;

                   column_paverID.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                   column_paverID.HeaderText = "Paver (CPID)";

                   column_Details.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                   column_Details.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                   column_Details.Width = 200;
                   column_Details.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;

                   column_CreationDateUTC.DefaultCellStyle.Format = dateTimePattern;
                   column_CreationDateUTC.Width = 140;
                   column_CreationDateUTC.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                   column_CreationDateUTC.HeaderText = "Created";
                   column_LastChangedDateUTC.DefaultCellStyle.Format = dateTimePattern;
                   column_LastChangedDateUTC.Width = column_CreationDateUTC.Width;
                   column_LastChangedDateUTC.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                   column_LastChangedDateUTC.HeaderText = "Last changed";
                   column_IsFinished.HeaderText = "Finished?";
                   column_IsFinished.Width = 60;
                   column_IsFinished.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;

                   foreach (DataGridViewRow row in this.dataGridView_ProjectList.Rows)
                   {
                       // Every row starts bold, turns regular when its id is in loadedGuids, and
                       // the deleted check below replaces the style with strikeout alone. Example:
                       // a deleted project not yet downloaded ends up in non-bold strikeout.
                       row.DefaultCellStyle.Font = new Font(this.dataGridView_ProjectList.Font, FontStyle.Bold);
                       // Both sides come from Guid.ToString, so string comparison matches equal
                       // ids.
                       var id = ((DataRowView) row.DataBoundItem).Row.ItemArray[0].ToString();
                       foreach (var guid in this.loadedGuids)
                       {
                           if (guid.ToString() == id)
                           {
                               row.DefaultCellStyle.Font = new Font(row.DefaultCellStyle.Font, FontStyle.Regular);
                               break;
                           }
                       }

                       // The deleted flag comes from the controller's project data, not from the
                       // table.
                       var info = this.controller.GetProjectInfo(Guid.Parse(id));
                       if (info != null && info.IsMarkedToDelete)
                       {
                           row.DefaultCellStyle.Font = new Font(row.DefaultCellStyle.Font, FontStyle.Strikeout);
                       }
                   }
               });
        }

        /// <summary>
        /// The button is disabled before the marquee starts. MarqueeAnimationSpeed is in
        /// milliseconds per update, and 0 stops the animation.
        /// </summary>
        private void StartProgress()
        {
            this.SetButtonStates(true);
            this.Invoke((MethodInvoker) delegate
               {
                   this.progressBar.MarqueeAnimationSpeed = 100;
                   this.progressBar.Visible = true;
                   this.Refresh();
               });
        }

        private void StopProgress()
        {
            this.Invoke((MethodInvoker) delegate
               {
                   this.progressBar.Visible = false;
                   this.progressBar.MarqueeAnimationSpeed = 0;
                   this.Refresh();
               });
            // This runs after the bar is hidden, and download becomes enabled again when a row is
            // still selected.
            SetButtonStates();
        }

        /// <summary>
        /// Fills the project data grid with eligible projects from a selected paver (who is eligible to choose). 
        /// </summary>
        private void UpdateAvailableProjects(bool reload = false)
        {
            if (this.m_SelectedFleet == null)
                return;
            // A null paver stands for all pavers: a service user with index 0, the "all" entry,
            // sends null, while index 2 sends that paver's name. Renters send the text as typed,
            // which may be empty.
            string paver = null;
            if (this.m_SelectedFleet.UrlEntry.Roles.Contains("ServiceUser"))
            {
                if (this.comboBoxPaver.SelectedIndex > 0)
                    paver = this.comboBoxPaver.SelectedItem as string;
            }
            else if (this.m_SelectedFleet.UrlEntry.Roles.Contains("Renter"))
            {
                paver = this.textBoxPaver.Text;
            }
            else
            {
                // fleet admin has no paver
                return;
            }
            this.controller.StartLoadAvailableProjectsInMonth(this.m_SelectedFleet, this.selectedMonth, paver, reload);
        }

        /// <summary>
        /// This is the status callback the constructor stores. It blocks its caller until the label
        /// has repainted and then logs the text.
        /// </summary>
        [Obsolete]
        private void SetStatusText(string content)
        {
            this.Invoke((MethodInvoker) delegate
               {
                   this.label_StatusText.Text = content;
                   this.Refresh();
               });
            s_Logger.Info(content);
        }

        #endregion Worker thread methods


        /// <summary>
        /// Disposes the last download worker along with the components, but only when disposing and
        /// components is non-null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                if (this.m_BackgroundWorker != null)
                    this.m_BackgroundWorker.Dispose();
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.checkBox_OnlyNotFetched = new System.Windows.Forms.CheckBox();
            this.dataGridView_ProjectList = new System.Windows.Forms.DataGridView();
            this.btn_Abort = new System.Windows.Forms.Button();
            this.btn_DownloadProject = new System.Windows.Forms.Button();
            this.groupBox_FetchProjectList = new System.Windows.Forms.GroupBox();
            this.textBoxPaver = new System.Windows.Forms.TextBox();
            this.buttonFetchProjects = new System.Windows.Forms.Button();
            this.comboBoxPaver = new System.Windows.Forms.ComboBox();
            this.label_Paver = new System.Windows.Forms.Label();
            this.checkBoxShowDeletedProjects = new System.Windows.Forms.CheckBox();
            this.calendar = new System.Windows.Forms.MonthCalendar();
            this.comboBoxFleet = new System.Windows.Forms.ComboBox();
            this.label_Fleet = new System.Windows.Forms.Label();
            this.label_Projects = new System.Windows.Forms.Label();
            this.label_Description = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.label_StatusText = new System.Windows.Forms.Label();
            this.linkLabelDownloadedProjects = new System.Windows.Forms.LinkLabel();
            this.contextMenuStripProjects = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restoreProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_ProjectList)).BeginInit();
            this.groupBox_FetchProjectList.SuspendLayout();
            this.contextMenuStripProjects.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBox_OnlyNotFetched
            // 
            this.checkBox_OnlyNotFetched.AutoSize = true;
            this.checkBox_OnlyNotFetched.Enabled = false;
            this.checkBox_OnlyNotFetched.Location = new System.Drawing.Point(6, 130);
            this.checkBox_OnlyNotFetched.Name = "checkBox_OnlyNotFetched";
            this.checkBox_OnlyNotFetched.Size = new System.Drawing.Size(182, 17);
            this.checkBox_OnlyNotFetched.TabIndex = 2;
            this.checkBox_OnlyNotFetched.Text = "Nur noch nicht heruntergeladene";
            this.checkBox_OnlyNotFetched.UseVisualStyleBackColor = true;
            this.checkBox_OnlyNotFetched.CheckedChanged += new System.EventHandler(this.CheckBox_OnlyNotFetched_CheckedChanged);
            // 
            // dataGridView_ProjectList
            // 
            this.dataGridView_ProjectList.AllowUserToAddRows = false;
            this.dataGridView_ProjectList.AllowUserToDeleteRows = false;
            this.dataGridView_ProjectList.AllowUserToResizeColumns = false;
            this.dataGridView_ProjectList.AllowUserToResizeRows = false;
            this.dataGridView_ProjectList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.dataGridView_ProjectList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_ProjectList.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView_ProjectList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView_ProjectList.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_ProjectList.Location = new System.Drawing.Point(12, 271);
            this.dataGridView_ProjectList.MultiSelect = false;
            this.dataGridView_ProjectList.Name = "dataGridView_ProjectList";
            this.dataGridView_ProjectList.ReadOnly = true;
            this.dataGridView_ProjectList.RowHeadersVisible = false;
            this.dataGridView_ProjectList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_ProjectList.Size = new System.Drawing.Size(697, 262);
            this.dataGridView_ProjectList.TabIndex = 3;
            this.dataGridView_ProjectList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_ProjectList_CellClick);
            this.dataGridView_ProjectList.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGridView_ProjectList_CellMouseClick);
            this.dataGridView_ProjectList.MouseEnter += new System.EventHandler(this.DataGridView_ProjectList_MouseEnter);
            // 
            // btn_Abort
            // 
            this.btn_Abort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Abort.Location = new System.Drawing.Point(557, 567);
            this.btn_Abort.Name = "btn_Abort";
            this.btn_Abort.Size = new System.Drawing.Size(75, 23);
            this.btn_Abort.TabIndex = 4;
            this.btn_Abort.Text = "Abbrechen";
            this.btn_Abort.UseVisualStyleBackColor = true;
            this.btn_Abort.Click += new System.EventHandler(this.Btn_Abort_Click);
            // 
            // btn_DownloadProject
            // 
            this.btn_DownloadProject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_DownloadProject.Enabled = false;
            this.btn_DownloadProject.Location = new System.Drawing.Point(634, 567);
            this.btn_DownloadProject.Name = "btn_DownloadProject";
            this.btn_DownloadProject.Size = new System.Drawing.Size(75, 23);
            this.btn_DownloadProject.TabIndex = 5;
            this.btn_DownloadProject.Text = "Download";
            this.btn_DownloadProject.UseVisualStyleBackColor = true;
            this.btn_DownloadProject.Click += new System.EventHandler(this.Btn_DownloadProject_Click);
            // 
            // groupBox_FetchProjectList
            // 
            this.groupBox_FetchProjectList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_FetchProjectList.Controls.Add(this.textBoxPaver);
            this.groupBox_FetchProjectList.Controls.Add(this.buttonFetchProjects);
            this.groupBox_FetchProjectList.Controls.Add(this.comboBoxPaver);
            this.groupBox_FetchProjectList.Controls.Add(this.label_Paver);
            this.groupBox_FetchProjectList.Controls.Add(this.checkBoxShowDeletedProjects);
            this.groupBox_FetchProjectList.Controls.Add(this.calendar);
            this.groupBox_FetchProjectList.Controls.Add(this.comboBoxFleet);
            this.groupBox_FetchProjectList.Controls.Add(this.label_Fleet);
            this.groupBox_FetchProjectList.Controls.Add(this.checkBox_OnlyNotFetched);
            this.groupBox_FetchProjectList.Location = new System.Drawing.Point(12, 52);
            this.groupBox_FetchProjectList.Name = "groupBox_FetchProjectList";
            this.groupBox_FetchProjectList.Size = new System.Drawing.Size(697, 200);
            this.groupBox_FetchProjectList.TabIndex = 7;
            this.groupBox_FetchProjectList.TabStop = false;
            this.groupBox_FetchProjectList.Text = "Projekte abfragen:";
            // 
            // textBoxPaver
            // 
            this.textBoxPaver.Location = new System.Drawing.Point(38, 92);
            this.textBoxPaver.Name = "textBoxPaver";
            this.textBoxPaver.Size = new System.Drawing.Size(321, 20);
            this.textBoxPaver.TabIndex = 16;
            this.textBoxPaver.Visible = false;
            // 
            // buttonFetchProjects
            // 
            this.buttonFetchProjects.Location = new System.Drawing.Point(366, 92);
            this.buttonFetchProjects.Name = "buttonFetchProjects";
            this.buttonFetchProjects.Size = new System.Drawing.Size(99, 23);
            this.buttonFetchProjects.TabIndex = 15;
            this.buttonFetchProjects.Text = "Fetch projects";
            this.buttonFetchProjects.UseVisualStyleBackColor = true;
            this.buttonFetchProjects.Visible = false;
            this.buttonFetchProjects.Click += new System.EventHandler(this.ButtonFetchProjects_Click);
            // 
            // comboBoxPaver
            // 
            this.comboBoxPaver.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPaver.FormattingEnabled = true;
            this.comboBoxPaver.Location = new System.Drawing.Point(38, 92);
            this.comboBoxPaver.Name = "comboBoxPaver";
            this.comboBoxPaver.Size = new System.Drawing.Size(321, 21);
            this.comboBoxPaver.TabIndex = 14;
            this.comboBoxPaver.SelectedIndexChanged += new System.EventHandler(this.ComboBoxPaver_SelectedIndexChanged);
            // 
            // label_Paver
            // 
            this.label_Paver.AutoSize = true;
            this.label_Paver.Location = new System.Drawing.Point(6, 76);
            this.label_Paver.Name = "label_Paver";
            this.label_Paver.Size = new System.Drawing.Size(45, 13);
            this.label_Paver.TabIndex = 13;
            this.label_Paver.Text = "Fertiger:";
            // 
            // checkBoxShowDeletedProjects
            // 
            this.checkBoxShowDeletedProjects.AutoSize = true;
            this.checkBoxShowDeletedProjects.Enabled = false;
            this.checkBoxShowDeletedProjects.Location = new System.Drawing.Point(6, 153);
            this.checkBoxShowDeletedProjects.Name = "checkBoxShowDeletedProjects";
            this.checkBoxShowDeletedProjects.Size = new System.Drawing.Size(144, 17);
            this.checkBoxShowDeletedProjects.TabIndex = 12;
            this.checkBoxShowDeletedProjects.Text = "Zeige gelöschte Projekte";
            this.checkBoxShowDeletedProjects.UseVisualStyleBackColor = true;
            this.checkBoxShowDeletedProjects.CheckedChanged += new System.EventHandler(this.CheckBoxShowDeletedProjects_CheckedChanged);
            // 
            // calendar
            // 
            this.calendar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.calendar.Location = new System.Drawing.Point(477, 22);
            this.calendar.MaxSelectionCount = 40;
            this.calendar.Name = "calendar";
            this.calendar.TabIndex = 11;
            // 
            // comboBoxFleet
            // 
            this.comboBoxFleet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFleet.FormattingEnabled = true;
            this.comboBoxFleet.Location = new System.Drawing.Point(38, 44);
            this.comboBoxFleet.Name = "comboBoxFleet";
            this.comboBoxFleet.Size = new System.Drawing.Size(321, 21);
            this.comboBoxFleet.TabIndex = 10;
            this.comboBoxFleet.SelectedIndexChanged += new System.EventHandler(this.ComboBoxFleet_SelectedIndexChanged);
            // 
            // label_Fleet
            // 
            this.label_Fleet.AutoSize = true;
            this.label_Fleet.Location = new System.Drawing.Point(6, 28);
            this.label_Fleet.Name = "label_Fleet";
            this.label_Fleet.Size = new System.Drawing.Size(36, 13);
            this.label_Fleet.TabIndex = 9;
            this.label_Fleet.Text = "Flotte:";
            // 
            // label_Projects
            // 
            this.label_Projects.AutoSize = true;
            this.label_Projects.Location = new System.Drawing.Point(12, 255);
            this.label_Projects.Name = "label_Projects";
            this.label_Projects.Size = new System.Drawing.Size(49, 13);
            this.label_Projects.TabIndex = 8;
            this.label_Projects.Text = "Projekte:";
            // 
            // label_Description
            // 
            this.label_Description.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_Description.Location = new System.Drawing.Point(12, 9);
            this.label_Description.Name = "label_Description";
            this.label_Description.Size = new System.Drawing.Size(697, 40);
            this.label_Description.TabIndex = 9;
            this.label_Description.Text = "PaveIR-Projekte die über Mobiltechnik zum Server verbunden sind können dort ihre " +
                "Projektdaten abliefern. \r\nÜber diesen Dialog können die Daten vom Server abgef" +
                "ragt und heruntergeladen werden.";
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(13, 567);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(538, 23);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 10;
            // 
            // label_StatusText
            // 
            this.label_StatusText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label_StatusText.AutoSize = true;
            this.label_StatusText.Location = new System.Drawing.Point(12, 553);
            this.label_StatusText.Name = "label_StatusText";
            this.label_StatusText.Size = new System.Drawing.Size(37, 13);
            this.label_StatusText.TabIndex = 13;
            this.label_StatusText.Text = "Status";
            // 
            // linkLabelDownloadedProjects
            // 
            this.linkLabelDownloadedProjects.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabelDownloadedProjects.AutoSize = true;
            this.linkLabelDownloadedProjects.Location = new System.Drawing.Point(12, 538);
            this.linkLabelDownloadedProjects.Name = "linkLabelDownloadedProjects";
            this.linkLabelDownloadedProjects.Size = new System.Drawing.Size(208, 13);
            this.linkLabelDownloadedProjects.TabIndex = 14;
            this.linkLabelDownloadedProjects.TabStop = true;
            this.linkLabelDownloadedProjects.Text = "Zeige heruntergeladene Projekte in Ordner";
            this.linkLabelDownloadedProjects.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelDownloadedProjects_LinkClicked);
            // 
            // contextMenuStripProjects
            // 
            this.contextMenuStripProjects.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteProjectToolStripMenuItem,
            this.restoreProjectToolStripMenuItem});
            this.contextMenuStripProjects.Name = "contextMenuStripProjects";
            this.contextMenuStripProjects.Size = new System.Drawing.Size(148, 48);
            // 
            // deleteProjectToolStripMenuItem
            // 
            this.deleteProjectToolStripMenuItem.Name = "deleteProjectToolStripMenuItem";
            this.deleteProjectToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.deleteProjectToolStripMenuItem.Text = "deleteProject";
            this.deleteProjectToolStripMenuItem.Click += new System.EventHandler(this.DeleteProjectToolStripMenuItem_Click);
            // 
            // restoreProjectToolStripMenuItem
            // 
            this.restoreProjectToolStripMenuItem.Name = "restoreProjectToolStripMenuItem";
            this.restoreProjectToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.restoreProjectToolStripMenuItem.Text = "restoreProject";
            this.restoreProjectToolStripMenuItem.Click += new System.EventHandler(this.RestoreProjectToolStripMenuItem_Click);
            // 
            // Dialog_FetchProjectData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(721, 598);
            this.Controls.Add(this.linkLabelDownloadedProjects);
            this.Controls.Add(this.label_StatusText);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.label_Description);
            this.Controls.Add(this.label_Projects);
            this.Controls.Add(this.groupBox_FetchProjectList);
            this.Controls.Add(this.btn_DownloadProject);
            this.Controls.Add(this.btn_Abort);
            this.Controls.Add(this.dataGridView_ProjectList);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(560, 390);
            this.Name = "Dialog_FetchProjectData";
            this.Text = "PaveIR-Projekt aus der TELVORIX Cloud herunterladen";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Dialog_FetchProjectData_FormClosing);
            this.Load += new System.EventHandler(this.Dialog_FetchProjectData_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_ProjectList)).EndInit();
            this.groupBox_FetchProjectList.ResumeLayout(false);
            this.groupBox_FetchProjectList.PerformLayout();
            this.contextMenuStripProjects.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private CheckBox checkBox_OnlyNotFetched;

        private DataGridView dataGridView_ProjectList;
        private Button btn_Abort;
        private Button btn_DownloadProject;
        private GroupBox groupBox_FetchProjectList;
        private Label label_Projects;
        private Label label_Description;
        private LinkLabel linkLabelDownloadedProjects;

        /// <summary>
        /// Owns the context menu, so disposing it frees the menu.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ProgressBar progressBar;
        private ComboBox comboBoxFleet;
        private Label label_Fleet;
        private Label label_StatusText;
        private MonthCalendar calendar;
        /// <summary>
        /// Starts at the current time and holds the month whose projects are loaded. The
        /// FetchSettings setter and month changes on the calendar replace it.
        /// </summary>
        private DateTime selectedMonth = DateTime.Now;
        private CheckBox checkBoxShowDeletedProjects;
        private ContextMenuStrip contextMenuStripProjects;
        private ToolStripMenuItem deleteProjectToolStripMenuItem;
        private ToolStripMenuItem restoreProjectToolStripMenuItem;
        private ComboBox comboBoxPaver;
        private Label label_Paver;
        private TextBox textBoxPaver;
        private Button buttonFetchProjects;
        #endregion
    }
}
