/*
 * Saves a three-row, two-sensor project into a temp folder, hosts a WCF service over that folder
 * on a loopback HTTP port, and drives the controller singleton against it through a fleet entry
 * pointing at that address. One test lists the paver's projects in a one-day window either side,
 * downloads the file and compares its bytes, then lists again excluding fetched projects. The
 * other asks for an unknown project and checks that the error reaches the status handler. The host
 * is closed and the folder deleted after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.ServiceModel;
using CybeNorServer;
using SerTypes;
using TelvorixAccessFileFormat.SDK;
using TELVORIX.PaveIR.PPM.Controller;
using TELVORIX.PaveIR.PPM.Logging;
using TELVORIX.PaveIR.PPM.SDK;
using Xunit;

namespace PaveIR.Tests
{
    /// <summary>
    /// CybeNorController against the CybeNor stand-in (stubs/CybeNorServer), hosted here on a free loopback
    /// port and serving one project made with 005's writer.
    /// </summary>
    public class ServerJobsTests : IDisposable
    {
        private static readonly DateTime t0 = new DateTime(2024, 5, 6, 8, 0, 0, DateTimeKind.Utc);
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ServerJobsTests_" + Guid.NewGuid().ToString("N"));
        private readonly ServiceHost host;
        private readonly MaffEntry fleet;
        private readonly LogfileV8 project;

        public ServerJobsTests()
        {
            Directory.CreateDirectory(dir);
            project = new LogfileV8
            {
                FileName = Path.Combine(dir, "P1.paveproj"), NumberOfSensors = 2, SampleRate = 1, PaverID = "P1", CreationDate = t0, StartTime = t0,
                Data = Enumerable.Range(0, 3).Select(i =>
                {
                    var row = new SampleRow(i + 1);
                    row.SetTimeStamp(t0.AddSeconds(i));
                    row.CreateSampleSpots(new short[] { 1400, 1450 });
                    return (ISampleRow)row;
                }).ToList()
            };
            // The saved file is what the service hands out and what the download is compared
            // against byte for byte.
            LogfileManager.SaveLogFileSync(project);
            // Port 0 lets the OS choose a free port. The listener is stopped at once so the
            // service host can bind that port.
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            var uri = new Uri($"http://127.0.0.1:{((IPEndPoint)tcp.LocalEndpoint).Port}/");
            tcp.Stop();
            host = new ServiceHost(new CybeNorService(dir), uri);
            // BasicHttpBinding's default receive limit is 64 KB; raising it lets a whole project
            // file arrive in one reply.
            host.AddServiceEndpoint(typeof(ICybeNorStandIn), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, "");
            host.Open();
            fleet = new MaffEntry { Name = "F", UrlEntry = { Url = uri.ToString(), User = "u", Password = "p" } };
        }

        public void Dispose()
        {
            host.Close();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ListsThePaversProjectsAndDownloadsItsFileMarkedFetched()
        {
            // getInstance hands back one shared controller, so both tests use the same instance.
            var controller = CybeNorController.getInstance();

            var listed = controller.FetchProjectsFromTelvorix(fleet, "P1", t0.AddDays(-1), t0.AddDays(1), false, null);
            var data = controller.FetchProjectData(fleet, project.UniqueID, _ => { });

            Assert.Equal(new[] { project.UniqueID }, listed.Keys);
            // Untrusted certificates are let through for the fleet's server only, not for every host.
            var validation = ServicePointManager.ServerCertificateValidationCallback;
            Assert.False(validation(WebRequest.Create("https://127.0.0.2/"), null, null, SslPolicyErrors.RemoteCertificateChainErrors));
            Assert.Equal(File.ReadAllBytes(project.FileName), data);
            // With the fifth argument true, the same window lists nothing, because the download
            // just above has marked the project fetched.
            Assert.Empty(controller.FetchProjectsFromTelvorix(fleet, "P1", t0.AddDays(-1), t0.AddDays(1), true, null));
        }

        [Fact]
        public void ServerErrorOnDownload_GoesToTheStatusHandlerAndGivesNoData()
        {
            var messages = new List<string>();
            var missing = Guid.NewGuid();

            // An unknown ID yields null data, and the server's error goes to the handler as the
            // last message.
            Assert.Null(CybeNorController.getInstance().FetchProjectData(fleet, missing, messages.Add));
            Assert.Equal("No project " + missing, messages.Last());
        }
    }
}
