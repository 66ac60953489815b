/*
 * Builds a six-sensor project in code, writes it to a temp folder, loads it through the project
 * manager resolved from a Ninject kernel, and waits for loading to finish before any test runs.
 * The tests then check three reporting paths against that loaded project. One feeds project and
 * paver-stop data into the report builder and reads the labels back from the saved XML. Another
 * decodes the thermal profile module's distribution image and probes its pixels, and the last
 * renders the Bmvi report to a PDF. xUnit builds a new instance for each test, so each gets its
 * own folder, removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using DraraRen.SDK;
using DraraRen.SDK.Formatting;
using Ninject;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using SerTypes;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.Modules;
using TELVORIX.PaveIR.PPM.ReportBuilders;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Report;
using TELVORIX.PaveIR.PPM.SDK.ReportCreation;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.UnitConversion;
using TELVORIX.PaveIR.PPM.Views;
using Xunit;

namespace PaveIR.Tests
{
    /// <summary>Report jobs on a made project loaded by the program's project manager.</summary>
    public class ReportJobsTests : IDisposable
    {
        private static readonly DateTime t0 = new DateTime(2024, 6, 12, 7, 30, 0, DateTimeKind.Utc);
        /// <summary>
        /// A GUID in the folder name keeps test instances from sharing or deleting each other's
        /// files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ReportJobsTests_" + Guid.NewGuid().ToString("N"));
        private readonly NewSDKProjectManager manager;


        /// <summary>
        /// Empty module list and null data for every query, so the report is built from the project
        /// alone.
        /// </summary>
        private class NoModules : IModuleManager
        {
            public IReadOnlyList<IProjectAnalyserModule> Modules => new IProjectAnalyserModule[0];
            public T GetModuleData<T>(bool completeProject) where T : class => null;
        }

        /// <summary>40 rows 25 cm and 2 s apart with 6 spots, a 5 min stop after row 20, paving width 1.5 m; loaded and waited for.</summary>
        public ReportJobsTests()
        {
            Directory.CreateDirectory(dir);
            // Points the config home at the temp folder, so settings the program writes during the
            // test stay inside it and go when it is deleted.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            var kernel = new StandardKernel();
            kernel.Bind<IApplicationSettingsProvider, IUnitLocaleProvider>().To<ApplicationSettingsProvider>().InSingletonScope();
            kernel.Bind<IUnitConverterFactory>().To<UnitConverterFactory>().InSingletonScope();
            kernel.Bind<IProgressDisplay>().ToConstant(new TestProgress());
            TELVORIX.PaveIR.PPM.PatternRecognition.ServiceRegistrator.RegisterServices(kernel);
            manager = kernel.Get<NewSDKProjectManager>();

            var project = new ProjectFile { ProjectSettings = new ProjectSettingsV8 { UniqueID = Guid.NewGuid(), CreationDate = t0, RoadwayID = "B17", NumberOfSensors = 6, PavingWidth = 1.5, SegmentLength = 2500 } };
            // Row i sits at 25·i cm and 2·i s. Rows from 21 on are pushed back 300 s, so rows 20
            // and 21 are 302 s apart (40 s vs 342 s), which is the single stop counted later.
            project.ThermalData.AddRange(Enumerable.Range(0, 40).Select(i => new ThermalRow
            {
                TimeStamp = t0.AddSeconds(2 * i + (i > 20 ? 300 : 0)), Distance = 25 * i, Speed = 12, Spots = Enumerable.Range(0, 6).Select(k => (short)(1500 + k)).ToArray(),
                GPSPosition = new GPSPositionPrecise(4810000, 1150000) { GPSLatitudePrecise = 48.1 + i * 2e-6, GPSLongitudePrecise = 11.5 + i * 2e-6, SatelliteCount = 9 }
            }));
            string file = Path.Combine(dir, "made.paveproj");
            ProjectFile.Write(file, project);
            // Loading runs in the background; the constructor must not return before it ends.
            manager.LoadProject(new ProjectMetaInformationBuilder(Guid.Empty, file, null).Create());
            // SpinUntil returns false after 20 s, so a load that hangs fails here rather than in a
            // test.
            Assert.True(SpinWait.SpinUntil(() => !manager.IsLoading, 20000));
        }

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void ReportBuilderWritesProjectLabelsAndModuleElementsToTheDataXml()
        {
            var module = new PaverStopsModule();
            module.Init(manager);
            var builder = new ReportBuilder();

            // Imperial units drive the label values: width 1.5 m / 0.3048 ≈ 4.92 gives "4.9 ft",
            // and the last row at 975 cm gives 9.75 m / 0.3048 ≈ 31.99, shown as "32.0 ft".
            builder.AddLogFileData(manager.CurrentProject.ProjectFile, new Units { IsMetric = false }, manager.ApplicationSettings);
            builder.AddModuleData(module.CreateReportData());
            string data = Path.Combine(dir, "tempReport.xml");
            builder.Report.SaveToFile(data);

            var root = XDocument.Load(data).Root;
            // Single() makes a missing or repeated key fail the test, not just a wrong value.
            string Text(XElement parent, string key) => (string)parent.Elements("text").Single(e => (string)e.Attribute("key") == key);
            Assert.Equal("B17", Text(root, "profileId"));
            Assert.Equal("made.paveproj", Text(root, "logFile"));
            Assert.Equal("4.9 ft", Text(root, "projectWidth"));
            Assert.Equal("32.0 ft", Text(root, "length"));
            var stops = root.Elements().Single(e => (string)e.Attribute("key") == "PaverStops");
            Assert.Equal("1", Text(stops, "totalCount"));

            // A chart split into 5 m segments gives each segment its range and the series' points within it.
            var chart = new ChartElement { key = "c" };
            // Limits start at the opposite extremes, so a min/max against them yields the series'
            // own range.
            chart.limits.xmin = chart.limits.ymin = double.MaxValue;
            chart.limits.xmax = chart.limits.ymax = double.MinValue;
            ReportBuilder.AddSeriesToChart(chart, new double[] { 0, 2, 5, 7, 10 }, new double[] { 1, 2, 3, 4, 5 }, "s", "red");
            // Points at 0, 2, 5, 7 and 10 with a length of 5 give the ranges 0–5 and 5–10. The
            // second segment's points after its first are 7 and 10.
            var segments = ReportBuilder.SplitChartInSegments(chart, 5);
            Assert.Equal(new[] { 0.0, 5.0 }, segments.Select(s => s.limits.xmin));
            Assert.Equal(new[] { 5.0, 10.0 }, segments.Select(s => s.limits.xmax));
            Assert.Equal(new[] { 7.0, 10.0 }, segments[1].series.Single().point.Skip(1).Select(p => p.x));
        }

        [Fact]
        public void ThermalProfileReportDataDrawsTheStatisticsBoxIntoTheDistributionImage()
        {
            var module = new ThermalProfileModule();
            module.Init(manager);

            var image = module.CreateReportData().Items.OfType<ImageElement>().Single(e => e.key == "imgDistribution");

            // The image value is base64-encoded image data, decoded into a bitmap for pixel
            // checks.
            using (var bitmap = new System.Drawing.Bitmap(new MemoryStream(Convert.FromBase64String(image.Value))))
            {
                // The Mean/Median/σ box: a black frame at (85, 65) around its white label.
                Assert.Equal(System.Drawing.Color.Black.ToArgb(), bitmap.GetPixel(85, 100).ToArgb());
                Assert.Equal(System.Drawing.Color.White.ToArgb(), bitmap.GetPixel(87, 67).ToArgb());
            }
        }

        [Fact]
        public void BmviReportOnTheProgramsRendererWritesAProfilePage()
        {
            var progress = new TestProgress();
            var creator = new ReportCreator();
            string pdf = Path.Combine(dir, "bmvi.pdf");

            // The renderer shares the loaded project's manager; NoModules keeps module pages out,
            // so one page is expected.
            new BmviStandardReport(new ProjectRendererImpl(manager, null)).BuildReport(manager, new NoModules(), creator, progress);
            // Decorations are rendered before Save so they are part of the written file.
            creator.RenderDecorations();
            creator.Save(pdf);

            var document = PdfReader.Open(pdf, PdfDocumentOpenMode.Import);
            Assert.Equal(1, document.PageCount);
            // The report must have driven the progress display to completion.
            Assert.Equal(100, progress.Percentage);
            // The profile strip and the colour scale.
            Assert.Equal(2, document.Pages[0].Resources.Elements.GetDictionary("/XObject").Elements.Count);
        }
    }
}
