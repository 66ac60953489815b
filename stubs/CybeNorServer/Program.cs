// Stand-in for the CybeNor project server of a fleet (the service behind 013's ICybeNor). It serves the
// operations the program's fetch dialog and cloud entries call, as SOAP 1.1 (basicHttpBinding over plain
// http, the binding of 013's SoapWebServiceClient that Mono carries; Mono has no net.pipe), on
// http://127.0.0.1:<port>/ only, answering from the .paveproj files in a folder.
// Usage: mono CybeNorServer.exe <port> <folder with .paveproj files>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using CybeNor.SDK.WCF.Contracts;
using DraraRen.SDK;
using DraraRen.SDK.Formatting;
using SerTypes;

namespace CybeNorServer
{
    /// <summary>
    /// The operations of ICybeNor that the program calls, under ICybeNor's contract name, so 013's client
    /// proxy for ICybeNor reaches them.
    /// </summary>
    [ServiceContract(Name = "ICybeNor", Namespace = "http://tempuri.org/")]
    public interface ICybeNorStandIn
    {
        [OperationContract] void NotifyServerThatClientConnected(string machine, string machineUser, string serviceUser);
        [OperationContract] bool Ping();
        [OperationContract] List<string> GetPaverNames();
        [OperationContract] ProjectInfo GetProjectInfo(Guid projectId);
        [OperationContract] Dictionary<Guid, ProjectInfo> GetProjectInfos(DateTime fromUTC, DateTime toUTC, bool onlyNotFetched);
        [OperationContract] Dictionary<Guid, ProjectInfo> GetProjectInfosByPaver(string paver, DateTime fromUTC, DateTime toUTC, bool onlyNotFetched);
        [OperationContract] byte[] GetProjectFile(Guid projectId);
        [OperationContract] void MarkProjectAsFetched(Guid projectId, bool fetched);
        [OperationContract] void MarkProjectAsToDelete(Guid projectId, bool delete);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, AddressFilterMode = AddressFilterMode.Any, IncludeExceptionDetailInFaults = true)]
    public class CybeNorService : ICybeNorStandIn
    {
        private readonly string folder;
        private readonly HashSet<Guid> fetched = new HashSet<Guid>(), toDelete = new HashSet<Guid>();
        private readonly Dictionary<string, Tuple<DateTime, ProjectInfo>> cache = new Dictionary<string, Tuple<DateTime, ProjectInfo>>();

        public CybeNorService(string folder) { this.folder = folder; }

        public void NotifyServerThatClientConnected(string machine, string machineUser, string serviceUser)
        {
            Console.WriteLine("{0:u} client {1} ({2}) connected as {3}", DateTime.Now, machine, machineUser, serviceUser);
        }

        public bool Ping() => true;

        public List<string> GetPaverNames() => Projects().Select(p => p.Value.PaverID).Distinct().OrderBy(p => p).ToList();

        public ProjectInfo GetProjectInfo(Guid projectId) => Find(projectId).Value;

        public Dictionary<Guid, ProjectInfo> GetProjectInfos(DateTime fromUTC, DateTime toUTC, bool onlyNotFetched) =>
            GetProjectInfosByPaver(null, fromUTC, toUTC, onlyNotFetched);

        /// <summary>
        /// Projects whose time span (creation to last record) meets fromUTC..toUTC; paver null means all.
        /// </summary>
        public Dictionary<Guid, ProjectInfo> GetProjectInfosByPaver(string paver, DateTime fromUTC, DateTime toUTC, bool onlyNotFetched)
        {
            DateTime from = fromUTC.ToUniversalTime(), to = toUTC.ToUniversalTime();
            return Projects().Select(p => p.Value)
                .Where(p => (paver == null || p.PaverID == paver) && p.CreationDateUTC <= to && p.LastUpdatedUTC >= from && !(onlyNotFetched && p.IsFetched))
                .ToDictionary(p => p.UniqueID);
        }

        public byte[] GetProjectFile(Guid projectId) => File.ReadAllBytes(Find(projectId).Key);

        public void MarkProjectAsFetched(Guid projectId, bool fetched) => Mark(this.fetched, Find(projectId).Value.UniqueID, fetched);

        public void MarkProjectAsToDelete(Guid projectId, bool delete) => Mark(toDelete, Find(projectId).Value.UniqueID, delete);

        private static void Mark(HashSet<Guid> set, Guid id, bool on)
        {
            if (on) set.Add(id); else set.Remove(id);
        }

        private KeyValuePair<string, ProjectInfo> Find(Guid projectId)
        {
            var project = Projects().FirstOrDefault(p => p.Value.UniqueID == projectId);
            if (project.Value == null)
                throw new FaultException("No project " + projectId);
            return project;
        }

        /// <summary>
        /// The projects of the folder by file, read again when a file changed.
        /// </summary>
        private List<KeyValuePair<string, ProjectInfo>> Projects()
        {
            var result = new List<KeyValuePair<string, ProjectInfo>>();
            foreach (var file in Directory.GetFiles(folder, "*.paveproj"))
            {
                var changed = File.GetLastWriteTimeUtc(file);
                if (!cache.TryGetValue(file, out var entry) || entry.Item1 != changed)
                    cache[file] = entry = Tuple.Create(changed, ReadInfo(file));
                if (entry.Item2 == null)
                    continue;
                Set(entry.Item2, "IsFetched", fetched.Contains(entry.Item2.UniqueID));
                Set(entry.Item2, "IsMarkedToDelete", toDelete.Contains(entry.Item2.UniqueID));
                result.Add(new KeyValuePair<string, ProjectInfo>(file, entry.Item2));
            }
            return result;
        }

        /// <summary>
        /// The project info from the file's settings and records: last update is the last record's time,
        /// finished means the last pave event stopped the project, the position is the first GPS fix.
        /// </summary>
        private static ProjectInfo ReadInfo(string file)
        {
            ProjectFile project;
            try { project = ProjectFile.Read(file); }
            catch (Exception ex) { Console.WriteLine("Skipping {0}: {1}", file, ex.Message); return null; }
            var s = project.ProjectSettings;
            var times = project.ThermalData.Cast<IHasTimeStamp>().Concat(project.PaveEvents).Concat(project.PaveEventsV2)
                .Concat(project.WeatherData).Concat(project.Thickness).Concat(project.SingleTemperatures.Values.SelectMany(v => v))
                .Select(r => r.CreationDateTime).DefaultIfEmpty(s.StartTime);
            var lastEvent = project.PaveEvents.Concat(project.PaveEventsV2).OrderBy(e => e.TimeStamp).LastOrDefault();
            var gps = project.ThermalData.Select(r => r.GPSPosition).FirstOrDefault(g => g != null);
            var v8 = s as ProjectSettingsV8;
            var info = (ProjectInfo)Activator.CreateInstance(typeof(ProjectInfo), true);
            foreach (var value in new Dictionary<string, object>
            {
                ["UniqueID"] = s.UniqueID, ["CreationDateUTC"] = s.CreationDate, ["StartTimeUTC"] = s.StartTime,
                ["LastUpdatedUTC"] = times.Max(), ["DeviceID"] = s.DeviceID, ["OperatorName"] = s.OperatorName,
                ["PaverID"] = s.PaverID, ["Lift"] = s.Lift, ["LayerThickness"] = s.LayerThickness, ["PavingWidth"] = s.PavingWidth,
                ["StartStation"] = s.StartStation, ["StartStationOffset"] = s.StartStationOffset, ["StationDistance"] = s.StationDistance,
                ["StationsAscending"] = s.StationsAscending, ["RoadwayID"] = s.RoadwayID, ["StartLocation"] = s.StartLocation,
                ["Comment"] = s.Comment, ["IsFinished"] = lastEvent != null && lastEvent.EventNr == PaveEvents.ProjectStopped,
                ["GPSLatitude"] = gps == null ? null : (double?)(gps.GPSLatitude / 100000.0),
                ["GPSLongitude"] = gps == null ? null : (double?)(gps.GPSLongitude / 100000.0),
                ["BaseScreedWidth"] = (ushort)(v8?.BaseScreedWidth ?? 0), ["FixScreedWidthLeft"] = (ushort)(v8?.FixScreedWidthLeft ?? 0),
                ["FixScreedWidthRight"] = (ushort)(v8?.FixScreedWidthRight ?? 0),
            })
                Set(info, value.Key, value.Value);
            return info;
        }

        /// <summary>
        /// ProjectInfo's setters are internal to 013: set through reflection.
        /// </summary>
        private static void Set(object target, string property, object value) =>
            target.GetType().GetProperty(property).GetSetMethod(true).Invoke(target, new[] { value });
    }

    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out var port) || !Directory.Exists(args[1]))
            {
                Console.Error.WriteLine("Usage: CybeNorServer.exe <port> <folder with .paveproj files>");
                return 1;
            }
            var address = new Uri($"http://127.0.0.1:{port}/");
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue, HostNameComparisonMode = HostNameComparisonMode.Exact };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            using (var host = new ServiceHost(new CybeNorService(Path.GetFullPath(args[1])), address))
            {
                host.AddServiceEndpoint(typeof(ICybeNorStandIn), binding, "");
                host.Open();
                Console.WriteLine("CybeNor stand-in on {0}, projects from {1}", address, Path.GetFullPath(args[1]));
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
            return 0;
        }
    }
}
