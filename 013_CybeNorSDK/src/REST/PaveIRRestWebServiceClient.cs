/*
 * Wraps a REST service in a blocking client: the outer class owns one RestClient and a proxy built
 * over it, and Open, Close and Dispose manage both. Proxy methods that take arguments put each one
 * into a UrlQuery under its own parameter name. Each proxy method calls GetAsync, or PostAsync for
 * StoreData, with its own method name as the first argument and blocks until the result arrives.
 * Open must run before Proxy is used, because Proxy returns null before Open and after Close.
 */
using System;
using System.Collections.Generic;
using CybeNor.SDK.WCF.Contracts;

namespace CybeNor.SDK.REST
{
    public sealed class PaveIRRestWebServiceClient : IDisposable
    {
        /// <summary>
        /// Makes Dispose run Close at most once. Close can still be called directly any number of
        /// times, because it checks for null itself.
        /// </summary>
        private bool m_Disposed = false;

        /// <summary>
        /// Creates no client; nothing can be called until Open builds the RestClient and proxy.
        /// </summary>
        public PaveIRRestWebServiceClient()
        {
        }

        /// <summary>
        /// The type is public, but its constructors are private or internal, so only this assembly
        /// can create one, through Open.
        /// </summary>
        public class PaveIRRestWebServiceProxy: IPaveIRRestWebServiceProxy
        {
            /// <summary>
            /// Blocks creating a proxy without a RestClient, so m_Client can never start out null.
            /// </summary>
            private PaveIRRestWebServiceProxy()
            {
            }

            internal PaveIRRestWebServiceProxy(RestClient restClient)
            {
                // Rejecting null here makes a missing client fail at construction rather than as a
                // NullReferenceException on the first call.
                if(restClient == null)
                {
                    throw new ArgumentNullException(nameof(restClient));
                }
                m_Client = restClient;
            }

            public ProjectInfo GetProjectInfo(Guid projectId)
            {
                var query = new UrlQuery();
                // nameof gives "projectId", so the query key always matches the C# parameter name;
                // renaming the parameter also renames the key sent to the service.
                query.AppendParam(nameof(projectId), projectId);
                // Task.Run starts the async call on the thread pool, so the blocking
                // GetAwaiter().GetResult() does not wait on a continuation that needs the caller's
                // synchronization context. GetResult rethrows the task's own exception rather than
                // wrapping it in an AggregateException.
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<ProjectInfo>(nameof(GetProjectInfo), query)).GetAwaiter().GetResult();
            }

            public ProjectInfo GetLastProjectInfoByPaver(string paver)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(paver), paver);
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<ProjectInfo>(nameof(GetLastProjectInfoByPaver), query)).GetAwaiter().GetResult();
            }

            public ParticipantInformation GetPaverInfo(string paver)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(paver), paver);
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<ParticipantInformation>(nameof(GetPaverInfo), query)).GetAwaiter().GetResult();
            }

            public List<ParticipantInformation> GetPaverInfos()
            {
                // No arguments, so this uses the GetAsync overload that takes only the name and no
                // UrlQuery.
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<List<ParticipantInformation>>(nameof(GetPaverInfos))).GetAwaiter().GetResult();
            }

            public List<string> GetPaverNames()
            {
                // The response is read as a List<string>; apart from its element type this matches
                // GetPaverInfos.
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<List<string>>(nameof(GetPaverNames))).GetAwaiter().GetResult();
            }

            public Dictionary<Guid, ProjectInfo> GetProjectInfosByPaver(string paver, DateTime fromUTC, DateTime toUTC)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(paver), paver);
                // The DateTime values go to AppendParam as given; this method does not convert
                // their Kind to UTC.
                query.AppendParam(nameof(fromUTC), fromUTC);
                query.AppendParam(nameof(toUTC), toUTC);
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<Dictionary<Guid, ProjectInfo>>(nameof(GetProjectInfosByPaver), query)).GetAwaiter().GetResult();
            }

            public List<SingleIRSpotInfo> GetProjectSingleIRSpotData(Guid projectId, DateTime fromUTC, DateTime toUTC)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(projectId), projectId);
                query.AppendParam(nameof(fromUTC), fromUTC);
                query.AppendParam(nameof(toUTC), toUTC);
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<List<SingleIRSpotInfo>>(nameof(GetProjectSingleIRSpotData), query)).GetAwaiter().GetResult();
            }

            public int GetProjectSingleIRSpotDataLastId(Guid projectId)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(projectId), projectId);
                // The type argument int means the response is read as a single integer rather than
                // a list.
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<int>(nameof(GetProjectSingleIRSpotDataLastId), query)).GetAwaiter().GetResult();
            }

            public List<SingleIRSpotInfo> GetProjectSingleIRSpotDataWithinIds(Guid projectId, int fromId, int toId)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(projectId), projectId);
                // fromId and toId are sent in the order given; this method does not check that
                // fromId is at most toId.
                query.AppendParam(nameof(fromId), fromId);
                query.AppendParam(nameof(toId), toId);
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<List<SingleIRSpotInfo>>(nameof(GetProjectSingleIRSpotDataWithinIds), query)).GetAwaiter().GetResult();
            }

            public List<ThermalRowInfo> GetProjectThermalRowData(Guid projectId, DateTime fromUTC, DateTime toUTC)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(projectId), projectId);
                query.AppendParam(nameof(fromUTC), fromUTC);
                query.AppendParam(nameof(toUTC), toUTC);
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<List<ThermalRowInfo>>(nameof(GetProjectThermalRowData), query)).GetAwaiter().GetResult();
            }

            public int GetProjectThermalRowDataLastId(Guid projectId)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(projectId), projectId);
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<int>(nameof(GetProjectThermalRowDataLastId), query)).GetAwaiter().GetResult();
            }
            
            public List<ThermalRowInfo> GetProjectThermalRowDataWithinIds(Guid projectId, int fromId, int toId)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(projectId), projectId);
                query.AppendParam(nameof(fromId), fromId);
                query.AppendParam(nameof(toId), toId);
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<List<ThermalRowInfo>>(nameof(GetProjectThermalRowDataWithinIds), query)).GetAwaiter().GetResult();
            }

            public List<WeatherDataInfo> GetProjectWeatherData(Guid projectId, DateTime fromUTC, DateTime toUTC)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(projectId), projectId);
                query.AppendParam(nameof(fromUTC), fromUTC);
                query.AppendParam(nameof(toUTC), toUTC);
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<List<WeatherDataInfo>>(nameof(GetProjectWeatherData), query)).GetAwaiter().GetResult();
            }

            public int GetProjectWeatherDataLastId(Guid projectId)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(projectId), projectId);
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<int>(nameof(GetProjectWeatherDataLastId), query)).GetAwaiter().GetResult();
            }

            public List<WeatherDataInfo> GetProjectWeatherDataWithinIds(Guid projectId, int fromId, int toId)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(projectId), projectId);
                query.AppendParam(nameof(fromId), fromId);
                query.AppendParam(nameof(toId), toId);
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<List<WeatherDataInfo>>(nameof(GetProjectWeatherDataWithinIds), query)).GetAwaiter().GetResult();
            }

            /// <summary>
            /// minTemperature and maxTemperature are always appended, so a caller who omits them
            /// sends 100 and 200.
            /// </summary>
            public MediaFileResult GetThermalDataImage(Guid projectId, DateTime fromUTC, DateTime toUTC, short minTemperature = 100, short maxTemperature = 200)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(projectId), projectId);
                query.AppendParam(nameof(fromUTC), fromUTC);
                query.AppendParam(nameof(toUTC), toUTC);
                query.AppendParam(nameof(minTemperature), minTemperature);
                query.AppendParam(nameof(maxTemperature), maxTemperature);
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<MediaFileResult>(nameof(GetThermalDataImage), query)).GetAwaiter().GetResult();
            }

            /// <summary>
            /// All seven parameters are always appended, so with the defaults the query carries
            /// minTemperature 100, maxTemperature 200, and resolutionX and resolutionY both 0.
            /// </summary>
            public MediaFileResult GetThermalDataImageWithinIds(Guid projectId, int fromId, int toId, short minTemperature = 100, short maxTemperature = 200, ushort resolutionX = 0, ushort resolutionY = 0)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(projectId), projectId);
                query.AppendParam(nameof(fromId), fromId);
                query.AppendParam(nameof(toId), toId);
                query.AppendParam(nameof(minTemperature), minTemperature);
                query.AppendParam(nameof(maxTemperature), maxTemperature);
                query.AppendParam(nameof(resolutionX), resolutionX);
                query.AppendParam(nameof(resolutionY), resolutionY);
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<MediaFileResult>(nameof(GetThermalDataImageWithinIds), query)).GetAwaiter().GetResult();
            }
            public List<OdometerDataInfo> GetProjectOdometerData(Guid projectId, DateTime fromUTC, DateTime toUTC)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(projectId), projectId);
                query.AppendParam(nameof(fromUTC), fromUTC);
                query.AppendParam(nameof(toUTC), toUTC);
                // Same query shape as the other time-range reads: projectId, fromUTC, toUTC.
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<List<OdometerDataInfo>>(nameof(GetProjectOdometerData), query)).GetAwaiter().GetResult();
            }

            /// <summary>
            /// The only call that uses PostAsync: cpid goes into the query, and the byte array is
            /// passed alongside it as a separate argument. The int result is returned unchanged.
            /// </summary>
            public int StoreData(string cpid, byte[] data)
            {
                var query = new UrlQuery();
                query.AppendParam(nameof(cpid), cpid);
                return System.Threading.Tasks.Task.Run(async () => await m_Client.PostAsync<int>(nameof(StoreData), query, data)).GetAwaiter().GetResult();
            }

            public string GetVersion()
            {
                // Takes no query and reads the response as a string.
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<string>(nameof(GetVersion))).GetAwaiter().GetResult();
            }

            public bool Ping()
            {
                // Returns whatever bool the response is read as; this method does not catch errors
                // and turn them into false.
                return System.Threading.Tasks.Task.Run(async () => await m_Client.GetAsync<bool>(nameof(Ping))).GetAwaiter().GetResult();
            }

            private RestClient m_Client;
        }


        /// <summary>
        /// Builds the client first and then the proxy over it, so the proxy and this class share
        /// one RestClient.
        /// </summary>
        public void Open(Uri url)
        {
            m_Client = new RestClient(url);
            m_Proxy = new PaveIRRestWebServiceProxy(m_Client);
        }

        /// <summary>
        /// Same as the other Open, but the username and password are passed to the RestClient
        /// constructor.
        /// </summary>
        public void Open(Uri url, string username, string password)
        {
            m_Client = new RestClient(url, username, password);
            m_Proxy = new PaveIRRestWebServiceProxy(m_Client);
        }

        /// <summary>
        /// Clears the proxy before disposing the client, so Proxy returns null from then on. A
        /// proxy reference a caller kept from earlier still points at the disposed RestClient.
        /// </summary>
        public void Close()
        {
            m_Proxy = null;
            // The null check lets Close run before Open, or several times in a row, without error.
            if (m_Client != null)
            {
                m_Client.Dispose();
            }
            // Setting the field to null means a second Close skips the Dispose call.
            m_Client = null;
        }

        public void Dispose()
        {
            // Routes all cleanup through the guarded overload, so repeated Dispose calls close
            // only once.
            Dispose(true);
            // Tells the runtime not to run a finalizer for this object once it has been disposed.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                // Close runs before the flag is set, so if Close throws, the object is not marked
                // disposed.
                Close();
                m_Disposed = true;
            }
        }

        /// <summary>
        /// Exposed as the interface type, so callers cannot reach the concrete proxy's members
        /// beyond the interface.
        /// </summary>
        public IPaveIRRestWebServiceProxy Proxy
        {
            get
            {
                return m_Proxy;
            }
        }

        /// <summary>
        /// Set by Open and cleared by Close; Proxy returns this field.
        /// </summary>
        private PaveIRRestWebServiceProxy m_Proxy;
        /// <summary>
        /// Owned by this class and disposed in Close; the proxy receives the same instance through
        /// its internal constructor.
        /// </summary>
        private RestClient m_Client;
    }
}
