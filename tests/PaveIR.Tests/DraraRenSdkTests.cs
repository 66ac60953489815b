/*
 * Tests the project file format and the segregation analyzer. One test writes every record type
 * with ProjectFile and reads it back. Another appends through two ProjectFileStream instances,
 * reads the chain through BeginRead, then damages one byte and expects the read to fail; it also
 * checks that a version-1 file refuses a settings write. A third feeds the analyzer a profile with
 * one cold patch. Records are compared by type and by their serialized bytes, and each test
 * instance works in its own temp folder, deleted by Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DraraRen.SDK;
using DraraRen.SDK.Formatting;
using DraraRen.SDK.Logging;
using DraraRen.SDK.SegregationAnalysis;
using SerTypes;
using Xunit;

namespace PaveIR.Tests
{
    public class DraraRenSdkTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "DraraRenSdkTests_" + Guid.NewGuid().ToString("N"));

        public DraraRenSdkTests() => Directory.CreateDirectory(dir);

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// The timestamp grows one second per distance unit, so rows are in time order along with
        /// their distance.
        /// </summary>
        private static ThermalRow Row(int distance, params short[] spots) =>
            new ThermalRow { TimeStamp = new DateTime(2024, 5, 1, 10, 0, 0).AddSeconds(distance), Distance = distance, Spots = spots };

        /// <summary>
        /// A record counts as equal to its read copy only if the runtime type and every byte from
        /// ToByteArray match; fields outside that byte form are not compared.
        /// </summary>
        private static void AssertSame(IByteArrayConvertible expected, object actual)
        {
            Assert.IsType(expected.GetType(), actual);
            Assert.Equal(expected.ToByteArray(), ((IByteArrayConvertible)actual).ToByteArray());
        }

        [Fact]
        public void ProjectFileWriteThenReadGivesBackEveryRecordType()
        {
            // Fields are set to non-default values so that a field lost in writing or reading
            // changes the bytes.
            var settings = new ProjectSettingsV8
            {
                UniqueID = Guid.NewGuid(), CreationDate = new DateTime(2024, 5, 1), OperatorName = "Op", Comment = "c", NumberOfSensors = 3,
                SegmentLength = 4572, SpotSpace = 0.25, ThermalDataProviderUsed = ThermalDataProviders.MTPS, SensorsOffMat = new[] { true, false, false },
                TimeZoneBias = -300, JobID = "J1", QualityModerate = 278, BaseScreedWidth = 2500,
                SensorInfos = new[] { new ThermalSensorInfo { Address = 7, IndexInThermalRow = 1, SensorStatus = SensorStatus.OffMat } },
                SingleSensorInfos = new[] { new SingleIRSensorInfo { Address = 2, SensorStatus = SensorStatus.Active, MountingLocation = "Left" } }
            };
            var project = new ProjectFile { ProjectSettings = settings };
            var precise = Row(100, 1500, 1490, 1480);
            // The three rows cover a precise GPS position, one with quality and none, and each
            // must come back with the same concrete type.
            precise.GPSPosition = new GPSPositionPrecise(4812345, 1112345) { GPSLatitudePrecise = 48.1234567, SatelliteCount = 9, SignalQuality = 12 };
            var quality = Row(130, 1400, 1390, 1380);
            quality.GPSPosition = new GPSPositionWithQuality(4812346, 1112346) { SatelliteCount = 5 };
            project.ThermalData.AddRange(new[] { precise, quality, Row(160, 1300, 1290, 1280) });
            project.PaveEvents.Add(new PaveEvent { TimeStamp = new DateTime(2024, 5, 1, 9, 0, 0), EventNr = PaveEvents.Start });
            project.PaveEventsV2.Add(new PaveEventV2 { TimeStamp = new DateTime(2024, 5, 1, 11, 0, 0), EventNr = PaveEvents.Stop, Text = "end" });
            project.WeatherData.Add(new WeatherData { Distance = 120, AirTemperature = 215, AirHumidity = 4530, GPSPosition = new GPSPosition(4812345, 1112345, 312.5) });
            // Two sensor keys check that SingleTemperatures keeps a separate list per sensor.
            project.SingleTemperatures[1] = new List<SingleIRSpot> { new SingleIRSpot { SensorID = 1, Distance = 110, IRValue = 1453 } };
            project.SingleTemperatures[2] = new List<SingleIRSpot> { new SingleIRSpot { SensorID = 2, Distance = 111, IRValue = 1440 } };
            project.Thickness.Add(new Thickness { Distance = 1.5, ThicknessLeft = 0.05, Latitude = 48.1, TimeStampGPS = new DateTime(2024, 5, 1, 10, 0, 1) });
            string file = Path.Combine(dir, "all.paveproj");

            ProjectFile.Write(file, project);
            ProjectFile read = null;
            // Read reports its progress through the callback; the instance is taken from the
            // completed status. The NotNull check right after the call expects completion to have
            // been reported by then.
            ProjectFile.Read(file, status => { if (status.IsCompleted) read = (ProjectFile)status.ExecutionInstance; });

            Assert.NotNull(read);
            Assert.Equal(file, read.Filename);
            AssertSame(settings, read.ProjectSettings);
            // The settings read on their own through ReadProjectMetaInfo must equal the written
            // ones byte for byte.
            AssertSame(settings, ProjectFile.ReadProjectMetaInfo(file));
            Assert.Equal(SensorStatus.OffMat, ((ProjectSettingsV8)read.ProjectSettings).SensorInfos[0].SensorStatus);
            Assert.Equal("Left", ((ProjectSettingsV8)read.ProjectSettings).SingleSensorInfos[0].MountingLocation);
            Assert.Equal(project.ThermalData.Count, read.ThermalData.Count);
            for (int i = 0; i < project.ThermalData.Count; i++)
                AssertSame(project.ThermalData[i], read.ThermalData[i]);
            Assert.Equal(48.1234567, ((GPSPositionPrecise)read.ThermalData[0].GPSPosition).GPSLatitudePrecise);
            Assert.IsType<GPSPositionWithQuality>(read.ThermalData[1].GPSPosition);
            Assert.Null(read.ThermalData[2].GPSPosition);
            AssertSame(project.PaveEvents[0], Assert.Single(read.PaveEvents));
            Assert.Equal("end", Assert.Single(read.PaveEventsV2).Text);
            AssertSame(project.WeatherData[0], Assert.Single(read.WeatherData));
            Assert.Equal(312.5, read.WeatherData[0].GPSPosition.GPSAltitude);
            // Keys are sorted first because the dictionary does not promise any order.
            Assert.Equal(new byte[] { 1, 2 }, read.SingleTemperatures.Keys.OrderBy(k => k));
            AssertSame(project.SingleTemperatures[2][0], Assert.Single(read.SingleTemperatures[2]));
            AssertSame(project.Thickness[0], Assert.Single(read.Thickness));
        }

        /// <summary>
        /// Reads a file through BeginRead: each record is collected, a null record marks the end,
        /// and the wait for it is capped at 10 s. The status is returned so callers can check for
        /// errors.
        /// </summary>
        private static (List<object> Records, IAsyncOperationStatus Status) ReadStream(string file)
        {
            var stream = new ProjectFileStream("read", file);
            stream.Open();
            var records = new List<object>();
            var done = new ManualResetEventSlim();
            // The end marker must also come after a read error, since the damaged-file read waits
            // on the same event.
            var status = stream.BeginRead((record, s) => { if (record == null) done.Set(); else records.Add(record); });
            Assert.True(done.Wait(10000));
            return (records, status);
        }

        [Fact]
        public void ProjectFileStreamAppendsKeepTheChecksumChainAndADamagedRecordIsRefused()
        {
            string file = Path.Combine(dir, "log.paveproj");
            // The first stream writes settings and a row and closes; the second opens the same
            // file and appends. The clean read then shows that the checksum chain continues across
            // separate opens.
            var first = new ProjectFileStream("first", file);
            first.Open();
            first.WriteProjectSettings(new ProjectSettings { NumberOfSensors = 2, OperatorName = "Op" });
            first.Append(Row(10, 1500, 1510));
            first.Close();
            var second = new ProjectFileStream("second", file);
            second.Open();
            second.Append(Row(20, 1400, 1410));
            second.Close();

            var (records, status) = ReadStream(file);
            Assert.Null(status.ExecutionError);
            Assert.True(status.IsCompleted);
            // BeginRead delivers only the thermal rows here, otherwise the cast would fail; the
            // settings are read through ReadProjectSettings.
            Assert.Equal(new[] { 10, 20 }, records.Cast<ThermalRow>().Select(r => r.Distance));
            var settingsReader = new ProjectFileStream("settings", file);
            settingsReader.Open();
            Assert.Equal("Op", settingsReader.ReadProjectSettings().OperatorName);

            byte[] bytes = File.ReadAllBytes(file);
            bytes[bytes.Length - 4 - 1 - 2] ^= 0x55; // a spot of the last record, before its GPS length byte and checksum
            File.WriteAllBytes(file, bytes);

            (records, status) = ReadStream(file);
            // A checksum mismatch stops the read with a SerializationException and leaves the
            // status not completed.
            Assert.IsType<SerializationException>(status.ExecutionError);
            Assert.False(status.IsCompleted);
            // The row before the damaged one is still delivered.
            Assert.Single(records);

            // A file of protocol version 1 has no settings layout to write into.
            string old = Path.Combine(dir, "old.paveproj");
            File.WriteAllText(old, "PaveProj0001");
            var oldStream = new ProjectFileStream("old", old);
            oldStream.Open();
            // Opening the version-1 file works; only writing settings into it throws.
            Assert.Throws<WriteToLegacyFileException>(() => oldStream.WriteProjectSettings(new ProjectSettings { NumberOfSensors = 2 }));
        }

        [Fact]
        public void SegregationAnalyzerFindsTheColdSpot()
        {
            // 200 rows 10 apart span distances 0 to 1990, so with SegmentLength 2000 the analyzer
            // returns exactly one result.
            var settings = new ProjectSettings { NumberOfSensors = 10, SegmentLength = 2000, RowSpace = 10, SpotSpace = 0.25, SensorsOffMat = new bool[10] };
            var profile = new List<ThermalRow>();
            for (int i = 0; i < 200; i++)
            {
                var spots = Enumerable.Repeat((short)1500, 10).ToArray();
                // Rows 100 to 109, at distances 1000 to 1090, get 1200 on sensors 3 to 6, against
                // 1500 elsewhere: a differential of 300.
                if (i >= 100 && i < 110)
                    for (int s = 3; s <= 6; s++)
                        spots[s] = 1200;
                profile.Add(Row(i * 10, spots));
            }

            var result = Assert.Single(new SegregationAnalyzer().AnalyseCompleteProfile(profile.ToArray(), settings, new PaverStop[0]));

            Assert.True(result.IsEvaluated);
            Assert.True(result.IsSevereSegregation);
            Assert.Equal(300, result.TemperatureDifferential);
            // The test expects the first analysed spot to be the coldest one.
            var coldest = result.AnalysedSpots[0];
            Assert.Equal(1200, coldest.Temperature);
            // The coldest spot must lie in the cold patch, both by row distance and by sensor
            // index.
            Assert.InRange(coldest.ThermalRow.Distance, 1000, 1090);
            Assert.InRange(coldest.Index, 3, 6);
        }
    }
}
