/*
 * Shows the settings of one cloud agent's CloudData, lets the user edit them through WinForms data
 * binding, and mirrors the agent's download state. The constructor subscribes to three CloudData
 * events, localizes the labels, binds the text boxes to CloudData properties, fills the log list
 * and starts a 500 ms timer that polls the agent for its current action text and progress. Events
 * that may come from another thread are passed to the UI thread with Invoke, and exceptions thrown
 * once the form is disposed are ignored. OnClosed disposes the timer, removes the same delegate
 * instances the constructor added, and trims the log. Tab selection works by index, so it depends
 * on the designer's tab order: Info, Login, Download, Log.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Cloud;
using TELVORIX.PaveIR.PPM.Strings;
using System.IO;
using System.Globalization;

namespace TELVORIX.PaveIR.PPM.Cloud
{
    public partial class ManageCloudDialog : Form
    {
        /// <summary>
        /// Shared with the agent: data bindings and the folder browser write the user's edits
        /// straight into this object.
        /// </summary>
        private CloudData m_Data = null;
        private CloudAgent_Base m_CloudAgent = null;

        /// <summary>
        /// The delegates are kept in fields so OnClosed can unsubscribe the exact instances added
        /// in the constructor; otherwise CloudData would keep the closed dialog alive and keep
        /// calling into its disposed controls.
        /// </summary>
        private CloudData.LogEntryAddedDelegate m_LogEntryAddedHandler;
        private EventHandler m_LastDownloadSuccessfulChangedHandler;
        private EventHandler m_LastDownloadTimeChanged;

        /// <summary>
        /// A WinForms Timer raises Tick on the UI thread, so its handler can set control values
        /// without Invoke.
        /// </summary>
        private Timer m_DownloadProgressTimer = null;

        /// <summary>
        /// cloudAgent must not be null, because its Data is read immediately.
        /// </summary>
        public ManageCloudDialog( CloudAgent_Base cloudAgent )
        {
            m_Data = cloudAgent.Data;
            m_CloudAgent = cloudAgent;

            // We want to know when a log entry is added. 
            // This way we can update our log.
            m_LogEntryAddedHandler = new CloudData.LogEntryAddedDelegate( Handle_LogEntryAdded );
            m_Data.LogEntryAdded += m_LogEntryAddedHandler;

            // We want to know when a downloaded has happened.
            // We need to update the GUI accordingly.
            m_LastDownloadSuccessfulChangedHandler = new EventHandler( Handle_LastDownloadSuccessfulChanged );
            m_Data.LastDownloadSuccessfulChanged += m_LastDownloadSuccessfulChangedHandler;

            // We want to know when a downloaded has happened.
            // We need to update the GUI accordingly.
            m_LastDownloadTimeChanged = new EventHandler( Handle_LastDownloadTimeChanged );
            m_Data.LastDownloadTimeChanged += m_LastDownloadTimeChanged;

            InitializeComponent();

            // Unhide additional controls
            if( cloudAgent is CloudAgent_MINDS )
            {
                label_Login_DomainID.Visible = true;
                textBox_Login_DomainID.Visible = true;
            }

            #region Initialize strings of GUI
            // Each field label gets its localized text plus a trailing colon. The column headers
            // and tab captions below use the same lookup without the colon.
            label_Info_Description_Key.Text = Strings.Strings.GetInstance().GetString( "Cloud_CloudDescription_Key" ) + ":";
            label_Info_Name_Key.Text = Strings.Strings.GetInstance().GetString( "Cloud_CloudName_Key" ) + ":";

            label_Login_Url.Text = Strings.Strings.GetInstance().GetString( "Cloud_LoginUrl" ) + ":";
            label_Login_UserName.Text = Strings.Strings.GetInstance().GetString( "Cloud_LoginUserName" ) + ":";
            label_Login_UserPassword.Text = Strings.Strings.GetInstance().GetString( "Cloud_LoginUserPassword" ) + ":";
            label_Login_DomainID.Text = Strings.Strings.GetInstance().GetString( "Cloud_LoginDomainID" ) + ":";

            label_Download_Folder.Text = Strings.Strings.GetInstance().GetString( "Cloud_DownloadFolder" ) + ":";

            listView_Log.Columns[0].Text = Strings.Strings.GetInstance().GetString( "Cloud_Log_EventType" );
            listView_Log.Columns[1].Text = Strings.Strings.GetInstance().GetString( "Cloud_Log_EventTime" );
            listView_Log.Columns[2].Text = Strings.Strings.GetInstance().GetString( "Cloud_Log_EventMessage" );

            // Indices 0 to 3 follow the designer order Info, Login, Download, Log.
            tabControl1.TabPages[0].Text = Strings.Strings.GetInstance().GetString( "Cloud_Tab_Info" );
            tabControl1.TabPages[1].Text = Strings.Strings.GetInstance().GetString( "Cloud_Tab_Login" );
            tabControl1.TabPages[2].Text = Strings.Strings.GetInstance().GetString( "Cloud_Tab_Download" );
            tabControl1.TabPages[3].Text = Strings.Strings.GetInstance().GetString( "Cloud_Tab_Log" );

            this.button_Download_DownloadNow.Text = Strings.Strings.GetInstance().GetString( "Cloud_DownloadNowButtonText" );
            groupBox_DownloadStatus.Text = Strings.Strings.GetInstance().GetString( "Cloud_DownloadStatusGroupBox" );
            #endregion

            // Binding members are property names given as strings, so renaming a CloudData
            // property breaks the binding only at run time. An edited text box writes its value
            // back when it is validated, which is why OnClosing moves the focus first.
            label_Info_Description_Value.DataBindings.Add( "Text", m_Data, "Description" );
            label_Info_Name_Value.DataBindings.Add( "Text", m_Data, "CloudName" );

            textBox_Login_Url.DataBindings.Add( "Text", m_Data, "LoginUrl" );
            textBox_Login_UserName.DataBindings.Add( "Text", m_Data, "LoginUserName" );
            textBox_Login_UserPassword.DataBindings.Add( "Text", m_Data, "LoginUserPassword" );
            textBox_Login_DomainID.DataBindings.Add( "Text", m_Data, "DomainID" );

            textBox_Download_Folder.DataBindings.Add( "Text", m_Data, "DownloadFolder" );

            // Fills both description boxes with the URL and folder help, so each tab shows a
            // description before the mouse has entered any control.
            Handle_DescriptiveControlChanged( textBox_Login_Url, EventArgs.Empty );
            Handle_DescriptiveControlChanged( textBox_Download_Folder, EventArgs.Empty );

            PopulateLog();
            RefreshLastDownloadLabel();

            m_DownloadProgressTimer = new Timer() {Interval = 500};
            m_DownloadProgressTimer.Tick += new EventHandler( Handle_DownloadProgressTimer_Tick );
            m_DownloadProgressTimer.Enabled = true;
        }

        /// <summary>
        /// Casts both progress values to int and assigns them. The designer sets no range, so the
        /// bars keep their default 0 to 100. A value of 150 makes the first Value setter throw; the
        /// empty catch swallows it, and the second bar is not updated on that tick.
        /// </summary>
        void Handle_DownloadProgressTimer_Tick( object sender, EventArgs e )
        {
            try
            {
                label_Download_Status.Text = m_CloudAgent.CurrentActionText;
                progressBar_Download_Status_Single.Value = (int)m_CloudAgent.Progress_DownloadStep;
                progressBar_Download_Status_Complete.Value = (int)m_CloudAgent.Progress_EntireDownload;
            }
            catch( Exception )
            {
            }
        }

        /// <summary>
        /// Moving the focus runs before base.OnClosing, so Closing handlers already see the
        /// committed values.
        /// </summary>
        protected override void OnClosing( CancelEventArgs e )
        {
            // We need to do a select() as otherwise, there is a small bug where the databinding text doesn't get updated,
            // if the user edits a text box but then hits the X before leaving the text box (by clicking into another control).
            tabControl1.Select();

            base.OnClosing( e );
        }

        /// <summary>
        /// The timer is disposed first, so no tick can touch controls after the form has closed.
        /// </summary>
        protected override void OnClosed( EventArgs e )
        {
            // Dispose the timer used for updating the download progress
            m_DownloadProgressTimer.Dispose();

            // Unregister event handler
            m_Data.LogEntryAdded -= m_LogEntryAddedHandler;
            // Clearing the field keeps the delegate from being removed or used twice.
            m_LogEntryAddedHandler = null;

            // Unregister event handler
            m_Data.LastDownloadSuccessfulChanged -= m_LastDownloadSuccessfulChangedHandler;
            m_LastDownloadSuccessfulChangedHandler = null;

            // Unregister event handler
            m_Data.LastDownloadTimeChanged -= m_LastDownloadTimeChanged;
            m_LastDownloadTimeChanged = null;

            // Delete oldest log entries
            m_Data.RemoveLogEntries( 100 );
        }

        /// <summary>
        /// May be raised on the agent's thread. Invoke is synchronous, so the raising thread waits
        /// until the row has been added to the list.
        /// </summary>
        private void Handle_LogEntryAdded( string logEntry )
        {
            try
            {
                if( this.InvokeRequired )
                {
                    this.Invoke( new EventHandler( ( sender, e ) =>
                    {
                        AddLogEntryToList( logEntry );
                    } ), null, EventArgs.Empty );
                }
                else
                {
                    AddLogEntryToList( logEntry );
                }
            }
            catch( Exception )
            {
                // This is called when we are closing and the control gets disposed. Ignore.
            }
        }

        /// <summary>
        /// Chooses the help text by the sender's designer Name. Renaming a control in the designer
        /// silently drops its description, and names that are not listed leave the current text in
        /// place. Login controls fill the login box; download controls fill the download box.
        /// </summary>
        private void Handle_DescriptiveControlChanged( object sender, EventArgs e )
        {
            switch( ( (Control)sender ).Name )
            {
                case "textBox_Login_Url":
                    groupBox_Description_Login.Text = Strings.Strings.GetInstance().GetString( "Cloud_LoginUrl" );
                    label_Description_Login.Text = Strings.Strings.GetInstance().GetString( "Cloud_LoginUrlDescription" );
                    break;

                case "textBox_Login_UserName":
                    groupBox_Description_Login.Text = Strings.Strings.GetInstance().GetString( "Cloud_LoginUserName" );
                    label_Description_Login.Text = Strings.Strings.GetInstance().GetString( "Cloud_LoginUserNameDescription" );
                    break;

                case "textBox_Login_UserPassword":
                    groupBox_Description_Login.Text = Strings.Strings.GetInstance().GetString( "Cloud_LoginUserPassword" );
                    label_Description_Login.Text = Strings.Strings.GetInstance().GetString( "Cloud_LoginUserPasswordDescription" );
                    break;

                case "textBox_Login_DomainID":
                    groupBox_Description_Login.Text = Strings.Strings.GetInstance().GetString( "Cloud_LoginDomainID" );
                    label_Description_Login.Text = Strings.Strings.GetInstance().GetString( "Cloud_LoginDomainIDDescription" );
                    break;

                case "textBox_Download_Folder":
                    groupBox_Description_Download.Text = Strings.Strings.GetInstance().GetString( "Cloud_DownloadFolder" );
                    label_Description_Download.Text = Strings.Strings.GetInstance().GetString( "Cloud_DownloadFolderDescription" );
                    break;

                case "button_Download_DownloadNow":
                    groupBox_Description_Download.Text = Strings.Strings.GetInstance().GetString( "Cloud_DownloadNowButtonText" );
                    label_Description_Download.Text = Strings.Strings.GetInstance().GetString( "Cloud_DownloadNowButtonDescription" );
                    break;
            }
        }

        /// <summary>
        /// Always calls Invoke, which runs the delegate directly when already on the UI thread. If
        /// the form has no window handle, Invoke throws and the exception is ignored.
        /// </summary>
        private void Handle_LastDownloadTimeChanged( object sender, EventArgs e )
        {
            try
            {
                this.Invoke( new EventHandler( ( sender2, e2 ) =>
                {
                    RefreshLastDownloadLabel();
                } ), null, EventArgs.Empty );
            }
            catch( Exception )
            {
                // This is called when we are closing and the control gets disposed. Ignore.
            }
        }

        /// <summary>
        /// Same marshalling as Handle_LastDownloadTimeChanged; success and time changes both redraw
        /// the same label.
        /// </summary>
        private void Handle_LastDownloadSuccessfulChanged( object sender, EventArgs e )
        {
            try
            {
                this.Invoke( new EventHandler( ( sender2, e2 ) =>
                {
                    RefreshLastDownloadLabel();
                } ), null, EventArgs.Empty );
            }
            catch( Exception )
            {
                // This is called when we are closing and the control gets disposed. Ignore.
            }
        }

        /// <summary>
        /// Green means the last download succeeded and red means it failed. The stored time is
        /// moved back by s_EndTimeOfProjectsToDownloadOffsetHours before local conversion; with an
        /// offset of 2, a stored 10:00 is shown as 08:00 before the time zone shift. The "f" format
        /// gives the full date with a short time in the current culture. DateTime.MinValue selects
        /// a separate message instead of a time.
        /// </summary>
        private void RefreshLastDownloadLabel()
        {
            Color downloadColor = m_Data.LastDownloadSuccessful ? Color.Green : Color.Red;
            string lastDownloadTime = m_Data.LastDownloadTime.AddHours( -CloudAgent_Base.s_EndTimeOfProjectsToDownloadOffsetHours ).ToLocalTime().ToString( "f" );

            label_LastDownload.ForeColor = downloadColor;
            label_LastDownload.Text = m_Data.LastDownloadTime.Equals( DateTime.MinValue ) ?
                Strings.Strings.GetInstance().GetString( "Cloud_LastDownloadLabel_DateTimeMinValue" ) :
                string.Format( Strings.Strings.GetInstance().GetString( "Cloud_LastDownloadLabel" ), lastDownloadTime );
        }

        /// <summary>
        /// The chosen folder is accepted only if a test file can be created in it and then deleted.
        /// On failure the error is shown and the previous folder stays.
        /// </summary>
        private void button_Download_Folder_Browse_Click( object sender, EventArgs e )
        {
            // Show the folder browser dialog
            var FolderBrowser = new FolderBrowserDialog();

            if( FolderBrowser.ShowDialog() == DialogResult.OK )
            {
                // Test if the folder is writable
                try
                {
                    string testFileName = Path.Combine( FolderBrowser.SelectedPath, "1234567890TestFile.test" );
                    using( var stream = File.Create( testFileName ) )
                    {
                    }

                    File.Delete( testFileName );
                }
                catch( Exception ex )
                {
                    // Show error message
                    MessageBox.Show( ex.Message, Strings.Strings.GetInstance().GetString( "Error" ) );
                    return;
                }

                // Also sets m_Data directly, so the new folder takes effect without waiting for
                // the text box binding to validate.
                textBox_Download_Folder.Text = FolderBrowser.SelectedPath;
                m_Data.DownloadFolder = FolderBrowser.SelectedPath;
            }
        }

        private void PopulateLog()
        {
            // Locks the shared log list while enumerating it, so code that locks the same object
            // cannot change the list during the loop. BeginUpdate and EndUpdate suppress a repaint
            // for each row.
            lock( m_Data.m_Log )
            {
                listView_Log.BeginUpdate();

                foreach( string logEntry in m_Data.m_Log )
                {
                    AddLogEntryToList( logEntry );
                }

                listView_Log.EndUpdate();
            }
        }

        /// <param name="logEntry">type;time;message</param>
        private void AddLogEntryToList( string logEntry )
        {
            ListViewItem item = null;

            try
            {
                // Expects three parts: type, ticks and message. A message that contains ';' is cut
                // at its first ';', because only split[2] is used; "1;5;Done; 3 files" shows the
                // message "Done".
                string[] split = logEntry.Split( new char[] { ';' } );

                // A numeric type outside the three handled cases stays "Unknown". A non-numeric
                // part or fewer than three parts throws, and the catch adds a fallback row that
                // holds the exception message.
                CloudData.LogEntryType type = (CloudData.LogEntryType)int.Parse( split[0] );
                string typeString = Strings.Strings.GetInstance().GetString( "Unknown" );
                switch( type )
                {
                    case CloudData.LogEntryType.Success:
                        typeString = Strings.Strings.GetInstance().GetString( "Success" );
                        break;
                    case CloudData.LogEntryType.Error:
                        typeString = Strings.Strings.GetInstance().GetString( "Error" );
                        break;
                    case CloudData.LogEntryType.Warning:
                        typeString = Strings.Strings.GetInstance().GetString( "Warning" );
                        break;
                }

                // The second part holds DateTime ticks. It is shown in the invariant culture, so
                // the log looks the same in every locale.
                DateTime time = new DateTime( long.Parse( split[1] ) );
                string timeString = time.ToString( "g", CultureInfo.InvariantCulture );

                string messageString = split[2];

                item = new ListViewItem( new string[] { typeString, timeString, messageString } );
            }
            catch( Exception ex )
            {
                // Format the log entry as good as possible.
                item = new ListViewItem( new string[] { Strings.Strings.GetInstance().GetString( "Unknown" ), "", ex.Message } );
            }

            // Scrolls to each new row, so the latest entry stays in view.
            listView_Log.Items.Add( item );

            listView_Log.EnsureVisible( item.Index );
        }

        /// <summary>
        /// Index 2 is the Download tab in the designer order.
        /// </summary>
        public void Show_DownloadTab()
        {
            tabControl1.SelectedIndex = 2;
        }

        /// <summary>
        /// Index 1 is the Login tab in the designer order.
        /// </summary>
        public void Show_LoginTab()
        {
            tabControl1.SelectedIndex = 1;
        }

        /// <summary>
        /// Asks for a start time first; cancelling starts nothing. The local time that was picked
        /// is converted to UTC before it is passed to the agent.
        /// </summary>
        private void button_Download_DownloadNow_Click( object sender, EventArgs e )
        {
            StartTimeDateTimePicker dlg = new StartTimeDateTimePicker();
            if( dlg.ShowDialog() != DialogResult.OK )
            {
                return;
            }

            m_CloudAgent.DownloadNow( dlg.dateTimePicker_StartTime.Value.ToUniversalTime() );
        }

        /// <summary>
        /// Index 3 is the Log tab.
        /// </summary>
        private void tabControl1_SelectedIndexChanged( object sender, EventArgs e )
        {
            // Scroll to most recent log entry
            if( tabControl1.SelectedIndex == 3 && listView_Log.Items.Count > 0 )
            {
                listView_Log.EnsureVisible( listView_Log.Items.Count - 1 );
            }
        }
    }
}
