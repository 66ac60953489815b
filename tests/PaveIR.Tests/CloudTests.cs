/*
 * Checks two parts of the cloud code. First, a CloudData XML round trip must keep the login and
 * folder fields and store the password only in encrypted form. Second, a project setting
 * downloaded from the web service must be written to a file that LogfileManager loads back as a
 * LogfileV7, with units converted. Each test instance creates a fresh temp folder in its
 * constructor, and xUnit calls Dispose to delete that folder and everything in it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using DraraRen.SDK;
using TELVORIX.PaveIR.PPM.Cloud;
using TELVORIX.PaveIR.PPM.Cloud.DraraRenWebServiceV4;
using TELVORIX.PaveIR.PPM.Logging;
using Xunit;

namespace PaveIR.Tests
{
    public class CloudTests : IDisposable
    {
        /// <summary>
        /// Fixed UTC start, so expected times can be written as t0.AddSeconds(n) and compared
        /// exactly.
        /// </summary>
        private static readonly DateTime t0 = new DateTime(2024, 5, 6, 8, 0, 0, DateTimeKind.Utc);
        private readonly string dir = Path.Combine(Path.GetTempPath(), "CloudTests_" + Guid.NewGuid().ToString("N"));

        public CloudTests() => Directory.CreateDirectory(dir);

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// The 120-minute offset comes back as the loaded file's TimeZoneBias in the last assertion
        /// of the project test.
        /// </summary>
        private static dateTimeOffset At(int seconds) => new dateTimeOffset { DateTime = t0.AddSeconds(seconds), OffsetMinutes = 120 };

        [Fact]
        public void CloudDataKeepsLoginAndFolderAcrossSaveAndLoadWithThePasswordEncrypted()
        {
            var data = new CloudData { LoginUrl = "https://127.0.0.1/minds", LoginUserName = "user", LoginUserPassword = "s3cret!", DomainID = "dom", DownloadFolder = dir };
            string file = Path.Combine(dir, "MINDSCloud.xml");
            var serializer = new XmlSerializer(typeof(CloudData));
            using (var stream = File.Create(file)) serializer.Serialize(stream, data);

            CloudData read;
            using (var stream = File.OpenRead(file)) read = (CloudData)serializer.Deserialize(stream);

            // The raw file text must not hold the clear password.
            Assert.DoesNotContain("s3cret!", File.ReadAllText(file));
            // The serialized encrypted field was filled and read back.
            Assert.NotEmpty(read.m_EncryptedLoginUserPassword);
            // LoginUserPassword gives the clear text again after loading.
            Assert.Equal(new[] { "https://127.0.0.1/minds", "user", "dom", dir, "s3cret!" },
                new[] { read.LoginUrl, read.LoginUserName, read.DomainID, read.DownloadFolder, read.LoginUserPassword });
        }

        [Fact]
        public void DownloadedProjectSettingIsWrittenAsAProjectThatLoadsBack()
        {
            // Raw values are chosen so the conversion can be traced: distance i*50 loads as 0, 0.5
            // and 1; spotValue 1500+i as 150.0 to 150.2; speed 125 as 1.25.
            var downloaded = new SingleProjectSetting { projectSetting = new projectSetting
            {
                projectID = Guid.NewGuid().ToString(), version = 7, creationDate = At(0), startTime = At(0), deviceID = "D1", paverID = "P1",
                numberOfSensors = 2, lift = 2, startStation = 5, stationDistance = 10, stationsAscending = true,
                sensorsOffMat = new[] { new sensorOffMatEntry { sensorNumber = 2, sensorOffMat = true }, new sensorOffMatEntry { sensorNumber = 1 } },
                thermalRows = Enumerable.Range(0, 3).Select(i => new thermalRow
                {
                    distance = i * 50, speed = 125, gpsLatitude = 48.1, gpsLongitude = 11.5, timeStamp = At(i),
                    spots = new[] { new spot { spotValue = 1400 }, new spot { spotValue = (short)(1500 + i) } }
                }).ToArray(),
                paveEvents = new[] { new paveEvent { eventNr = (int)PaveEvents.Stop, text = "stop", timeStamp = At(2) } },
                weatherData = new[] { new weatherData { airTemperature = 215, distance = 50, timeStamp = At(1) } }
            } };

            // WriteDownloadedProject is a non-public instance method, so it is reached through
            // reflection; it gets the downloaded setting, the file name, the target folder and a
            // false flag.
            typeof(CloudAgent_MINDS).GetMethod("WriteDownloadedProject", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new CloudAgent_MINDS(), new object[] { downloaded, "p.paveproj", dir, false });

            var read = Assert.IsAssignableFrom<LogfileV7>(LogfileManager.LoadLogFileSync(Path.Combine(dir, "p.paveproj")));
            Assert.Equal(new[] { 0, 0.5, 1 }, read.Data.Select(r => r.Distance));
            Assert.Equal(new[] { 150f, 150.1f, 150.2f }, read.Data.Select(r => r.Spots[1].IRValue));
            Assert.Equal(1.25, read.Data[2].Speed);
            // Row 2's timestamp is At(2), and it reads back as t0 plus 2 s in UtcDateTime.
            Assert.Equal(t0.AddSeconds(2), read.Data[2].UtcDateTime);
            Assert.Equal(1, read.SensorsOffMat.Single().Index);
            Assert.Equal(PaveEvents.Stop, read.PaveEvents.Single().EventNr);
            Assert.Equal(215, read.WeatherSnapshots_Original.Single().AirTemperature);
            // startStation 5 loads as the double 5.0, and the bias 120 is the OffsetMinutes set by
            // At.
            Assert.Equal(new object[] { "D1", 2, 5.0, 120 }, new object[] { read.DeviceID, read.Lift, read.StartStation, read.TimeZoneBias });
        }
    }
}
