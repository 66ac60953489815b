/*
 * Tests the program as Program.RegisterComponents builds it into a Ninject kernel: resolution of
 * the main form and controllers, the default and persisted dock layouts, report persistence, unit
 * converters, the message hub, and LogfileDataProvider behaviour on small projects.
 * ProgramComposition is created once and shared by every test in ProgramTests, so each test that
 * changes the layout, report rows or settings restores them in its finally block. The collection
 * disables parallel runs because the fixture changes XDG_CONFIG_HOME for the whole process.
 * Projects are written to a file and read back before a provider is built, so the tests also check
 * what survives the project file format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DraraRen.SDK.Formatting;
using Ninject;
using SerTypes;
using TELVORIX.PaveIR.PPM;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.PatternRecognition.Contract;
using TELVORIX.PaveIR.PPM.ProjectDataProviders;
using TELVORIX.PaveIR.PPM.ProjectMerger.Contract;
using TELVORIX.PaveIR.PPM.Reports;
using TELVORIX.PaveIR.PPM.Reports.Contract;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Messaging;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.Views;
using TELVORIX.PaveIR.PPM.Views.Contract;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace PaveIR.Tests
{
    /// <summary>The program as Program.RegisterComponents composes it, with its user data in a temp folder (Mono: XDG_CONFIG_HOME).</summary>
    public class ProgramComposition : IDisposable
    {
        /// <summary>
        /// A fresh folder per fixture keeps files saved by one run separate from the next.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "ProgramTests_" + Guid.NewGuid().ToString("N"));
        public readonly IKernel Kernel = new StandardKernel();
        /// <summary>
        /// The previous value is captured here, before the constructor changes it, so Dispose can
        /// put it back.
        /// </summary>
        private readonly string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public ProgramComposition()
        {
            Directory.CreateDirectory(Dir);
            // This must come before RegisterComponents, so that the user data paths resolved while
            // the program is composed fall under Dir.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Dir);
            Program.RegisterComponents(Kernel, new string[0]);
        }

        public void Dispose()
        {
            // The main form is disposed before the folder is deleted and the variable restored.
            Kernel.Get<MainForm>().Dispose();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>Runs alone: the fixture points XDG_CONFIG_HOME, which every user data path follows, at its temp folder.</summary>
    [CollectionDefinition(nameof(ProgramTests), DisableParallelization = true)]
    public class ProgramTestsCollection { }

    [Collection(nameof(ProgramTests))]
    public class ProgramTests : IClassFixture<ProgramComposition>
    {
        private readonly IKernel kernel;
        private readonly ProgramComposition program;

        public ProgramTests(ProgramComposition program)
        {
            this.program = program;
            kernel = program.Kernel;
        }

        [Fact]
        public void CompositionResolvesMainFormAndControllersAndDocksTheDefaultLayout()
        {
            var mainForm = kernel.Get<MainForm>();
            // Resolving the concrete form and its interface must yield one instance, showing the
            // form is bound as a single object.
            Assert.Same(mainForm, kernel.Get<IMainForm>());
            Assert.NotNull(kernel.Get<IMainFormController>());
            Assert.NotNull(kernel.Get<MainFormDragDropFileHandler>());
            Assert.NotNull(kernel.Get<ProfileWindowController>());
            Assert.NotNull(kernel.Get<ColorMapWindowController>());
            Assert.NotNull(kernel.Get<ProjectPropertiesWindowController>());
            Assert.NotNull(kernel.Get<IProjectMergerPlugin>());
            Assert.Same(mainForm.ProgressDisplay, kernel.Get<IProgressDisplay>());

            // These are the default layout's dock states, which
            // SavedLayoutIsRestoredAndDefaultViewResetsIt puts back after it changes them.
            Assert.Equal(DockState.Document, kernel.Get<MapWindow>().DockState);
            Assert.Equal(DockState.DockTop, kernel.Get<ProfileWindow>().DockState);
            Assert.Equal(DockState.DockTop, kernel.Get<ColourMapWindow>().DockState);
            Assert.Equal(DockState.DockRight, kernel.Get<PropertyWindow>().DockState);
            Assert.Equal(DockState.DockRight, kernel.Get<ProjectPropertiesWindow>().DockState);
        }

        [Fact]
        public void SavedLayoutIsRestoredAndDefaultViewResetsIt()
        {
            var layout = kernel.Get<IDockLayoutManager>();
            var colourMap = kernel.Get<ColourMapWindow>();
            var file = Path.Combine(Application.UserAppDataPath, "..", "DockPanel.xml");
            // The check ensures the layout file lands in the fixture's folder and not in real user
            // data.
            Assert.StartsWith(program.Dir, Path.GetFullPath(file));
            try
            {
                colourMap.DockState = DockState.DockLeft;
                kernel.Get<MainForm>().DockPanel.SaveAsXml(file);
                // Clearing first means RestoreDefaultView places the windows again. The colour
                // map's return to DockTop then shows that the saved DockLeft was ignored.
                layout.ClearDockContents();
                layout.RestoreDefaultView();
                Assert.Equal(DockState.DockTop, colourMap.DockState);

                layout.ClearDockContents();
                // This reads the XML saved above, so the colour map goes back to DockLeft while
                // the map window keeps Document.
                layout.LoadPersistedDockPanelsOrDefault();
                Assert.Equal(DockState.DockLeft, colourMap.DockState);
                Assert.Equal(DockState.Document, kernel.Get<MapWindow>().DockState);
            }
            finally
            {
                File.Delete(file);
                // The default layout is restored for the other tests that share the fixture.
                layout.ClearDockContents();
                layout.RestoreDefaultView();
            }
        }

        [Fact]
        public void ReportsAcceptedInManageAreReadAtTheNextStart()
        {
            var reports = kernel.Get<IReportManager>();
            // The report store's file name must resolve inside the fixture folder before anything
            // is written to it.
            Assert.StartsWith(program.Dir, Path.GetFullPath(ReportsDataTable.ReportsSerializationFileName));
            try
            {
                var row = reports.DataSource.NewRowWithUniqueName();
                row[reports.DataSource.LayoutFileNameColumn] = "layout.xml";
                reports.DataSource.Rows.Add(row);
                // AcceptChanges writes the table to ReportsSerializationFileName, which is the
                // file the next manager reads.
                reports.AcceptChanges();

                // A second manager, built without the fixture's services, stands for the program's
                // next start.
                var next = new ReportManager(null, null, null);
                next.InitializeDataSource();
                next.RejectChanges();
                // The row is looked up by the unique name it was given, and its layout file name
                // must have come through the file.
                Assert.Equal("layout.xml", next.DataSource.Rows.Find(row[reports.DataSource.NameColumn])[next.DataSource.LayoutFileNameColumn]);
            }
            finally
            {
                // The file is removed and the shared table cleared, so no report row carries over
                // into other tests.
                File.Delete(ReportsDataTable.ReportsSerializationFileName);
                reports.DataSource.Clear();
            }
        }

        private IUnitConverterFactory Units(bool metric)
        {
            // The units setting lives on the shared settings object and is set before the factory
            // is resolved. Converters created afterwards follow this setting.
            kernel.Get<IApplicationSettingsProvider>().Settings.UnitsMetric = metric;
            return kernel.Get<IUnitConverterFactory>();
        }

        [Fact]
        public void DistanceConverterShowsMetresOrFeetAsTheSettingsSay()
        {
            var metric = Units(true).CreateDistanceConverter(MetricDistanceUnit.Meter, ImperialDistanceUnit.Feet, 1);
            Assert.Equal("m", metric.Unit);
            Assert.Equal(2.5, metric.ToCurrent(2.5));

            var imperial = Units(false).CreateDistanceConverter(MetricDistanceUnit.Meter, ImperialDistanceUnit.Feet, 1);
            Assert.Equal("ft", imperial.Unit);
            // Base values are metres: 3.048 m becomes 10 ft.
            Assert.Equal(10, imperial.ToCurrent(3.048), 9);
            // Parse goes the other way: "3 ft" becomes 0.9144 m.
            Assert.Equal(0.9144, imperial.Parse("3 ft"), 9);
            // The expected text is built with ToString("F1"), so the decimal separator follows the
            // current culture, as Format's output does.
            Assert.Equal(10.0.ToString("F1") + " ft", imperial.Format(3.048));
        }

        [Fact]
        public void TemperatureConvertersGiveCelsiusOrFahrenheit()
        {
            var factory = Units(true);
            Assert.Equal("°C", factory.CreateTemperatureConverter(TemperatureUnit.Celsius).Unit);
            Assert.Equal(150, factory.CreateTemperatureConverter(TemperatureUnit.Celsius).ToCurrent(150));
            var fahrenheit = factory.CreateTemperatureConverter(TemperatureUnit.Fahrenheit);
            Assert.Equal("°F", fahrenheit.Unit);
            // 150 °C × 9/5 + 32 = 302 °F. ToBase reverses this exactly.
            Assert.Equal(302, fahrenheit.ToCurrent(150), 9);
            Assert.Equal(150, fahrenheit.ToBase(302), 9);
            // A difference scales without the 32° offset.
            Assert.Equal(18, factory.CreateTemperatureRangeConverter(TemperatureUnit.Fahrenheit).ToCurrent(10), 9);
        }

        [Fact]
        public void SpeedConverterShowsKilometresOrMilesPerHour()
        {
            // The base speed unit is metres per second.
            var metric = Units(true).CreateSpeedConverter(MetricSpeedUnit.KilometerPerHour, ImperialSpeedUnit.MilesPerHour, 0);
            Assert.Equal("km/h", metric.Unit);
            // 10 m/s × 3.6 = 36 km/h.
            Assert.Equal(36, metric.ToCurrent(10), 9);
            var imperial = Units(false).CreateSpeedConverter(MetricSpeedUnit.KilometerPerHour, ImperialSpeedUnit.MilesPerHour, 0);
            Assert.Equal("mph", imperial.Unit);
            // 0.44704 m/s is 1 mph.
            Assert.Equal(1, imperial.ToCurrent(0.44704), 9);
        }

        [Fact]
        public void MessageHubDeliversToRegisteredHandlersUntilUnregistered()
        {
            var hub = kernel.Get<IMessageHub>();
            var received = new List<string>();
            // Only this handler's token is kept, since it is the only one unregistered.
            var first = hub.RegisterMessageHandler<string>(m => received.Add("first " + m));
            // The handler for object also receives string messages. The Uri handler receives
            // nothing, because no Uri is published.
            hub.RegisterMessageHandler<object>(m => received.Add("any " + m));
            hub.RegisterMessageHandler<Uri>(m => received.Add("uri " + m));

            hub.PublishMessage("a");
            hub.UnregisterMessageHandler(first);
            hub.PublishMessage("b");

            // Results are sorted because the order of delivery between handlers is not asserted.
            // "first b" is absent because that handler was removed before "b" was published.
            Assert.Equal(new[] { "any a", "any b", "first a" }, received.OrderBy(r => r));
        }

        /// <summary>Nine rows 0.5 m apart, three spots at 150 °C; the middle spot of row 4 reads 90 °C.</summary>
        private LogfileDataProvider OpenProject()
        {
            var project = new ProjectFile { ProjectSettings = new ProjectSettingsV8 { UniqueID = Guid.NewGuid(), NumberOfSensors = 3, PavingWidth = 3, SegmentLength = 1000 } };
            // Stored distances and temperatures are scaled on reading: Distance 50 × i becomes 0.5
            // × i m, and a spot value of 1500 becomes 150 °C.
            project.ThermalData.AddRange(Enumerable.Range(0, 9).Select(i => new ThermalRow
            {
                TimeStamp = new DateTime(2024, 5, 1, 10, 0, i), Distance = 50 * i, Spots = new short[] { 1500, (short)(i == 4 ? 900 : 1500), 1500 }
            }));
            return Open(project);
        }

        /// <summary>The provider as NewSDKProjectManager makes it for the project read back from a file.</summary>
        private LogfileDataProvider Open(ProjectFile project)
        {
            // Every call overwrites the same file, which is deleted along with the fixture folder.
            var file = Path.Combine(program.Dir, "p.paveproj");
            ProjectFile.Write(file, project);
            return new LogfileDataProvider(ProjectFile.Read(file), file, kernel.Get<IProjectManagerInternal>(), kernel.Get<IProgressDisplay>(), kernel.Get<IPatternRecognitionPlugin>());
        }

        [Fact]
        public void GpsBasedDistanceSumsTheTrackFromTheFirstRowWhenTheOptionIsSet()
        {
            // Rows logged 0.1 m apart from 5 m; GPS 0.001° of latitude apart, the third row without a position.
            var project = new ProjectFile { ProjectSettings = new ProjectSettingsV8 { UniqueID = Guid.NewGuid(), NumberOfSensors = 1, PavingWidth = 3, SegmentLength = 1000 } };
            var latitudes = new int?[] { 4800000, 4800100, null, 4800200, 4800300 };
            project.ThermalData.AddRange(latitudes.Select((lat, i) => new ThermalRow
            {
                TimeStamp = new DateTime(2024, 5, 1, 10, 0, i), Distance = 500 + 10 * i, Spots = new short[] { 1500 },
                GPSPosition = lat.HasValue ? new GPSPosition(lat.Value, 1150000) : null
            }));
            var settings = kernel.Get<IProjectManagerInternal>().ApplicationSettings;
            // Without GPS post-processing, distances are the logged values divided by 100: 500 +
            // 10·i gives 5, 5.1, … 5.4.
            Assert.Equal(new[] { 5, 5.1, 5.2, 5.3, 5.4 }, Open(project).ProfileRows.Select(r => Math.Round(r.Distance, 6)));
            try
            {
                settings.IsGpsPostProcessingUsed = true;
                // This is the distance the provider gives per 0.001° of latitude, about 111.29 m.
                double step = 6376500 * Math.PI / 180 * 0.001;
                // With the option set, distance accumulates from the first row's 5 m. The row
                // without a position adds nothing and repeats 5 + step, and later rows continue
                // from there.
                Assert.Equal(new[] { 5, 5 + step, 5 + step, 5 + 2 * step, 5 + 3 * step }.Select(d => Math.Round(d, 3)),
                    Open(project).ProfileRows.Select(r => Math.Round(r.Distance, 3)));
            }
            finally
            {
                settings.IsGpsPostProcessingUsed = false;
            }
        }

        [Fact]
        public void ScreedWidthsComeFromTheV8SettingsWhereSet()
        {
            var settings = new ProjectSettingsV8 { UniqueID = Guid.NewGuid(), NumberOfSensors = 1, PavingWidth = 2.5, SegmentLength = 1000, BaseScreedWidth = 3000, FixScreedWidthLeft = 250, FixScreedWidthRight = 500 };
            var project = new ProjectFile { ProjectSettings = settings };
            project.ThermalData.AddRange(Enumerable.Range(0, 3).Select(i => new ThermalRow { TimeStamp = new DateTime(2024, 5, 1, 10, 0, i), Distance = 50 * i, Spots = new short[] { 1500 } }));

            var meta = Open(project).MetaInformation;
            // Stored widths are divided by 1000: 3000, 250 and 500 give 3.0, 0.25 and 0.5.
            Assert.Equal(new[] { 3.0, 0.25, 0.5 }, new[] { meta.ScreedWidthBase, meta.ScreedWidthFixedLeft, meta.ScreedWidthFixedRight });

            settings.BaseScreedWidth = 0;
            // A base screed width of 0 makes the provider fall back to PavingWidth.
            Assert.Equal(2.5, Open(project).MetaInformation.ScreedWidthBase);
        }

        [Fact]
        public void LogfileDataProviderGivesTheRowAtADistanceAndKeepsMarkers()
        {
            var data = OpenProject();
            // 2.1 lies between the rows at 2.0 and 2.5 and yields the row at 2.0, which is row 4
            // with the 90 °C spot.
            Assert.Equal(2.0, data.GetRowAtDistance(2.1).Distance);
            Assert.Equal(90, data.GetRowAtDistance(2.1).Spots[1].Temperature);
            // The last of the nine rows is at 8 × 0.5 = 4.0 m.
            Assert.Equal(4.0, data.MetaInformation.EndDistance);

            var marker = new ProfileMarker(ProfileMarkerType.Index, 1, 2, 0, 2);
            data.AddMarker(marker);
            // Re-running the filter must leave the added marker in place, and the same instance
            // must come back.
            data.ApplyBadSpotFilter(true);
            Assert.Same(marker, data.MetaInformation.Markers.Single());
            // The profile's hover text finds the marker on its first and last sensor too.
            Assert.Same(marker, data.MetaInformation.GetProfileMarkersAt(1.5, 0).Single());
            Assert.Same(marker, data.MetaInformation.GetProfileMarkersAt(1.5, 2).Single());
            data.RemoveMarker(marker);
            Assert.Empty(data.MetaInformation.Markers);
        }

        [Fact]
        public void BadSpotFilterHidesABadSpotUntilSwitchedOff()
        {
            var data = OpenProject();
            data.ApplyBadSpotFilter(true);
            // With the filter on, the 90 °C middle spot reads 150, and its neighbour is unchanged.
            Assert.Equal(150, data.GetRowAtDistance(2).Spots[1].Temperature);
            Assert.Equal(150, data.GetRowAtDistance(2).Spots[0].Temperature);
            data.ApplyBadSpotFilter(false);
            // Switching the filter off restores the logged 90 °C.
            Assert.Equal(90, data.GetRowAtDistance(2).Spots[1].Temperature);
        }
    }
}
