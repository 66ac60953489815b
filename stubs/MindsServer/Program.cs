// Stand-in for the MINDS cloud web service and its eRoutes entry (DraraRenService v4.0, the service behind
// 004's DraraRenWebServiceV4 client). A WCF ServiceHost on https://127.0.0.1:<port>/ only, SOAP 1.1 over
// basicHttpBinding with Transport security (what DraraRenServiceBinding_v4_0 asks for):
//   /minds    Basic credentials (CloudAgent_MINDS' download), checked against the user and password given here;
//   /eroutes  no credentials, the browser session in the JSESSIONIDSSO cookie (DownloadProjectFrom_eRoutes).
// It answers getProjectSettings/getProjectSetting from the .paveproj files in a folder (see Certificate.cs for TLS).
// Usage: mono MindsServer.exe <port> <folder with .paveproj files> <user> <password>
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using DraraRen.SDK.Formatting;
using SerTypes;
using TELVORIX.PaveIR.PPM.Cloud.DraraRenWebServiceV4;

namespace MindsServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, AddressFilterMode = AddressFilterMode.Any, IncludeExceptionDetailInFaults = true)]
    public class MindsService : DraraRenService_v4_0
    {
        private readonly string folder;

        public MindsService(string folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// The settings (without rows, events and weather) of the projects created in startDateTime..endDateTime.
        /// </summary>
        public getProjectSettingsResponse getProjectSettings(getProjectSettingsRequest request)
        {
            var r = request.getProjectSettings;
            Authorize(r.domainID);
            DateTime from = Utc(r.startDateTime), to = Utc(r.endDateTime);
            var found = Directory.GetFiles(folder, "*.paveproj").Select(ProjectFile.ReadProjectMetaInfo)
                .Where(s => s != null && Utc(s.CreationDate) >= from && Utc(s.CreationDate) < to).OrderBy(s => s.CreationDate).ToArray();
            Console.WriteLine("{0:u} getProjectSettings {1:u}..{2:u}: {3} project(s)", DateTime.Now, from, to, found.Length);
            return new getProjectSettingsResponse { @return = found.Select(Settings).ToArray() };
        }

        /// <summary>
        /// One whole project: settings, thermal rows with spots, pave events and weather.
        /// </summary>
        public getProjectSettingResponse getProjectSetting(getProjectSettingRequest request)
        {
            var r = request.getProjectSetting;
            Authorize(r.domainID);
            var file = Directory.GetFiles(folder, "*.paveproj")
                .FirstOrDefault(f => ProjectFile.ReadProjectMetaInfo(f)?.UniqueID.ToString() == new Guid(r.projectID).ToString())
                ?? throw new FaultException("No project " + r.projectID);
            var project = ProjectFile.Read(file);
            var setting = Settings(project.ProjectSettings);
            var bias = setting.creationDate.OffsetMinutes;
            setting.thermalRows = project.ThermalData.Select(t =>
            {
                var gps = t.GPSPosition;
                var quality = gps as GPSPositionWithQuality;
                var precise = gps as GPSPositionPrecise;
                return new thermalRow
                {
                    distance = t.Distance, speed = t.Speed, timeStamp = At(t.TimeStamp, bias),
                    gpsLatitude = gps == null ? (double?)null : precise?.GPSLatitudePrecise ?? gps.GPSLatitude / 100000.0,
                    gpsLongitude = gps == null ? (double?)null : precise?.GPSLongitudePrecise ?? gps.GPSLongitude / 100000.0,
                    satelliteCount = quality?.SatelliteCount, signalQuality = quality?.SignalQuality,
                    spots = (t.Spots ?? new short[0]).Select(v => new spot { spotValue = v }).ToArray()
                };
            }).ToArray();
            setting.paveEvents = project.PaveEvents.Concat(project.PaveEventsV2).OrderBy(e => e.TimeStamp)
                .Select(e => new paveEvent { eventNr = (int)e.EventNr, text = (e as PaveEventV2)?.Text, timeStamp = At(e.TimeStamp, bias) }).ToArray();
            setting.weatherData = project.WeatherData.Select(w => new weatherData
            {
                airHumidity = w.AirHumidity, airPressure = w.AirPressure, airTemperature = w.AirTemperature, windSpeed = w.WindSpeed,
                distance = w.Distance, gpsLatitude = w.GPSPosition?.GPSLatitude, gpsLongitude = w.GPSPosition?.GPSLongitude,
                gpsAltitude = w.GPSPosition?.GPSAltitude, timeStamp = At(w.TimeStamp, bias)
            }).ToArray();
            Console.WriteLine("{0:u} getProjectSetting {1}: {2} rows from {3}", DateTime.Now, r.projectID, setting.thermalRows.Length, Path.GetFileName(file));
            return new getProjectSettingResponse { @return = new SingleProjectSetting { projectSetting = setting } };
        }

        /// <summary>
        /// The MINDS endpoint's Basic credentials were checked by Login before; the eRoutes endpoint takes the browser
        /// session in the JSESSIONIDSSO cookie.
        /// </summary>
        private static void Authorize(string domainID)
        {
            var context = OperationContext.Current;
            var eRoutes = context.IncomingMessageHeaders.To.AbsolutePath.TrimEnd('/').EndsWith("/eroutes");
            var cookie = ((HttpRequestMessageProperty)context.IncomingMessageProperties[HttpRequestMessageProperty.Name]).Headers["Cookie"] ?? "";
            var ok = !eRoutes || cookie.Split(';').Select(c => c.Trim()).Any(c => c.StartsWith("JSESSIONIDSSO=") && c.Length > "JSESSIONIDSSO=".Length);
            Console.WriteLine("{0:u} {1} request for domain {2}: {3}", DateTime.Now, eRoutes ? "eRoutes" : "MINDS", domainID, ok ? "authorized" : "refused");
            if (!ok)
                throw new FaultException("No eRoutes session");
        }

        private static projectSetting Settings(ProjectSettings s)
        {
            var v7 = s as ProjectSettingsV7;
            var bias = (short)(v7?.TimeZoneBias ?? 0);
            return new projectSetting
            {
                projectID = s.UniqueID.ToString(), version = s.Version, creationDate = At(s.CreationDate, bias), startTime = At(s.StartTime, bias),
                comment = s.Comment, deviceID = s.DeviceID, paverID = s.PaverID, operatorName = s.OperatorName, roadwayID = s.RoadwayID,
                startLocation = s.StartLocation, gpsAntennaOffsetFromOuterLeftSensorX = v7?.GPSAntennaOffsetFromOuterLeftSensorX,
                gpsAntennaOffsetFromOuterLeftSensorY = v7?.GPSAntennaOffsetFromOuterLeftSensorY, distanceCorrectionFactor = s.DistanceCorrectionFactor,
                layerThickness = s.LayerThickness, lift = s.Lift, measureHeight = s.BeamLength, motionDataProviderUsed = (int)s.MotionDataProviderUsed,
                thermalDataProviderUsed = (int)s.ThermalDataProviderUsed, numberOfSensors = s.NumberOfSensors, pavingWidth = s.PavingWidth,
                rollingRadius = s.RollingRadius, sampleRate = s.SampleRate, segmentLength = s.SegmentLength, spotSpace = s.SpotSpace,
                shouldIgnoreSensors = s.ShouldIgnoreSensors, startStation = s.StartStation, startStationOffset = s.StartStationOffset,
                stationDistance = s.StationDistance, stationsAscending = s.StationsAscending,
                sensorInfos = v7?.SensorInfos?.Select(i => new sensorInfo { address = i.Address, indexInThermalRow = i.IndexInThermalRow, sensorStatus = (int)i.SensorStatus }).ToArray(),
                sensorsOffMat = (s.SensorsOffMat ?? new bool[0]).Select((off, i) => new sensorOffMatEntry { sensorNumber = i + 1, sensorOffMat = off }).ToArray()
            };
        }

        /// <summary>
        /// Project files keep UTC times; the service sends them with the project's time zone bias.
        /// </summary>
        private static dateTimeOffset At(DateTime time, short bias) => new dateTimeOffset { DateTime = Utc(time), OffsetMinutes = bias };

        private static DateTime Utc(DateTime time) => time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : DateTime.SpecifyKind(time, DateTimeKind.Utc);
    }

    /// <summary>
    /// The MINDS user: Mono's HTTP listener hands the Basic credentials to this validator.
    /// </summary>
    public class Login : UserNamePasswordValidator, IServiceBehavior
    {
        private readonly string user, password;

        public Login(string user, string password)
        {
            this.user = user;
            this.password = password;
        }

        public override void Validate(string userName, string password)
        {
            if (userName != user || password != this.password)
                throw new SecurityTokenException("Wrong user name or password");
        }

        // Mono's HTTP listener asks the validator only when the service credentials are among the binding parameters.
        public void AddBindingParameters(ServiceDescription service, ServiceHostBase host, Collection<ServiceEndpoint> endpoints, BindingParameterCollection parameters)
        {
            if (!parameters.Contains(typeof(ServiceCredentials)))
                parameters.Add(host.Credentials);
        }

        public void ApplyDispatchBehavior(ServiceDescription service, ServiceHostBase host) { }

        public void Validate(ServiceDescription service, ServiceHostBase host) { }
    }

    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 4 || !int.TryParse(args[0], out var port) || !Directory.Exists(args[1]))
            {
                Console.Error.WriteLine("Usage: MindsServer.exe <port> <folder with .paveproj files> <user> <password>");
                return 1;
            }
            Certificate.EnsureFor(port);
            var login = new Login(args[2], args[3]);
            var address = new Uri($"https://127.0.0.1:{port}/");
            using (var host = new ServiceHost(new MindsService(Path.GetFullPath(args[1])), address))
            {
                host.AddServiceEndpoint(typeof(DraraRenService_v4_0), Binding(HttpClientCredentialType.Basic), "minds");
                host.AddServiceEndpoint(typeof(DraraRenService_v4_0), Binding(HttpClientCredentialType.None), "eroutes");
                // Mono's help page would take a second listener on https://+:<port>/, which collides with 127.0.0.1:<port>.
                var debug = host.Description.Behaviors.Find<ServiceDebugBehavior>();
                debug.HttpHelpPageEnabled = debug.HttpsHelpPageEnabled = false;
                host.Credentials.UserNameAuthentication.UserNamePasswordValidationMode = UserNamePasswordValidationMode.Custom;
                host.Credentials.UserNameAuthentication.CustomUserNamePasswordValidator = login;
                host.Description.Behaviors.Add(login);
                host.Open();
                Console.WriteLine("MINDS stand-in on {0}minds (Basic, user {1}) and {0}eroutes (session cookie), projects from {2}", address, args[2], Path.GetFullPath(args[1]));
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
            return 0;
        }

        private static BasicHttpBinding Binding(HttpClientCredentialType credentials)
        {
            var binding = new BasicHttpBinding(BasicHttpSecurityMode.Transport) { Name = "DraraRenServiceBinding_v4_0", MaxReceivedMessageSize = int.MaxValue, HostNameComparisonMode = HostNameComparisonMode.Exact };
            binding.Security.Transport.ClientCredentialType = credentials;
            return binding;
        }
    }
}
