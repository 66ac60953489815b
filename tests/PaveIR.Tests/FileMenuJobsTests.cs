/*
 * Tests the File menu jobs against a small project written into a per-test temp directory. Most
 * tests write a V8 logfile with MakeProject and load it through a NewSDKProjectManager resolved
 * from CreateKernel. They then run an exporter or the TSI conversion on the loaded project.
 * Loading runs in the background, so every test polls CurrentProject with SpinWait before using
 * it. The merge test builds its own kernel from ProjectMergerModule, puts MergeDialog in place of
 * the window and starts the merge by publishing a MergeProjectsMessage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Ninject;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Logging;
using TELVORIX.PaveIR.PPM.Messaging;
using TELVORIX.PaveIR.PPM.ProjectDataProviders;
using TELVORIX.PaveIR.PPM.ProjectMerger;
using TELVORIX.PaveIR.PPM.ProjectMerger.Contract;
using TELVORIX.PaveIR.PPM.ProjectMerger.Data;
using TELVORIX.PaveIR.PPM.ProjectMerger.View;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Messaging;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.UnitConversion;
using Xunit;

namespace PaveIR.Tests
{
    /// <summary>File menu jobs on a made project: the five exporters, the TSI conversion and the merge.</summary>
    public class FileMenuJobsTests : IDisposable
    {
        /// <summary>
        /// Fixed UTC start. With the project's TimeZoneBias of 120 min, 08:00 UTC is written as
        /// 10:00 local, which is why the expected export lines read 10:00:00.
        /// </summary>
        private static readonly DateTime t0 = new DateTime(2024, 5, 6, 8, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own directory and file
        /// names such as x.paveproj never clash.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "FileMenuJobsTests_" + Guid.NewGuid().ToString("N"));

        public FileMenuJobsTests()
        {
            Directory.CreateDirectory(dir);
            // Points XDG_CONFIG_HOME at the temp directory. The variable is process-wide, so it
            // holds the directory of the most recently constructed test.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
        }

        /// <summary>
        /// Recursive delete removes the project files and every export a test wrote.
        /// </summary>
        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>Rows 1 m and 1 s apart with four spots each, time zone bias 120 min, segment length 5 m.</summary>
        private string MakeProject(string name, int first, int rows, double startStation = 0)
        {
            string file = Path.Combine(dir, name);
            // Saved synchronously so the file exists before any manager is asked to load it.
            LogfileManager.SaveLogFileSync(new LogfileV8
            {
                FileName = file, NumberOfSensors = 4, PaverID = "P1", DeviceID = "D1", SegmentLength = 5, PavingWidth = 4, TimeZoneBias = 120,
                StartStation = startStation, StationDistance = 1, StationsAscending = true, CreationDate = t0.Date, StartTime = t0.AddSeconds(first),
                Data = Enumerable.Range(first, rows).Select(i =>
                {
                    // The row index is one-based, while distance and seconds equal i. Because
                    // first offsets all of them, a project made with first = 6 continues at index
                    // 7, 6 m and t0 + 6 s.
                    var row = new SampleRow(i + 1);
                    row.SetDistance(i);
                    row.SetGPS(11.5 + i * 1e-5, 48.1);
                    row.SetTimeStamp(t0.AddSeconds(i));
                    // Only the third spot changes per row (1500 + i), so exported lines can be
                    // matched to their row, e.g. row 11 gives 1511, exported as 151.1.
                    row.CreateSampleSpots(new short[] { 1400, 1453, (short)(1500 + i), 1380 });
                    return (ISampleRow)row;
                }).ToList()
            });
            return file;
        }


        /// <summary>The kernel with the bindings the project manager takes, as Program binds them.</summary>
        internal static IKernel CreateKernel()
        {
            var kernel = new StandardKernel();
            // A single ApplicationSettingsProvider serves both interfaces, so settings and unit
            // locale come from the same object.
            kernel.Bind<IApplicationSettingsProvider, IUnitLocaleProvider>().To<ApplicationSettingsProvider>().InSingletonScope();
            kernel.Bind<IUnitConverterFactory>().To<UnitConverterFactory>().InSingletonScope();
            // Bound without a scope, so each resolve creates a new TestProgress.
            kernel.Bind<IProgressDisplay>().To<TestProgress>();
            TELVORIX.PaveIR.PPM.PatternRecognition.ServiceRegistrator.RegisterServices(kernel);
            return kernel;
        }

        /// <summary>The project manager as Program binds it, with the made project loaded.</summary>
        private IProjectManagerInternal LoadProject()
        {
            // NewSDKProjectManager is concrete, so Ninject builds it directly and fills its
            // constructor from the bindings above.
            var manager = CreateKernel().Get<NewSDKProjectManager>();
            manager.LoadProject(MakeProject("x.paveproj", 0, 12));
            // LoadProject returns before loading ends; the test fails if no project appears within
            // 20 s.
            Assert.True(SpinWait.SpinUntil(() => manager.CurrentProject != null, 20000));
            return manager;
        }

        /// <summary>
        /// Each case gives the exporter, output file, expected header (null means the localized
        /// default), number of data lines after it, and the start of the first data line. Belgium
        /// expects 48 lines: 12 rows × 4 spots.
        /// </summary>
        [Theory]
        [InlineData("csv-default", "out.txt", null, 12, "1;")]
        [InlineData("csv-generic", "out.csv", "Time [dd.MM.yyyy HH:mm:ss];Distance [m];Latitude;Longitude;Altitude [m];Scanner[1] [°C];", 12, "06.05.2024 10:00:00;0;")]
        [InlineData("csv-reduced-generic", "out.csv", "Time [dd.MM.yyyy HH:mm:ss];Distance [m];Latitude;Longitude;Altitude [m];Average Temp. Scanner [°C]", 12, "06.05.2024 10:00:00;0;")]
        [InlineData("belgium", "out.csv", "DateTime;RowNumber;TileNumber;Altitude;Heading;Latitude;Longitude;Temperature", 48, "6-5-2024 10:00;0;0;0;N/A;")]
        [InlineData("asphalt-open", "out.scan.csv", "Zone 1,Zone 2,Zone 3,Zone 4,actual comp time", 12, "140.00,145.30,150.00,138.00,10:00:00")]
        public void ExporterWritesItsHeaderAndOneLinePerRow(string exporterName, string fileName, string header, int lines, string firstLine)
        {
            var manager = LoadProject();
            string file = Path.Combine(dir, fileName);

            // Single throws if no exporter, or more than one, has the name.
            manager.Exporters.Single(e => e.Name == exporterName).ExportProject(manager.CurrentProject, file);

            var written = File.ReadAllLines(file).ToList();
            header = header ?? TELVORIX.PaveIR.PPM.Strings.Strings.GetInstance().GetString("CSV_DataIndex") + ";";
            int at = written.FindIndex(l => l.StartsWith(header));
            Assert.True(at >= 0, "no header " + header);
            // Every line after the header counts as data, so a trailing empty line would fail the
            // count.
            Assert.Equal(lines, written.Count - at - 1);
            Assert.StartsWith(firstLine, written[at + 1]);
            // asphalt-open also writes out.gps.csv. Its last line is row 11 at 10:00:11 local.
            // Longitude 11.5 + 11e-5 = 11.50011°, where 0.00011 × 3600 = 0.396″. Latitude 48.1° is
            // 48°06′.
            if (exporterName == "asphalt-open")
                Assert.Equal("11,N48°06'0.00000'',E11°30'0.39600'',0,,2024-05-06 10:00:11.000", File.ReadAllLines(Path.Combine(dir, "out.gps.csv")).Last());
            if (exporterName == "csv-default")
            {
                // Wind speed (stored 500 cm/s, 5 m/s) is written in the unit its header names: 11.18 mph.
                var log = (LogfileV8)LogfileManager.LoadLogFileSync(Path.Combine(dir, "x.paveproj"));
                log.FileName = Path.Combine(dir, "w.paveproj");
                log.WeatherSnapshots_Original = new List<SerTypes.WeatherData> { new SerTypes.WeatherData { TimeStamp = t0, Distance = 100, WindSpeed = 500 } };
                LogfileManager.SaveLogFileSync(log);
                manager.LoadProject(new ProjectMetaInformationBuilder(Guid.Empty, log.FileName, null).Create());
                // Waits for the new file name, since CurrentProject is already set from the first
                // load.
                Assert.True(SpinWait.SpinUntil(() => manager.CurrentProject?.MetaInformation.FileName == log.FileName, 20000));
                // Units is a global singleton; the finally block restores metric so later tests
                // are not affected.
                TELVORIX.PaveIR.PPM.Model.Units.getInstance().IsMetric = false;
                try { manager.Exporters.Single(e => e.Name == exporterName).ExportProject(manager.CurrentProject, file); }
                finally { TELVORIX.PaveIR.PPM.Model.Units.getInstance().IsMetric = true; }
                // Eighth field of the last line, compared to two decimals: 5 m/s × 2.23694 ≈
                // 11.18.
                Assert.Equal(11.18, double.Parse(File.ReadAllLines(file).Last().Split(';')[7]), 2);
            }
        }

        [Fact]
        public void ExportersAreListedInTheOrderTheSaveDialogOffersThem()
        {
            // Compared in order, so adding or reordering an exporter fails this test.
            Assert.Equal(new[] { "csv-default", "csv-generic", "csv-reduced-generic", "belgium", "asphalt-open" }, LoadProject().Exporters.Select(e => e.Name));
        }

        [Fact]
        public void TsiConversionWritesSegmentsOfTheSegmentLengthWithTheRestInTheLast()
        {
            var manager = LoadProject();
            string file = Path.Combine(dir, "x.tsi.csv");

            // FileMode.Create truncates any earlier file.
            using (var stream = new FileStream(file, FileMode.Create))
                LogFileToTsiModelConverter.ConvertToTsiModel(manager.CurrentProject).SaveToStream(stream);

            var lines = File.ReadAllLines(file);
            // 16 lines are two header lines, two segment lines and twelve rows. After six rows,
            // the second segment line comes at index 9. With 11 m of data and segments of 5 m,
            // there is no short third segment.
            Assert.Equal(new[] { "Project;4", "Sensors;1;1;1;1", "Segment;0;5;4" }, lines.Take(3));
            Assert.Equal("Segment;5;6;4", lines[9]);
            Assert.Equal(16, lines.Length);
            // Commas are replaced so the check holds whichever decimal separator the culture
            // writes.
            Assert.StartsWith("Row;11;06.05.2024 10:00:11;140;145.3;151.1;138", lines.Last().Replace(',', '.'));
            // A spot without a reading is saved so that it reads back as unused, not as 0 °C.
            var row = new TELVORIX.PaveIR.TsiAlgorithm.Model.TsiDataRow(11, DateTime.Today, new[] { 140, double.NaN });
            // Round-trips a row with NaN in the second spot through ToString and Parse.
            Assert.False(TELVORIX.PaveIR.TsiAlgorithm.Model.TsiDataRow.Parse(row.ToString()).IsSpotUsed[1]);
        }

        /// <summary>Stands in for the merger window: opens the given files, names the output and merges.</summary>
        private class MergeDialog : IProjectMergerDialog
        {
            /// <summary>
            /// Set by the test before ShowDialog: the project files to open and the merge output
            /// path.
            /// </summary>
            public string[] Files;
            public string Output;
            /// <summary>
            /// Counts ShowDialog calls, so the test can check the plugin opened the dialog once.
            /// </summary>
            public int Shown;
            /// <summary>
            /// Holds the message from FinishProgressWithError; stays null on success.
            /// </summary>
            public string Error;
            /// <summary>
            /// Set by either finish method; ShowDialog waits on it.
            /// </summary>
            private readonly ManualResetEventSlim finished = new ManualResetEventSlim();
            private IEnumerable<PartialProject> projects = new PartialProject[0];

            public event EventHandler<ProjectsOpenedEventArgs> ProjectsOpened;
            public event EventHandler<ProjectListEventArgs> ProjectsDeleted { add { } remove { } }
            public event EventHandler MergeProjectsRequested;
            public event EventHandler OutputFilePathChanged { add { } remove { } }
            public bool Enabled { get; set; } = true;
            public string OutputFilePath { get; set; }
            public string ProjectDirectory { get; set; }

            /// <summary>
            /// Runs a whole merge synchronously, raising the same events a user would.
            /// ProjectsOpened and MergeProjectsRequested are raised without a null check, so the
            /// presenter must already be subscribed.
            /// </summary>
            public System.Windows.Forms.DialogResult ShowDialog()
            {
                Shown++;
                ProjectsOpened(this, new ProjectsOpenedEventArgs(Files));
                // Waits until Enabled is true and SetProjects has delivered one project per opened
                // file.
                Assert.True(SpinWait.SpinUntil(() => Enabled && projects.Count() == Files.Length, 10000));
                OutputFilePath = Output;
                MergeProjectsRequested(this, EventArgs.Empty);
                Assert.True(finished.Wait(20000));
                return System.Windows.Forms.DialogResult.OK;
            }

            /// <summary>
            /// ToList keeps a snapshot, so the Count polled in ShowDialog is stable.
            /// </summary>
            public void SetProjects(IEnumerable<PartialProject> projects) => this.projects = projects.ToList();
            public void StartProgress(bool showAnimation, string message) { }
            public void UpdateProgress(double percent) { }
            public void UpdateMessage(string message) { }
            public void FinishProgress() => finished.Set();
            public void FinishProgressWithError(string message) { Error = message; finished.Set(); }
            /// <summary>
            /// The exception message is appended so the assertion output shows it.
            /// </summary>
            public void FinishProgressWithError(string message, Exception ex) => FinishProgressWithError(message + ": " + ex.Message);
        }

        [Fact]
        public void MergeProjectsMessageMergesTwoPartialProjectsIntoAFileThatOpensAgain()
        {
            // b (rows 6 to 11, start station 6) is listed before a (rows 0 to 5). The expected
            // output runs 0 to 11 in order either way.
            var dialog = new MergeDialog { Files = new[] { MakeProject("b.paveproj", 6, 6, 6), MakeProject("a.paveproj", 0, 6) }, Output = Path.Combine(dir, "merged.paveproj") };
            var kernel = new StandardKernel(new ProjectMergerModule());
            // Singleton, so the plugin and the test publish and receive on the same hub.
            kernel.Bind<IMessageHub>().To<MessageHub>().InSingletonScope();
            kernel.Rebind<IProjectMergerDialog>().ToConstant(dialog);
            // Resolved only so the plugin exists when the message is published; the instance is
            // not kept.
            kernel.Get<IProjectMergerPlugin>();

            kernel.Get<IMessageHub>().PublishMessage(new MergeProjectsMessage());

            // Checked right after publishing, so the dialog must have run and finished before
            // PublishMessage returned.
            Assert.Equal(1, dialog.Shown);
            Assert.True(dialog.Error == null, dialog.Error);
            var merged = Assert.IsType<LogfileV8>(LogfileManager.LoadLogFileSync(dialog.Output));
            Assert.Equal(Enumerable.Range(0, 12).Select(i => (double)i), merged.Data.Select(r => r.Distance));
            // GetStation gives back each distance: start station 0 plus 1 m station distance.
            Assert.Equal(Enumerable.Range(0, 12).Select(i => (double)i), merged.Data.Select(r => merged.GetStation(r.Distance)));
            Assert.Equal("D1", merged.DeviceID);
        }
    }
}
