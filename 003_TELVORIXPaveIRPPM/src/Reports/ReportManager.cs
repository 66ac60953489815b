/*
 * Keeps the saved list of report layouts and the named report builders, and creates reports on a
 * background thread by one of two paths. The layout path collects labels, map images and data from
 * the modules the layout uses into a temporary XML file, then runs the external ReportGenerator
 * and maps its exit code to a result. The builder path lets a registered IReportBuilder render
 * through a ReportCreator and saves the output directly. CreateReportAsync stores the layout,
 * output name, callback and result in fields that the worker thread reads, so these always
 * describe the most recent call. AbortReportCreation sets a flag that the worker checks at fixed
 * points and also asks the active builder to stop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Extensions;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Modules;
using TELVORIX.PaveIR.PPM.Properties;
using TELVORIX.PaveIR.PPM.Reports.Contract;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Report;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation;
using NLog;

namespace TELVORIX.PaveIR.PPM.Reports
{
    internal class ReportManager : IReportManager
    {
        /// <summary>
        /// LOW adds " -lowres" to the generator arguments; the constructor selects HIGH.
        /// </summary>
        public enum OutputResolution
        {
            HIGH,
            LOW
        }

        /// <summary>
        /// Forwards a builder's progress into the ReportCreatingResult that CreateReportAsync
        /// returned to the caller.
        /// </summary>
        private class ReportProgressListenerImpl : IReportProgressListener
        {
            private readonly ReportCreatingResult _result;

            public ReportProgressListenerImpl(ReportCreatingResult result)
            {
                _result = result ?? throw new ArgumentNullException("result");
            }

            public void SetProgressPercentage(int percentage)
            {
                _result.SetProgressPercentage(percentage);
            }
        }

        private readonly IProjectManagerInternal _projectManager;

        private readonly IModuleManager _moduleManager;

        private readonly IMapWindowController _mapWindowController;

        /// <summary>
        /// Report names in this list are unique, because RegisterReportBuilder rejects duplicates;
        /// getReportBuilder searches it by name.
        /// </summary>
        private readonly List<IReportBuilder> _reportBuilders = new List<IReportBuilder>();

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A "Reports" folder next to the executing assembly's file.
        /// </summary>
        private readonly string _ReportsDirectory = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Reports");

        private ReportsDataTable _DataSource;

        private readonly bool _silent;

        private bool _active = true;

        public ReportsDataTable DataSource => _DataSource;

        public IEnumerable<IReportBuilder> ReportBuilders => _reportBuilders;

        public string ReportsDirectory => _ReportsDirectory;

        public OutputResolution ReportResolution { get; set; }

        /// <summary>
        /// Written by the caller's thread in AbortReportCreation and read by the worker; each
        /// CreateReportAsync call clears it.
        /// </summary>
        private bool _reportCreationAborted { get; set; }

        private string _reportLayout { get; set; }

        private string _reportOutputFileName { get; set; }

        private ReportFinishedCallback onReportFinished { get; set; }

        private ReportCreatingResult _reportCreationResult { get; set; }

        /// <summary>
        /// Set only while the builder path runs and cleared in its finally block, so an abort
        /// reaches a builder only during BuildReport or saving.
        /// </summary>
        private IReportBuilder _currentActiveReportBuilder { get; set; }

        public ReportManager(IProjectManagerInternal projectManager, IModuleManager moduleManager, IMapWindowController mapWindowController)
        {
            _projectManager = projectManager;
            _moduleManager = moduleManager;
            _mapWindowController = mapWindowController;
            ReportResolution = OutputResolution.HIGH;
            _logger.Info("ReportManager instantiated.");
        }

        [Obsolete]
        public void Shutdown()
        {
            _active = false;
        }

        /// <summary>
        /// Starts from an empty table and then loads the saved file. A read failure, such as no
        /// file on first use, is only logged. AcceptChanges marks the loaded rows unchanged, so a
        /// later RejectChanges returns to this state.
        /// </summary>
        public void InitializeDataSource()
        {
            _DataSource = ReportsDataTable.CreateNewInstance();
            try
            {
                _DataSource.ReadXml(ReportsDataTable.ReportsSerializationFileName);
            }
            catch (Exception ex)
            {
                _logger.Warn("ReadXml exception: " + ex.Message);
            }
            _DataSource.AcceptChanges();
        }

        public void PersistDataSource()
        {
            _DataSource.Persist();
        }

        /// <summary>
        /// Returns at once. Progress, completion and errors arrive through the returned result and
        /// the callback, which run on the "ReportCreator" thread and not on the caller's thread.
        /// The caller's culture is copied so that numbers in labels are formatted the same way.
        /// </summary>
        public ReportCreatingResult CreateReportAsync(string reportLayoutFileName, string reportOutputFileName, bool useReportBuilder, ReportFinishedCallback callback)
        {
            _logger.Trace("Start ReportManager.CreateReport Async");
            _reportCreationAborted = false;
            _reportLayout = reportLayoutFileName;
            _reportOutputFileName = reportOutputFileName;
            onReportFinished = callback;
            _reportCreationResult = new ReportCreatingResult(reportOutputFileName);
            // When the builder path is used, reportLayoutFileName is the builder's report name and
            // not a file path.
            Thread thread = (useReportBuilder ? new Thread(createReportWithReportBuilder) : new Thread(createReportWithLayout));
            thread.Name = "ReportCreator";
            thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thread.Start();
            return _reportCreationResult;
        }

        public void AbortReportCreation()
        {
            _logger.Info("Report creation aborted");
            _reportCreationAborted = true;
            try
            {
                // Exceptions from the builder's Abort are logged and not passed on, so the abort
                // flag stays set either way.
                _currentActiveReportBuilder?.Abort();
            }
            catch (Exception ex)
            {
                _logger.Warn("Could not abort current running report builder: " + ex.Message);
            }
        }

        /// <summary>
        /// A null builder throws ArgumentNullException and a name that is already registered throws
        /// ArgumentException. Before the builder is added, each of its preference views is filled
        /// from the current user preferences.
        /// </summary>
        public void RegisterReportBuilder(IReportBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException("builder");
            }
            foreach (IReportBuilder reportBuilder in _reportBuilders)
            {
                if (reportBuilder.ReportName == builder.ReportName)
                {
                    throw new ArgumentException("A Report Builder with name '" + builder.ReportName + "' already exists", "builder");
                }
            }
            foreach (PluginPreferencesView preferencesView in builder.PreferencesViews)
            {
                preferencesView.UpdateDisplay(_projectManager.UserPreferences);
            }
            _reportBuilders.Add(builder);
        }

        public void RejectChanges()
        {
            DataSource.RejectChanges();
        }

        /// <summary>
        /// Commits pending edits and writes the table file right away, whereas RejectChanges
        /// reverts to the last accepted state without writing.
        /// </summary>
        public void AcceptChanges()
        {
            DataSource.AcceptChanges();
            PersistDataSource();
        }

        /// <summary>
        /// Runs on the worker thread. Assumes the project has at least one profile row and at least
        /// one displayed sensor; an empty row array throws on the first index, which ends the report
        /// with that error.
        /// </summary>
        private void createReportWithLayout()
        {
            _logger.Trace("BEGIN ReportManager.CreateReportWithLayout");
            try
            {
                IProjectDataProvider currentProject = _projectManager.CurrentProject;
                ReportBuilder reportBuilder = new ReportBuilder();
                reportBuilder.AddLogFileData(currentProject.ProjectFile, Units.getInstance(), _projectManager.ApplicationSettings);
                // The segment label takes the default segment length converted to the current
                // distance unit, followed by that unit's name.
                reportBuilder.AddLabel("segment", Units.getInstance().ConvertHighDistanceToCurrent(DefaultParameters.GetInstance().LengthSegment).ToString() + " " + Units.getInstance().HighDistance);
                reportBuilder.AddLabel("ignoredAreas", currentProject.MetaInformation.IgnoredAreas.Length.ToString());
                reportBuilder.AddLabel("latitudeStart", currentProject.ProfileRows[0].Location.FormatLatitude());
                reportBuilder.AddLabel("longitudeStart", currentProject.ProfileRows[0].Location.FormatLongitude());
                reportBuilder.AddLabel("latitudeEnd", currentProject.ProfileRows[currentProject.ProfileRows.Length - 1].Location.FormatLatitude());
                reportBuilder.AddLabel("longitudeEnd", currentProject.ProfileRows[currentProject.ProfileRows.Length - 1].Location.FormatLongitude());
                ModuleElement moduleElement = new ModuleElement
                {
                    key = "Map"
                };
                // Three images: a 300x300 map, a 1024x768 profile map, and a clone of that profile
                // map turned by 270 degrees. The clone is needed because RotateFlip changes the
                // bitmap in place.
                Bitmap mapImage = _mapWindowController.GetMapImage(300, 300);
                Bitmap mapImage2 = _mapWindowController.GetMapImage(1024, 768);
                Bitmap mapImage3 = (Bitmap)mapImage2.Clone();
                mapImage3.RotateFlip(RotateFlipType.Rotate270FlipNone);
                moduleElement.Items.Add(ReportBuilder.CreateImageElement("map", mapImage));
                moduleElement.Items.Add(ReportBuilder.CreateImageElement("profilemap", mapImage2));
                moduleElement.Items.Add(ReportBuilder.CreateImageElement("profilemapturn", mapImage3));
                reportBuilder.AddModuleData(moduleElement);
                // Finds the first and last displayed sensor; hidden sensors between them still
                // count toward the span.
                int num = -1;
                int num2 = -1;
                for (int i = 0; i < currentProject.MetaInformation.DisplayedSensors.Length; i++)
                {
                    if (currentProject.MetaInformation.DisplayedSensors[i])
                    {
                        if (num < 0)
                        {
                            num = i;
                        }
                        num2 = i;
                    }
                }
                int num3 = num2 - num + 1;
                // The analysed width is the paving width scaled by the share of sensors in the
                // span. For example, 16 sensors with 2 through 13 displayed give a span of 12, so
                // a width of 10 gives 10 * 12 / 16 = 7.5.
                double num4 = currentProject.ProjectFile.ProjectSettings.PavingWidth * num3 / currentProject.MetaInformation.DisplayedSensors.Length;
                reportBuilder.AddLabel("analysedWidth", Units.getInstance().ConvertHighDistanceToCurrent(num4).ToString("0.0") + " " + Units.getInstance().HighDistance);
                // Only modules named in the layout add data, but every module counts toward
                // progress. After the third of 6 modules, progress is 3 * 100 / 6 = 50.
                List<string> list = extractModulesUsedByReport(_reportLayout);
                int count = _moduleManager.Modules.Count();
                int num5 = 0;
                SegmentationModule.getInstance().init();
                foreach (IProjectAnalyserModule module in _moduleManager.Modules)
                {
                    // An abort returns here, before the temporary data file is written or the
                    // generator is started.
                    if (_reportCreationAborted)
                    {
                        return;
                    }
                    if (list.Count > 0 && list.Contains(module.Name))
                    {
                        reportBuilder.AddModuleData(module.CreateReportData());
                    }
                    num5++;
                    _reportCreationResult.SetProgressPercentage(num5 * 100 / count);
                }
                // Uses a fixed temporary file in the parent of the user app data folder; each run
                // overwrites it.
                string text = Path.Combine(Directory.GetParent(Application.UserAppDataPath).FullName, "tempReport.xml");
                reportBuilder.Report.SaveToFile(text);
                Process process = new Process();
                process.StartInfo.FileName = Path.Combine(Application.StartupPath, "ReportGenerator", "ReportGenerator.exe");
                string text2 = "";
                if (ReportResolution == OutputResolution.LOW)
                {
                    text2 = " -lowres";
                }
                // Each path is wrapped by quoteArgument so that spaces and quotes survive
                // command-line parsing, and -openoutput is always passed.
                string text3 = "-layout " + quoteArgument(_reportLayout) + " -data " + quoteArgument(text) + " -output " + quoteArgument(_reportOutputFileName) + " -openoutput" + text2;
                process.StartInfo.Arguments = text3;
                try
                {
                    // The last abort check; once the generator process has started, the abort flag
                    // no longer stops it.
                    if (_reportCreationAborted)
                    {
                        return;
                    }
                    process.Start();
                }
                catch (Exception ex)
                {
                    _reportCreationResult.SetError(new Exception("No Report Generator found"));
                    onReportFinished(_reportCreationResult);
                    _logger.Error(ex, "Could not create report");
                    return;
                }
                // Blocks the worker thread until the generator exits.
                process.WaitForExit();
                string text4 = "Unknown error";
                // Exit code 0 finishes the report. Codes 1 to 4 have their own messages, and any
                // other code keeps "Unknown error".
                switch (process.ExitCode)
                {
                    case 0:
                        _reportCreationResult.SetIsFinished(isFinished: true);
                        onReportFinished(_reportCreationResult);
                        _logger.Debug("END ReportManager.CreateReport");
                        return;
                    case 1:
                        text4 = "LayoutFile is missing: " + _reportLayout;
                        break;
                    case 2:
                        text4 = "Data file is missing";
                        break;
                    case 3:
                        text4 = "Report Data could not be exported";
                        break;
                    case 4:
                        text4 = "Output file is used by another program";
                        break;
                }
                _reportCreationResult.SetError(new Exception(text4));
                onReportFinished(_reportCreationResult);
                _logger.Error("Could not create report: " + text4);
            }
            catch (Exception ex)
            {
                // A failure before or after the generator runs, such as a missing or malformed layout
                // file, ends the report with its error.
                _reportCreationResult.SetError(ex);
                onReportFinished(_reportCreationResult);
                _logger.Error(ex, "Could not create report");
            }
        }

        /// <summary>
        /// Escapes each quote with a backslash. A trailing backslash is doubled so that it doesn't
        /// escape the closing quote: C:\out\ becomes "C:\out\\". Null becomes "".
        /// </summary>
        private static string quoteArgument(string value)
        {
            string escaped = (value ?? string.Empty).Replace("\"", "\\\"");
            if (escaped.EndsWith("\\"))
            {
                escaped += "\\";
            }
            return "\"" + escaped + "\"";
        }

        /// <summary>
        /// Looks up the builder by the stored name; if none matches, the exception ends the run as
        /// an error. An abort that BuildReport returns from is turned into an "Aborted by user"
        /// error before anything is saved. The finally block clears the active builder and calls
        /// the callback exactly once, whether the run succeeded or failed.
        /// </summary>
        private void createReportWithReportBuilder()
        {
            _logger.Trace("BEGIN ReportManager.CreateReportWithReportBuilder");
            try
            {
                _currentActiveReportBuilder = getReportBuilder(_reportLayout);
                if (_currentActiveReportBuilder == null)
                {
                    throw new Exception("No Report with name '" + _reportLayout + "'");
                }
                ReportCreator reportCreator = new ReportCreator();
                _currentActiveReportBuilder.BuildReport(_projectManager, _moduleManager, reportCreator, new ReportProgressListenerImpl(_reportCreationResult));
                if (_reportCreationAborted)
                {
                    throw new Exception("Aborted by user");
                }
                reportCreator.RenderDecorations();
                reportCreator.Save(_reportOutputFileName);
                if (!_silent)
                {
                    // Opens the saved output with the program the system associates with its file
                    // type.
                    Process.Start(_reportOutputFileName);
                }
                _reportCreationResult.SetIsFinished(isFinished: true);
            }
            catch (Exception exception)
            {
                _reportCreationResult.SetError(exception);
                _logger.Error("Could not create report with report builder: " + exception.Message);
            }
            finally
            {
                _currentActiveReportBuilder = null;
                onReportFinished(_reportCreationResult);
            }
            _logger.Trace("END ReportManager.CreateReportWithReportBuilder");
        }

        /// <summary>
        /// Returns the first builder whose name matches exactly, comparing case-sensitively, or
        /// null if none matches.
        /// </summary>
        private IReportBuilder getReportBuilder(string name)
        {
            foreach (IReportBuilder reportBuilder in _reportBuilders)
            {
                if (reportBuilder.ReportName == name)
                {
                    return reportBuilder;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects module names from every TContainerField element's "value" attribute; a variable counts
        /// only if it has a dot, and the part before the first dot is taken. DTDs and external
        /// resolution are switched off while reading.
        /// </summary>
        private List<string> extractModulesUsedByReport(string layoutFile)
        {
            List<string> list = new List<string>();
            XmlTextReader xmlTextReader = new XmlTextReader(layoutFile)
            {
                DtdProcessing = DtdProcessing.Ignore,
                XmlResolver = null
            };
            while (xmlTextReader.Read())
            {
                if (!(xmlTextReader.Name == "TContainerField") || xmlTextReader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                string attribute = xmlTextReader.GetAttribute("value");
                // Example: the value "[Temp.Avg] and [Date]" gives the variables "Temp.Avg" and
                // "Date", which adds the single module "Temp"; a module used several times is
                // added once.
                foreach (string item in exctractUsedVariables(attribute))
                {
                    string[] array = item.Split('.');
                    if (array.Length > 1 && !list.Contains(array[0]))
                    {
                        list.Add(array[0]);
                        Console.WriteLine("used module: " + array[0]);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Repeatedly takes the text between the first '[' and the next ']' after it, then
        /// continues after that ']'. For example, "a[x]b[y.z]" gives "x" and "y.z".
        /// </summary>
        private List<string> exctractUsedVariables(string value)
        {
            List<string> list = new List<string>();
            while (value.Contains("[") && value.Contains("]"))
            {
                int num = value.IndexOf("[");
                value = value.Substring(num + 1);
                int num2 = value.IndexOf("]");
                string item = value.Substring(0, num2);
                list.Add(item);
                value = value.Substring(num2 + 1);
            }
            return list;
        }
    }
}
