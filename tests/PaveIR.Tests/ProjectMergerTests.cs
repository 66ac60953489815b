/*
 * Checks the project merger: two V8 partial projects written to a temp folder are loaded through
 * the Ninject-bound loader, merged and read back, and two parts are checked alone, the rule that
 * wants one paver and the sorter for falling stations. Each test gets its own folder, made by the
 * constructor and deleted with everything in it by Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Ninject;
using TELVORIX.PaveIR.PPM.Logging;
using TELVORIX.PaveIR.PPM.ProjectMerger;
using TELVORIX.PaveIR.PPM.ProjectMerger.Business;
using TELVORIX.PaveIR.PPM.ProjectMerger.Business.Contract;
using TELVORIX.PaveIR.PPM.ProjectMerger.Business.MergeRules;
using TELVORIX.PaveIR.PPM.ProjectMerger.Data;
using TELVORIX.PaveIR.PPM.ProjectMerger.Domain.Contract;
using TELVORIX.PaveIR.PPM.SDK;
using Xunit;

namespace PaveIR.Tests
{
    public class ProjectMergerTests : IDisposable
    {
        private static readonly DateTime t0 = new DateTime(2024, 5, 6, 8, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// xUnit makes a new instance for each test, so each test has its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "MergerTests_" + Guid.NewGuid().ToString("N"));

        public ProjectMergerTests() => Directory.CreateDirectory(dir);

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>A V8 project with rows 10 m (one station) apart, starting at the given station and minute.</summary>
        private static LogfileV8 Project(string fileName, double startStation, int rows, int minute, string device = "D1", bool ascending = true) => new LogfileV8
        {
            FileName = fileName, NumberOfSensors = 2, DeviceID = device, StartStation = startStation, StationDistance = 10, StationsAscending = ascending,
            Data = Enumerable.Range(0, rows).Select(i =>
            {
                var row = new SampleRow(i);
                row.SetDistance(100 + i * 10);
                row.SetTimeStamp(t0.AddMinutes(minute).AddSeconds(i));
                // The second spot rises by one per row, so merged rows can be traced back; 1500
                // reads back as an IR value of 150.
                row.CreateSampleSpots(new short[] { 1400, (short)(1500 + i) });
                return (ISampleRow)row;
            }).ToList()
        };


        [Fact]
        public void TwoPartialProjectsAreLoadedSortedAndMergedIntoOneRunningOn()
        {
            string second = Path.Combine(dir, "second.paveproj"), first = Path.Combine(dir, "first.paveproj");
            // Saved in reverse station order: the second part starts at station 4 with three rows,
            // the first at station 0 with four rows, ten minutes earlier.
            LogfileManager.SaveLogFileSync(Project(second, 4, 3, 10));
            LogfileManager.SaveLogFileSync(Project(first, 0, 4, 0));
            var kernel = new StandardKernel(new ProjectMergerModule());
            var loader = kernel.Get<IPartialProjectLoader>();
            var projects = kernel.Get<IPartialProjectManager>();

            loader.LoadPartialProjects(new[] { second, first });
            // Loading runs in the background, so the test polls for up to ten seconds.
            Assert.True(SpinWait.SpinUntil(() => !loader.IsInProgress, 10000));
            // Parts stay in load order here: their station ends are 4 + 2 = 6 and 0 + 3 = 3.
            Assert.Equal(new[] { 6.0, 3.0 }, projects.PartialProjects.Select(p => p.StationEnd));
            string output = Path.Combine(dir, "merged.paveproj");
            var merged = kernel.Get<IProjectMerger>().MergeProjects(projects.PartialProjects, output, new TestProgress());
            LogfileManager.SaveLogFileSync(merged);

            var read = Assert.IsType<LogfileV8>(LogfileManager.LoadLogFileSync(output));
            // The merger puts the first part ahead and shifts the second's rows to run on from
            // 130, so distances climb from 100 to 160 and stations from 0 to 6 without a gap.
            Assert.Equal(new[] { 100.0, 110, 120, 130, 140, 150, 160 }, read.Data.Select(r => r.Distance));
            Assert.Equal(new[] { 0.0, 1, 2, 3, 4, 5, 6 }, read.Data.Select(r => read.GetStation(r.Distance)));
            Assert.Equal(new[] { 150f, 150.1f, 150.2f, 150.3f, 150, 150.1f, 150.2f }, read.Data.Select(r => r.Spots[1].IRValue));
            Assert.Equal(t0.AddMinutes(10).AddSeconds(2), read.Data.Last().UtcDateTime);
        }

        [Fact]
        public void SamePaverRuleRefusesProjectsOfTwoPavers()
        {
            var projects = new[] { "P7", "P9", "P7" }.Select(d => new PartialProject(d, Project(d, 0, 1, 0, d)));

            var result = new SamePaverRule().ValidateMerge(projects);

            Assert.False(result.IsValid);
            // P7 is given twice but is named only once, before P9.
            Assert.EndsWith("P7, P9", result.ErrorMessage);
        }

        [Fact]
        public void SorterOrdersDescendingProjectsByFallingStartStation()
        {
            // Projects with falling stations, given with start stations 5, 20 and 10.
            var projects = new[] { 5.0, 20, 10 }.Select(s => new PartialProject(s.ToString(), Project("p", s, 1, 0, ascending: false)));

            var result = new PartialProjectSorter().SortProjects(projects);

            Assert.Equal(StationOrder.Descencing, result.Direction);
            Assert.Equal(new[] { 20.0, 10, 5 }, result.SortedProjects.Select(p => p.StationStart));
        }
    }
}
