using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DraraRen.SDK.Formatting;
using Ninject;
using SerTypes;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Logging;
using TELVORIX.PaveIR.PPM.Modules;
using TELVORIX.PaveIR.PPM.Modules.Data;
using TELVORIX.PaveIR.PPM.PatternRecognition.Contract;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.Views;
using TELVORIX.PaveIR.PPM.Views.Controls;
using Xunit;

namespace PaveIR.Tests
{
    /// <summary>
    /// Projects opened one after another through the program's project manager; runs alone, as LogfileManager is
    /// one for the whole process.
    /// </summary>
    [Collection(nameof(ProgramTests))]
    public class ProjectChangeTests
    {
        private static readonly FieldInfo analysedPatterns = typeof(PatternRecognitionModule).GetField("_analysedPatterns", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>Rows 1 m apart whose first three spots run 30 °C colder in every third block of 25 rows.</summary>
        private static string MakeProject(string dir, string name, int rows, double layerThickness)
        {
            var project = new ProjectFile { ProjectSettings = new ProjectSettingsV8 { UniqueID = Guid.NewGuid(), NumberOfSensors = 10, SpotSpace = 0.25, PavingWidth = 2.5, SegmentLength = 4572, LayerThickness = layerThickness } };
            project.ThermalData.AddRange(Enumerable.Range(0, rows).Select(i => new ThermalRow
            {
                TimeStamp = new DateTime(2024, 5, 1, 8, 0, 0).AddSeconds(2 * i), Distance = 100 * i, Speed = 150,
                Spots = Enumerable.Range(0, 10).Select(k => (short)(i / 25 % 3 == 0 && k < 3 ? 1200 : 1500)).ToArray()
            }));
            var file = Path.Combine(dir, name);
            ProjectFile.Write(file, project);
            return file;
        }

        /// <summary>The last distance with a recognised pattern; the test thread, which made the windows, runs their queued calls meanwhile.</summary>
        private static double? LastPatternDistance(PatternRecognitionModule module)
        {
            Application.DoEvents();
            var patterns = (List<RecognizedErrorPatternChartData>)analysedPatterns.GetValue(module);
            return patterns?.SelectMany(p => p.Spots).Max(s => s.Distance);
        }

        /// <summary>Section workers still hand data to the views this thread made; it runs their calls until they are joined.</summary>
        private static void ShutDownWhileRunningTheViewsCalls(NewSDKProjectManager manager)
        {
            var shutDown = Task.Run(() => manager.ShutDown());
            while (!shutDown.Wait(10))
            {
                Application.DoEvents();
            }
        }

        /// <summary>The TSat stand-in is put where the pattern-recognition plugin looks for it, for this test only.</summary>
        [Fact]
        public void SecondProjectEndsWithItsPatternsInThePatternRecognitionModule()
        {
            var dir = Path.Combine(Path.GetTempPath(), "ProjectChangeTests_" + Guid.NewGuid().ToString("N"));
            var configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            var tsat = Path.Combine(Path.GetDirectoryName(typeof(IPatternRecognitionPlugin).Assembly.Location), "PatternRecognition", "TSat_Application.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(tsat));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TSat_Application.exe"), tsat, true);
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            var kernel = FileMenuJobsTests.CreateKernel();
            var manager = kernel.Get<NewSDKProjectManager>();
            // As ModuleManager joins a module. Its view gets its window on this thread, as in the shown program, so
            // that the module's updates run here, one at a time, which Mono's text drawing needs.
            var module = kernel.Get<PatternRecognitionModule>();
            module.Init(manager);
            var view = (Control)module.Views.Single();
            Assert.NotEqual(IntPtr.Zero, view.Handle);
            // As MainFormController does, each new project's layer thickness becomes the thickness range, which
            // reloads the section while the project change is being handed on.
            manager.OnProjectsChanged += (s, e) =>
            {
                if (e.ProjectChanged && manager.CurrentProject != null)
                {
                    manager.ApplicationSettings.ProfileMinThickness = manager.CurrentProject.MetaInformation.LayerThickness;
                }
            };
            try
            {
                manager.LoadProject(new ProjectMetaInformationBuilder(Guid.Empty, MakeProject(dir, "a.paveproj", 50, 4), null).Create());
                Assert.True(SpinWait.SpinUntil(() => LastPatternDistance(module) > 0, 60000));
                Assert.True(LastPatternDistance(module) < 50);

                manager.LoadProject(new ProjectMetaInformationBuilder(Guid.Empty, MakeProject(dir, "b.paveproj", 150, 5), null).Create());
                Assert.True(SpinWait.SpinUntil(() => LastPatternDistance(module) > 100, 60000), "the module kept the first project's patterns");
            }
            finally
            {
                ShutDownWhileRunningTheViewsCalls(manager);
                view.Dispose();
                File.Delete(tsat);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>The program's project manager, its user data in a temp folder; afterwards it is shut down while this thread
        /// runs the views' queued calls.</summary>
        private static void WithProjectManager(Action<IKernel, NewSDKProjectManager, string> test)
        {
            var dir = Path.Combine(Path.GetTempPath(), "ProjectChangeTests_" + Guid.NewGuid().ToString("N"));
            var configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            var kernel = FileMenuJobsTests.CreateKernel();
            var manager = kernel.Get<NewSDKProjectManager>();
            try
            {
                test(kernel, manager, dir);
            }
            finally
            {
                ShutDownWhileRunningTheViewsCalls(manager);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>The modules joined by the program's ModuleManager on this thread, as on the UI thread: the section worker's
        /// project change is drawn into the risk-factor chart on this thread, though its window was never shown.</summary>
        [Fact]
        public void SectionWorkersDataReachesTheQualityDiagramOnTheThreadThatMadeIt() => WithProjectManager((kernel, manager, dir) =>
        {
            var view = new ModuleManager(manager, kernel).Modules.OfType<QualityModule>().Single().Views.Single().View;
            var chart = view.Controls.OfType<DefaultChartControl>().Single();
            var drawingThreads = new ConcurrentQueue<Thread>();
            chart.Invalidated += (s, e) => drawingThreads.Enqueue(Thread.CurrentThread);
            var title = chart.GraphPane.Title.Text;

            manager.LoadProject(new ProjectMetaInformationBuilder(Guid.Empty, MakeProject(dir, "a.paveproj", 50, 4), null).Create());
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return chart.GraphPane.Title.Text != title; }, 20000));

            Assert.NotEmpty(drawingThreads);
            Assert.All(drawingThreads, t => Assert.Same(Thread.CurrentThread, t));
        });

        /// <summary>The profile window and its controller as Program joins them, the window made on this thread as in the
        /// shown program: the section worker's redraw reaches the profile and its properties on this thread.</summary>
        [Fact]
        public void SectionWorkersRedrawReachesTheProfileWindowOnTheThreadThatMadeIt() => WithProjectManager((kernel, manager, dir) =>
        {
            var window = new ProfileWindow(kernel.Get<IUnitConverterFactory>());
            new ProfileWindowController(new MainForm(), window, manager);
            Assert.NotEqual(IntPtr.Zero, window.Handle);
            var redrawThreads = new ConcurrentQueue<Thread>();
            window.PropertiesChanged += (s, e) => redrawThreads.Enqueue(Thread.CurrentThread);

            manager.LoadProject(new ProjectMetaInformationBuilder(Guid.Empty, MakeProject(dir, "a.paveproj", 50, 4), null).Create());
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return window.Properties.ProfileLength > 0; }, 20000));

            Assert.NotEmpty(redrawThreads);
            Assert.All(redrawThreads, t => Assert.Same(Thread.CurrentThread, t));
        });

        /// <summary>A project loaded while another loads: the UI thread waits for the first loader, so that loader's project
        /// change queues its updates of the main form and the colour map to the UI thread instead of waiting for them.</summary>
        [Fact]
        public void LoadersProjectChangeDoesNotWaitForTheWaitingUiThread()
        {
            var kernel = FileMenuJobsTests.CreateKernel();
            var manager = kernel.Get<NewSDKProjectManager>();
            var settings = manager.ApplicationSettings;
            settings.DataMode = DataMode.Thickness;
            var mainForm = new MainForm();
            var colourMap = new ColourMapWindow();
            new ColorMapWindowController(colourMap, manager);
            Assert.NotEqual(IntPtr.Zero, mainForm.Handle);
            Assert.NotEqual(IntPtr.Zero, colourMap.Handle);
            try
            {
                // As MainFormController and the settings' change do on the loader thread.
                var loader = Task.Run(() =>
                {
                    mainForm.SetProjectRelatedButtonsEnabled(true);
                    mainForm.EnableAllModuleViews();
                    mainForm.SetTitle("a.paveproj");
                    mainForm.SetLastUsedProjects(manager.LastOpenedProjects);
                    settings.DataMode = DataMode.Temperature;
                });
                Assert.True(loader.Wait(5000), "the loader waited for the UI thread");

                var caption = TELVORIX.PaveIR.PPM.Strings.Strings.GetInstance().GetString("WindowName_ColorMap");
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return colourMap.Text == caption; }, 5000));
                Assert.Same(colourMap.Properties, colourMap.GetProperties());
                Assert.Contains("a.paveproj", mainForm.Text);
            }
            finally
            {
                colourMap.Dispose();
                mainForm.Dispose();
            }
        }

        /// <summary>File > Quit during a computation: ShutDown also waits for the worker that hands its data on, so that
        /// it ends while the UI thread still runs the views' updates.</summary>
        [Fact]
        public void ShutDownWaitsForTheSectionWorkerThatHandsItsDataOn()
        {
            var dir = Path.Combine(Path.GetTempPath(), "ProjectChangeTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var manager = FileMenuJobsTests.CreateKernel().Get<NewSDKProjectManager>();
            var handingOn = new ManualResetEventSlim();
            var release = new ManualResetEventSlim();
            manager.CurrentProjectFilterView.OnProjectDataChanged += (s, e) => { handingOn.Set(); release.Wait(); };
            try
            {
                manager.LoadProject(new ProjectMetaInformationBuilder(Guid.Empty, MakeProject(dir, "a.paveproj", 50, 4), null).Create());
                Assert.True(handingOn.Wait(20000));

                var shutDown = Task.Run(() => manager.ShutDown());
                Assert.False(shutDown.Wait(500));
                release.Set();
                Assert.True(shutDown.Wait(20000));
            }
            finally
            {
                release.Set();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void OpenLegacyLogStaysWithLogfileManagerForConvertUntilItsProjectCloses()
        {
            var dir = Path.Combine(Path.GetTempPath(), "ProjectChangeTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var log = Path.Combine(dir, "old.log");
                LogfileManager.SaveLogFileSync(new LogfileV5Text { FileName = log, NumberOfSensors = 3, Data = Enumerable.Range(0, 40).Select(i =>
                {
                    var row = new SampleRow(i + 1);
                    row.SetDistance(i * 0.5);
                    row.SetTimeStamp(new DateTime(2024, 5, 6, 8, 0, 0, DateTimeKind.Utc).AddSeconds(i));
                    row.CreateSampleSpots(new short[] { 1400, 1450, 1500 });
                    return (ISampleRow)row;
                }).ToList() });
                var manager = FileMenuJobsTests.CreateKernel().Get<NewSDKProjectManager>();

                manager.LoadProject(new ProjectMetaInformationBuilder(Guid.Empty, log, null).Create());
                Assert.True(SpinWait.SpinUntil(() => manager.CurrentProject != null, 20000));

                Assert.Equal(40, manager.CurrentProject.ProfileRows.Length);
                var held = Assert.IsType<LogfileV5Text>(LogfileManager.GetInstance().Logfile);
                Assert.Equal(log, held.FileName);
                manager.CloseProject();
                Assert.Null(LogfileManager.GetInstance().Logfile);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
