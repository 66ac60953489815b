/*
 * Starts the application. When another copy of the same executable is already running, the
 * command-line arguments are handed to it through the commands file and this process exits.
 * Otherwise it runs the updater, sets UI and thread culture from the configured language, and
 * builds a Ninject kernel in which nearly all services, windows and controllers are singletons.
 * RegisterComponents must finish before Application.Run: it creates the controllers, wires the
 * default dock windows, and loads reports and layout on the same MainForm instance that Main then
 * shows.
 */
using Ninject;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Extensions;
using TELVORIX.PaveIR.PPM.Messaging;
using TELVORIX.PaveIR.PPM.Reports;
using TELVORIX.PaveIR.PPM.Reports.Contract;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.UnitConversion;

using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Messaging;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Rendering;
using TELVORIX.PaveIR.PPM.SDK.Units;

using TELVORIX.PaveIR.PPM.ProjectMerger;
using TELVORIX.PaveIR.PPM.ProjectMerger.Contract;

using TELVORIX.PaveIR.PPM.Views;
using TELVORIX.PaveIR.PPM.Views.Contract;
using TELVORIX.PaveIR.PPM.Views.Contract.Data;

using TELVORIX.PaveIR.PPM.Model;

using TELVORIX.PaveIR.PPM.PatternRecognition;

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;


namespace TELVORIX.PaveIR.PPM
{
    static class Program
    {
        private static NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Folder of the executing assembly, taken from its CodeBase URI. Unescaping turns
        /// sequences such as %20 back into spaces before the folder part is taken.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }

        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // GetOtherRunningInstance returns null on its own failures, so any exception
                // caught here comes from forwarding the arguments. It is shown in a message box
                // and the process ends.
                Process otherInstance = GetOtherRunningInstance();
                if (otherInstance != null)
                {
                    // A second instance exits here, before the update check and before any UI
                    // setup.
                    SendArgumentsToRunningPPM(args);
                    return;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.StackTrace, e.Message);
                return;
            }

            CheckForUpdate();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Thread.CurrentCulture also changes number formats, which is why IniFile pins en-us
            // for the values it stores.
            Strings.Strings.GetInstance().UsedCulture = new System.Globalization.CultureInfo(CommonSettings.GetInstance().Language); // Read language from config file
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(CommonSettings.GetInstance().Language); // Apply localization

            try
            {
                var kernel = new StandardKernel();
                RegisterComponents(kernel, args);

                // RegisterComponents has already created the MainForm singleton, so Get returns
                // that same instance to run the message loop.
                Application.Run(kernel.Get<MainForm>());
            }

            catch (Exception e)
            {
                MessageBox.Show(e.FormatStackedExceptions(), "Application Init Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        internal static void RegisterComponents(Ninject.IKernel kernel, string[] args)
        {
            kernel.Bind<IMessageHub>().To<MessageHub>().InSingletonScope();
            // One ApplicationSettingsProvider instance serves both interfaces.
            kernel.Bind<IApplicationSettingsProvider, IUnitLocaleProvider>().To<ApplicationSettingsProvider>().InSingletonScope();
            kernel.Bind<IUnitConverterFactory>().To<UnitConverterFactory>().InSingletonScope();

            // IMainForm and MainForm resolve to one shared window instance.
            kernel.Bind<IMainForm, MainForm>().To<MainForm>().InSingletonScope();
            // MainFormDragDropFileHandler takes the main window as a plain Form.
            kernel.Bind<Form>().ToMethod(context => context.Kernel.Get<MainForm>());

            kernel.Bind<IModuleManager, ModuleManager>().To<ModuleManager>().InSingletonScope();
            kernel.Bind<IProjectManager, IProjectManagerInternal>().To<NewSDKProjectManager>().InSingletonScope();
            kernel.Bind<IDockContentManager, DockContentManager>().To<DockContentManager>().InSingletonScope();

            kernel.Bind<IMapWindow, MapWindow>().To<MapWindow>().InSingletonScope();
            kernel.Bind<IProfileWindow, ProfileWindow>().To<ProfileWindow>().InSingletonScope();
            kernel.Bind<IColorMapWindow, ColourMapWindow>().To<ColourMapWindow>().InSingletonScope();
            kernel.Bind<IProjectPropertiesWindow, ProjectPropertiesWindow>().To<ProjectPropertiesWindow>().InSingletonScope();

            kernel.Bind<IMapWindowController>().To<MapWindowController>().InSingletonScope();
            kernel.Bind<IProjectRenderer>().To<ProjectRendererImpl>().InSingletonScope();

            kernel.Bind<IReportManager>().To<ReportManager>().InSingletonScope();

            kernel.Bind<IDockLayoutManager>().To<DockLayoutManager>().InSingletonScope();

            kernel.Bind<IScreenshotController>().To<ScreenshotController>().InSingletonScope();
            kernel.Bind<IScreenshotMaker>().To<ScreenshotMaker>().InSingletonScope();

            kernel.Bind<IMainFormController>().To<MainFormController>().InSingletonScope();

            // The arguments are bound as a fixed object, so any component can receive them by
            // injection.
            kernel.Bind<CommandLineArgsProvider>().ToConstant(new CommandLineArgsProvider(args));
            kernel.Bind<ReportsLoader>().ToSelf().InSingletonScope();
            kernel.Bind<ProfileWindowController>().ToSelf().InSingletonScope();
            kernel.Bind<MainFormDragDropFileHandler>().ToSelf().InSingletonScope();
            kernel.Bind<PropertyWindow>().ToSelf().InSingletonScope();
            kernel.Bind<ColorMapWindowController>().ToSelf().InSingletonScope();
            kernel.Bind<ProjectPropertiesWindowController>().ToSelf().InSingletonScope();
            PatternRecognition.ServiceRegistrator.RegisterServices(kernel);

            kernel.Load(new ProjectMergerModule());

            // The form must exist before its ProgressDisplay can be bound as the constant
            // IProgressDisplay. Anything resolved after this point that asks for IProgressDisplay
            // gets that object.
            MainForm mainForm = kernel.Get<MainForm>();
            kernel.Bind<IProgressDisplay>().ToConstant<IProgressDisplayInternal>(mainForm.ProgressDisplay);

            // Instantiate all controllers, because creation alone triggers event registration.
            kernel.Get<IMainFormController>();
            kernel.Get<MainFormDragDropFileHandler>();
            kernel.Get<ProfileWindowController>();
            kernel.Get<ColorMapWindowController>();
            kernel.Get<ProjectPropertiesWindowController>();
            kernel.Get<IProjectMergerPlugin>();
            MapWindow mapWindow = kernel.Get<MapWindow>();
            ProfileWindow profileWindow = kernel.Get<ProfileWindow>();
            ColourMapWindow colourMapWindow = kernel.Get<ColourMapWindow>();
            ProjectPropertiesWindow projectPropertiesWindow = kernel.Get<ProjectPropertiesWindow>();
            DockContentManager dockContentManager = kernel.Get<DockContentManager>();
            IDockLayoutManager dockLayout = kernel.Get<IDockLayoutManager>();

            // Add all controls to main form.
            mainForm.AddShadowControl(mapWindow.MapShadowControl);

            // The default windows are registered with the dock manager before the persisted layout
            // is loaded below.
            dockContentManager.RegisterDefaultDockContent(EDefaultViewType.Profile, profileWindow);
            dockContentManager.RegisterDefaultDockContent(EDefaultViewType.Map, mapWindow);
            dockContentManager.RegisterDefaultDockContent(EDefaultViewType.ColorMap, colourMapWindow);
            dockContentManager.RegisterDefaultDockContent(EDefaultViewType.ProjectProperties, projectPropertiesWindow);
            kernel.Get<ReportsLoader>().LoadReports();

            try
            {
                // A failure here only shows a warning, and startup continues without rethrowing.
                dockLayout.LoadPersistedDockPanelsOrDefault();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.FormatStackedExceptions(), "Could not load window layout", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // The default windows get their handles here, on the UI thread, as ModuleManager gives the module views
            // theirs: a project named on the command line starts loading before the main form has shown them.
            foreach (Control window in new Control[] { mapWindow, profileWindow, colourMapWindow, projectPropertiesWindow })
            {
                // Reading Handle creates the native window if it doesn't exist yet; the value
                // itself is discarded.
                _ = window.Handle;
            }
        }

        private static void CheckForUpdate()
        {
            // A silent.install marker beside the assembly turns off the update check entirely.
            if (File.Exists(Path.Combine(AssemblyDirectory, "silent.install")))
            {
                _logger.Info("Skipping check for automatic install. Application was installed in SILENT mode");
                return;
            }

            try
            {
                // The two updater files are looked up relative to the current working folder. When
                // present there, they are moved into the Update subfolder; when absent, the copies
                // already in Update are used.
                MoveFileToUpdateDirectory("HttpUpdate.exe");
                MoveFileToUpdateDirectory("HttpUpdate.exe.config");
                // The updater is started without waiting, so the application keeps starting
                // alongside it. Any failure, including a missing updater executable, is only
                // logged.
                Process.Start(new ProcessStartInfo
                {
                    Arguments = "",
                    FileName = Path.Combine(AssemblyDirectory, "Update", "HttpUpdate.exe"),
                });
            }
            catch (Exception e)
            {
                _logger.Error(e, "Check for automatic update failed");
            }
        }

        private static void MoveFileToUpdateDirectory(string file)
        {
            string updateDirectory = Path.Combine(AssemblyDirectory, "Update");
            string destination = Path.Combine(updateDirectory, file);

            try
            {
                Directory.CreateDirectory(updateDirectory);
                // A file missing from the working folder is no error: nothing is moved. An
                // existing destination is deleted first because the two-argument File.Move does
                // not overwrite.
                if (Directory.Exists(updateDirectory) && File.Exists(file))
                {
                    if (File.Exists(destination))
                        File.Delete(destination);
                    File.Move(file, destination);
                }
            }
            catch (Exception e)
            {
                // Wrapping keeps the original exception as the inner exception and adds both
                // paths. CheckForUpdate logs the result.
                throw new Exception(string.Concat("Could not copy file [", file, "] to UPDATE-directory [", updateDirectory, "]"), e);
            }
        }

        private static Process GetOtherRunningInstance()
        {
            try
            {
                Process currentProcess = Process.GetCurrentProcess();
                // Candidates share this process's name; the current process and any with a
                // different executable path are skipped below.
                Process[] processesByName = Process.GetProcessesByName(currentProcess.ProcessName);
                // Under Mono every other program is listed under the runtime's name; there the
                // command line tells which program a process runs.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    string exePath = Assembly.GetEntryAssembly().Location;
                    // Replaces the name-based list with every process whose command line names
                    // this entry assembly's file.
                    processesByName = Process.GetProcesses().Where(p => RunsProgram(p, exePath)).ToArray();
                }
                foreach (Process otherProcess in processesByName)
                {
                    if (otherProcess.Id.Equals(currentProcess.Id))
                        continue;
                    // Matching the executable path, not just the name, ignores unrelated programs
                    // that share the process name.
                    if (otherProcess.MainModule.FileName.Equals(currentProcess.MainModule.FileName))
                    {
                        return otherProcess;
                    }
                }
            }
            catch (Exception)
            {
                // Normally, this exception only appears while debugging in VisualStudio when
                // this process was not started directly but via the VisualStudio debugger.
                // There is nothing to do in this case and the program can continue here.
            }
            // null means either that no other instance was found or that the lookup failed.
            return null;
        }

        /// <summary>
        /// True when the process was started with this program file; a relative path on its
        /// command line is taken from its own working folder.
        /// </summary>
        private static bool RunsProgram(Process process, string exePath)
        {
            try
            {
                // The working folder is process-wide, so it is restored in finally even when
                // reading the command line fails.
                string currentDirectory = Directory.GetCurrentDirectory();
                // /proc/<pid>/cwd points at the other process's working folder, so
                // Path.GetFullPath below resolves that process's relative arguments from there.
                Directory.SetCurrentDirectory("/proc/" + process.Id + "/cwd");
                try
                {
                    // cmdline holds NUL-separated arguments, and empty pieces, such as the one
                    // after the trailing NUL, are skipped. Example: running 'mono ./app.exe' from
                    // /opt/app gives '/opt/app/app.exe', which equals exePath for that file.
                    return File.ReadAllText("/proc/" + process.Id + "/cmdline").Split('\0').Any(arg => arg.Length > 0 && Path.GetFullPath(arg) == exePath);
                }
                finally
                {
                    Directory.SetCurrentDirectory(currentDirectory);
                }
            }
            catch (Exception)
            {
                // A process that has ended, or whose /proc entries can't be read, counts as not
                // running this program.
                return false;
            }
        }

        static void SendArgumentsToRunningPPM(string[] ppmArguments)
        {
            // Only exactly three arguments are forwarded; any other count is dropped silently, and
            // the calling process still exits.
            if (ppmArguments.Length != 3)
                return;

            // StreamWriter replaces any existing commands file rather than appending to it.
            using (StreamWriter streamWriter = new StreamWriter(CommandInputWatcher.s_CommandsFileName))
            {
                streamWriter.WriteLine(CommandInputWatcher.s_CommandsFileHeader);
                // Three arguments a, b, c become the line DownloadProjectFrom_eRoutes(a,b,c),
                // written after the header line.
                streamWriter.WriteLine(CommandInputWatcher.CommandType.DownloadProjectFrom_eRoutes.ToString() + String.Format("({0},{1},{2})", ppmArguments[0], ppmArguments[1], ppmArguments[2]));
            }
        }

    }
}
