/*
 * Keeps one current paving project and the lists around it. A project is loaded on a dedicated
 * loader thread, either from a local file or after downloading it from a fleet server. The result
 * is wrapped in a LogfileDataProvider, and change events are raised for listeners. Separate
 * threads fill AvailableProjects from a directory or a server. The class also keeps a capped
 * most-recently-used list in a semicolon-separated text file, stores user preferences as XML, and
 * forwards marker, point-of-interest and screed edits to the current provider. _loaderThread acts
 * as the busy flag: StartLoaderThread waits until it is null, and the load's completion and error
 * paths set it back to null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.Device.Location;
using SerTypes;
using TELVORIX.PaveIR.PPM.Exporters;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.ProjectDataProviders;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.LegacySupport;
using TELVORIX.PaveIR.PPM.Logging;
using NLog;
using DraraRen.SDK;
using DraraRen.SDK.Formatting;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.PatternRecognition.Contract;
using TelvorixAccessFileFormat.SDK;
using CybeNor.SDK.WCF.Contracts;

namespace TELVORIX.PaveIR.PPM.Controller
{
    /// <summary>
    /// A single instance holds at most one current project, in _currentLogfileProvider;
    /// LoadedProjects never lists more.
    /// </summary>
    internal class NewSDKProjectManager : IProjectManagerInternal {
        #region private Attributs

        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        private readonly string lastLoadedProjectsFile = TELVORIX.PaveIR.PPM.SDK.Utils.GetAppDataPath("lastProjects.txt");
        /// <summary>
        /// Holds one XML-serialized UserPreferences object, read at construction and rewritten by
        /// StoreUserPreferences.
        /// </summary>
        private readonly string userPreferencesFile = TELVORIX.PaveIR.PPM.SDK.Utils.GetAppDataPath("user.preferences");

        /// <summary>
        /// List of contained ProjectMetaInformation-Data.
        /// </summary>
        private readonly Queue<ProjectMetaInformation> _lastOpenedProjects = new Queue<ProjectMetaInformation>();

        /// <summary>
        /// List of all available exporters.
        /// </summary>
        private readonly List<IProjectExporter> _exporters = new List<IProjectExporter>();

        /// <summary>
        /// BackgroundWorker to execute project loading tasks.
        /// </summary>
        private readonly BackgroundWorker _projectLoader = new BackgroundWorker();

        /// <summary>
        /// Provides UI features for showing the progress of operations.
        /// </summary>
        private readonly IProgressDisplay _progressDisplay;

        /// <summary>
        /// Inject the PatternRecognition through Ninject
        /// </summary>
        private readonly IPatternRecognitionPlugin _patternPlugin;

        /// <summary>
        /// The loader thread is a background thread which is responsible for loading a project from file
        /// system.
        /// </summary>
        private Thread _loaderThread = null;

        /// <summary>
        /// Is set by the loader thread and is used to current load results internally.
        /// </summary>
        private LogfileDataProvider _currentLogfileProvider = null;

        /// <summary>
        /// Starts as a fresh instance so defaults exist before LoadUserPreferences runs; it is
        /// later replaced as a whole, by the deserialized file or by UpdateUserPreferences.
        /// </summary>
        private UserPreferences _userPreferences = new UserPreferences();
        #endregion

        /// <summary>
        /// Static and shared by every instance; callers on any thread take a lock on the queue
        /// object itself before appending.
        /// </summary>
        public static void AddLastAction(string action)
        {
            lock (_lastExecutedActions)
            {
                _lastExecutedActions.Enqueue(action);
            }
        }
        /// <summary>
        /// Extensions are compared against the lower-cased file name, so these constants must stay
        /// lower case.
        /// </summary>
        private const string PAVE_PROJ_FILE_EXTENSION = ".paveproj";
        private const string PAVE_PROJ_LEGACY_FILE_EXTENSION = ".log";
        private const string PAVE_TM_FILE_EXTENSION = ".pavetm";
        /// <summary>
        /// Cap for the recent list: when a sixth entry is added, the oldest one is dropped.
        /// </summary>
        private const int MAX_NUMBER_LAST_OPENED_PROJECTS = 5;

        private static readonly Queue<string> _lastExecutedActions = new Queue<string>();
        /// <summary>
        /// A constant true, so AsphaltOpenExporter is always added in InitExporters.
        /// </summary>
        private const bool enableAsphaltOpenExport = true;

        #region Provided Properties

        #region Live-SDK

        /// <summary>
        /// Returns a Collection the "not-filtered" Data of the (for MIP) only selectable one or more
        /// project(s)
        /// </summary>
        public ProfileSectionDataProvider DataProviderSection { get; }

        #endregion


        /// <summary>
        /// See interface description.
        /// </summary>
        public ApplicationSettings ApplicationSettings { get; private set; }
        /// <summary>
        /// Reads the live setting rather than the transmitter's copy; the constructor and
        /// ToggleDistanceHovering keep the two equal.
        /// </summary>
        public bool IsDistanceHoveringEnabled { get => ApplicationSettings.IsDistanceHoveringActive; }
        /// <summary>
        /// See interface description.
        /// </summary>
        public IEnumerable<IProjectExporter> Exporters
        {
            get { return _exporters; }
        }

        /// <summary>
        /// See interface description.
        /// </summary>
        public MapWindowController MapWindowController { get; set; }

        /// <summary>
        /// See interface description.
        /// </summary>
        public IProjectDataProvider CurrentProject
        {
            // Null before the first successful load and after CloseProject.
            get { return _currentLogfileProvider; }
        }

        /// <summary>
        /// See interface description
        /// </summary>
        public IProjectDataProvider CurrentProjectFilterView
        {
            get
            {
                // Created in the constructor and never reassigned, so this returns the same
                // section provider for the manager's whole lifetime.
                return DataProviderSection;
            }
        }

        /// <summary>
        /// See interface description.
        /// </summary>
        public IProjectDataProvider[] LoadedProjects
        {
            get
            {
                // Always empty: only the single project in CurrentProject is exposed.
                return Array.Empty<IProjectDataProvider>();
            }
        }

        /// <summary>
        /// Available projects on the server.
        /// </summary>
        public ProjectMetaInformation[] AvailableProjects
        {
            // The loader threads replace the whole array at once. A reader therefore sees either
            // the old or the new list, never a partly filled one.
            get;
            private set;
        } = Array.Empty<ProjectMetaInformation>();

        public DistanceHoverTransmitter DistanceHoverTransmitter { get; } = new DistanceHoverTransmitter();

        /// <summary>
        /// See interface description.
        /// </summary>
        public IUnitConverterFactory UnitConverterFactory { get; }

        /// <summary>
        /// See interface description.
        /// </summary>
        public IEnumerable<ProjectMetaInformation> LastOpenedProjects
        {
            // Queue order runs oldest first and newest last, because AddProjectToLastOpened
            // enqueues at the tail and trims from the head.
            get { return _lastOpenedProjects; }
        }

        /// <summary>
        /// See interface description.
        /// </summary>
        public bool IsLoading
        {
            // True from the moment StartLoaderThread assigns the thread until a completion or
            // error path clears the field.
            get { return _loaderThread != null; }
        }

        /// <summary>
        /// See interface description.
        /// </summary>
        public UserPreferences UserPreferences
        {
            get
            {
                return _userPreferences;
            }
        }


        #endregion


        #region Provided Events

        #region Live-SDK

        /// <summary>
        /// See interface description
        /// </summary>
        public event EventHandler OnAvailableProjectsChanged;

        /// <summary>
        /// See interface description
        /// </summary>
        public event ProjectsChangedEventHandler OnProjectsChanged;

        #endregion
        #endregion


        #region Public Methods

        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="settingsProvider"></param>
        /// <param name="factory"></param>
        /// <param name="progressDisplay"></param>
        public NewSDKProjectManager(IPatternRecognitionPlugin patternPlugin, Contract.IApplicationSettingsProvider settingsProvider,
            IUnitConverterFactory factory, IProgressDisplay progressDisplay)
        {
            _patternPlugin = patternPlugin;
            _progressDisplay = progressDisplay;
            // Created first and given this manager before settings, exporters and the recent list
            // are set up.
            DataProviderSection = new ProfileSectionDataProvider(this);

            UnitConverterFactory = factory;

            ApplicationSettings = settingsProvider.Settings;
            // From here on, every settings change updates units and filters through
            // OnSettingsChanged.
            ApplicationSettings.OnSettingsChanged += OnSettingsChanged;
            // The global unit system follows the settings here and again on every later settings
            // change.
            TELVORIX.PaveIR.PPM.Model.Units.getInstance().IsMetric = ApplicationSettings.UnitsMetric;

            // Exporters come first, then the recent list, which needs the fleets, then the user
            // preferences on top of defaults.
            InitExporters();
            LoadLastOpenedProjects();
            LoadUserPreferences();

            // initialize background worker
            _projectLoader.DoWork += ProjectLoader_DoWork;
            // Wires the worker so ProjectLoader_DoWork resolves and loads the file and
            // ProjectLoader_RunWorkerCompleted installs the result.
            _projectLoader.RunWorkerCompleted += ProjectLoader_RunWorkerCompleted;

            // Starts the transmitter in the state stored in the settings.
            DistanceHoverTransmitter.IsDistanceHoveringEnabled = ApplicationSettings.IsDistanceHoveringActive;
        }

        /// <summary>
        /// See interface description.
        /// </summary>
        /// <param name="fileName"></param>
        [Obsolete] // because of odd argument type
        public void LoadProject(string fileName)
        {
            // StartLoaderThread may block the caller until a load already running has finished.
            StartLoaderThread(fileName);
        }

        public void LoadProject(ProjectMetaInformation project)
        {
            // A metadata argument is added to the recent list before loading, and a server entry
            // is downloaded first.
            StartLoaderThread(project);
        }

        public void OpenProjectFromeRoutes(string domainID, string projectSettingID, string sessionID)
        {

            // Both settings must be present and non-empty; otherwise the call returns without a
            // download or a load.
            string eRoutesCookieUrl = System.Configuration.ConfigurationManager.AppSettings["eRoutesCookieUrl"];
            string eRoutesUrl = System.Configuration.ConfigurationManager.AppSettings["eRoutesUrl"];
            if (String.IsNullOrEmpty(eRoutesUrl) || String.IsNullOrEmpty(eRoutesCookieUrl))
                return;
            var agent = new TELVORIX.PaveIR.PPM.Cloud.CloudAgent_MINDS();
            string fileName = agent.DownloadProjectFrom_eRoutes(domainID, projectSettingID, sessionID, eRoutesUrl, eRoutesCookieUrl);
            // A null file name means nothing was downloaded, and the current project is kept. A
            // downloaded file is loaded by path, so it joins the recent list through
            // OnProjectLoaded.
            if (fileName != null)
                LoadProject(fileName);

        }

        /// <summary>
        /// See interface description
        /// </summary>
        public void CloseProject()
        {
            // Cleared before unloading and before the event, so listeners already read
            // CurrentProject as null.
            _currentLogfileProvider = null;
            LogfileManager.GetInstance().UnloadLogfile();
            FireCurrentProjectChanged();
        }

        /// <summary>
        /// See interface description.
        /// </summary>
        /// <param name="fleet">Server to connect to</param>
        /// <param name="start">Start date</param>
        /// <param name="end">End date</param>
        public void LoadAvailableProjectsFromServer(MaffEntry fleet, DateTime start, DateTime end)
        {
            // Each call starts its own thread, and the thread that finishes last sets
            // AvailableProjects. The array order fleet, start, end must match the unpacking in
            // LoadAvailableProjectsFromServerSync.
            var loader = new Thread(LoadAvailableProjectsFromServerSync) { Name = "ProjectManager MIP-Projects - Loader" };
            loader.Start(new object[] { fleet, start, end });
        }


        /// <summary>
        /// See interface description.
        /// </summary>
        /// <param name="directory">Directory where files are located.</param>
        /// <param name="start">Start date</param>
        /// <param name="end">End date</param>
        public void LoadAvailableProjectsFromDirectory(string directory, DateTime start, DateTime end)
        {
            // A null or missing directory returns without raising an event, so AvailableProjects
            // keeps its previous content.
            if (directory == null || !Directory.Exists(directory))
            {
                return;
            }

            var loader = new Thread(LoadAvailableProjectsFromFolderSync) { Name = "ProjectManager Local-Projects - Loader" };
            // The directory must stay at index 0, which is where
            // LoadAvailableProjectsFromFolderSync reads it.
            loader.Start(new object[] { directory, start, end });
        }

        /// <summary>
        /// For debug reasons, the loaded logfiles can be filtered by sensors. 
        /// </summary>
        /// <param name="visibleSensors"></param>
        public void SetVisibleSensors(bool[] visibleSensors)
        {
            // Does nothing when no project is open.
            if (_currentLogfileProvider != null)
            {
                _currentLogfileProvider.SetVisibleSensors(visibleSensors);
            }
        }

        /// <summary>
        /// See interface description.
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="markerType"></param>
        public void CreateProfileMarker(RectangleF rect, ProfileMarkerType markerType)
        {
            // rect is normalized: x runs over the project's distance and y over the displayed
            // sensors. With StartDistance 100, TotalDistance 500, Left 0.2 and Right 0.6, the
            // marker spans 200 to 400 m. With 10 sensors, Top 0.25 gives Math.Round(2.5), which is
            // 2 under round-half-to-even, and Bottom 1.0 gives 10, clamped to 9. Only the upper
            // end is clamped.
            if (_currentLogfileProvider != null && CurrentProjectFilterView != null)
            {
                var metaInfos = CurrentProjectFilterView.MetaInformation;

                var startMeters = metaInfos.StartDistance + (metaInfos.TotalDistance * rect.Left);
                var endMeters = metaInfos.StartDistance + (metaInfos.TotalDistance * rect.Right);

                double numberOfSensors = metaInfos.DisplayedSensors.Length;

                var startSensor = Math.Min(metaInfos.DisplayedSensors.Length - 1, (int)Math.Round(numberOfSensors * rect.Top));
                var endSensor = Math.Min(metaInfos.DisplayedSensors.Length - 1, (int)Math.Round(numberOfSensors * rect.Bottom));
                var coord = new ProfileMarker(markerType, startMeters, endMeters, startSensor, endSensor);
                _currentLogfileProvider.AddMarker(coord);
            }
        }

        /// <summary>
        /// See interface description.
        /// </summary>
        /// <param name="marker"></param>
        public void DeleteProfileMarker(ProfileMarker marker)
        {
            // Requires an open project; _currentLogfileProvider is dereferenced without a null
            // check, as in the following forwarding methods.
            _currentLogfileProvider.RemoveMarker(marker);
        }

        /// <summary>
        /// See interface description.
        /// </summary>
        /// <param name="marker"></param>
        /// <param name="comment"></param>
        public void SetMarkerComment(ProfileMarker marker, string comment)
        {
            // Forwards directly to the current provider; an open project is required.
            _currentLogfileProvider.SetMarkerComment(marker, comment);
        }

        /// <summary>
        /// See interface description.
        /// </summary>
        /// <param name="gpsPosition"></param>
        public void MarkCustomLocation(GeoCoordinate gpsPosition)
        {
            // Forwards directly to the current provider; an open project is required.
            _currentLogfileProvider.MarkCustomLocation(gpsPosition);
        }

        public void AddPointOfInterest(PointOfInterest poi)
        {
            // Forwards directly to the current provider; an open project is required.
            _currentLogfileProvider.AddPointOfInterest(poi);
        }

        public void DeletePointOfInterest(PointOfInterest poi)
        {
            // Forwards directly to the current provider; an open project is required.
            _currentLogfileProvider.RemovePointOfInterest(poi);
        }

        /// <summary>
        /// See interface description.
        /// </summary>
        public void ReloadCurrentProject()
        {
            // With nothing open there is nothing to reload, and no event is raised.
            if (_currentLogfileProvider == null)
            {
                return;
            }

            _currentLogfileProvider.Reload();
            // The bad-spot filter is applied again after the reload, using the current setting.
            _currentLogfileProvider.ApplyBadSpotFilter(ApplicationSettings.IsBadSpotFilterActive);
            FireCurrentProjectChanged(false);
            if (_progressDisplay != null)
            {
                // Closes any progress display still open, including one started by a caller before
                // the reload.
                _progressDisplay.FinishProgress();
            }
        }

        /// <summary>
        /// See interface description.
        /// </summary>
        public void ShutDown()
        {
            // Join blocks until the current loader thread method has returned.
            if (_loaderThread != null)
            {
                _loaderThread.Join();
            }

            // The section provider is shut down only after the loader has been waited for.
            DataProviderSection.ShutDown();
        }

        /// <summary>
        /// Triggers the asynchronous call to set the screed widths
        /// </summary>
        /// <param name="baseWidth"></param>
        /// <param name="fixLeft"></param>
        /// <param name="fixRight"></param>
        public void SetScreedWidths(double baseWidth, double fixLeft, double fixRight)
        {
            // Requires an open project, just like the marker and point-of-interest calls.
            _currentLogfileProvider.SetScreedWidths(baseWidth, fixLeft, fixRight);
        }

        public void UpdateUserPreferences(UserPreferences userPreferences)
        {
            // The new object replaces the old one, is written to disk, and then the open project
            // is reloaded while the new preferences are in place.
            _userPreferences = userPreferences;
            StoreUserPreferences();

            ReloadCurrentProject();
        }

        private void LoadUserPreferences()
        {
            // values from default parameters for fallback
            _userPreferences.PaverStopThreshold = (int)Model.DefaultParameters.GetInstance().DurationPaverStop.TotalSeconds;
            _userPreferences.LengthIgnoredAfterPaverStop = Model.DefaultParameters.GetInstance().LengthIgnoredBehindPaverStop;
            _userPreferences.LengthIgnoredBeforePaverStop = Model.DefaultParameters.GetInstance().LengthIgnoredAheadOfPaverStop;

            // Without a file, the fallbacks above stay in effect.
            if (!File.Exists(userPreferencesFile))
            {
                return;
            }

            // read from file
            try
            {
                var serializer = new XmlSerializer(typeof(UserPreferences));
                using (var file = new FileStream(userPreferencesFile, FileMode.Open))
                {
                    var xmlFileReader = XmlReader.Create(file);
                    // The deserialized object replaces the instance entirely. Values missing from
                    // the file therefore take UserPreferences' own defaults, not the fallbacks set
                    // above.
                    _userPreferences = (UserPreferences)serializer.Deserialize(xmlFileReader);
                }
            }
            catch (Exception ex)
            {
                // On any read or parse error the fallback values remain, and the failure is only
                // logged.
                logger.Warn(ex, "Could not load user preferences");
            }
        }

        public void StoreUserPreferences()
        {
            // write to file
            try
            {
                var serializer = new XmlSerializer(typeof(UserPreferences));
                // File.Create truncates an existing file; write failures are only logged.
                using (var file = File.Create(userPreferencesFile))
                {
                    serializer.Serialize(file, _userPreferences);
                }
            }
            catch (Exception ex)
            {
                logger.Warn(ex, "Could not save user preferences");
            }
        }

        #endregion

        #region Private Methods


        private void InitExporters()
        {
            // List order is the order in which Exporters returns them.
            _exporters.Add(new DefaultTextExporter());
            _exporters.Add(new GenericCsvExporter());
            _exporters.Add(new ReducedGenericCsvExporter());
            _exporters.Add(new BelgiumExporter());

            if (enableAsphaltOpenExport)
            {
                _exporters.Add(new AsphaltOpenExporter());
            }
        }

        private void LoadLastOpenedProjects()
        {
            // Without the file the recent list stays empty.
            if (!File.Exists(lastLoadedProjectsFile))
            {
                return;
            }

            var fleets = new List<MaffEntry>();
            try
            {
                // Fleets are read first so that Cloud entries can be matched by name. If reading
                // fails, the list stays empty and every Cloud line is skipped.
                fleets = CybeNorController.getInstance().ReadFleetsFromAccessFile();
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Could not read fleets for last opened projects");
            }

            try
            {
                // Clears the queue before reading so that entries are not doubled.
                _lastOpenedProjects.Clear();
                using (var reader = new StreamReader(lastLoadedProjectsFile))
                {
                    while (!reader.EndOfStream)
                    {
                        var line = reader.ReadLine();
                        var tokens = line.Split(';');
                        // Lines with fewer than two fields are skipped.
                        if (tokens.Length >= 2)
                        {
                            if (tokens[0] == "Local")
                            {
                                // Local entries get Guid.Empty and no fleet, so
                                // IsSameLoadReference compares them by file name.
                                _lastOpenedProjects.Enqueue(new ProjectMetaInformationBuilder(Guid.Empty, tokens[1], null).Create());
                            }
                            else if (tokens[0] == "Cloud")
                            {
                                MaffEntry fleet = null;
                                foreach (var candidateFleet in fleets)
                                {
                                    // The first fleet with a matching name wins; lines whose fleet
                                    // is unknown are dropped.
                                    if (candidateFleet.Name == tokens[1])
                                    {
                                        fleet = candidateFleet;
                                        break;
                                    }
                                }

                                if (fleet != null)
                                {
                                    // A Cloud line needs six fields. A missing field or a value
                                    // that cannot be parsed throws into the outer catch, which
                                    // stops reading but keeps the entries already enqueued.
                                    var id = Guid.Parse(tokens[2]);
                                    var roadwayId = tokens[3];
                                    var paverId = tokens[4];
                                    // Parsed with the current culture, the same culture the
                                    // interpolated string used when the date was written.
                                    var date = DateTime.Parse(tokens[5]);
                                    // The one stored date is used for both date arguments, with a
                                    // time-zone bias of 0, because the file keeps only the
                                    // creation date.
                                    var metaInfo = new ProjectMetaInformationBuilder(id, "", fleet)
                                            .SetDates(date, date, DateTime.MinValue, false, 0)
                                            .SetLocation(GeoCoordinate.Unknown, roadwayId, "", "")
                                            .SetPaverId(paverId, "", "")
                                            .Create();

                                    _lastOpenedProjects.Enqueue(metaInfo);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Could not restore last opened projects");
            }
        }

        private bool IsSameLoadReference(ProjectMetaInformation project1, ProjectMetaInformation project2)
        {
            // Two local entries are compared by file name using case-sensitive string equality; in
            // every other case the Ids decide.
            if (project1.Fleet == null && project2.Fleet == null)
            {
                return project1.FileName == project2.FileName;
            }
            return project1.Id == project2.Id;
        }

        private void AddProjectToLastOpened(ProjectMetaInformation project)
        {
            // When the feature is disabled, neither the queue nor the file is touched.
            if (!Model.DefaultParameters.GetInstance().IsLastOpenedProjectsEnabled)
            {
                return;
            }

            // enqueue removes the oldest project, if a project is loaded which already exists, the existing project
            // should be removed and the new project added
            var projectAlreadyExists = false;
            foreach (var metaInformation in _lastOpenedProjects)
            {
                // First pass: only checks whether the project is already in the list.
                if (IsSameLoadReference(metaInformation, project))
                {
                    projectAlreadyExists = true;
                    break;
                }
            }

            if (projectAlreadyExists)
            {
                // Rebuilds the queue without the existing entry, keeping the others in order, so a
                // reopened project moves to the newest end. For example, [A, B, C] becomes [A, C]
                // before B is enqueued again, giving [A, C, B].
                var previouslyOpenedProjects = _lastOpenedProjects.ToArray();
                _lastOpenedProjects.Clear();
                foreach (var projectToCopy in previouslyOpenedProjects)
                {
                    if (!IsSameLoadReference(project, projectToCopy))
                    {
                        _lastOpenedProjects.Enqueue(projectToCopy);
                    }
                }
            }

            _lastOpenedProjects.Enqueue(project);
            // Removes at most one entry per call: [A, B, C, D, E] plus F becomes [B, C, D, E, F].
            if (_lastOpenedProjects.Count > MAX_NUMBER_LAST_OPENED_PROJECTS)
            {
                _lastOpenedProjects.Dequeue();
            }

            try
            {
                // Overwrites the whole file (append is false) with the current queue.
                using (var writer = new StreamWriter(lastLoadedProjectsFile, false))
                {
                    foreach (var entry in _lastOpenedProjects)
                    {
                        if (entry.Fleet != null)
                        {
                            // The date is formatted with the current culture, which
                            // LoadLastOpenedProjects relies on when it parses the date back.
                            var entryString = $"Cloud;{entry.Fleet.Name};{entry.Id};{entry.RoadWayId};{entry.PaverId};{entry.CreationDate}";
                            writer.WriteLine(entryString);
                        }
                        else
                        {
                            writer.WriteLine("Local;" + entry.FileName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Could not save last used projects");
            }
        }

        private void OnSettingsChanged(object sender, SettingsChangedEventArgs e)
        {
            // Units are updated before any listener is notified.
            Model.Units.getInstance().IsMetric = ApplicationSettings.UnitsMetric;

            // The bad-spot filter is re-evaluated only when the change requires a reload.
            if (e.IsReloadRequired)
            {
                _currentLogfileProvider?.ApplyBadSpotFilter(ApplicationSettings.IsBadSpotFilterActive);
            }

            // A data-changed event is raised on every settings change, whether or not a reload was
            // required.
            FireProjectDataChanged();
        }

        /// <summary>
        /// Resolves the file path in the same way as LoadProjectSync, but hands the provider back
        /// through e.Result for ProjectLoader_RunWorkerCompleted to install.
        /// </summary>
        private void ProjectLoader_DoWork(object sender, DoWorkEventArgs e)
        {
            _progressDisplay?.StartProgress(false, Strings.Strings.GetInstance().GetString("LoadingProject"));

            string fileName = null;

            // determine file path
            if (e.Argument is ProjectMetaInformation metaInformation)
            {
                // Added before the file is fetched, so the entry stays in the recent list even if
                // the load then fails.
                AddProjectToLastOpened(metaInformation);
                if (metaInformation.Fleet != null)
                {
                    // fetch log for paving train from a remote location
                    var fleet = metaInformation.Fleet;
                    var trainId = metaInformation.PaverId;
                    var creationDate = metaInformation.CreationDate;
                    var downloadFileName = TELVORIX.PaveIR.PPM.SDK.Utils.CreateDownloadFileName(trainId, creationDate);
                    var data = CybeNorController.getInstance().FetchProjectData(fleet, metaInformation.Id);
                    fileName = Path.Combine(MainFormController.DownloadDirectory, downloadFileName);
                    // The download is saved under a name built from the paver id and creation
                    // date; File.WriteAllBytes overwrites a file with the same name.
                    File.WriteAllBytes(fileName, data);
                }
                else
                {
                    // fetch log from local file system
                    fileName = metaInformation.FileName;
                }
            }
            else if (e.Argument is string)
            {
                fileName = e.Argument as string;
            }
            else
            {
                logger.Warn(
                    "Started async loading of project but provided data was not a fileName and no Project Meta Information");
                if (_progressDisplay != null)
                {
                    _progressDisplay.FinishProgress();
                }

                // Clears the busy flag on this exit so that StartLoaderThread callers do not wait
                // forever.
                _loaderThread = null;
                return;
            }

            // load data, dependens on file extension
            if (fileName.ToLower().EndsWith(PAVE_PROJ_FILE_EXTENSION))
            {
                e.Result = DoLoadLogfile(fileName);
            }
            else if (fileName.ToLower().EndsWith(PAVE_PROJ_LEGACY_FILE_EXTENSION))
            {
                e.Result = DoLoadLegacyFile(fileName);
            }
        }


        private LogfileDataProvider DoLoadLogfile(string fileName)
        {
            logger.Debug("Try to load a logfile as paveproj");
            LogfileDataProvider dataProvider = null;
            // dataProvider is set inside the callback only when the status reports completion. If
            // that has not happened by the time Read returns, the method returns null.
            ProjectFile.Read(fileName, delegate (IAsyncOperationStatus status)
            {
                _progressDisplay?.UpdateProgress(status.PercentSucceeded);
                if (status.IsCompleted)
                {
                    dataProvider = new LogfileDataProvider((ProjectFile)status.ExecutionInstance, fileName, this, _progressDisplay, _patternPlugin);
                    dataProvider.ApplyBadSpotFilter(ApplicationSettings.IsBadSpotFilterActive);
                }
            }
            );

            return dataProvider;
        }

        private LogfileDataProvider DoLoadLegacyFile(string fileName)
        {
            // Yields no provider, so ProjectLoader_RunWorkerCompleted keeps the current project.
            return null;
        }

        private void ProjectLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The progress display is closed on every outcome, including cancellation and errors.
            if (_progressDisplay != null)
            {
                _progressDisplay.FinishProgress();
            }

            if (e.Cancelled)
            {
                return;
            }

            if (e.Error != null)
            {
                // Errors are only logged, and the current project stays as it was.
                logger.Error(e.Error, "Could not load logfile");
            }
            else
            {
                var result = e.Result as LogfileDataProvider;
                // A null result, or one of another type, leaves the current project unchanged and
                // raises no event.
                if (result != null)
                {
                    _currentLogfileProvider = result;
                    FireCurrentProjectChanged();
                }
            }
        }

        private void LoadAvailableProjectsFromFolderSync(object data)
        {
            if (data == null)
            {
                return;
            }

            var directory = ((object[])data)[0] as string;
            // Searches only the top level of the directory for files ending in .paveproj.
            var files = Directory.GetFiles(directory, "*" + PAVE_PROJ_FILE_EXTENSION);
            var tmpProjects = new List<ProjectMetaInformation>();
            foreach (var file in files)
            {
                // Files whose metadata cannot be read are skipped.
                var meta = ProjectFile.ReadProjectMetaInfo(file);
                if (meta != null)
                {
                    // May return null when no usable GPS row is found; the entry is listed anyway.
                    var location = DetermineGPSCoordinatesFromLogFile(file);

                    var timeZoneBias = 0;
                    // Only V7 settings carry a time-zone bias; older metadata uses 0.
                    var metaV7 = meta as ProjectSettingsV7;
                    if (metaV7 != null)
                    {
                        timeZoneBias = metaV7.TimeZoneBias;
                    }

                    // A null fleet plus the file path marks this as a local entry, which is later
                    // loaded from FileName.
                    var projInfo = new ProjectMetaInformationBuilder(meta.UniqueID, file, null)
                        .SetLocation(location, meta.RoadwayID, meta.StartLocation, meta.Lift.ToString())
                        .SetComment(meta.Comment)
                        .SetPaverId(meta.PaverID, meta.OperatorName, "")
                        .SetDates(meta.CreationDate, meta.StartTime, DateTime.MinValue, false, timeZoneBias)
                        .Create();
                    tmpProjects.Add(projInfo);
                }
            }

            AvailableProjects = tmpProjects.ToArray();

            // Raised on this worker thread, so handlers that touch UI must switch threads
            // themselves.
            FireAvailableProjectsChanged();
        }

        private void LoadAvailableProjectsFromServerSync(object data)
        {
            var arrData = (object[])data;
            var fleet = arrData[0] as MaffEntry;
            var start = (DateTime)arrData[1];
            var end = (DateTime)arrData[2];
            // Runs on its own thread. A web-service failure is logged, and in that case
            // AvailableProjects is not replaced.
            IEnumerable<ProjectInfo> projects;
            try
            {
                // Only the values of the returned dictionary are used.
                projects = CybeNorController.getInstance().FetchProjectsFromTelvorix(fleet, start, end).Values;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Could not load the projects of the server");
                return;
            }

            var tmpProjects = new List<ProjectMetaInformation>();
            foreach (var project in projects)
            {
                // Server projects without both a latitude and a longitude are left out of the
                // list.
                if (!project.GPSLatitude.HasValue || !project.GPSLongitude.HasValue)
                {
                    continue;
                }

                var location = new GeoCoordinate(project.GPSLatitude.Value, project.GPSLongitude.Value);

                // A null file name plus the fleet marks this as a cloud entry, which
                // LoadProjectSync downloads before loading. Dates are the UTC values, with a bias
                // of 0.
                var projInfo = new ProjectMetaInformationBuilder(project.UniqueID, null, fleet)
                                    .SetLocation(location, project.RoadwayID, project.StartLocation, project.Lift.ToString())
                                    .SetComment(project.Comment)
                                    .SetPaverId(project.PaverID, project.OperatorName, "")
#pragma warning disable CS0618 // Typ oder Element ist veraltet
                                    .SetDates(project.CreationDateUTC, project.StartTimeUTC, DateTime.MinValue, project.IsFinished, 0)
#pragma warning restore CS0618 // Typ oder Element ist veraltet
                                    .Create();
                tmpProjects.Add(projInfo);
            }

            AvailableProjects = tmpProjects.ToArray();

            FireAvailableProjectsChanged();
        }

        /// <summary>
        /// Reads a fixed 50000-byte window from byte offset 100000 and deserializes objects one
        /// after another from a MemoryStream over the same buffer. When fewer than 10000 unread
        /// bytes remain in the buffer, the leftover bytes are moved to the front and the rest is
        /// refilled from the file. The first acceptable ThermalRow position is returned. A file
        /// shorter than the start offset reads 0 bytes, so the loop never runs and the result is
        /// null.
        /// </summary>
        private GeoCoordinate DetermineGPSCoordinatesFromLogFile(string fileName)
        {
            try
            {
                const int startPosition = 100000;
                const int bufferSize = 50000;
                const long reduceAgainBufferSize = 10000;

                var bytesRead = 0;

                long bytesConsumedTotal = 0;

                long positionBeforeRead;

                var buffer = new byte[bufferSize];
                using (var memStream = new MemoryStream(buffer))
                {
                    var ser = new SerTypesSerializer(memStream);
                    using (var logfileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        logfileStream.Position = startPosition;

                        bytesRead = logfileStream.Read(buffer, 0, bufferSize);
                        var bytesRemaining = bytesRead;

                        // bytesRemaining shrinks once the file is exhausted, so the loop ends when
                        // the deserializer reaches the end of the valid data.
                        while (memStream.Position < bytesRemaining)
                        {
                            positionBeforeRead = memStream.Position;
                            var current = ser.Deserialize();
                            bytesConsumedTotal += memStream.Position - positionBeforeRead;
                            // Length is the fixed buffer size, not the amount of valid data; for
                            // example, Position 42000 leaves 8000 bytes available.
                            var bytesAvailable = (int)memStream.Length - (int)memStream.Position;

                            if (bytesAvailable < reduceAgainBufferSize)
                            {
                                // Copies the unread tail to the buffer's start. In the example,
                                // 8000 bytes go to the front, up to 42000 fresh bytes are read in
                                // behind them, Position resets to 0, and bytesRemaining becomes
                                // 8000 plus the bytes read.
                                memStream.Read(buffer, 0, bytesAvailable);
                                bytesRead = logfileStream.Read(buffer, bytesAvailable, bufferSize - bytesAvailable);
                                memStream.Position = 0;
                                bytesRemaining = bytesAvailable + bytesRead;
                            }

                            // Everything other than a ThermalRow is skipped, but the refill above
                            // has already run for it.
                            if (current == null || !(current is ThermalRow)) continue;

                            var tr = current as ThermalRow;
                            if (tr.GPSPosition is GPSPositionWithQuality)
                            {
                                var gps = tr.GPSPosition as GPSPositionWithQuality;
                                // Quality-tagged fixes with 4 or fewer satellites, or a quality
                                // value of 40 or more, are skipped. The continue also keeps a
                                // rejected fix from reaching the unconditional branch below.
                                if (gps.SatelliteCount <= 4 || gps.SignalQuality >= 40) continue;

                                // Stored values are scaled by 1/100000, so a stored 4812345
                                // becomes 48.12345 degrees.
                                return new GeoCoordinate(gps.GPSLatitude / 100000.0, gps.GPSLongitude / 100000.0, gps.GPSAltitude);
                            }

                            if (tr.GPSPosition != null)
                            {
                                // Positions without quality data are accepted as soon as they are
                                // present.
                                return new GeoCoordinate(tr.GPSPosition.GPSLatitude / 100000.0, tr.GPSPosition.GPSLongitude / 100000.0, tr.GPSPosition.GPSAltitude);
                            }
                        }
                    }
                }
            }

            catch (SerializationException ex)
            {
                // Both catches only log, so a malformed file still shows up in the list with a
                // null location.
                logger.Warn(ex, "Could not determine gps position");
            }
            catch (Exception ex)
            {
                logger.Warn(ex, "Could not determine gps position");
            }

            // Reached on an error or when the scanned data holds no acceptable row.
            return null;
        }

        /// <summary>
        /// Waits until no other project is loading and starts a loader thread for the given argument.
        /// </summary>
        /// <param name="argument"><c>ProjectMetaInformation</c> instance or a string.</param>
        [Obsolete("Use backgroundworker instead of thread")]
        private void StartLoaderThread(object argument)
        {
            // Busy-waits on the caller's thread, polling every 10 ms, until the previous load
            // clears _loaderThread.
            while (_loaderThread != null)
            {
                Thread.Sleep(10);
            }

            // A foreground thread by default, so it keeps the process alive until it ends;
            // ShutDown joins it.
            _loaderThread = new Thread(LoadProjectSync) { Name = "ProjectManager LogFile - Loader" };
            _loaderThread.Start(argument);
        }

        [Obsolete("Handle file loading error")]
        /// <summary>
        /// Takes the <c>data</c> which was passed to the background thread, sets up meta information and
        /// queues for load procedure.
        /// </summary>
        /// <param name="data"><c>ProjectMetaInformation</c> instance or a string.</param>
        private void LoadProjectSync(object data)
        {
            if (_progressDisplay != null)
            {
                _progressDisplay.StartProgress(false, Strings.Strings.GetInstance().GetString("LoadingProject"));
            }

            try
            {
                // determine file path
                string fileName = null;
                // Stays true for a bare file path so that OnProjectLoaded adds the provider's own
                // metadata to the recent list. It is set to false below because metadata input was
                // already added.
                var useMetaFromFile = true;


                var metaInformation = data as ProjectMetaInformation;
                if (metaInformation != null)
                {
                    // Added before any download or read, so a failed load still leaves the entry
                    // in the recent list.
                    AddProjectToLastOpened(metaInformation);
                    useMetaFromFile = false;
                    if (metaInformation.Fleet != null)
                    {
                        // fetch log for paving train from a remote location
                        var fleet = metaInformation.Fleet;
                        var trainId = metaInformation.PaverId;
                        var creationDate = metaInformation.CreationDate;
                        var downloadFileName = TELVORIX.PaveIR.PPM.SDK.Utils.CreateDownloadFileName(trainId, creationDate);
                        var downloadedData = CybeNorController.getInstance().FetchProjectData(fleet, metaInformation.Id);
                        fileName = Path.Combine(MainFormController.DownloadDirectory, downloadFileName);
                        // Same download step as in ProjectLoader_DoWork: the file is saved under
                        // the download directory and then loaded by path.
                        File.WriteAllBytes(fileName, downloadedData);
                    }
                    else
                    {
                        // fetch log from local file system
                        fileName = metaInformation.FileName;
                    }
                }
                else if (data is string)
                {
                    fileName = data as string;
                }
                else
                {
                    logger.Warn("Started async loading of project but provided data was not a fileName and no Project Meta Information");
                    if (_progressDisplay != null)
                    {
                        _progressDisplay.FinishProgress();
                    }

                    // Early exit: the busy flag is released here because no callback will ever run
                    // for this argument.
                    _loaderThread = null;
                    return;
                }

                // load data, dependens on file extension
                if (fileName.ToLower().EndsWith(PAVE_PROJ_FILE_EXTENSION))
                {
                    logger.Debug("Try to load a logfile as paveproj");
                    ProjectFile.Read(fileName, delegate (IAsyncOperationStatus status)
                    {
                        try
                        {
                            if (_progressDisplay != null)
                            {
                                // Progress follows each status report from the reader.
                                _progressDisplay.UpdateProgress(status.PercentSucceeded);
                            }

                            if (status.IsCompleted)
                            {
                                var project = (ProjectFile)status.ExecutionInstance;
                                // Drops the log file LogfileManager was holding for a previous
                                // legacy project before the new project is installed.
                                LogfileManager.GetInstance().UnloadLogfile();
                                OnProjectLoaded(project, fileName, useMetaFromFile);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions thrown in the callback are handled here, so progress is
                            // closed and the loader slot is released even if the callback runs
                            // after Read has returned.
                            logger.Error(ex, "Loading project failed");
                            if (_progressDisplay != null)
                            {
                                _progressDisplay.FinishProgressWithError(Strings.Strings.GetInstance().GetString("ErrorLoadingProject"), ex);
                            }

                            _loaderThread = null;
                        }
                    }
                );
                }
                else if (fileName.ToLower().EndsWith(PAVE_PROJ_LEGACY_FILE_EXTENSION))
                {
                    logger.Debug("Try to load a logfile as legacy .log file");
                    // The factory result must implement ILogfileStreaming; if it does not, the
                    // cast throws into the outer catch.
                    var logfileStreamer = (ILogfileStreaming)LogfileFactory.CreateLogfile(fileName);
                    logfileStreamer.BeginRead(streamingResult =>
                    {
                        // update progress
                        if (_progressDisplay != null)
                        {
                            // Progress follows each streaming report, before the error and finish
                            // checks.
                            _progressDisplay.UpdateProgress(streamingResult.ProgressPercentage);
                        }

                        // on error
                        if (streamingResult.IsError)
                        {
                            if (_progressDisplay != null)
                            {
                                _progressDisplay.FinishProgressWithError(Strings.Strings.GetInstance().GetString("ErrorLoadingProject"), streamingResult.Error);
                            }

                            // Releases the loader slot after a failed legacy read, as after a failed project read.
                            _loaderThread = null;
                            return;
                        }

                        // if completed
                        if (streamingResult.IsFinished)
                        {
                            // Converts the legacy log into a ProjectFile so that both file types
                            // end in the same OnProjectLoaded path.
                            var project = LegacyLogfileConverter.Convert(streamingResult.Logfile);
                            // LogfileManager holds the read log file while its project is open, for File > Convert.
                            LogfileManager.GetInstance().LoadLogfile(streamingResult.Logfile, null);
                            // Passes true so that the recent list receives the metadata of the
                            // converted project.
                            OnProjectLoaded(project, fileName, true);
                        }
                    });
                }
                else
                {
                    // A file of another type is not loaded; the loader slot is released as on the other early exits.
                    logger.Warn("Started async loading of project but the file is neither a project nor a legacy log file: " + fileName);
                    if (_progressDisplay != null)
                    {
                        // The error display and the release of the slot mirror the other failure
                        // paths.
                        _progressDisplay.FinishProgressWithError(Strings.Strings.GetInstance().GetString("ErrorLoadingProject"));
                    }

                    _loaderThread = null;
                }
            }
            catch (Exception ex)
            {
                // write "unexpected error"
                logger.Error(ex, "Loading project failed");
                if (_progressDisplay != null)
                {
                    _progressDisplay.FinishProgressWithError(Strings.Strings.GetInstance().GetString("ErrorLoadingProject"), ex);
                }

                // Catches synchronous failures such as a failed download, a bad cast or a null
                // file name, and releases the loader slot.
                _loaderThread = null;
            }
        }

        /// <summary>
        /// This method is called when a project file has been loaded. It converts the result to
        /// an visualizable project and raises the project changed event.
        /// </summary>
        /// <param name="projectFile"></param>
        /// <param name="fileName"></param>
        private void OnProjectLoaded(ProjectFile projectFile, string fileName, bool addToLastOpened)
        {
            var dataProvider = new LogfileDataProvider(projectFile, fileName, this, _progressDisplay, _patternPlugin);
            // The filter is applied before the provider is published, so listeners never see it
            // unfiltered.
            dataProvider.ApplyBadSpotFilter(ApplicationSettings.IsBadSpotFilterActive);

            if (addToLastOpened)
            {
                // Uses the metadata from the file, because in this case no metadata object was
                // passed in.
                AddProjectToLastOpened(dataProvider.MetaInformation);
            }

            // Installed before the event, so listeners reading CurrentProject get the new
            // provider.
            _currentLogfileProvider = dataProvider;

            FireCurrentProjectChanged();
            if (_progressDisplay != null)
            {
                _progressDisplay.FinishProgress();
            }

            // Released last: IsLoading stays true until the listeners have run, and only then can
            // a waiting StartLoaderThread proceed.
            _loaderThread = null;
        }

        /// <summary>
        /// Dispatches an AvailableProjectsChangedEvent.
        /// </summary>
        private void FireAvailableProjectsChanged()
        {
            if (OnAvailableProjectsChanged != null)
            {
                // Runs on whichever thread triggered it, often a loader thread.
                OnAvailableProjectsChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Dispatches an CurrentProjectChangedEvent.
        /// </summary>
        private void FireCurrentProjectChanged(bool allProjectsChanged = false)
        {
            if (OnProjectsChanged != null)
            {
                // Differs from FireProjectDataChanged only in its flags: this one sets the second
                // flag, and the third passes allProjectsChanged through.
                OnProjectsChanged(this, new ProjectChangedEventArgs(false, true, allProjectsChanged));
            }
        }

        /// <summary>
        /// Dispatches an ProjectDataChangedEvent.
        /// </summary>
        private void FireProjectDataChanged()
        {
            if (OnProjectsChanged != null)
            {
                // Sets only the first flag; OnSettingsChanged uses it after every settings change.
                OnProjectsChanged(this, new ProjectChangedEventArgs(true, false, false));
            }
        }

        /// <summary>
        /// Toggles the distance hovering and stores the new state in the application settings.
        /// </summary>
        public void ToggleDistanceHovering()
        {
            var newIsDistanceHoveringActive = !ApplicationSettings.IsDistanceHoveringActive;
            // The transmitter and the stored setting receive the same value, keeping
            // IsDistanceHoveringEnabled and the transmitter in step.
            DistanceHoverTransmitter.IsDistanceHoveringEnabled = newIsDistanceHoveringActive;
            ApplicationSettings.IsDistanceHoveringActive = newIsDistanceHoveringActive;
        }
        #endregion
    }
}
