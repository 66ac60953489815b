using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using DraraRen.SDK;
using TELVORIX.PaveIR.PPM.Cloud;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Logging;
using TELVORIX.PaveIR.PPM.SDK;
using Xunit;

namespace PaveIR.Tests
{
    public class CloudJobsTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, so tests that run in parallel never share
        /// project, download or certificate files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "CloudJobsTests_" + Guid.NewGuid().ToString("N"));
        private Process server;

        public CloudJobsTests() => Directory.CreateDirectory(dir);

        public void Dispose()
        {
            if (server != null && !server.HasExited) { server.Kill(); server.WaitForExit(); }
            // The validation callback is process-wide, so leaving it set would pin the certificate
            // for every later HTTPS request in the test run.
            ServicePointManager.ServerCertificateValidationCallback = null;
            Directory.Delete(dir, true);
        }

        private static void Run(string file, string arguments, string folder)
        {
            // A command that runs past five minutes (300000 ms), or exits with a nonzero code,
            // fails the test with the command line as its message.
            using (var p = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, WorkingDirectory = folder }))
                Assert.True(p.WaitForExit(300000) && p.ExitCode == 0, file + " " + arguments);
        }

        /// <summary>Builds and starts stubs/MindsServer on a free port, its certificate made under dir and trusted by this process only.</summary>
        private string StartServer(string projects)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "PaveIR.sln"))) root = Path.GetDirectoryName(root);
            // DOTNET_HOST_PATH names the dotnet that runs the tests; without it, dotnet is looked
            // up on the PATH.
            Run(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", "build stubs/MindsServer/MindsServer.csproj -v q -nr:false", root);
            // Port 0 lets the system choose a free port; the listener is stopped again so the
            // server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var start = new ProcessStartInfo("mono", $"MindsServer.exe {port} \"{projects}\" user pass")
            { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = Path.Combine(root, "stubs/MindsServer/bin/Debug/net48") };
            // The server's certificate is expected under dir/.mono/httplistener, so it stays out
            // of the user's own configuration and is deleted with dir.
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = dir;
            server = Process.Start(start);
            // The server prints this line only after host.Open, so requests sent after it find the
            // endpoints listening.
            while (!server.StandardOutput.ReadLine().StartsWith("MINDS stand-in")) { }
            var certificate = File.ReadAllBytes(Path.Combine(dir, ".mono/httplistener", port + ".cer"));
            // Only a certificate whose raw bytes match the server's .cer file is accepted.
            ServicePointManager.ServerCertificateValidationCallback = (s, c, ch, e) => c.GetRawCertData().SequenceEqual(certificate);
            return $"https://127.0.0.1:{port}/minds";
        }

        private static LogfileV8 Project(string file, DateTime created) => new LogfileV8
        {
            FileName = file, NumberOfSensors = 2, CreationDate = created, StartTime = created, PaverID = "P1",
            Data = Enumerable.Range(0, 3).Select(i =>
            {
                var row = new SampleRow(i);
                row.SetDistance(i * 0.5);
                row.SetTimeStamp(created.AddSeconds(i));
                row.CreateSampleSpots(new short[] { 1400, (short)(1500 + i) });
                return (ISampleRow)row;
            }).ToList()
        };

        [Fact]
        public void ScheduledDownloadFromTheMindsStandInWritesTheProjectsOlderThanAnHourAndSavesItsData()
        {
            string projects = Directory.CreateDirectory(Path.Combine(dir, "server")).FullName, downloads = Directory.CreateDirectory(Path.Combine(dir, "downloads")).FullName;
            // Two hours old and cut to whole seconds, so the project counts as older than an hour
            // and the second-resolution file name compares exactly; recent.paveproj, ten minutes
            // old, must not be downloaded.
            var created = new DateTime(DateTime.UtcNow.AddHours(-2).Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond, DateTimeKind.Utc);
            var old = Project(Path.Combine(projects, "old.paveproj"), created);
            LogfileManager.SaveLogFileSync(old);
            LogfileManager.SaveLogFileSync(Project(Path.Combine(projects, "recent.paveproj"), DateTime.UtcNow.AddMinutes(-10)));
            string cloudFile = Path.Combine(dir, "MINDSCloud.xml");
            var data = new CloudData { LoginUrl = StartServer(projects), LoginUserName = "user", LoginUserPassword = "pass", DomainID = "D1", DownloadFolder = downloads };
            using (var stream = File.Create(cloudFile)) new XmlSerializer(typeof(CloudData)).Serialize(stream, data);

            var agent = new CloudAgent_MINDS();
            // The agent reads its settings from the path in this private field, so it is pointed
            // at the test's file instead.
            typeof(CloudAgent_MINDS).GetField("c_CloudDataFilePath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(agent, cloudFile);
            agent.Init();
            using (var finished = new ManualResetEventSlim())
            {
                // Mono's listener sometimes drops the connection of a first request on a busy
                // machine; the agent then tries again at its next period
                agent.DownloadFinished += (s, e) => { if (Directory.GetFiles(downloads).Length > 0) finished.Set(); };
                agent.ScheduleDownloads(true, 2000);
                Assert.True(finished.Wait(60000), File.ReadAllText(cloudFile));
            }
            agent.StopDownloads();
            agent.DeInit();

            string file = Assert.Single(Directory.GetFiles(downloads));
            Assert.Equal(created.ToString("'Pave_'yyyyMMddHHmmss'.paveproj'"), Path.GetFileName(file));
            // The project is saved as LogfileV8 but must come back from the download as exactly a
            // LogfileV7.
            var read = Assert.IsType<LogfileV7>(LogfileManager.LoadLogFileSync(file));
            Assert.Equal(old.UniqueID, read.UniqueID);
            // Spot values are tenths of a degree: 1500, 1501 and 1502 read back as 150.0, 150.1
            // and 150.2.
            Assert.Equal(new[] { 150f, 150.1f, 150.2f }, read.Data.Select(r => r.Spots[1].IRValue));
            using (var stream = File.OpenRead(cloudFile))
                Assert.True(((CloudData)new XmlSerializer(typeof(CloudData)).Deserialize(stream)).LastDownloadSuccessful);
        }

        [Fact]
        public void CommandsFileWithTheHeaderRaisesItsDownloadCommandAndOneWithoutIsRefused()
        {
            var watcher = new CommandInputWatcher();
            var received = new List<OpenFromERoutesCommandEventArgs>();
            watcher.OnCommandReceived += (s, e) => received.Add((OpenFromERoutesCommandEventArgs)e);
            var interpret = typeof(CommandInputWatcher).GetMethod("InterpreteCommandsFile", BindingFlags.NonPublic | BindingFlags.Instance);
            string command = "DownloadProjectFrom_eRoutes(domainID=D1,projectSettingID=P1,sessionID=S1)" + Environment.NewLine;

            // Reflection wraps the method's exceptions in TargetInvocationException, so the
            // CommandException refusing the headerless file is checked as the inner exception.
            interpret.Invoke(watcher, new object[] { CommandInputWatcher.s_CommandsFileHeader + Environment.NewLine + command });
            var error = Assert.Throws<TargetInvocationException>(() => interpret.Invoke(watcher, new object[] { command }));

            var args = Assert.Single(received);
            Assert.Equal(new[] { "D1", "P1", "S1" }, new[] { args.DomainId, args.ProjectSettingId, args.SessionId });
            Assert.IsType<CommandException>(error.InnerException);
        }
    }
}
