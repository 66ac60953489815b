/*
 * Round-trips logfiles through LogfileManager: saving and reloading a V8 project, cutting one by
 * time, upgrading a loaded V5 log to V6, and rejecting a truncated file. MakeProject builds a
 * LogfileV8 in memory from Rows plus IR spots, weather and one event. Each test writes into its
 * own temp directory. The class shares the ProgramTests collection, so xUnit does not run it in
 * parallel with those tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DraraRen.SDK;
using SerTypes;
using TELVORIX.PaveIR.PPM.Logging;
using TELVORIX.PaveIR.PPM.SDK;
using Xunit;

namespace PaveIR.Tests
{
    /// <summary>Runs alone: every project opened elsewhere resets LogfileManager's log file.</summary>
    [Collection(nameof(ProgramTests))]
    public class LoggingTests : IDisposable
    {
        /// <summary>
        /// Fixed UTC start, so every expected time is t0 plus whole seconds.
        /// </summary>
        private static readonly DateTime t0 = new DateTime(2024, 5, 6, 8, 0, 0, DateTimeKind.Utc);
        private readonly string dir = Path.Combine(Path.GetTempPath(), "LoggingTests_" + Guid.NewGuid().ToString("N"));

        public LoggingTests() => Directory.CreateDirectory(dir);

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>Five rows 10 s apart, one event, spot and weather snapshot at 0, 15 and 25 s.</summary>
        private static List<ISampleRow> Rows() => Enumerable.Range(0, 5).Select(i =>
        {
            var row = new SampleRow(i + 1);
            row.SetDistance(i * 0.5);
            row.SetGPS(11.5 + i * 1e-6, 48.1);
            row.SetSpeed(1.25);
            row.SetTimeStamp(t0.AddSeconds(10 * i));
            row.CreateSampleSpots(new short[] { 1400, 1453, (short)(1500 + i) });
            return (ISampleRow)row;
        }).ToList();

        private static LogfileV8 MakeProject(string fileName)
        {
            // Spot i is at t0 + 15·i s, sensor i + 1 and distance 50·i, giving 0, 50 and 100.
            var spots = Enumerable.Range(0, 3).Select(i => new SingleIRSpot { TimeStamp = t0.AddSeconds(15 * i), SensorID = (byte)(i + 1), Distance = 50 * i, IRValue = 1420 }).ToList();
            // Snapshots at 0 s and 25 s, with distance 10 × seconds: 0 and 250.
            var weather = new[] { 0, 25 }.Select(s => new WeatherData { TimeStamp = t0.AddSeconds(s), Distance = 10 * s, AirTemperature = 215 }).ToList();
            return new LogfileV8
            {
                FileName = fileName, NumberOfSensors = 3, SampleRate = 12.5, GeneratedBy = "Test", PaverID = "P1", Data = Rows(),
                PaveEvents = new List<TELVORIX.PaveIR.PPM.SDK.PaveEvent> { new TELVORIX.PaveIR.PPM.SDK.PaveEvent { TimeStamp = t0.AddSeconds(25), EventNr = PaveEvents.Stop, Text = "stop" } },
                SingleIRSpots = spots, SingleIRSpots_Original = spots.ToList(), WeatherSnapshots = weather, WeatherSnapshots_Original = weather.ToList()
            };
        }

        [Fact]
        public void SavedV8ProjectLoadsBackWithRowsEventsSpotsAndWeather()
        {
            LogfileManager.SaveLogFileSync(MakeProject(Path.Combine(dir, "p.paveproj")));

            var read = Assert.IsType<LogfileV8>(LogfileManager.LoadLogFileSync(Path.Combine(dir, "p.paveproj")));

            Assert.Equal(new[] { 0, 0.5, 1, 1.5, 2 }, read.Data.Select(r => r.Distance));
            // Row 3 is 10 × 3 = 30 s after t0.
            Assert.Equal(t0.AddSeconds(30), read.Data[3].UtcDateTime);
            // Row 3's stored spots 1400, 1453 and 1503 read back as tenths: 140, 145.3 and 150.3.
            Assert.Equal(new[] { 140f, 145.3f, 150.3f }, read.Data[3].Spots.Select(s => s.IRValue));
            // Longitude 11.5 + 3 × 1e-6, compared to 9 decimals.
            Assert.Equal(11.500003, read.Data[3].GPSLongitude, 9);
            // 140 is the lowest value among all rows' spots.
            Assert.Equal(140f, read.MinTemperature);
            Assert.Equal("stop", read.PaveEvents.Single().Text);
            Assert.Equal(new[] { 0, 50, 100 }, read.SingleIRSpots.Select(s => s.Distance));
            Assert.Equal(new[] { 0, 250 }, read.WeatherSnapshots.Select(w => w.Distance));
            // Written back and read from their own fields (were lost / read from RowSpace).
            Assert.Equal("Test", read.GeneratedBy);
            Assert.Equal(12.5, read.SampleRate);
            // An operator's text with a quote, a backslash and a line break stays one JSON string.
            var project = new DraraRen.SDK.Formatting.ProjectFile { ProjectSettings = new ProjectSettingsV8 { UniqueID = Guid.NewGuid(), CreationDate = t0, NumberOfSensors = 1, Comment = "5\" \\ cold\nedge" } };
            project.ThermalData.Add(new ThermalRow { TimeStamp = t0, Spots = new short[] { 1500 }, GPSPosition = new GPSPositionPrecise(4810000, 1150000) { SatelliteCount = 9 } });
            DraraRen.SDK.Formatting.ProjectFile.Write(Path.Combine(dir, "c.paveproj"), project);
            var commented = Assert.IsType<LogfileV8>(LogfileManager.LoadLogFileSync(Path.Combine(dir, "c.paveproj")));
            // The JSON from toJson is parsed again; broken escaping would make this throw or
            // return a different comment.
            var json = (Dictionary<string, object>)new System.Web.Script.Serialization.JavaScriptSerializer().DeserializeObject(commented.toJson());
            Assert.Equal("5\" \\ cold\nedge", json["comment"]);
        }

        [Fact]
        public void SplitterKeepsOnlyWhatLiesInTheTimeRange()
        {
            // Rows at 10 s and 20 s (indices 2 and 3) are kept, and the row at 30 s is not. The
            // spot at 30 s (sensor 3) is dropped, while the spot at 15 s (sensor 2), the weather
            // snapshot at 25 s (distance 250) and the event at 25 s stay.
            var part = new LogFileSplitter().CreateLogFileSegmentByTimeRange(MakeProject("p.paveproj"), t0.AddSeconds(10), t0.AddSeconds(30));

            Assert.Equal(new[] { 2, 3 }, part.Data.Select(r => r.Index));
            Assert.Equal(new byte[] { 2 }, part.SingleIRSpots.Select(s => s.SensorID));
            Assert.Equal(new[] { 250 }, part.WeatherSnapshots_Original.Select(w => w.Distance));
            Assert.Single(part.PaveEvents);
        }

        [Fact]
        public void LoadedV5LogfileUpgradesToAV6ProjectThatSavesAndLoads()
        {
            // A binary V5 log whose sensor 2 is marked off the mat.
            var old = new LogfileV5Bin { FileName = Path.Combine(dir, "old.log"), NumberOfSensors = 3, Data = Rows(), SensorsOffMat = new List<ISensorOffMat> { new SensorOffMat(2) } };
            LogfileManager.SaveLogFileSync(old);
            // A shared instance, which is why this class runs in a collection of its own.
            var manager = LogfileManager.GetInstance();
            using (var loaded = new ManualResetEventSlim())
            {
                // Subscribed before LoadLogfile so the event cannot be missed.
                EventHandler onLoaded = (s, e) => loaded.Set();
                manager.LogfileLoaded += onLoaded;
                manager.LoadLogfile(old.FileName, null, null);
                // Fails if loading does not finish within 10 s.
                Assert.True(loaded.Wait(10000));
                // Unsubscribed so later loads do not call Set on the disposed event.
                manager.LogfileLoaded -= onLoaded;
            }
            Assert.IsType<LogfileV5Bin>(manager.Logfile);

            // Replaces manager.Logfile with a V6 logfile whose name changes from .log to
            // .paveproj.
            manager.UpgradeLogfile(null);

            var upgraded = Assert.IsType<LogfileV6>(manager.Logfile);
            Assert.Equal(Path.Combine(dir, "old.paveproj"), upgraded.FileName);
            // The upgraded logfile is written to disk here.
            LogfileManager.SaveLogFileSync(upgraded);
            var read = Assert.IsType<LogfileV6>(LogfileManager.LoadLogFileSync(upgraded.FileName));
            Assert.Equal(new Version(6, 0), read.Version);
            Assert.Equal(new[] { 0, 0.5, 1, 1.5, 2 }, read.Data.Select(r => r.Distance));
            // The off-mat mark on sensor 2 survives upgrade, save and load.
            Assert.Equal(2, read.SensorsOffMat.Single().Index);
        }

        [Fact]
        public void TruncatedProjectIsRefusedAsCorrupted()
        {
            string path = Path.Combine(dir, "cut.paveproj");
            LogfileManager.SaveLogFileSync(MakeProject(path));
            byte[] bytes = File.ReadAllBytes(path);
            // Drops the last 10 bytes of a valid saved project.
            File.WriteAllBytes(path, bytes.Take(bytes.Length - 10).ToArray());

            // Assert.Throws accepts only the exact Exception type; the corruption error must
            // arrive as its inner exception.
            var ex = Assert.Throws<Exception>(() => LogfileManager.LoadLogFileSync(path));

            Assert.IsType<LogfileCurruptedException>(ex.InnerException);
        }
    }
}
