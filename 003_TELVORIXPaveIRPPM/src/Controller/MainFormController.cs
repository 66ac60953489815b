using TelvorixAccessFileFormat.SDK;
using TELVORIX.PaveIR.PPM.Cloud;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Extensions;
using TELVORIX.PaveIR.PPM.Logging;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Model.PropertyAttributes;
using TELVORIX.PaveIR.PPM.ProjectDataProviders;
using TELVORIX.PaveIR.PPM.ProjectMerger;
using TELVORIX.PaveIR.PPM.Reports;
using TELVORIX.PaveIR.PPM.Reports.Contract;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Messaging;
using TELVORIX.PaveIR.PPM.SDK.Profile;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.Views;
using TELVORIX.PaveIR.PPM.Views.Contract;
using TELVORIX.PaveIR.PPM.Views.Contract.Data;
using TELVORIX.PaveIR.PPM.Views.GeoCoordinateInput;
using TELVORIX.PaveIR.TsiAlgorithm.Model;
using NLog;
using Ninject;
using DraraRen.SDK;
using DraraRen.SDK.Formatting;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GeoCoordinate = System.Device.Location.GeoCoordinate;
using System.Reflection;

namespace TELVORIX.PaveIR.PPM.Controller
{
    internal class MainFormController : IMainFormController
    {
        private static readonly Strings.Strings _stringsInstance = Strings.Strings.GetInstance();

        public static readonly String DownloadDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Projects";

        private readonly string _DockPanelPersistedFileName = Path.Combine(Application.UserAppDataPath, "..", "DockPanel.xml");
        private readonly Logger logger;
        private readonly List<PluginPreferencesView> _plugInPreferencesViews;
        private readonly CommandInputWatcher _commandInputWatcher;
        private readonly IMainForm _mainForm;
        private readonly GeneralUserPreferencesControl _generalUserPreferencesControl;
        private readonly AdvancedUserPreferencesControl _advancedUserPreferencesControl;
        private readonly String[] _commandLineArguments;
        private readonly IScreenshotMaker _screenshotMaker;
        private readonly IReportManager _reportManager;
        private readonly IProjectManagerInternal _projectManager;
        private readonly IMessageHub _messageHub;
        private DebugFileOpener debugFileOpener = null;
        private Thread shutDownThread;

        public MainFormController(
            IMainForm mainForm,
            IScreenshotMaker screenshotMaker,
            IReportManager reportManager,
            IProjectManagerInternal projectManager,
            IMessageHub messageHub,
            CommandLineArgsProvider args)
        {
            logger = LogManager.GetCurrentClassLogger();
            _plugInPreferencesViews = new List<PluginPreferencesView>();

            _mainForm = mainForm;
            _screenshotMaker = screenshotMaker;
            _reportManager = reportManager;
            _projectManager = projectManager;
            _messageHub = messageHub;
            _commandLineArguments = args.Args;

            _mainForm.Load += MainForm_Load;
            _mainForm.OpenFileRequested += MainForm_OpenFileRequested;
            _mainForm.CloseFileRequested += MainForm_CloseFileRequested;
            _mainForm.ShutDownRequested += MainForm_ShutDownRequested;
            _mainForm.ScreenshotsRequested += MainForm_ScreenshotsRequested;
            _mainForm.MenuActionSelected += MainForm_MenuActionSelected;
            _mainForm.DataModeSelected += MainForm_DataModeSelected;
            _mainForm.GpsPostProcessingOptionChanged += MainForm_GpsPostProcessingOptionChanged;
            _mainForm.GpsSmoothingOptionChanged += MainForm_GpsSmoothingOptionChanged;
            _mainForm.DebugFileOpenerRequested += MainForm_DebugFileOpenerRequested;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            _projectManager.OnProjectsChanged += ProjectManager_OnProjectsChanged;

            _commandInputWatcher = new CommandInputWatcher();
            _commandInputWatcher.OnCommandReceived += new CommandReceivedHandler(CommandInputWatcher_OnCommandReceived);
            _commandInputWatcher.Start();

            _mainForm.SetLastUsedProjects(_projectManager.LastOpenedProjects);
            _mainForm.SetFilterActive(_projectManager.ApplicationSettings.IsBadSpotFilterActive);
            _mainForm.SetDistanceHoveringActive(_projectManager.ApplicationSettings.IsDistanceHoveringActive);

            IUnitConverter distanceConverter = _projectManager.UnitConverterFactory.CreateDistanceConverter(MetricDistanceUnit.Meter, ImperialDistanceUnit.Feet, 1);
            _generalUserPreferencesControl = new GeneralUserPreferencesControl(distanceConverter);
            _advancedUserPreferencesControl = new AdvancedUserPreferencesControl();
            _plugInPreferencesViews.Add(_generalUserPreferencesControl);
            _plugInPreferencesViews.Add(_advancedUserPreferencesControl);

            LogfileManager.GetInstance().LogfileUnloaded += ProfileManager.GetInstance().Handle_LogfileUnloaded;
        }

        private void MainForm_DebugFileOpenerRequested(object sender, EventArgs e)
        {
            if (debugFileOpener != null && !debugFileOpener.IsDisposed)
            {
                debugFileOpener.Show();
                debugFileOpener.BringToFront();
            }
            else
            {
                debugFileOpener = new DebugFileOpener(_projectManager);
                debugFileOpener.Show();
            }
        }

        private void MainForm_GpsSmoothingOptionChanged(object sender, MenuOptionToggledEventArgs e)
        {
            _projectManager.ApplicationSettings.IsGpsSmoothed = e.IsEnabled;
            PromptReload();
        }

        private void MainForm_GpsPostProcessingOptionChanged(object sender, MenuOptionToggledEventArgs e)
        {
            _projectManager.ApplicationSettings.IsGpsPostProcessingUsed = e.IsEnabled;
            PromptReload();
        }

        private void PromptReload()
        {
            if (_projectManager.CurrentProject != null)
            {
                MessageBox.Show(GetLocalizedString("ProjectReloadRequired"), GetLocalizedString("SettingsChangedCaption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                _projectManager.ReloadCurrentProject();
            }
        }

        private void MainForm_DataModeSelected(object sender, DataModeSelectedEventArgs e)
        {
            _projectManager.ApplicationSettings.DataMode = e.DataMode;
            _mainForm.SetDataMode(e.DataMode);
        }

        private void MainForm_MenuActionSelected(object sender, MenuActionEventArgs e)
        {
            switch (e.MenuAction)
            {
                case EMenuActions.ToggleBadSpotFilter:
                    ToggleBadSpotFilter();
                    break;

                case EMenuActions.ToggleDistanceHovering:
                    _projectManager.ToggleDistanceHovering();
                    _mainForm.SetDistanceHoveringActive(_projectManager.IsDistanceHoveringEnabled);
                    break;

                case EMenuActions.OpenDownloadFromTelvorix:
                    OpenDownloadFromTelvorixDialog();
                    break;

                case EMenuActions.Export:
                    OpenExportDialog();
                    break;

                case EMenuActions.ExportSegment:
                    OpenExportSegmentDialog();
                    break;

                case EMenuActions.SaveCopy:
                    SaveCopy();
                    break;

                case EMenuActions.MergeProjects:
                    _messageHub.PublishMessage(new MergeProjectsMessage());
                    break;

                case EMenuActions.OpenPreferences:
                    OpenPluginPreferences();
                    break;

                case EMenuActions.ConvertToTsiModel:
                    ConvertLogFileToTsiModel();
                    break;

                case EMenuActions.InputCustomLocation:
                    InputCustomLocation();
                    break;

                case EMenuActions.ManageReports:
                    new ManageReportsForm(_reportManager).ShowDialog();
                    break;

                case EMenuActions.GenerateReport:
                    GenerateReport();
                    break;

                case EMenuActions.ManageCloud:
                    new ManageCloudDialog(CloudsManager.GetInstance().CloudAgents["MINDSCloud"]).ShowDialog();
                    break;

                default:
                    break;
            }
        }

        private void MainForm_ScreenshotsRequested(object sender, System.EventArgs e)
        {
            _screenshotMaker.MakeScreenShots();
        }

        private void MainForm_ShutDownRequested(object sender, System.EventArgs e)
        {
            if (shutDownThread != null)
            {
                return;
            }

            shutDownThread = new Thread(PerformShutDownSequence);
            shutDownThread.Start();
        }

        private void MainForm_OpenFileRequested(object sender, OpenFileRequestedEventArgs e)
        {
            _projectManager.CloseProject();
            if (LogfileManager.GetInstance().Logfile == null)
            {
                if (e.MetaInformation != null)
                {
                    // CloseProject cleared the live meta; a cloud project keeps it for the live-view button.
                    if (e.MetaInformation.Fleet != null)
                        _mainForm.SetLastOpenedMetaInfo(e.MetaInformation);
                    _projectManager.LoadProject(e.MetaInformation);
                    return;
                }
                else
                {
                    // AppSettings is read-only at run time (NotSupportedException under Mono, ConfigurationErrorsException
                    // on .NET Framework); the folder is then not remembered.
                    try { ConfigurationManager.AppSettings["OpenFileInitialDirectory"] = Path.GetDirectoryName(e.FileName); }
                    catch (NotSupportedException) { }
                    catch (ConfigurationErrorsException) { }
                    OpenProjectFromFile(e.FileName);
                }
            }
        }

        private void MainForm_CloseFileRequested(object sender, System.EventArgs e)
        {
            try
            {
                _projectManager.CloseProject();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.FormatStackedExceptions(), "Could not close project");
            }
            
        }

        private void MainForm_Load(object sender, System.EventArgs e)
        {
            AssertDownloadDirectoryExists();

            CloudsManager.GetInstance().StartWork_Async();

            try
            {
                EvaluateCommandLineArguments();
            }
            catch (Exception ce)
            {
                logger.Error(ce, "Error evaluating command line Arguments");
                MessageBox.Show(ce.FormatStackedExceptions(), "Command Line Argument Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            _mainForm.InitFromSettings(_projectManager.ApplicationSettings, DefaultParameters.GetInstance(), _projectManager.UserPreferences);
        }

        private void EvaluateCommandLineArguments()
        {
            if (_commandLineArguments == null)
            {
                return;
            }

            switch (_commandLineArguments.Length)
            {
                case 0:
                    // no arguments, simply launch the program
                    return;
                case 3:
                    // interpret command line Arguments as eRoutes content information: Domain ID, Project ID, Session ID
                    try
                    {
                        OpenProjectFromEroutes(_commandLineArguments);
                        return;
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Could not open project from eroutes", e);
                    }
                default:
                    // interpret as file name
                    string path = _commandLineArguments[0];
                    if (File.Exists(path) && path.ToLower().EndsWith(".paveproj"))
                    {
                        try
                        {
                            OpenProjectFromFile(path);
                        }
                        catch (Exception e)
                        {
                            throw new Exception(string.Format("Could not open file [{0}]", path), e);
                        }
                    }
                    else
                    {
                        throw new FileNotFoundException(string.Format("File [{0}] does not exist or is not a valid PaveIR project", path));
                    }
                    break;
            }
        }

        private void AssertDownloadDirectoryExists()
        {
            if (!Directory.Exists(DownloadDirectory))
            {
                try
                {
                    Directory.CreateDirectory(DownloadDirectory);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "Could not create download folder [Projects]: ");
                }
            }
        }

        private void SaveCopy()
        {
            IProjectDataProvider currentProject = _projectManager.CurrentProject;
            ProjectFile projectFile = currentProject.ProjectFile;

            SaveFileDialog fileDialog = new SaveFileDialog();
            DateTime projectStartTime = new DateTime(projectFile.ProjectSettings.CreationDate.Year, projectFile.ProjectSettings.CreationDate.Month, projectFile.ProjectSettings.CreationDate.Day, projectFile.ProjectSettings.StartTime.Hour, projectFile.ProjectSettings.StartTime.Minute, projectFile.ProjectSettings.StartTime.Second, DateTimeKind.Utc);
            if (projectFile.ProjectSettings is SerTypes.ProjectSettingsV7)
            {
                projectStartTime = projectStartTime.AddMinutes(((SerTypes.ProjectSettingsV7)projectFile.ProjectSettings).TimeZoneBias);
            }
            fileDialog.FileName = string.Format(@"Pave_{0}{1}", projectStartTime.ToString("yyyy_MM_dd_hh_mm_ss_tt"), Path.GetExtension(currentProject.MetaInformation.FileName));
            if (Path.GetExtension(currentProject.MetaInformation.FileName).Equals(".log"))
            {
                fileDialog.Filter = "Legacy Project (*.log)|*.log";
            }
            else
            {
                fileDialog.Filter = "DraraRen Project (*.paveproj)|*.paveproj";
            }

            if (fileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            try
            {
                File.Copy(currentProject.MetaInformation.FileName, fileDialog.FileName, true);
                MessageBox.Show(Strings.Strings.GetInstance().GetString("Menu_SaveCopy_Success"), Strings.Strings.GetInstance().GetString("PPMCaption"), MessageBoxButtons.OK);
            }
            catch (Exception exc)
            {
                MessageBox.Show(String.Format(Strings.Strings.GetInstance().GetString("Menu_SaveCopy_CopyingFailed"), exc.Message), Strings.Strings.GetInstance().GetString("PPMErrorCaption"), MessageBoxButtons.OK);
            }
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string errMsg = Strings.Strings.GetInstance().GetString("FatalException");
            NewSDKProjectManager.AddLastAction("Fatal Exception");

            Exception exception = e.ExceptionObject as Exception;
            if (exception != null)
            {
                logger.Fatal(e.ExceptionObject as Exception, "Unhandled Exception");
                new FatalErrorNotificationForm(exception).ShowDialog();
            }
            else
            {
                logger.Fatal("Unknown fatal exception");
            }
        }

        private void CommandInputWatcher_OnCommandReceived(object source, CommandReceivedEventArgs args)
        {
            if (args is OpenFromERoutesCommandEventArgs)
            {
                OpenFromERoutesCommandEventArgs eroutesArgs = args as OpenFromERoutesCommandEventArgs;
                if (_projectManager.CurrentProject != null)
                {
                    var dialogueResult = MessageBox.Show(Strings.Strings.GetInstance().GetString("MINDSDownload_CloseCurrentProject_Msg"), Strings.Strings.GetInstance().GetString("MINDSDownload_CloseCurrentProject_Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.None);
                    if (dialogueResult != DialogResult.Yes)
                    {
                        return;
                    }
                }

                logger.Debug("Calling OpenProjectFromeRoutes...");
                _projectManager.OpenProjectFromeRoutes(eroutesArgs.DomainId, eroutesArgs.ProjectSettingId, eroutesArgs.SessionId);
            }
        }

        private void ProjectManager_OnProjectsChanged(object source, ProjectChangedEventArgs evt)
        {
            if (_projectManager.CurrentProject == null)
            {
                _mainForm.SetLastOpenedMetaInfo(null);
                _mainForm.SetProjectRelatedButtonsEnabled(false);
                _mainForm.SetTitle("");
            }
            else
            {
                _mainForm.SetProjectRelatedButtonsEnabled(true);
                _mainForm.EnableAllModuleViews();

                var curProject = _projectManager.CurrentProject;

                string title = Path.GetFileName(curProject.MetaInformation.FileName);
                string eventString = title; //by default do not add any event string
                if (curProject.ProjectFile.PaveEvents.Count > 0)
                {
                    foreach (SerTypes.PaveEvent pe in curProject.ProjectFile.PaveEvents)
                    {
                        if (pe.EventNr == PaveEvents.Start)
                        {
                            eventString = String.Format("{0} ({1})", title, Strings.Strings.GetInstance().GetString("ProjectStatus_Started"));
                        }
                        else if (pe.EventNr == PaveEvents.Stop)
                        {
                            eventString = String.Format("{0} ({1})", title, Strings.Strings.GetInstance().GetString("ProjectStatus_Stopped"));
                        }
                    }
                }
                else if (curProject.ProjectFile.PaveEventsV2.Count > 0)
                {
                    foreach (SerTypes.PaveEventV2 pe in curProject.ProjectFile.PaveEventsV2)
                    {
                        if (pe.EventNr == PaveEvents.Start)
                        {
                            eventString = String.Format("{0} ({1})", title, Strings.Strings.GetInstance().GetString("ProjectStatus_Started"));
                        }
                        else if (pe.EventNr == PaveEvents.Stop)
                        {
                            DateTime time = pe.TimeStamp;
                            if (curProject.ProjectFile.ProjectSettings is SerTypes.ProjectSettingsV7)
                            {
                                time = time.AddMinutes((curProject.ProjectFile.ProjectSettings as SerTypes.ProjectSettingsV7).TimeZoneBias);
                            }
                            string timeString = String.Format(Strings.Strings.GetInstance().GetString("ProjectStatus_Stopped"), time.ToString("g"));
                            eventString = String.Format("{0} ({1})", title, timeString);
                        }
                    }
                }
                _mainForm.SetTitle(eventString);

                var settingsDA = _projectManager.ApplicationSettings;
                var curThickness = curProject.MetaInformation.LayerThickness;
                if (evt.ProjectChanged && curThickness > 0 && curThickness != settingsDA.ProfileMinThickness)
                {
                    settingsDA.SuspendEvents();
                    settingsDA.ProfileMinThickness = curProject.MetaInformation.LayerThickness;
                    settingsDA.ProfileMaxThickness = settingsDA.ProfileMinThickness * 1.05;
                    settingsDA.ResumeEvents();
                }

                IgnoredSensorsConverter.TotalSensorCount = _projectManager.CurrentProject.MetaInformation.DisplayedSensors.Length;
            }

            // project changed => we have to update last opened projects
            _mainForm.SetLastUsedProjects(_projectManager.LastOpenedProjects);
        }

        private void SaveTmDataToProject(string fileName, List<SerTypes.Thickness> tmData)
        {
            if ((tmData == null) || !tmData.Any())
            {
                return;
            }

            var newPaveFile = ProjectFile.Read(fileName);
            newPaveFile.Thickness = tmData;
            ProjectFile.Write(fileName, newPaveFile);
        }

        private void PerformShutDownSequence()
        {
            _reportManager.Shutdown();
            _projectManager.ShutDown();
            CloudsManager.GetInstance().StopWork();
            ProfileManager.GetInstance().ShutDown();

#if !DEBUG
            try
            {
                LogfileManager.GetInstance().UnloadLogfile();
            }
            catch (Exception)
            {
                // ignored
            }
#endif
            _mainForm.DockPanel.SaveAsXml(_DockPanelPersistedFileName);
            
            // save config settings which have been changed during the run
            try
            {
                Configuration conf = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                conf.AppSettings.Settings["OpenFileInitialDirectory"].Value = ConfigurationManager.AppSettings["OpenFileInitialDirectory"];
                conf.AppSettings.Settings["OpenReportDataInitialDirectory"].Value = ConfigurationManager.AppSettings["OpenReportDataInitialDirectory"];
                conf.AppSettings.Settings["OpenReportLayoutInitialDirectory"].Value = ConfigurationManager.AppSettings["OpenReportLayoutInitialDirectory"];
                conf.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch (Exception)
            {
                // ignored
            }

            _mainForm.ShutDown();
        }

        private void OpenProjectFromEroutes(String[] args)
        {
            String[] words = args[0].Split('=');
            if (words[0] != "domainID")
            {
                throw new ArgumentException("Key for domain id is wrong: " + words[0]);
            }
            String domainId = words[1];
            words = args[1].Split('=');
            if (words[0] != "projectSettingID")
            {
                throw new ArgumentException("Key for project id is wrong: " + words[0]);
            }
            String projectSettingsId = words[1];
            words = args[2].Split('=');
            if (words[0] != "sessionID")
            {
                throw new ArgumentException("Key for session id is wrong: " + words[0]);
            }
            String sessionId = words[1];

            _projectManager.OpenProjectFromeRoutes(domainId, projectSettingsId, sessionId);
        }

        private void OpenProjectFromFile(String filePath)
        {
            ProjectMetaInformationBuilder builder = new ProjectMetaInformationBuilder(Guid.Empty, filePath, null);
            _projectManager.LoadProject(builder.Create());
        }

        private void OpenPluginPreferences()
        {
            UserPreferencesEditor editor = new UserPreferencesEditor(_plugInPreferencesViews);
            editor.UserPreferences = _projectManager.UserPreferences;
            if (editor.ShowDialog() == DialogResult.OK)
            {
                _projectManager.UpdateUserPreferences(editor.UserPreferences);
                _mainForm.UpdateUserPreferences(editor.UserPreferences);
            }
        }

        private void InputCustomLocation()
        {
            GeoCoordinateInputForm inputForm = new GeoCoordinateInputForm();
            if (inputForm.ShowDialog() == DialogResult.OK && inputForm.EnteredLocation != null)
            {
                _projectManager.MarkCustomLocation(inputForm.EnteredLocation);
            }
        }

        private void GenerateReport()
        {
            LoadReportDataAndLayoutForm loadFilenamesForm = new LoadReportDataAndLayoutForm(_reportManager);
            if (loadFilenamesForm.ShowDialog() == DialogResult.OK)
            {
                if (!loadFilenamesForm.IsReportBuilder && !File.Exists(loadFilenamesForm.ReportLayoutFileName))
                {
                    MessageBox.Show(Strings.Strings.GetInstance().GetString("ReportMissingLayout"));
                    logger.Warn("Could not start report generation. Layout file [{0}] does not exist", loadFilenamesForm.ReportLayoutFileName);
                    return;
                }

                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "PDF|*.pdf";
                if (_projectManager.CurrentProject != null && _projectManager.CurrentProject.MetaInformation.FileName != null)
                {
                    // set a new filename for the report
                    string projectFileName = _projectManager.CurrentProject.MetaInformation.FileName;
                    string ext = Path.GetExtension(projectFileName);
                    string projectReportFileName = projectFileName.Replace(ext, ".pdf");

                    // check for existing files
                    if (File.Exists(projectReportFileName))
                    {
                        for (int copy = 1; ; copy++)
                        {
                            string currentOption = projectFileName.Replace(ext, "_" + copy + ".pdf");
                            if (!File.Exists(currentOption))
                            {
                                projectReportFileName = currentOption;
                                break;
                            }
                        }
                    }

                    // set the fields
                    dialog.FileName = Path.GetFileName(projectReportFileName);
                    string folder = Path.GetDirectoryName(projectReportFileName);
                    dialog.InitialDirectory = folder;
                }
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    CreateReportProgressForm progressShower = new CreateReportProgressForm(_reportManager, _mainForm.ProgressDisplay);
                    progressShower.CreateReport(loadFilenamesForm.ReportLayoutFileName, dialog.FileName, loadFilenamesForm.IsReportBuilder);
                }
            }
        }

        private void OpenExportDialog()
        {
            IEnumerable<IProjectExporter> exporters = _projectManager.Exporters;
            if (!exporters.Any())
            {
                // export is not enabled, exit
                MessageBox.Show(Strings.Strings.GetInstance().GetString("NoExportersAvailable"));
                return;
            }

            SaveFileDialog dialog = new SaveFileDialog();

            // show all available exporters
            IProjectExporter firstExporter = exporters.First();
            int indexToSelect = 1;

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("{0} (*.{1})|*.{1}", firstExporter.FileFormatDescription, firstExporter.FileExtension);

            for (int i = 1; i < exporters.Count(); i++)
            {
                IProjectExporter exporter = exporters.ElementAt(i);
                stringBuilder.AppendFormat("|{0} (*.{1})|*.{1}", exporter.FileFormatDescription, exporter.FileExtension);

                if (exporter.Name == _projectManager.ApplicationSettings.LastUsedExport)
                {
                    indexToSelect = i + 1;
                }
            }

            string filename = Path.GetFileNameWithoutExtension(_projectManager.CurrentProject.MetaInformation.FileName);
            dialog.FileName = filename;
            dialog.Filter = stringBuilder.ToString();
            dialog.FilterIndex = indexToSelect;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // export currently loaded project
                IProjectExporter chosenExporter = exporters.ElementAt(dialog.FilterIndex - 1);
                try
                {
                    _projectManager.ApplicationSettings.LastUsedExport = chosenExporter.Name;
                    chosenExporter.ExportProject(_projectManager.CurrentProject, dialog.FileName);
                    MessageBox.Show(Strings.Strings.GetInstance().GetString("ExportSuccessful"));
                }
                catch (Exception e)
                {
                    logger.Error(e, "Export failed");
                    MessageBox.Show(Strings.Strings.GetInstance().GetString("ExportFailed"));
                }
            }
        }

        private void OpenExportSegmentDialog()
        {
            ExportSegmentDialog dialog = new ExportSegmentDialog
            {
                MinTime = _projectManager.CurrentProject.ProfileRows.Min(r => r.TimeStamp),
                InitialStartTime = _projectManager.CurrentProjectFilterView.ProfileRows.Min(r => r.TimeStamp),
                InitialEndTime = _projectManager.CurrentProjectFilterView.ProfileRows.Max(r => r.TimeStamp),
                MaxTime = _projectManager.CurrentProject.ProfileRows.Max(r => r.TimeStamp),
            };
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            var currentLogfile = LogfileManager.LoadLogFileSync(_projectManager.CurrentProject.MetaInformation.FileName);

            LogFileSplitter splitter = new LogFileSplitter();
            int timeZoneBias = 0;
            if (currentLogfile is LogfileV7)
            {
                timeZoneBias = (currentLogfile as LogfileV7).TimeZoneBias;
            }

            DateTime selectedStartTime = dialog.SelectedStartTime - TimeSpan.FromMinutes(timeZoneBias);
            DateTime selectedEndTime = dialog.SelectedEndTime - TimeSpan.FromMinutes(timeZoneBias);
            var segmentedLogFile = splitter.CreateLogFileSegmentByTimeRange(currentLogfile, selectedStartTime, selectedEndTime);

            SaveFileDialog fileDialog = new SaveFileDialog
            {
                Filter = "DraraRen Project (*.paveproj)|*.paveproj",
                FileName = CreateExportSegmentFileName(segmentedLogFile),
            };

            if (fileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            segmentedLogFile.FileName = fileDialog.FileName;

            LogfileManager.SaveLogFileSync(segmentedLogFile);
        }

        private string CreateExportSegmentFileName(LogfileV8 logFile)
        {
            DateTime earliest = logFile.Data.Min(r => r.UtcDateTime);
            string paverID = logFile.PaverID;
            return $"{paverID}_Part_{earliest:yyyyMMddHHmmss}.paveproj";
        }

        #region Import

        /// <summary>
        /// Asks the user to select a log file and then loads it
        /// </summary>
        private void OpenDownloadFromTelvorixDialog()
        {
            using (Dialog_FetchProjectData dialog = new Dialog_FetchProjectData())
            {
                var appSettings = _projectManager.ApplicationSettings;
                if (appSettings.LastUsedFleetFetch != null &&
                    appSettings.LastUsedMonthFetch != DateTime.MinValue)
                {
                    FetchProjectSettings settings = new FetchProjectSettings
                    {
                        Fleet = appSettings.LastUsedFleetFetch,
                        LastSelectedDate = appSettings.LastUsedMonthFetch
                    };

                    dialog.FetchSettings = settings;
                }

                dialog.StartPosition = FormStartPosition.CenterParent;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    appSettings.LastUsedFleetFetch = dialog.FetchSettings.Fleet;
                    appSettings.LastUsedMonthFetch = dialog.FetchSettings.LastSelectedDate;

                    byte[] loadedFromMOBAfile = dialog.ResultFileData;
                    string filename = Path.Combine(DownloadDirectory, dialog.Filename);

                    File.WriteAllBytes(filename, loadedFromMOBAfile);

                    SaveTmDataToProject(filename, dialog.ResultTmData);

                    _projectManager.LoadProject(new ProjectMetaInformationBuilder(filename).Create());

                    _mainForm.SetLastOpenedMetaInfo(dialog.DownloadedMetaInfo);
                }
            }
        }
        #endregion Import

        private void ToggleBadSpotFilter()
        {
            var appSettings = _projectManager.ApplicationSettings;
            appSettings.IsBadSpotFilterActive = !appSettings.IsBadSpotFilterActive;
            _mainForm.SetFilterActive(appSettings.IsBadSpotFilterActive);
        }

        private void ConvertLogFileToTsiModel()
        {
            TsiProject tsiProject = LogFileToTsiModelConverter.ConvertToTsiModel(_projectManager.CurrentProject);
            using (FileStream outputStream = new FileStream(Path.GetFileNameWithoutExtension(_projectManager.CurrentProject.MetaInformation.FileName) + ".tsi.csv", FileMode.Create))
            {
                tsiProject.SaveToStream(outputStream);
            }
        }

        private static string GetLocalizedString(string key)
        {
            return _stringsInstance.GetString(key);
        }

        public void RegisterPreferencesViews(PluginPreferencesView[] views)
        {
            _plugInPreferencesViews.AddRange(views);
        }
    }
}
