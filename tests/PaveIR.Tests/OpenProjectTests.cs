/*
 * Loads .paveproj files written by ProjectFile.Write through NewSDKProjectManager, and checks the
 * profile rows, spots, GPS, weather and recent list that result. The constructor builds the
 * manager from a kernel bound like FileMenuJobsTests.CreateKernel. IProgressDisplay is bound to a
 * single TestProgress, so tests can read the error a failed load leaves there. LoadAndWait waits
 * for IsLoading to clear, so it also ends on loads that fail. Further tests send a profile hover
 * to a chart and drop a file on a form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DraraRen.SDK;
using DraraRen.SDK.Formatting;
using Ninject;
using SerTypes;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.ProjectDataProviders;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.UnitConversion;
using Xunit;

namespace PaveIR.Tests
{
    /// <summary>Opening a .paveproj made with ProjectFile.Write, as File > Open, recent projects and drag and drop do.</summary>
    public class OpenProjectTests : IDisposable
    {
        /// <summary>
        /// Fixed UTC start for every row and record of the made project.
        /// </summary>
        private static readonly DateTime t0 = new DateTime(2024, 6, 12, 7, 30, 0, DateTimeKind.Utc);
        private readonly string dir = Path.Combine(Path.GetTempPath(), "OpenProjectTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// One instance for the whole test; failed loads leave their message in Error.
        /// </summary>
        private readonly TestProgress progress = new TestProgress();
        private readonly NewSDKProjectManager manager;


        public OpenProjectTests()
        {
            Directory.CreateDirectory(dir);
            // Points XDG_CONFIG_HOME at the test's own directory; the variable is process-wide.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            var kernel = new StandardKernel();
            kernel.Bind<IApplicationSettingsProvider, IUnitLocaleProvider>().To<ApplicationSettingsProvider>().InSingletonScope();
            kernel.Bind<IUnitConverterFactory>().To<UnitConverterFactory>().InSingletonScope();
            // ToConstant makes the manager report to the progress object this test reads.
            kernel.Bind<IProgressDisplay>().ToConstant(progress);
            TELVORIX.PaveIR.PPM.PatternRecognition.ServiceRegistrator.RegisterServices(kernel);
            manager = kernel.Get<NewSDKProjectManager>();
        }

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>30 rows 25 cm and 2 s apart with 6 spots and precise GPS, a cold spot in row 20, a start event and a weather record.</summary>
        private string MakeProject(int rowsPerPosition = 1)
        {
            var project = new ProjectFile { ProjectSettings = new ProjectSettingsV8 { UniqueID = Guid.NewGuid(), CreationDate = t0, NumberOfSensors = 6, PavingWidth = 1.5, SegmentLength = 2500 } };
            // Row i has distance 25·i, read back as 0.25·i m, so the last row, i = 29, is at 7.25.
            // Spot 2 of row 20 is 930, read back as 93.0. Every other spot is 1500 + k.
            project.ThermalData.AddRange(Enumerable.Range(0, 30).Select(i => new ThermalRow
            {
                TimeStamp = t0.AddSeconds(2 * i), Distance = 25 * i, Speed = 12,
                Spots = Enumerable.Range(0, 6).Select(k => (short)(i == 20 && k == 2 ? 930 : 1500 + k)).ToArray(),
                GPSPosition = new GPSPositionPrecise(4810000, 1150000) { GPSLatitudePrecise = 48.1 + i / rowsPerPosition * 2e-6, GPSLongitudePrecise = 11.5 + i / rowsPerPosition * 2e-6, SatelliteCount = 9 }
            }));
            project.PaveEventsV2.Add(new PaveEventV2 { TimeStamp = t0, EventNr = PaveEvents.SCREED_OPERATION_START, Text = "start" });
            // AirTemperature 215 is read back as 21.5.
            project.WeatherData.Add(new WeatherData { TimeStamp = t0, Distance = 100, AirTemperature = 215 });
            string file = Path.Combine(dir, "made.paveproj");
            ProjectFile.Write(file, project);
            return file;
        }

        private void LoadAndWait(string file)
        {
            manager.LoadProject(new ProjectMetaInformationBuilder(Guid.Empty, file, null).Create());
            // Waits on IsLoading rather than CurrentProject, so a failed load also ends the wait.
            Assert.True(SpinWait.SpinUntil(() => !manager.IsLoading, 20000));
        }

        [Fact]
        public void LoadProjectGivesALoadedLogfileDataProvider()
        {
            string file = MakeProject();

            LoadAndWait(file);

            var provider = Assert.IsType<LogfileDataProvider>(manager.CurrentProject);
            Assert.Null(progress.Error);
            // One profile row per thermal row written.
            Assert.Equal(30, provider.ProfileRows.Length);
            Assert.Equal(7.25, provider.ProfileRows.Last().Distance);
            Assert.Equal(93.0, provider.ProfileRows[20].Spots[2].Temperature);
            Assert.Equal(48.100058, provider.ProfileRows.Last().Location.Latitude, 9);
            Assert.NotNull(provider.BoundingArea);
            Assert.Equal(21.5, provider.WeatherData.Single().Temperature);
            Assert.Equal(file, provider.MetaInformation.FileName);
            // A successful load adds the file to the end of the recent projects list.
            Assert.Equal(file, manager.LastOpenedProjects.Last().FileName);
        }

        [Fact]
        public void RowsRepeatingAGpsPositionStillGiveTheirSpotsAMapPosition()
        {
            LoadAndWait(MakeProject(rowsPerPosition: 3));

            // With rowsPerPosition 3, two rows in three repeat the previous position, yet every
            // spot must still have a known location.
            Assert.All(manager.CurrentProject.ProfileRows, row => Assert.All(row.Spots, spot => Assert.False(spot.Location.IsUnknown)));
        }

        [Fact]
        public void ProfileHoverReachesAChartInItsAxisUnit()
        {
            // A kilometre and mile converter, the axis unit of the chart.
            var kilometres = manager.UnitConverterFactory.CreateDistanceConverter(MetricDistanceUnit.Kilometer, ImperialDistanceUnit.Miles, 0);
            var transmitter = new DistanceHoverTransmitter { IsDistanceHoveringEnabled = true };
            using (var chart = new TELVORIX.PaveIR.PPM.Views.Controls.DefaultChartControl())
            {
                // The chart is registered with its converter, so hovered distances reach it in
                // that unit.
                transmitter.RegisterDefaultDistanceChart(chart, kilometres);
                transmitter.NotifyDistanceHoverInProfile(2000);

                // The chart receives the converted value, not the raw 2000, as the next assertion
                // also checks.
                Assert.Equal(kilometres.ToCurrent(2000), chart.HoveredDistance, 9);
                Assert.NotEqual(2000, chart.HoveredDistance);
            }
        }

        [Fact]
        public void DamagedProjectEndsInTheCodedErrorAndNoProject()
        {
            string file = MakeProject();
            byte[] bytes = File.ReadAllBytes(file);
            // Keeps only the first 100300 bytes of the written project.
            File.WriteAllBytes(file, bytes.Take(100300).ToArray());

            LoadAndWait(file);

            Assert.Null(manager.CurrentProject);
            // The message starts with the localized ErrorLoadingProject text followed by ": ".
            Assert.StartsWith(TELVORIX.PaveIR.PPM.Strings.Strings.GetInstance().GetString("ErrorLoadingProject") + ": ", progress.Error);

            // A damaged legacy log and a file of another type end their loads too (LoadAndWait waits for IsLoading to clear).
            foreach (string other in new[] { "damaged.log", "made.txt" })
            {
                // Cleared so each file's load has to set the error again.
                progress.Error = null;
                // The same short text goes into a .log file and a .txt file.
                File.WriteAllText(Path.Combine(dir, other), "PaveLogT0005\n[DATA]\nrow;1\n");
                LoadAndWait(Path.Combine(dir, other));
                Assert.StartsWith(TELVORIX.PaveIR.PPM.Strings.Strings.GetInstance().GetString("ErrorLoadingProject"), progress.Error);
            }
        }

        [Fact]
        public void DroppingOneProjectFileOnTheMainWindowLoadsIt()
        {
            string file = MakeProject();
            using (var form = new Form())
            {
                // The handler attaches itself to the form's events; the instance is not kept.
                new MainFormDragDropFileHandler(manager, form);
                // A file drop carrying one path, with every effect allowed.
                var drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
                foreach (var raise in new[] { "OnDragEnter", "OnDragDrop" })
                    typeof(Control).GetMethod(raise, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { drop });

                // The handler accepted the drop as a move.
                Assert.Equal(DragDropEffects.Move, drop.Effect);
                // The drop starts a background load; wait until a project is present.
                Assert.True(SpinWait.SpinUntil(() => manager.CurrentProject != null, 20000));
                Assert.Equal(file, manager.CurrentProject.MetaInformation.FileName);
            }
        }
    }
}
