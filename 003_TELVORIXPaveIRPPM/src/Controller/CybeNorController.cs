using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Windows.Forms;
using CybeNor.SDK.WCF;
using CybeNor.SDK.WCF.Contracts;
using TelvorixAccessFileFormat.SDK;

namespace TELVORIX.PaveIR.PPM.Controller
{
    /// <summary>
    /// Access to the PaveIR project server of a fleet (CybeNor web service). The fleets, with the
    /// server address and credentials, come from the access file PaveIR.maff in the WebAccess
    /// folder beside the user data.
    /// </summary>
    public class CybeNorController
    {
        public delegate void WebServiceStatusHandler(string message);

        private static CybeNorController instance;

        public static CybeNorController getInstance()
        {
            return instance ?? (instance = new CybeNorController());
        }

        /// <summary>
        /// Folder of the access files.
        /// </summary>
        public static string AccessFileDirectory => Path.Combine(Directory.GetParent(Application.UserAppDataPath).FullName, "WebAccess");

        internal static List<MaffEntry> ReadFleets(string fileName)
        {
            var path = Path.Combine(AccessFileDirectory, fileName);
            if (!File.Exists(path))
                throw new NoMaffFileException("Access file not found: " + path);
            return MaffFile.Read(path);
        }

        /// <summary>
        /// Throws NoMaffFileException when there is no access file.
        /// </summary>
        public List<MaffEntry> ReadFleetsFromAccessFile() => ReadFleets("PaveIR.maff");

        /// <summary>
        /// With a status handler a failure is reported to it and null returned (the fetch dialog then stays
        /// open); without one it is thrown.
        /// </summary>
        public byte[] FetchProjectData(MaffEntry fleet, Guid projectId, WebServiceStatusHandler statusHandler = null)
        {
            try
            {
                return Call(fleet, statusHandler, proxy =>
                {
                    var data = proxy.GetProjectFile(projectId);
                    proxy.MarkProjectAsFetched(projectId, true);
                    return data;
                });
            }
            catch (Exception ex) when (statusHandler != null)
            {
                statusHandler(ex.Message);
                return null;
            }
        }

        public Dictionary<Guid, ProjectInfo> FetchProjectsFromTelvorix(MaffEntry fleet, DateTime start, DateTime end)
        {
            return FetchProjectsFromTelvorix(fleet, null, start, end, false, null);
        }

        /// <summary>
        /// Projects updated between start and end, of one paver or (paver null) of all.
        /// </summary>
        public Dictionary<Guid, ProjectInfo> FetchProjectsFromTelvorix(MaffEntry fleet, string paver, DateTime start, DateTime end,
            bool onlyNotFetched, WebServiceStatusHandler statusHandler)
        {
            return Call(fleet, statusHandler, proxy => paver == null
                ? proxy.GetProjectInfos(start.ToUniversalTime(), end.ToUniversalTime(), onlyNotFetched)
                : proxy.GetProjectInfosByPaver(paver, start.ToUniversalTime(), end.ToUniversalTime(), onlyNotFetched));
        }

        public List<string> GetAvailablePavers(MaffEntry fleet, WebServiceStatusHandler statusHandler)
        {
            return Call(fleet, statusHandler, proxy => proxy.GetPaverNames());
        }

        public ProjectInfo FetchProjectInfo(MaffEntry fleet, Guid projectId)
        {
            return Call(fleet, null, proxy => proxy.GetProjectInfo(projectId));
        }

        public void DeleteProject(MaffEntry fleet, Guid projectId, WebServiceStatusHandler statusHandler)
        {
            Call(fleet, statusHandler, proxy => { proxy.MarkProjectAsToDelete(projectId, true); return true; });
        }

        public void RestoreProject(MaffEntry fleet, Guid projectId, WebServiceStatusHandler statusHandler)
        {
            Call(fleet, statusHandler, proxy => { proxy.MarkProjectAsToDelete(projectId, false); return true; });
        }

        /// <summary>
        /// Opens a connection to the fleet's server (plain SOAP 1.1 over http, the default https
        /// binding over https), runs the call and closes the connection.
        /// </summary>
        private static T Call<T>(MaffEntry fleet, WebServiceStatusHandler statusHandler, Func<ICybeNor, T> call)
        {
            var uri = new Uri(fleet.UrlEntry.Url);
            statusHandler?.Invoke("Connecting to " + uri.Host);
            using (var client = new SoapWebServiceClient<ICybeNor>())
            {
                var binding = uri.Scheme == Uri.UriSchemeHttps ? client.DefaultBasicHttpsBinding_SOAP11
                    : new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue };
                client.Open(uri, fleet.UrlEntry.User, fleet.UrlEntry.Password, EndpointIdentity.CreateDnsIdentity(uri.Host), binding);
                var result = call(client.Proxy);
                statusHandler?.Invoke("Done");
                return result;
            }
        }
    }
}
