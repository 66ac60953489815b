/*
 * Tests the diagram and report modules against one shared project. DiagramModuleProject is an
 * xUnit class fixture that writes a synthetic project file and binds the settings, unit, progress
 * and project manager services in a Ninject kernel. It then builds a ModuleManager, loads the file
 * and waits until paver stops have been found. Each test picks its module by type and checks
 * speeds, the paver stop report, the temperature class shares or the quality factor. All tests
 * share the one loaded project, so no test may change it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using DraraRen.SDK;
using DraraRen.SDK.Formatting;
using Ninject;
using SerTypes;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Modules;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Report;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.UnitConversion;
using Xunit;

namespace PaveIR.Tests
{
    /// <summary>
    /// A made project (60 rows 1 m apart, 10 sensors at 150 °C, rows 10-14 at 100 °C, a 2 min pause
    /// after row 29) loaded by the project manager; the modules as ModuleManager creates them.
    /// </summary>
    public class DiagramModuleProject : IDisposable
    {
        /// <summary>
        /// Also serves as XDG_CONFIG_HOME, so settings written while loading stay in this folder.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "DiagramModuleTests_" + Guid.NewGuid().ToString("N"));
        internal readonly IProjectManagerInternal Manager;
        internal readonly ModuleManager Modules;

        public DiagramModuleProject()
        {
            Directory.CreateDirectory(Dir);
            // A process-wide variable, which other test classes also set to their own folders.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Dir);
            // No sensor is off the mat, so all ten spots of each row count in the module results.
            var project = new ProjectFile { ProjectSettings = new ProjectSettingsV8 { UniqueID = Guid.NewGuid(), NumberOfSensors = 10, SegmentLength = 4572, SpotSpace = 0.25, PavingWidth = 2.5, SensorsOffMat = new bool[10] } };
            var time = new DateTime(2024, 5, 1, 8, 0, 0);
            for (int i = 0; i < 60; i++)
            {
                // The time advances before it is stored, so row 0 is at 08:00:02. Each row is 2 s
                // after the previous one, except row 30, which is 120 s after row 29.
                time = time.AddSeconds(i == 30 ? 120 : 2);
                // Raw 1000 and 1500 show as 100 and 150 °C in the modules; raw distance i*100
                // shows as i m and speed 150 as 1.5.
                var spots = Enumerable.Repeat((short)(i >= 10 && i < 15 ? 1000 : 1500), 10).ToArray();
                project.ThermalData.Add(new ThermalRow { TimeStamp = time, Distance = i * 100, Speed = 150, Spots = spots });
            }
            var file = Path.Combine(Dir, "made.paveproj");
            ProjectFile.Write(file, project);

            var kernel = new StandardKernel();
            // Needed because IProgressDisplay is bound to a method that returns null.
            kernel.Settings.AllowNullInjection = true;
            kernel.Bind<IApplicationSettingsProvider, IUnitLocaleProvider>().To<ApplicationSettingsProvider>().InSingletonScope();
            kernel.Bind<IUnitConverterFactory>().To<UnitConverterFactory>().InSingletonScope();
            kernel.Bind<IProgressDisplay>().ToMethod(c => null);
            // One manager instance serves both interfaces.
            kernel.Bind<IProjectManager, IProjectManagerInternal>().To<NewSDKProjectManager>().InSingletonScope();
            TELVORIX.PaveIR.PPM.PatternRecognition.ServiceRegistrator.RegisterServices(kernel);
            Manager = kernel.Get<IProjectManagerInternal>();
            Modules = new ModuleManager(Manager, kernel);

            Manager.LoadProject(new ProjectMetaInformationBuilder(file).Create());
            // Loading continues in the background, so this polls up to 400 times 50 ms, 20 s in
            // all, for the paver stop; if none appears the constructor still returns.
            for (int i = 0; i < 400 && Manager.CurrentProjectFilterView.PaverStops.Length == 0; i++)
                Thread.Sleep(50);
        }

        public void Dispose() => Directory.Delete(Dir, true);
    }

    public class DiagramModuleTests : IClassFixture<DiagramModuleProject>
    {
        private readonly DiagramModuleProject project;

        public DiagramModuleTests(DiagramModuleProject project) => this.project = project;

        /// <summary>
        /// Single fails unless exactly one module of that type exists.
        /// </summary>
        private T Module<T>() => project.Modules.Modules.OfType<T>().Single();

        [Fact]
        public void SpeedModuleGivesOneSpeedPerRowAlongTheDistance()
        {
            var data = Module<SpeedModule>().GetModuleDataForCompleteProject();

            Assert.Equal(Enumerable.Range(0, 60).Select(d => (double)d), data.Distances);
            Assert.All(data.Speeds, s => Assert.Equal(1.5, s));
        }

        [Fact]
        public void PaverStopsModuleReportsThePauseAtItsDistance()
        {
            var items = Module<PaverStopsModule>().CreateReportData().Items;

            // One stop, with total time 00:02:00 from the 120 s gap.
            Assert.Equal("1", items.OfType<TextElement>().Single(x => x.key == "totalCount").Value);
            Assert.Equal("00:02:00", items.OfType<TextElement>().Single(x => x.key == "totalTime").Value);
            var row = Assert.Single(items.OfType<TableElement>().Single().row);
            // The expected location is row 29's distance, formatted with the current culture as
            // the module output is.
            Assert.Equal((29.0).ToString("0.0"), row.entry.OfType<TextElement>().Single(x => x.key == "location").Value);
        }

        [Fact]
        public void TemperatureClassesModuleCountsSpotsPerClassInPercent()
        {
            var data = Module<TemperatureClassesModule>().GetModuleDataForCompleteProject();

            // Two classes, the cold band's and the rest, in the current temperature unit.
            Assert.Equal(new[] { 100.0, 150.0 }.Select(t => TELVORIX.PaveIR.PPM.Model.Units.getInstance().ConvertDegreesToCurrent(t)), data.TemperatureClasses);
            // Five of 60 rows are cold and every row has ten spots, so the row share equals the
            // spot share: about 8.33 % and 91.67 %.
            Assert.Equal(5 / 60.0 * 100, data.Magnitudes[0], 6);
            Assert.Equal(55 / 60.0 * 100, data.Magnitudes[1], 6);
        }

        [Fact]
        public void QualityModuleCountsRowsWithinTenPercentOfTheAverage()
        {
            var result = Module<QualityModule>().GetModuleDataForCompleteProject();

            // The cold rows fall outside; the rows next to the paver stop are ignored and count as good.
            Assert.Equal(55 / 60.0 * 100, result.QualityFactor, 2);
            // The single stop from the 2 min pause.
            Assert.Equal(1, result.PaverStops);
        }
    }
}
